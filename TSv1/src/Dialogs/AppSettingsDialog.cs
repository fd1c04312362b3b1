/*
 * Modal dialog with one check box for saving the tabs on close; the caller sets SaveTabs, shows
 * the dialog, and uses the value after OK. OK and Cancel set DialogResult and close the form, and
 * Load applies the stored language.
 */
using SensorPloter;
using TSv1.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
namespace TSv1.Dialogs
{
	/// <summary>
	/// The terminal's own settings: whether the tabs are saved on close.
	/// </summary>
	public class AppSettingsDialog : Form
	{
		private IContainer components;

		private CheckBox chkSaveTabs;

		private Button btnApply;

		private Button btncancel;

		/// <summary>
		/// Reads and writes the check box directly, so after Cancel it still returns what the box
		/// shows; callers must check DialogResult.
		/// </summary>
		public bool SaveTabs
		{
			get
			{
				return this.chkSaveTabs.Checked;
			}
			set
			{
				this.chkSaveTabs.Checked = value;
			}
		}

		public AppSettingsDialog()
		{
			this.InitializeComponent();
		}

		private void AppSettingsDialog_Load(object sender, EventArgs e)
		{
			// A stored, non-blank language is applied to this form.
			if (Settings.Default["Language"] != null && !string.IsNullOrEmpty(Settings.Default["Language"].ToString().Trim()))
			{
				LanguageConfig.ChangeLanguage(Settings.Default["Language"].ToString(), this);
			}
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
			base.Close();
		}

		private void btncancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AppSettingsDialog));
			this.chkSaveTabs = new CheckBox();
			this.btnApply = new Button();
			this.btncancel = new Button();
			base.SuspendLayout();
			this.chkSaveTabs.AutoSize = true;
			this.chkSaveTabs.Location = new Point(12, 16);
			this.chkSaveTabs.Name = "chkSaveTabs";
			this.chkSaveTabs.Size = new Size(190, 17);
			this.chkSaveTabs.TabIndex = 0;
			this.chkSaveTabs.Text = "Guardar las pestañas al cerrar";
			this.chkSaveTabs.UseVisualStyleBackColor = true;
			this.btnApply.Location = new Point(230, 12);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new Size(101, 23);
			this.btnApply.TabIndex = 1;
			this.btnApply.Text = "OK";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new EventHandler(this.btnApply_Click);
			this.btncancel.Location = new Point(230, 41);
			this.btncancel.Name = "btncancel";
			this.btncancel.Size = new Size(101, 23);
			this.btncancel.TabIndex = 2;
			this.btncancel.Text = "Cancelar";
			this.btncancel.UseVisualStyleBackColor = true;
			this.btncancel.Click += new EventHandler(this.btncancel_Click);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(343, 76);
			base.Controls.Add(this.btncancel);
			base.Controls.Add(this.btnApply);
			base.Controls.Add(this.chkSaveTabs);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "AppSettingsDialog";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Configuración";
			base.Load += new EventHandler(this.AppSettingsDialog_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
