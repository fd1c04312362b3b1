/*
 * Drives the launcher form through its check boxes, Iniciar button and menus, and checks which
 * tool window each box opens and what that window reads back. Open<T> is the shared path: it ticks
 * a box, registers a handler with WhenShown for a window of type T, and clicks Iniciar. It then
 * asserts that the launcher was hidden while that window was up and visible again after it closed.
 * Each test builds its own launcher with StartLauncher and disposes it, and Dispose removes the
 * settings.xml left beside the program.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SensorPloter;
using WeldeLix;
using Xunit;
using static Tests.FormDriver;

namespace Tests
{
    /// <summary>
    /// The launcher's jobs through PrincipalForm: a tool window it opens is closed from a timer.
    /// </summary>
    public class LauncherTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so this runs after every test
        /// and no test starts with a settings file left by another.
        /// </summary>
        public void Dispose()
        {
            // The terminal writes its settings beside the running program when it closes.
            File.Delete(Path.Combine(Application.StartupPath, "settings.xml"));
        }

        /// <summary>
        /// Button.PerformClick only raises Click when the button can be selected, which needs a
        /// shown form, so the form is shown before it is returned; the caller disposes it.
        /// </summary>
        static PrincipalForm StartLauncher()
        {
            var launcher = new PrincipalForm();
            launcher.Show();
            return launcher;
        }

        static CheckBox Box(PrincipalForm launcher, string name) => Find<CheckBox>(launcher, name);

        static Button Iniciar(PrincipalForm launcher) => Find<Button>(launcher, "btniniard");

        static string StandInText(Form window) => Find<Label>(window, "lblStandIn").Text;

        /// <summary>
        /// Ticks box and clicks Iniciar; returns what read takes from the window that opened, after
        /// checking that the launcher hid while it was open and came back after.
        /// </summary>
        static string Open<T>(PrincipalForm launcher, string box, Func<T, string> read) where T : Form
        {
            // The boxes act as one choice: ticking this one unticks any other, and a ticked box is
            // what enables Iniciar.
            Box(launcher, box).Checked = true;
            bool hidden = false;
            string text = null;
            // The handler is set up before the click because the test expects the window to be
            // shown, read and closed within PerformClick; hidden captures the launcher's Visible
            // at that moment.
            WhenShown<T>(window =>
            {
                hidden = !launcher.Visible;
                text = read(window);
                window.Close();
            });
            Iniciar(launcher).PerformClick();

            // Both checks run after PerformClick returns, so a handler that never ran leaves
            // hidden false and fails here.
            Assert.True(hidden);
            Assert.True(launcher.Visible);
            // Unticking returns the launcher to having no choice, so the next Open in the same
            // test starts from the same state.
            Box(launcher, box).Checked = false;
            return text;
        }

        [Fact]
        public void LauncherShowsTheLogoAndTheProgrammers()
        {
            using (var launcher = StartLauncher())
            {
                Assert.NotNull(Find<PictureBox>(launcher, "pblogo").Image);
                Assert.Equal("Programador PICs", Box(launcher, "chpp").Text);
                Assert.Equal("Programador AVRs", Box(launcher, "chav").Text);
                Assert.False(Iniciar(launcher).Enabled);
            }
        }

        [Fact]
        public void TickingOneToolUnticksTheOtherAndRebuildsTheDescription()
        {
            using (var launcher = StartLauncher())
            {
                var description = Find<RichTextBox>(launcher, "txtdescripcion");
                Box(launcher, "chpp").Checked = true;
                Assert.True(Iniciar(launcher).Enabled);
                // The description is rebuilt from the ticked box's text, followed by a newline and
                // the details, which include the requirements.
                Assert.StartsWith("Programador PICs\n", description.Text);

                Box(launcher, "chav").Checked = true;
                Assert.False(Box(launcher, "chpp").Checked);
                Assert.StartsWith("Programador AVRs\n", description.Text);
                Assert.Contains("Requerimientos", description.Text);

                Box(launcher, "chav").Checked = false;
                Assert.False(Iniciar(launcher).Enabled);
            }
        }

        [Fact]
        public void IniciarOpensTheProgrammersWhileTheLauncherHides()
        {
            using (var launcher = StartLauncher())
            {
                // chpp opens FormPICkit2 in mode 1, and the default language gives idioma 1.
                Assert.EndsWith("Modo: 1, idioma: 1", Open<FormPICkit2>(launcher, "chpp", StandInText));
                Assert.EndsWith("Idioma: 1", Open<avrdudess.Form1>(launcher, "chav", StandInText));
            }
        }

        [Fact]
        public void HiddenBoxesOpenTheirWindowsToo()
        {
            using (var launcher = StartLauncher())
            {
                // chxt is ticked through code and opens the same FormPICkit2, but in mode 2; chpgb
                // and chpsb both open SensorPloterForm.
                Assert.EndsWith("Modo: 2, idioma: 1", Open<FormPICkit2>(launcher, "chxt", StandInText));
                Assert.NotNull(Open<TSv1.MainForm>(launcher, "chtsb", w => w.Text));
                Assert.NotNull(Open<SensorPloterForm>(launcher, "chpgb", w => w.Text));
                Assert.NotNull(Open<SensorPloterForm>(launcher, "chpsb", w => w.Text));
            }
        }

        [Fact]
        public void AyudaReportsALinkThatCannotBeOpened()
        {
            using (var launcher = StartLauncher())
            {
                // Messages are collected before the click because the test expects the link to
                // fail to open and report it in a message box.
                var messages = CloseNextMessageBox();
                ((ToolStripMenuItem)launcher.MainMenuStrip.Items["ayudaToolStripMenuItem"]).PerformClick();

                Assert.Equal(new[] { "No es posible abrir el link." }, messages);
            }
        }

        [Fact]
        public void StoredLanguageIsRestoredAndHandedToTheTools()
        {
            // The language menu is hidden by the designer; its handlers store and save the choice.
            using (var first = StartLauncher())
                Call(first, "inglésToolStripMenuItem_Click", null, EventArgs.Empty);
            // The first launcher has already stored English and been disposed, so this new
            // launcher must read the choice back.
            try
            {
                using (var launcher = StartLauncher())
                {
                    // English reaches FormPICkit2 as idioma 2 and the other two tools as en-US.
                    Assert.EndsWith("idioma: 2", Open<FormPICkit2>(launcher, "chpp", StandInText));
                    Assert.Equal("en-US", Open<TSv1.MainForm>(launcher, "chtsb", w => w.Language));
                    Assert.Equal("en-US", Open<SensorPloterForm>(launcher, "chpgb", w => w.Language));
                }
            }
            finally
            {
                // Switching back to Spanish in finally keeps later tests, which expect idioma 1,
                // from inheriting English even when an assertion above fails.
                using (var last = StartLauncher())
                    Call(last, "españolToolStripMenuItem_Click", null, EventArgs.Empty);
            }
        }
    }
}
