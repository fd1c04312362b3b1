/*
 * Exercises the serial plotter in two ways: its buttons and settings dialog through clicks, and
 * its parsing and sample list through private members reached with Call and Field. The tests
 * expect text given to AddReceivedText to be cut into lines, each line to become a row of numbers
 * via ParseLine, and rows to be kept in _samples up to MaxSamples. The dialog tests go through
 * DialogSettings, whose chosen port must end up in the form's _settings and in lblStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SensorPloter;
using SensorPloter.Entities;
using Xunit;
using static Tests.FormDriver;

namespace Tests
{
    public class SensorPloterTests
    {
        /// <summary>
        /// Reads the private list that holds one array of numbers per parsed line.
        /// </summary>
        static List<double[]> Samples(SensorPloterForm form)
        {
            return (List<double[]>)Field(form, "_samples");
        }

        [Fact]
        public void PlotterOpensDisconnected()
        {
            using (var form = new SensorPloterForm())
            {
                form.Show();
                Assert.True(form.Visible);
                Assert.True(Find<Button>(form, "btnConnect").Enabled);
                Assert.False(Find<Button>(form, "btnDisconnect").Enabled);
            }
        }

        [Fact]
        public void SettingsDialogListsPortsAndKeepsThePortChosen()
        {
            using (var form = new SensorPloterForm())
            {
                form.Show();
                string[] listed = null;
                WhenShown<DialogSettings>(dialog =>
                {
                    var ports = Find<ComboBox>(dialog, "cmbPortName");
                    // Clearing the list first means anything listed afterwards came from the
                    // Refresh click, and that must match GetPuertos.
                    ports.Items.Clear();
                    Find<Button>(dialog, "btnRefresh").PerformClick();
                    listed = ports.Items.Cast<string>().ToArray();
                    // A name that is not in the list is typed, so the test shows that the dialog
                    // keeps free text and not only listed ports.
                    ports.Text = "/dev/ttyUSB9";
                    Find<Button>(dialog, "btnApply").PerformClick();
                });
                Find<Button>(form, "btnSettings").PerformClick();

                Assert.Equal(DialogSettings.GetPuertos(), listed);
                Assert.Equal("/dev/ttyUSB9", ((PortSettings)Field(form, "_settings")).PortName);
                Assert.Contains("/dev/ttyUSB9", Find<Label>(form, "lblStatus").Text);
            }
        }

        [Fact]
        public void EmptyPortNameIsRefusedAndTheDialogStaysOpen()
        {
            var dialog = new DialogSettings(new PortSettings { PortName = "COM7" });
            // Whitespace counts as empty: Apply is refused, the dialog stays open, and
            // ApplyThenCancel's Cancel is what closes it.
            var shown = ApplyThenCancel(dialog, () => Find<ComboBox>(dialog, "cmbPortName").Text = " ");

            Assert.Equal((true, DialogResult.Cancel), (shown.stayedOpen, shown.result));
            Assert.Equal(new[] { "Port name can not be empty" }, shown.messages);
        }

        [Fact]
        public void ReceivedLinesBecomeOneCurvePerColumnAndClearEmptiesThePlot()
        {
            using (var form = new SensorPloterForm())
            {
                form.Show();
                // The first chunk ends mid-line with "5,", and the second completes it. The rows
                // are therefore [1,2], [3,4] and [5,6], and "\r\n" ends a line just as "\n" does.
                Call(form, "AddReceivedText", "1,2\r\n3,4\n5,");
                Call(form, "AddReceivedText", "6\n");

                Assert.Equal(new[] { new[] { 1.0, 2 }, new[] { 3.0, 4 }, new[] { 5.0, 6 } }, Samples(form));
                // Refresh paints the plot with rows in it before Clear empties them.
                form.Refresh();
                Find<Button>(form, "btnClear").PerformClick();
                Assert.Empty(Samples(form));
            }
        }

        [Fact]
        public void PortThatCannotBeOpenedIsReported()
        {
            using (var form = new SensorPloterForm())
            {
                form.Show();
                ((PortSettings)Field(form, "_settings")).PortName = "/dev/ttyNONE0";
                var messages = CloseNextMessageBox();
                Find<Button>(form, "btnConnect").PerformClick();

                // The failure gives one message, no port is kept, and Connect stays enabled for
                // another try.
                Assert.Single(messages);
                Assert.Null(Field(form, "_port"));
                Assert.True(Find<Button>(form, "btnConnect").Enabled);
            }
        }

        [Fact]
        public void AboutDialogShowsItsText()
        {
            using (var form = new SensorPloterForm())
            {
                form.Show();
                string text = null;
                WhenShown<DialogAboutForm>(about =>
                {
                    text = Find<Label>(about, "lblAbout").Text;
                    about.Close();
                });
                Find<Button>(form, "btnAbout").PerformClick();

                Assert.Contains("Graficador", text);
            }
        }

        [Fact]
        public void LabelsInsideAPanelAreTranslatedToo()
        {
            using (var about = new DialogAboutForm())
            {
                var label = Find<Label>(about, "lblAbout");
                var panel = new Panel();
                about.Controls.Add(panel);
                panel.Controls.Add(label);
                // The label is moved into a nested panel, so the translation has to reach controls
                // below the form's own list.
                LanguageConfig.ChangeLanguage("es-MX", about);

                Assert.Contains("Graficador", label.Text);
            }
        }

        /// <summary>
        /// Commas, semicolons, single or repeated spaces and tabs all separate values; a token that
        /// is not a number, like "x", is dropped and the rest are kept.
        /// </summary>
        [Theory]
        [InlineData("1,2.5", new[] { 1.0, 2.5 })]
        [InlineData("1;-2", new[] { 1.0, -2 })]
        [InlineData("1 2  3", new[] { 1.0, 2, 3 })]
        [InlineData("1\t2", new[] { 1.0, 2 })]
        [InlineData("4, x", new[] { 4.0 })]
        public void LinesAreSplitIntoNumbers(string line, double[] expected)
        {
            Assert.Equal(expected, (double[])Call(typeof(SensorPloterForm), "ParseLine", line));
        }

        [Fact]
        public void LineWithoutNumbersIsSkippedAndOnlyTheLatestSamplesAreKept()
        {
            using (var form = new SensorPloterForm())
            {
                // A line with no numbers adds no row.
                Call(form, "AddReceivedText", "sin datos\n");
                Assert.Empty(Samples(form));

                // Feeds MaxSamples + 5 lines holding 0, 1, 2 and so on; the five oldest, 0 to 4,
                // are dropped, so the first kept row starts with 5.
                for (int i = 0; i < SensorPloterForm.MaxSamples + 5; i++)
                    Call(form, "AddReceivedText", i + "\n");

                Assert.Equal(SensorPloterForm.MaxSamples, Samples(form).Count);
                Assert.Equal(5.0, Samples(form)[0][0]);
            }
        }
    }
}
