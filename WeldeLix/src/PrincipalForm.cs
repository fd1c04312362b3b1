/*
 * Launcher window that lets the user pick one tool from a set of checkboxes, shows that tool's
 * description in a rich text box, and opens the matching tool as a modal dialog. Each checkbox's
 * CheckedChanged handler first refreshes the description through getInstructions and
 * FormatingText, then unchecks the other boxes, which keeps the choice exclusive. The start button
 * calls openApp, which hides this form, runs the chosen dialog and shows this form again. The
 * language is stored in the "Language" application setting and mirrored in the idioma field, which
 * openApp passes to the PIC and AVR programmer forms.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using avrdudess;
using SensorPloter;

namespace WeldeLix
{
    public partial class PrincipalForm : Form
    {
        /// <summary>
        /// Numeric language code used by the child programmer forms: 1 for es-MX, 2 for en-US, 3
        /// for pt-PT, as set by the constructor and the menu handlers.
        /// </summary>
        int idioma = 1;

        public PrincipalForm()
        {
            InitializeComponent();
            // When the setting is null or empty the switch is skipped, so idioma stays 1 and the
            // Español item stays checked as the designer left it.
            if (Properties.Settings.Default["Language"] != null && !string.IsNullOrEmpty(Properties.Settings.Default["Language"].ToString()))
            {
                string traduccion = Properties.Settings.Default["Language"].ToString();
                switch (traduccion)
                {
                    case "es-MX":
                        españolToolStripMenuItem.Checked = true;
                        idioma = 1;
                        break;
                    case "en-US":
                        inglésToolStripMenuItem.Checked = true;
                        idioma = 2;
                        break;
                    case "pt-PT":
                        portuguésToolStripMenuItem.Checked = true;
                        idioma = 3;
                        break;
                    // Any unknown saved code, for example "fr-FR", checks the Inglés item but
                    // leaves idioma at 1.
                    default:
                        inglésToolStripMenuItem.Checked = true;
                        idioma = 1;
                        break;
                }
            }
        }
        public void getInstructions()
        {
            // Strings are read from this form's resources, so the text follows the UI culture in
            // effect when this runs.
            System.ComponentModel.ComponentResourceManager rm =
                    new System.ComponentModel.ComponentResourceManager(typeof(PrincipalForm));
            string placa = "";
            string descripcion_placa = "";
            string recursos = "";
            string requerimientos = "";
            // The checks run in a fixed order and each one overwrites the four strings, so if
            // several boxes are checked at once, the last checked one in this order (xt, pp, av,
            // tsb, pgb, psb) decides the text.
            if (chxt.Checked)
            {
                
                placa = rm.GetString("xt");
                descripcion_placa = rm.GetString("xtdesc");
                // Every option uses the same shared "requerimientos" heading; only the fourth
                // string is specific to the option.
                recursos = rm.GetString("requerimientos");
                requerimientos = rm.GetString("xtrequerimientos");
            }
            if (chpp.Checked)
            {
                placa = rm.GetString("pp");
                descripcion_placa = rm.GetString("ppdesc");
                recursos = rm.GetString("requerimientos");
                requerimientos = rm.GetString("pprequerimientos");
            }
            if (chav.Checked)
            {
                placa = rm.GetString("av");
                descripcion_placa = rm.GetString("avdesc");
                recursos = rm.GetString("requerimientos");
                requerimientos = rm.GetString("avrequerimientos");
            }
            if (chtsb.Checked)
            {
                placa = rm.GetString("tsb");
                descripcion_placa = rm.GetString("tsbdesc");
                recursos = rm.GetString("requerimientos");
                requerimientos = rm.GetString("tsbrequerimientos");
            }
            if (chpgb.Checked)
            {
                placa = rm.GetString("pgb");
                descripcion_placa = rm.GetString("pgbdesc");
                recursos = rm.GetString("requerimientos");
                requerimientos = rm.GetString("pgbrequerimientos");
            }
            if (chpsb.Checked)
            {
                placa = rm.GetString("psb");
                descripcion_placa = rm.GetString("psbdesc");
                recursos = rm.GetString("requerimientos");
                requerimientos = rm.GetString("psbrequerimientos");
            }

            // With nothing selected, the box is cleared down to one blank line and the start
            // button is disabled, and the method returns before FormatingText runs.
            if (!chxt.Checked && !chpp.Checked && !chav.Checked && !chtsb.Checked && !chpgb.Checked && !chpsb.Checked)
            {
                txtdescripcion.BackColor = Color.White;
                txtdescripcion.Clear();
                txtdescripcion.BulletIndent = 10;
                txtdescripcion.SelectionBullet = false;
                txtdescripcion.SelectionFont = new Font("Georgia", 14f, FontStyle.Bold);
                txtdescripcion.SelectedText = "  \n";
                btniniard.Enabled = false;
                return;
            }
            // The shared heading is passed as FormatingText's third argument and the
            // option-specific text as its fourth.
            FormatingText(placa, descripcion_placa, recursos, requerimientos);
            btniniard.Enabled = true;
            
        }
        /// <summary>
        /// Each checked option is handled in turn by its own block; ShowDialog blocks until that
        /// dialog closes, so any further checked option would open only afterwards.
        /// </summary>
        public void openApp()
        {
            if (chpp.Checked == true)
            {
                this.Hide();
                bool PICkitOpen = false;
                // The first argument picks the programmer mode (1 here, 2 for the trainer board
                // below), and idioma is passed by reference, so the dialog's constructor can write
                // a new value back into this form's field.
                FormPICkit2 PICkit2 = new FormPICkit2(1, ref PICkitOpen, ref this.idioma);
                PICkit2.ShowDialog();
                this.Show();
            }
            if (chxt.Checked == true)
            {
                this.Hide();
                bool PICkitOpen = false;
                FormPICkit2 PICkit2 = new FormPICkit2(2, ref PICkitOpen, ref this.idioma);
                PICkit2.ShowDialog();
                this.Show();
            }
            if (chtsb.Checked == true)
            {
                this.Hide();
                // The terminal and plotter forms get the saved culture string itself, not the
                // numeric idioma.
                TSv1.MainForm Pterminal = new TSv1.MainForm();
                if (Properties.Settings.Default["Language"] != null && !string.IsNullOrEmpty(Properties.Settings.Default["Language"].ToString()))
                {
                    Pterminal.Language = Properties.Settings.Default["Language"].ToString();
                }
                Pterminal.ShowDialog();
                this.Show();
            }
            if (chpgb.Checked == true)
            {
                this.Hide();
                SensorPloter.SensorPloterForm GP = new SensorPloter.SensorPloterForm();
                if (Properties.Settings.Default["Language"] != null && !string.IsNullOrEmpty(Properties.Settings.Default["Language"].ToString()))
                {
                    GP.Language = Properties.Settings.Default["Language"].ToString();
                }
                GP.ShowDialog();
                this.Show();
            }
            if (chpsb.Checked == true)
            {
                // An exception from creating or showing the sensor form is caught here, shown to
                // the user, and the launcher comes back.
                try
                {
                    this.Hide();
                    SensorPloter.SensorPloterForm gp = new SensorPloter.SensorPloterForm();
                    gp.ShowDialog();
                    this.Show();
                }catch(Exception ex)
                {
                    this.Show();
                    MessageBox.Show(ex.Message);
                }
            }
            if (chav.Checked == true)
            {
                try
                {
                    this.Hide();
                    // The AVR form receives idioma by value, so it cannot change this form's
                    // language code.
                    Form1 AVR_ud = new Form1(this.idioma);
                    AVR_ud.ShowDialog();
                    this.Show();
                }
                catch (Exception ex)
                {
                    // As in the sensor branch, the launcher is shown again before the error text
                    // so that it does not stay hidden.
                    this.Show();
                    MessageBox.Show(ex.Message);
                }
            }
            
            // After the dialogs close, the start button is enabled again only if some option is
            // still checked.
            if (!chxt.Checked && !chpp.Checked && !chav.Checked && !chtsb.Checked && !chpgb.Checked && !chpsb.Checked)
            {
                btniniard.Enabled = false;
            }
            else
            {
                btniniard.Enabled = true;
            }
        }
        private void btniniard_Click(object sender, EventArgs e)
        {
            openApp();
        }
        /// <summary>
        /// All three language handlers follow the same steps: set idioma, manually uncheck the
        /// other two items (CheckOnClick only toggles the clicked item), save the culture code,
        /// then reapply the form's text through LanguageConfig.
        /// </summary>
        private void españolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            idioma = 1;
            españolToolStripMenuItem.Checked = true;
            inglésToolStripMenuItem.Checked = false;
            portuguésToolStripMenuItem.Checked = false;
            Properties.Settings.Default["Language"] = "es-MX";
            // Save persists the choice, so the constructor picks it up on the next start.
            Properties.Settings.Default.Save();
            LanguageConfig.ChangeLanguage(Properties.Settings.Default["Language"].ToString(), this);
        }

        private void inglésToolStripMenuItem_Click(object sender, EventArgs e)
        {
            idioma = 2;
            españolToolStripMenuItem.Checked = false;
            inglésToolStripMenuItem.Checked = true;
            portuguésToolStripMenuItem.Checked = false;
            Properties.Settings.Default["Language"] = "en-US";
            Properties.Settings.Default.Save();
            LanguageConfig.ChangeLanguage(Properties.Settings.Default["Language"].ToString(), this);
        }

        private void portuguésToolStripMenuItem_Click(object sender, EventArgs e)
        {
            idioma = 3;
            españolToolStripMenuItem.Checked = false;
            inglésToolStripMenuItem.Checked = false;
            portuguésToolStripMenuItem.Checked = true;
            Properties.Settings.Default["Language"] = "pt-PT";
            Properties.Settings.Default.Save();
            LanguageConfig.ChangeLanguage(Properties.Settings.Default["Language"].ToString(), this);
        }
        /// <summary>
        /// Scans only the form's direct children for one whose Name equals gbox, then sets the
        /// chk-named CheckBox among that container's direct children and clears its siblings. A
        /// name that matches no control changes nothing, and the exact type test skips subclasses
        /// of CheckBox.
        /// </summary>
        private void CheckboxMark(string gbox, string chk)
        {
            foreach (Control parent in Controls)
            {
                if (parent.Name.Equals(gbox))
                {
                    foreach (Control child in parent.Controls)
                    {
                        if (child.GetType() == typeof(CheckBox))
                        {
                            if (child.Name.Equals(chk))
                            {
                                ((CheckBox)child).Checked = true;
                            }
                            else
                            {
                                ((CheckBox)child).Checked = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Applies the same checkbox name to three container names in turn; each call affects only
        /// a direct child container with that exact name.
        /// </summary>
        private void Seleccion_Unica(string chk)
        {
            CheckboxMark("gbard", chk);
            CheckboxMark("gbpic", chk);
            CheckboxMark("gbxtrainer", chk);
        }
        private void chtsb_CheckedChanged(object sender, EventArgs e)
        {
            // getInstructions runs before the other boxes are cleared. Clearing a checked box
            // raises its own CheckedChanged handler, which calls getInstructions again. Example:
            // with chpp checked, ticking chtsb first renders tsb text (chtsb is later in the
            // order), then clearing chpp renders again with only chtsb checked.
            getInstructions();
            if (chtsb.Checked == true)
            {
                chxt.Checked = false;
                chav.Checked = false;
                chpp.Checked = false;
                chpgb.Checked = false;
                chpsb.Checked = false;
            }
        }

        private void chxt_CheckedChanged(object sender, EventArgs e)
        {
            getInstructions();
            if (chxt.Checked == true)
            {
                chpp.Checked = false;
                chav.Checked = false;
                chtsb.Checked = false;
                chpgb.Checked = false;
                chpsb.Checked = false;
            }
        }

        /// <summary>
        /// Clear leaves the caret at the start, and each SelectedText assignment inserts at the
        /// caret using the selection format set just before it. That yields a bulleted bold
        /// heading, a plain black paragraph, a second bulleted bold heading and a final plain
        /// paragraph.
        /// </summary>
        public void FormatingText(string placa, string descripcion_placa, string requerimientos, string descripcionreq)
        {
            txtdescripcion.BackColor = Color.White;
            txtdescripcion.Clear();
            txtdescripcion.BulletIndent = 10;
            // Formatting must be set before each insert; text inserted after these lines takes on
            // whatever bullet, font and color are current.
            txtdescripcion.SelectionBullet = true;
            txtdescripcion.SelectionFont = new Font("Calibri", 11f, FontStyle.Bold);
            txtdescripcion.SelectedText = placa + "\n";
            // Turning the bullet off here stops the description paragraph from inheriting the
            // heading's bullet.
            txtdescripcion.SelectionBullet = false;
            txtdescripcion.SelectionFont = new Font("Calibri", 11f, FontStyle.Regular);
            txtdescripcion.SelectionColor = Color.Black;
            txtdescripcion.SelectedText = descripcion_placa + "\n";
            txtdescripcion.SelectionBullet = true;
            txtdescripcion.SelectionFont = new Font("Calibri", 11f, FontStyle.Bold);
            txtdescripcion.SelectedText = requerimientos + "\n";
            txtdescripcion.SelectionBullet = false;
            txtdescripcion.SelectionFont = new Font("Calibri", 11f, FontStyle.Regular);
            txtdescripcion.SelectionColor = Color.Black;
            txtdescripcion.SelectedText = descripcionreq + "\n";
        }

        /// <summary>
        /// Same pattern as the other checkbox handlers: refresh the description, then clear every
        /// other option when this one becomes checked.
        /// </summary>
        private void chpp_CheckedChanged(object sender, EventArgs e)
        {
            getInstructions();
            if (chpp.Checked == true)
            {
                chxt.Checked = false;
                chav.Checked = false;
                chtsb.Checked = false;
                chpgb.Checked = false;
                chpsb.Checked = false;
            }
        }

        private void chav_CheckedChanged(object sender, EventArgs e)
        {
            getInstructions();
            if (chav.Checked == true)
            {
                chxt.Checked = false;
                chpp.Checked = false;
                chtsb.Checked = false;
                chpgb.Checked = false;
                chpsb.Checked = false;
            }
        }

        /// <summary>
        /// Unchecking this box clears nothing else, and getInstructions then shows either another
        /// checked option or the empty state.
        /// </summary>
        private void chpgb_CheckedChanged(object sender, EventArgs e)
        {
            getInstructions();
            if (chpgb.Checked == true)
            {
                chxt.Checked = false;
                chav.Checked = false;
                chtsb.Checked = false;
                chpp.Checked = false;
                chpsb.Checked = false;
            }
        }

        private void chpsb_CheckedChanged(object sender, EventArgs e)
        {
            getInstructions();
            if (chpsb.Checked == true)
            {
                chxt.Checked = false;
                chav.Checked = false;
                chtsb.Checked = false;
                chpgb.Checked = false;
                chpp.Checked = false;
            }
        }

        /// <summary>
        /// Process.Start with a web address hands it to the system's default handler; any failure
        /// is reduced to a fixed Spanish message.
        /// </summary>
        private void acercaDeXIDEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.vendor-site.example/xide");
            }
            catch
            {
                MessageBox.Show("No es posible abrir el link.");
            }
        }

        private void soporteTécnicoYManualesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://vendor-site.example/manuales-usuario-xide/");
            }
            catch
            {
                MessageBox.Show("No es posible abrir el link.");
            }
        }

        /// <summary>
        /// Wired to the Ayuda menu item by the designer; it opens the help page the same way, with
        /// the same fallback message.
        /// </summary>
        private void ayudaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://docs.vendor-site.example/programadores-pics-and-avrs/software-xcu-and-xcu-lt");
            }
            catch
            {
                MessageBox.Show("No es posible abrir el link.");
            }
        }
    }
}
