/*
 * A modal dialog for editing a serial port configuration. The constructor works on the result of
 * Clone() on the given PortSettings. It fills the combo boxes from the available ports and from
 * the Parity, Handshake and StopBits enum names, and selects the current values. Apply parses the
 * fields back into that object and closes with OK, after which the caller reads PortSettings.
 * Cancel closes with Cancel and leaves the object unedited.
 */
using SensorPloter.Properties;
using SensorPloter.Entities;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO.Ports;
namespace SensorPloter
{
	public class DialogSettings : Form
	{
		private string language;

		/// <summary>
		/// Holds the object built from Clone() in the constructor. Apply writes to it and
		/// PortSettings returns it.
		/// </summary>
		private PortSettings _settings;

		private IContainer components;

		private GroupBox groupBox1;

		private ComboBox cmbFlow;

		private ComboBox cmbStopBits;

		private ComboBox cmbParity;

		private ComboBox cmbBaud;

		private ComboBox cmbDataBits;

		private Label lblcf;

		private Label lblbp;

		private Label lblpa;

		private Label lblbd;

		private Label lblvel;

		private Button btnRefresh;

		private Button btnApply;

		private ComboBox cmbPortName;

		private Label lblport;

		private Button btncancel;

		public string Language
		{
			get
			{
				return this.language;
			}
			set
			{
				this.language = value;
				Settings.Default["Language"] = value;
			}
		}

		public PortSettings PortSettings
		{
			get
			{
				return this._settings;
			}
		}

