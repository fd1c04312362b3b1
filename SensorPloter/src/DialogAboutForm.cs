/*
 * An About dialog with a single label and a fixed border. On Load it applies the language stored
 * in application settings through LanguageConfig.ChangeLanguage, and the Language property writes
 * that same setting.
 */
using SensorPloter.Properties;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
namespace SensorPloter
{
	public class DialogAboutForm : Form
	{
		private string language;

		private IContainer components;

		private Label lblAbout;

		public string Language
		{
			get
			{
				return this.language;
			}
			set
			{
				this.language = value;
				// The setter also stores the value in Settings.Default["Language"], which is the
				// key the Load handler reads back.
				Settings.Default["Language"] = value;
			}
		}

		public DialogAboutForm()
		{
			this.InitializeComponent();
		}

		private void DialogAboutForm_Load(object sender, EventArgs e)
		{
			// A null or whitespace-only setting skips translation, so the designer text stays in
			// place.
			if (Settings.Default["Language"] != null && !string.IsNullOrEmpty(Settings.Default["Language"].ToString().Trim()))
			{
				LanguageConfig.ChangeLanguage(Settings.Default["Language"].ToString(), this);
			}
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
			this.lblAbout = new Label();
			base.SuspendLayout();
			this.lblAbout.AutoSize = true;
			this.lblAbout.Location = new Point(23, 26);
			this.lblAbout.Name = "lblAbout";
			this.lblAbout.Size = new Size(0, 13);
			this.lblAbout.TabIndex = 0;
			this.lblAbout.TextAlign = ContentAlignment.MiddleCenter;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(406, 115);
			base.Controls.Add(this.lblAbout);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "DialogAboutForm";
			base.StartPosition = FormStartPosition.CenterScreen;
			base.Load += new EventHandler(this.DialogAboutForm_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
