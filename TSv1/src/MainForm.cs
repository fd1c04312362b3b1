/*
 * Hosts a set of serial or TCP port sessions, one SerialTabControl per tab page, and keeps them
 * across runs. On load it applies the stored UI language, reads settings.xml beside the
 * executable, restores the window geometry and, when SaveTabs is set, rebuilds each saved page
 * through AddTab and reselects the saved tab. _openedPages links each control to its TabPage, so
 * titles can follow PortNameChanged, closing a tab can find its control, and shutdown can write
 * page settings back in tab order. Menu and toolbar handlers open the port or application settings
 * dialogs, close the selected port, or open help pages in the default browser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using SensorPloter;
using TSv1.Controls;
using TSv1.Dialogs;
using TSv1.Entities;
using TSv1.Properties;


namespace TSv1
{
    public class MainForm : Form
    {
        /// <summary>
        /// Writes through to the user-scoped Language setting, which MainForm_Load reads on the
        /// next start to pick the UI language.
        /// </summary>
        public string Language
        {
            get => this.language;
            set
            {
                this.language = value;
                Settings.Default["Language"] = value;
            }
        }

        /// <summary>
        /// Resolved against Application.StartupPath on both load and save, so the file lives beside
        /// the executable.
        /// </summary>
        private const string SettingsFileName = "settings.xml";
        /// <summary>
        /// Maps each hosted control to the page that contains it; title updates, tab removal and
        /// the save on closing all look pages up here.
        /// </summary>
        private Dictionary<SerialTabControl, TabPage> _openedPages;
        /// <summary>
        /// Null until MainForm_Load runs; FormClosing and tlButSettings_Click read it afterwards.
        /// </summary>
        private AppSettings settings;
        private string language;

        public MainForm()
        {
            this.InitializeComponent();
            this._openedPages = new Dictionary<SerialTabControl, TabPage>();
            this.FormClosing += this.MainForm_FormClosing;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Skips the language change when the setting is null or only whitespace; otherwise the
            // stored culture, which defaults to es-MX, is applied to this form.
            if (Settings.Default["Language"] != null && !string.IsNullOrEmpty(Settings.Default["Language"].ToString().Trim()))
            {
                LanguageConfig.ChangeLanguage(Settings.Default["Language"].ToString(), this);
            }

            this.settings = AppSettings.Load(Path.Combine(Application.StartupPath, SettingsFileName));
            this.settings.MainWindow.SetToWindow(this);

            if (this.settings.SaveTabs)
            {
                foreach (SerialPageSettings pageSetting in this.settings.Pages)
                {
                    // AddTab subscribes to PortNameChanged before SetSettings runs, so a title
                    // change raised while the settings are applied reaches
                    // newTabControl_PortNameChanged.
                    SerialTabControl newTabControl = new SerialTabControl();
                    this.AddTab(newTabControl, false);
                    newTabControl.SetSettings(pageSetting);
                }

                // The range check ignores a stale index, for example 3 when only two pages were
                // restored, and leaves the default selection.
                if (this.settings.SelectedPage >= 0 && this.settings.SelectedPage < this.tabControl1.TabPages.Count)
                {
                    this.tabControl1.SelectedIndex = this.settings.SelectedPage;
                }
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cleared whatever SaveTabs is, so with SaveTabs off the saved file keeps no pages.
            this.settings.Pages.Clear();
            if (this.settings.SaveTabs)
            {
                // Dictionary order need not match the tab strip, so keys are sorted by their
                // page's index. All is used only to run the lambda on every key; the lambda must
                // keep returning true, or All stops early. Each control's settings are captured
                // before it is disconnected.
                this._openedPages.Keys.OrderBy(o => this.tabControl1.TabPages.IndexOf(this._openedPages[o])).All(o =>
                {
                    this.settings.Pages.Add(o.GetSettings());
                    o.Disconnect();
                    return true;
                });
                // The pages are saved in the tab strip's order, which is the order MainForm_Load
                // restores them, so the saved index names the same page.
                this.settings.SelectedPage = this.tabControl1.SelectedIndex;
            }
            this.settings.MainWindow = WindowSize.GetFromWindow(this);
            this.settings.Save(Path.Combine(Application.StartupPath, SettingsFileName));
            base.Dispose();
        }

        /// <summary>
        /// Titles follow one rule, shared with newTabControl_PortNameChanged: a serial port named
        /// COM3 described as Sensor gives "COM3 - Sensor", an empty description gives "COM3", and
        /// TCP gives " TCP  - Sensor" or " TCP ".
        /// </summary>
        private void AddTab(SerialTabControl newTab, bool selectIt)
        {
            newTab.Dock = DockStyle.Fill;
            newTab.PortNameChanged += this.newTabControl_PortNameChanged;
            TabPage newPage;
            if (!newTab.PortSettings.TcpCommunication && !newTab.PortSettings.TcpCommunicationServer)
            {
                newPage = new TabPage(newTab.PortSettings.PortName + (newTab.PortSettings.PortShortDescription.Equals("") ? "" : " - " + newTab.PortSettings.PortShortDescription));
            }
            else
            {
                newPage = new TabPage(" TCP " + (newTab.PortSettings.PortShortDescription.Equals("") ? "" : " - " + newTab.PortSettings.PortShortDescription));
            }
            newPage.Controls.Add(newTab);
            this.tabControl1.TabPages.Add(newPage);

            // Dictionary.Add throws on a duplicate key, so each control must pass through AddTab
            // once.
            this._openedPages.Add(newTab, newPage);
            if (selectIt)
            {
                this.tabControl1.SelectedIndex = this.tabControl1.TabPages.IndexOf(newPage);
            }
        }

        private void tlButAdd_Click(object sender, EventArgs e)
        {
            // The dialog starts from a fresh PortSettings; the result is read inside the using
            // block, before the dialog is disposed, and a cancel adds no tab.
            using (SettingsDialog settingsDialog = new SettingsDialog(new PortSettings()))
            {
                if (settingsDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                AddTab(new SerialTabControl(settingsDialog.PortSettings), true);
            }
        }

        private void newTabControl_PortNameChanged(object sender, EventArgs e)
        {
            // Events from any other sender type are ignored; the indexer below expects a control
            // that AddTab registered.
            SerialTabControl tabControl = sender as SerialTabControl;
            if (tabControl == null)
            {
                return;
            }
            if (!tabControl.PortSettings.TcpCommunication && !tabControl.PortSettings.TcpCommunicationServer)
            {
                this._openedPages[tabControl].Text = tabControl.PortSettings.PortName + (tabControl.PortSettings.PortShortDescription.Equals("") ? "" : " - " + tabControl.PortSettings.PortShortDescription);
            }
            else
            {
                this._openedPages[tabControl].Text = " TCP " + (tabControl.PortSettings.PortShortDescription.Equals("") ? "" : " - " + tabControl.PortSettings.PortShortDescription);
            }
        }

        private void tlButRemove_Click(object sender, EventArgs e)
        {
            if (this.tabControl1.SelectedTab == null)
            {
                return;
            }
            var selectedPage = this.tabControl1.SelectedTab;

            // The lookup searches values for the selected page; First throws when nothing matches,
            // which holds for every page added through AddTab.
            var tabControl = this._openedPages.First(o => o.Value == selectedPage).Key;
            // The connection is closed and the handler unhooked before the page is removed and
            // disposed; dropping the dictionary entry keeps the closing save from writing this
            // port.
            tabControl.Disconnect();
            tabControl.PortNameChanged -= this.newTabControl_PortNameChanged;

            this.tabControl1.TabPages.Remove(selectedPage);
            selectedPage.Dispose();

            this._openedPages.Remove(tabControl);
        }

        private void tlButExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void tlButSettings_Click(object sender, EventArgs e)
        {
            // SaveTabs is copied back only on OK, and it takes effect when the form closes.
            AppSettingsDialog appSettings = new AppSettingsDialog();
            appSettings.SaveTabs = this.settings.SaveTabs;
            if (appSettings.ShowDialog() == DialogResult.OK)
            {
                this.settings.SaveTabs = appSettings.SaveTabs;
            }
        }
        private void btn_openploter_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Any failure to start the default handler for the link shows a message box instead of
        /// propagating.
        /// </summary>
        private void tlButAbout_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.vendor.example/xide");
            }
            catch
            {
                MessageBox.Show("No es posible abrir el link.");
            }
        }
        private void acercaDeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.vendor.example/xide");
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
                System.Diagnostics.Process.Start("https://vendor.example/manuales-usuario-xide/");
            }
            catch
            {
                MessageBox.Show("No es posible abrir el link.");
            }
        }

        /// <summary>
        /// Same steps as tlButRemove_Click, reached from the menu strip.
        /// </summary>
        private void cerrarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.tabControl1.SelectedTab == null)
            {
                return;
            }
            var selectedPage = this.tabControl1.SelectedTab;

            var tabControl = this._openedPages.First(o => o.Value == selectedPage).Key;
            tabControl.Disconnect();
            tabControl.PortNameChanged -= this.newTabControl_PortNameChanged;

            this.tabControl1.TabPages.Remove(selectedPage);
            selectedPage.Dispose();

            this._openedPages.Remove(tabControl);
        }

        /// <summary>
        /// Same steps as tlButAdd_Click, reached from the menu strip.
        /// </summary>
        private void agregarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (SettingsDialog settingsDialog = new SettingsDialog(new PortSettings()))
            {
                if (settingsDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                AddTab(new SerialTabControl(settingsDialog.PortSettings), true);
            }
        }

        private void graficarToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void AppSettingsDialog_Click(object sender, EventArgs e)
        {
            // Shown modeless; its result and SaveTabs are not read back, unlike
            // tlButSettings_Click.
            AppSettingsDialog appSettings = new AppSettingsDialog();
            appSettings.Show();
            this.Show();
        }

        private void ayudaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Failures to open the help page show the same message as the other link handlers.
                System.Diagnostics.Process.Start("https://vendor.example/educativo/");
            }
            catch
            {
                MessageBox.Show("No es posible abrir el link.");
            }
        }

      

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from a finalizer.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tlButAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tlButRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btn_openploter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tlButAbout = new System.Windows.Forms.ToolStripButton();
            this.tlButSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tlButExit = new System.Windows.Forms.ToolStripButton();
            this.tlAdd = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.agregarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cerrarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graficarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ayudaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Location = new System.Drawing.Point(13, 40);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(2150, 848);
            this.tabControl1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator4,
            this.tlButAdd,
            this.toolStripSeparator3,
            this.tlButRemove,
            this.toolStripSeparator5,
            this.btn_openploter,
            this.toolStripSeparator1,
            this.tlButAbout,
            this.tlButSettings,
            this.toolStripSeparator2,
            this.tlButExit});
            this.toolStrip1.Location = new System.Drawing.Point(0, 46);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.toolStrip1.Size = new System.Drawing.Size(1529, 46);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.Visible = false;
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 46);
            // 
            // tlButAdd
            // 
            this.tlButAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlButAdd.Name = "tlButAdd";
            this.tlButAdd.Size = new System.Drawing.Size(91, 43);
            this.tlButAdd.Text = "Agregar";
            this.tlButAdd.Click += new System.EventHandler(this.tlButAdd_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 46);
            // 
            // tlButRemove
            // 
            this.tlButRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlButRemove.Name = "tlButRemove";
            this.tlButRemove.Size = new System.Drawing.Size(73, 43);
            this.tlButRemove.Text = "Cerrar";
            this.tlButRemove.Click += new System.EventHandler(this.tlButRemove_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 46);
            // 
            // btn_openploter
            // 
            this.btn_openploter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btn_openploter.Image = ((System.Drawing.Image)(resources.GetObject("btn_openploter.Image")));
            this.btn_openploter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn_openploter.Name = "btn_openploter";
            this.btn_openploter.Size = new System.Drawing.Size(89, 43);
            this.btn_openploter.Text = "Graficar";
            this.btn_openploter.Visible = false;
            this.btn_openploter.Click += new System.EventHandler(this.btn_openploter_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 46);
            this.toolStripSeparator1.Visible = false;
            // 
            // tlButAbout
            // 
            this.tlButAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlButAbout.Name = "tlButAbout";
            this.tlButAbout.Size = new System.Drawing.Size(76, 43);
            this.tlButAbout.Text = "Ayuda";
            this.tlButAbout.Visible = false;
            this.tlButAbout.Click += new System.EventHandler(this.tlButAbout_Click);
            // 
            // tlButSettings
            // 
            this.tlButSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlButSettings.Name = "tlButSettings";
            this.tlButSettings.Size = new System.Drawing.Size(91, 43);
            this.tlButSettings.Text = "Settings";
            this.tlButSettings.Visible = false;
            this.tlButSettings.Click += new System.EventHandler(this.tlButSettings_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 46);
            this.toolStripSeparator2.Visible = false;
            // 
            // tlButExit
            // 
            this.tlButExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlButExit.Name = "tlButExit";
            this.tlButExit.Size = new System.Drawing.Size(56, 43);
            this.tlButExit.Text = "Salir";
            this.tlButExit.Visible = false;
            this.tlButExit.Click += new System.EventHandler(this.tlButExit_Click);
            // 
            // tlAdd
            // 
            this.tlAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlAdd.Name = "tlAdd";
            this.tlAdd.Size = new System.Drawing.Size(23, 22);
            this.tlAdd.Text = "Add";
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.agregarToolStripMenuItem,
            this.cerrarToolStripMenuItem,
            this.graficarToolStripMenuItem,
            this.ayudaToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(9, 2, 0, 2);
            this.menuStrip1.Size = new System.Drawing.Size(2176, 38);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // agregarToolStripMenuItem
            // 
            this.agregarToolStripMenuItem.Name = "agregarToolStripMenuItem";
            this.agregarToolStripMenuItem.Size = new System.Drawing.Size(166, 34);
            this.agregarToolStripMenuItem.Text = "Agregar Puerto";
            this.agregarToolStripMenuItem.Click += new System.EventHandler(this.agregarToolStripMenuItem_Click);
            // 
            // cerrarToolStripMenuItem
            // 
            this.cerrarToolStripMenuItem.Name = "cerrarToolStripMenuItem";
            this.cerrarToolStripMenuItem.Size = new System.Drawing.Size(148, 34);
            this.cerrarToolStripMenuItem.Text = "Cerrar Puerto";
            this.cerrarToolStripMenuItem.Click += new System.EventHandler(this.cerrarToolStripMenuItem_Click);
            // 
            // graficarToolStripMenuItem
            // 
            this.graficarToolStripMenuItem.Enabled = false;
            this.graficarToolStripMenuItem.Name = "graficarToolStripMenuItem";
            this.graficarToolStripMenuItem.Size = new System.Drawing.Size(97, 34);
            this.graficarToolStripMenuItem.Text = "Graficar";
            this.graficarToolStripMenuItem.Visible = false;
            this.graficarToolStripMenuItem.Click += new System.EventHandler(this.graficarToolStripMenuItem_Click);
            // 
            // ayudaToolStripMenuItem
            // 
            this.ayudaToolStripMenuItem.Name = "ayudaToolStripMenuItem";
            this.ayudaToolStripMenuItem.Size = new System.Drawing.Size(84, 34);
            this.ayudaToolStripMenuItem.Text = "Ayuda";
            this.ayudaToolStripMenuItem.Click += new System.EventHandler(this.ayudaToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(2176, 899);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MaximumSize = new System.Drawing.Size(2200, 1342);
            this.MinimumSize = new System.Drawing.Size(1918, 784);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SELROVEX v1.0";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds one TabPage per SerialTabControl; its page order is the order saved on closing.
        /// </summary>
        private TabControl tabControl1;
        /// <summary>
        /// Designer sets it invisible, so the menu strip carries the reachable add, close and help
        /// commands.
        /// </summary>
        private ToolStrip toolStrip1;
        private ToolStripButton tlAdd;
        private ToolStripButton tlButAdd;
        private ToolStripButton tlButRemove;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tlButAbout;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tlButExit;
        private ToolStripButton tlButSettings;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btn_openploter;
        private ToolStripSeparator toolStripSeparator5;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem agregarToolStripMenuItem;
        private ToolStripMenuItem cerrarToolStripMenuItem;
        private ToolStripMenuItem ayudaToolStripMenuItem;
        private ToolStripMenuItem graficarToolStripMenuItem;
    }
}