		public DialogSettings(PortSettings initialSettings)
		{
			this.InitializeComponent();
			// From here on, only the Clone() result is edited, not the argument itself.
			initialSettings = initialSettings.Clone();
			this._settings = initialSettings;
			this.cmbPortName.Items.Clear();
			this.cmbPortName.Items.AddRange(GetPuertos());
			this.cmbPortName.Text = initialSettings.PortName;
			this.cmbParity.Items.Clear();
			this.cmbParity.Items.AddRange(Enum.GetNames(typeof(Parity)));
			// IndexOf returns -1 for a name that is not in the list, which leaves nothing
			// selected. For example, DataBits 8 selects "8", but DataBits 3 is not among "4" to
			// "9" and gives -1.
			this.cmbParity.SelectedIndex = this.cmbParity.Items.IndexOf(initialSettings.Parity.ToString());
			this.cmbDataBits.SelectedIndex = this.cmbDataBits.Items.IndexOf(initialSettings.DataBits.ToString());
			// Baud is set through Text, so a rate that is not in the preset list still shows.
			this.cmbBaud.Text = initialSettings.BaudRate.ToString();
			this.cmbFlow.Items.Clear();
			this.cmbFlow.Items.AddRange(Enum.GetNames(typeof(Handshake)));
			this.cmbFlow.SelectedIndex = this.cmbFlow.Items.IndexOf(initialSettings.Handshake.ToString());
			this.cmbStopBits.Items.Clear();
			this.cmbStopBits.Items.AddRange(Enum.GetNames(typeof(StopBits)));
			this.cmbStopBits.SelectedIndex = this.cmbStopBits.Items.IndexOf(initialSettings.StopBits.ToString());
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			// step records which part is running so the catch can focus the field that failed: 0
			// baud, 1 data bits/flow/parity, 2 port name/stop bits.
			int step = 0;
			try
			{
				// Non-numeric text makes Convert.ToInt32 throw, and the catch then focuses the
				// baud box because step is still 0.
				this._settings.BaudRate = Convert.ToInt32(this.cmbBaud.Text.Trim());
				step = 1;
				this._settings.DataBits = Convert.ToInt32(this.cmbDataBits.Text);
				// With ignoreCase set to true, text such as "none" parses to Handshake.None.
				this._settings.Handshake = (Handshake)Enum.Parse(typeof(Handshake), this.cmbFlow.Text, true);
				this._settings.Parity = (Parity)Enum.Parse(typeof(Parity), this.cmbParity.Text, true);
				step = 2;
				if (string.IsNullOrEmpty(this.cmbPortName.Text.Trim()))
				{
					throw new Exception("Port name can not be empty");
				}
				this._settings.PortName = this.cmbPortName.Text.Trim();
				this._settings.StopBits = (StopBits)Enum.Parse(typeof(StopBits), this.cmbStopBits.Text, true);
			}
			catch (Exception exception)
			{
				switch (step)
				{
				case 0:
				{
					this.cmbBaud.Focus();
					this.cmbBaud.SelectAll();
					break;
				}
				case 1:
				{
					this.cmbDataBits.Focus();
					this.cmbDataBits.SelectAll();
					break;
				}
				case 2:
				{
					this.cmbPortName.Focus();
					this.cmbPortName.SelectAll();
					break;
				}
				}
				// Fields parsed before the failure stay written to _settings. The dialog stays
				// open so the user can correct the entry.
				MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			// This is reached only when every field parsed.
			base.DialogResult = DialogResult.OK;
			base.Close();
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			this.cmbPortName.Items.Clear();
			this.cmbPortName.Items.AddRange(GetPuertos());
		}

		private void DialogSettings_Load(object sender, EventArgs e)
		{
			if (Settings.Default["Language"] != null && !string.IsNullOrEmpty(Settings.Default["Language"].ToString().Trim()))
			{
				LanguageConfig.ChangeLanguage(Settings.Default["Language"].ToString(), this);
			}
		}

		private void btncancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		public static string[] GetPuertos()
		{
			// For each name, one trailing character that is not a digit is removed. For example,
			// "COM3x" becomes "COM3", while "COM10" is unchanged.
			string[] portNames = SerialPort.GetPortNames();
			for (int i = 0; i < portNames.Length; i++)
			{
				string item = portNames[i];
				if (item[item.Length - 1] < '0' || item[item.Length - 1] > '9')
				{
					item = item.Remove(item.Length - 1);
				}
				portNames[i] = item;
			}
			return portNames;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Every combo box except cmbPortName is created disabled, so the user can change only the
		/// port name. The other boxes keep the values the constructor selected.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DialogSettings));
			this.groupBox1 = new GroupBox();
			this.lblport = new Label();
			this.cmbPortName = new ComboBox();
			this.cmbFlow = new ComboBox();
			this.cmbStopBits = new ComboBox();
			this.cmbParity = new ComboBox();
			this.cmbBaud = new ComboBox();
			this.cmbDataBits = new ComboBox();
			this.lblcf = new Label();
			this.lblbp = new Label();
			this.lblpa = new Label();
			this.lblbd = new Label();
			this.lblvel = new Label();
			this.btnRefresh = new Button();
			this.btnApply = new Button();
			this.btncancel = new Button();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this.groupBox1.Controls.Add(this.lblport);
			this.groupBox1.Controls.Add(this.cmbPortName);
			this.groupBox1.Controls.Add(this.cmbFlow);
			this.groupBox1.Controls.Add(this.cmbStopBits);
			this.groupBox1.Controls.Add(this.cmbParity);
			this.groupBox1.Controls.Add(this.cmbBaud);
			this.groupBox1.Controls.Add(this.cmbDataBits);
			this.groupBox1.Controls.Add(this.lblcf);
			this.groupBox1.Controls.Add(this.lblbp);
			this.groupBox1.Controls.Add(this.lblpa);
			this.groupBox1.Controls.Add(this.lblbd);
			this.groupBox1.Controls.Add(this.lblvel);
			this.groupBox1.Location = new Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(464, 113);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Settings";
			this.lblport.AutoSize = true;
			this.lblport.Location = new Point(33, 23);
			this.lblport.Name = "lblport";
			this.lblport.Size = new Size(41, 13);
			this.lblport.TabIndex = 9;
			this.lblport.Text = "Puerto:";
			this.cmbPortName.FormattingEnabled = true;
			this.cmbPortName.Location = new Point(97, 18);
			this.cmbPortName.Name = "cmbPortName";
			this.cmbPortName.Size = new Size(121, 21);
			this.cmbPortName.TabIndex = 0;
			this.cmbFlow.Enabled = false;
			this.cmbFlow.FormattingEnabled = true;
			this.cmbFlow.Location = new Point(330, 45);
			this.cmbFlow.Name = "cmbFlow";
			this.cmbFlow.Size = new Size(121, 21);
			this.cmbFlow.TabIndex = 8;
			this.cmbStopBits.Enabled = false;
			this.cmbStopBits.FormattingEnabled = true;
			this.cmbStopBits.Location = new Point(330, 72);
			this.cmbStopBits.Name = "cmbStopBits";
			this.cmbStopBits.Size = new Size(121, 21);
			this.cmbStopBits.TabIndex = 7;
			this.cmbParity.Enabled = false;
			this.cmbParity.FormattingEnabled = true;
			this.cmbParity.Location = new Point(97, 45);
			this.cmbParity.Name = "cmbParity";
			this.cmbParity.Size = new Size(121, 21);
			this.cmbParity.TabIndex = 6;
			this.cmbBaud.Enabled = false;
			this.cmbBaud.FormattingEnabled = true;
			this.cmbBaud.Items.AddRange(new object[] { "600", "1200", "2400", "4800", "9600", "14400", "19200", "28800", "38400", "57600", "115200" });
			this.cmbBaud.Location = new Point(330, 18);
			this.cmbBaud.Name = "cmbBaud";
			this.cmbBaud.Size = new Size(121, 21);
			this.cmbBaud.TabIndex = 3;
			this.cmbDataBits.Enabled = false;
			this.cmbDataBits.FormattingEnabled = true;
			this.cmbDataBits.Items.AddRange(new object[] { "4", "5", "6", "7", "8", "9" });
			this.cmbDataBits.Location = new Point(97, 75);
			this.cmbDataBits.Name = "cmbDataBits";
			this.cmbDataBits.Size = new Size(121, 21);
			this.cmbDataBits.TabIndex = 5;
			this.lblcf.AutoSize = true;
			this.lblcf.Location = new Point(232, 45);
			this.lblcf.Name = "lblcf";
			this.lblcf.Size = new Size(83, 13);
			this.lblcf.TabIndex = 4;
			this.lblcf.Text = "Control de Flujo:";
			this.lblbp.AutoSize = true;
			this.lblbp.Location = new Point(248, 72);
			this.lblbp.Name = "lblbp";
			this.lblbp.Size = new Size(67, 13);
			this.lblbp.TabIndex = 3;
			this.lblbp.Text = "Bits de Paro:";
			this.lblpa.AutoSize = true;
			this.lblpa.Location = new Point(33, 53);
			this.lblpa.Name = "lblpa";
			this.lblpa.Size = new Size(46, 13);
			this.lblpa.TabIndex = 2;
			this.lblpa.Text = "Paridad:";
			this.lblbd.AutoSize = true;
			this.lblbd.Location = new Point(3, 78);
			this.lblbd.Name = "lblbd";
			this.lblbd.Size = new Size(73, 13);
			this.lblbd.TabIndex = 1;
			this.lblbd.Text = "Bits de Datos:";
			this.lblvel.AutoSize = true;
			this.lblvel.Location = new Point(258, 23);
			this.lblvel.Name = "lblvel";
			this.lblvel.Size = new Size(57, 13);
			this.lblvel.TabIndex = 0;
			this.lblvel.Text = "Velocidad:";
			this.btnRefresh.Location = new Point(482, 18);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new Size(101, 23);
			this.btnRefresh.TabIndex = 1;
			this.btnRefresh.Text = "Actualizar Puertos";
			this.btnRefresh.UseVisualStyleBackColor = true;
			this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
			this.btnApply.Location = new Point(482, 50);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new Size(101, 23);
			this.btnApply.TabIndex = 2;
			this.btnApply.Text = "OK";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new EventHandler(this.btnApply_Click);
			this.btncancel.Location = new Point(482, 84);
			this.btncancel.Name = "btncancel";
			this.btncancel.Size = new Size(101, 23);
			this.btncancel.TabIndex = 3;
			this.btncancel.Text = "Cancelar";
			this.btncancel.UseVisualStyleBackColor = true;
			this.btncancel.Click += new EventHandler(this.btncancel_Click);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(595, 134);
			base.Controls.Add(this.btncancel);
			base.Controls.Add(this.btnApply);
			base.Controls.Add(this.btnRefresh);
			base.Controls.Add(this.groupBox1);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "DialogSettings";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Configuración";
			base.Load += new EventHandler(this.DialogSettings_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
