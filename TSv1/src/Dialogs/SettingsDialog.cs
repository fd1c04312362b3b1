/*
 * A modal form that edits a copy of a tab's PortSettings for one of three connection kinds: serial
 * port, TCP client or TCP server. The constructor fills the controls from the copy, and
 * cmbKind_SelectedIndexChanged enables only the fields of the chosen kind. btnApply_Click parses
 * and checks those fields into the copy, then closes with OK; on a bad value it shows the error
 * and stays open. On Load the texts switch to the saved language when one is set.
 */
using SensorPloter;
using TSv1.Entities;
using TSv1.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO.Ports;
namespace TSv1.Dialogs
{
	/// <summary>
	/// Edits a tab's connection: a serial port, a TCP client or a TCP server.
	/// </summary>
	public class SettingsDialog : Form
	{
		/// <summary>
		/// Indexes into cmbKind's items, which InitializeComponent adds in the order Serial, TCP
		/// client, TCP server.
		/// </summary>
		private const int KindSerial = 0;

		private const int KindTcpClient = 1;

		private const int KindTcpServer = 2;

		/// <summary>
		/// Written field by field in btnApply_Click, so values parsed before a failing step keep
		/// their new values in this copy.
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

		private GroupBox groupBox2;

		private Label lblkind;

		private ComboBox cmbKind;

		private Label lbldesc;

		private TextBox txtDescription;

		private Label lblhost;

		private TextBox txtHost;

		private Label lbltcpport;

		private TextBox txtTcpPort;

		public PortSettings PortSettings
		{
			get
			{
				return this._settings;
			}
		}

		public SettingsDialog(PortSettings initialSettings)
		{
			this.InitializeComponent();
			// Edits go to the copy, which PortSettings hands back after OK.
			this._settings = initialSettings.Clone();
			this.cmbPortName.Items.AddRange(DialogSettings.GetPuertos());
			this.cmbPortName.Text = this._settings.PortName;
			this.cmbParity.Items.AddRange(Enum.GetNames(typeof(Parity)));
			// IndexOf gives -1 when the saved value is not among the names, which leaves the list
			// with no selection.
			this.cmbParity.SelectedIndex = this.cmbParity.Items.IndexOf(this._settings.Parity.ToString());
			// The items are "5" to "8", so any other saved value leaves no selection.
			this.cmbDataBits.SelectedIndex = this.cmbDataBits.Items.IndexOf(this._settings.DataBits.ToString());
			// This combo is editable, so a rate that is not in the list still shows.
			this.cmbBaud.Text = this._settings.BaudRate.ToString();
			this.cmbFlow.Items.AddRange(Enum.GetNames(typeof(Handshake)));
			this.cmbFlow.SelectedIndex = this.cmbFlow.Items.IndexOf(this._settings.Handshake.ToString());
			this.cmbStopBits.Items.AddRange(Enum.GetNames(typeof(StopBits)));
			this.cmbStopBits.SelectedIndex = this.cmbStopBits.Items.IndexOf(this._settings.StopBits.ToString());
			// The server flag is checked first and wins if both flags are set. Changing the index
			// also raises cmbKind_SelectedIndexChanged, which enables the fields for the starting
			// kind.
			this.cmbKind.SelectedIndex = this._settings.TcpCommunicationServer ? KindTcpServer : (this._settings.TcpCommunication ? KindTcpClient : KindSerial);
			this.txtDescription.Text = this._settings.PortShortDescription;
			this.txtHost.Text = this._settings.TcpHost;
			this.txtTcpPort.Text = this._settings.TcpPort.ToString();
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			// step records which part is running so the catch can focus the field that failed: 0
			// baud, 1 data bits/flow/parity, 2 port name/stop bits, 3 host, 4 TCP port.
			int step = 0;
			try
			{
				if (this.cmbKind.SelectedIndex == KindSerial)
				{
					step = 0;
					// Non-numeric text makes Convert.ToInt32 throw, and the catch below handles
					// it.
					this._settings.BaudRate = Convert.ToInt32(this.cmbBaud.Text.Trim());
					step = 1;
					this._settings.DataBits = Convert.ToInt32(this.cmbDataBits.Text);
					// Parsing ignores case; an empty text, left by a list with no selection,
					// throws.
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
				else
				{
					step = 3;
					// Only a client needs a host. A server still stores whatever txtHost holds.
					if (this.cmbKind.SelectedIndex == KindTcpClient && string.IsNullOrEmpty(this.txtHost.Text.Trim()))
					{
						throw new Exception("Host can not be empty");
					}
					step = 4;
					int tcpPort = Convert.ToInt32(this.txtTcpPort.Text.Trim());
					if (tcpPort < 1 || tcpPort > 65535)
					{
						throw new Exception("TCP port must be between 1 and 65535");
					}
					this._settings.TcpHost = this.txtHost.Text.Trim();
					this._settings.TcpPort = tcpPort;
				}
				// For a serial connection both flags end up false.
				this._settings.TcpCommunication = this.cmbKind.SelectedIndex == KindTcpClient;
				this._settings.TcpCommunicationServer = this.cmbKind.SelectedIndex == KindTcpServer;
				this._settings.PortShortDescription = this.txtDescription.Text.Trim();
			}
			catch (Exception exception)
			{
				// The dialog stays open for correction, with the failing field focused.
				Control[] fields = new Control[] { this.cmbBaud, this.cmbDataBits, this.cmbPortName, this.txtHost, this.txtTcpPort };
				// step indexes this array. For example, an empty port name fails at step 2, which
				// focuses cmbPortName. A bad flow or parity fails at step 1 and focuses
				// cmbDataBits.
				fields[step].Focus();
				MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			base.DialogResult = DialogResult.OK;
			base.Close();
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			this.cmbPortName.Items.Clear();
			this.cmbPortName.Items.AddRange(DialogSettings.GetPuertos());
		}

		private void SettingsDialog_Load(object sender, EventArgs e)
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

		/// <summary>
		/// Only the fields of the chosen kind of connection can be edited.
		/// </summary>
		private void cmbKind_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.groupBox1.Enabled = this.cmbKind.SelectedIndex == KindSerial;
			this.btnRefresh.Enabled = this.groupBox1.Enabled;
			this.txtHost.Enabled = this.cmbKind.SelectedIndex == KindTcpClient;
			this.txtTcpPort.Enabled = this.cmbKind.SelectedIndex != KindSerial;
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
		/// cmbKind's items must stay in the order of the Kind constants. Its handler is attached
		/// here, before the constructor sets its index.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SettingsDialog));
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
			this.groupBox2 = new GroupBox();
			this.lblkind = new Label();
			this.cmbKind = new ComboBox();
			this.lbldesc = new Label();
			this.txtDescription = new TextBox();
			this.lblhost = new Label();
			this.txtHost = new TextBox();
			this.lbltcpport = new Label();
			this.txtTcpPort = new TextBox();
			this.btnRefresh = new Button();
			this.btnApply = new Button();
			this.btncancel = new Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			base.SuspendLayout();
			this.groupBox2.Controls.Add(this.lblkind);
			this.groupBox2.Controls.Add(this.cmbKind);
			this.groupBox2.Controls.Add(this.lbldesc);
			this.groupBox2.Controls.Add(this.txtDescription);
			this.groupBox2.Controls.Add(this.lblhost);
			this.groupBox2.Controls.Add(this.txtHost);
			this.groupBox2.Controls.Add(this.lbltcpport);
			this.groupBox2.Controls.Add(this.txtTcpPort);
			this.groupBox2.Location = new Point(12, 12);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(464, 81);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Conexión";
			this.lblkind.AutoSize = true;
			this.lblkind.Location = new Point(33, 23);
			this.lblkind.Name = "lblkind";
			this.lblkind.Size = new Size(31, 13);
			this.lblkind.Text = "Tipo:";
			this.cmbKind.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbKind.Items.AddRange(new object[] { "Serial", "TCP Cliente", "TCP Servidor" });
			this.cmbKind.Location = new Point(97, 18);
			this.cmbKind.Name = "cmbKind";
			this.cmbKind.Size = new Size(121, 21);
			this.cmbKind.TabIndex = 0;
			this.cmbKind.SelectedIndexChanged += new EventHandler(this.cmbKind_SelectedIndexChanged);
			this.lbldesc.AutoSize = true;
			this.lbldesc.Location = new Point(3, 50);
			this.lbldesc.Name = "lbldesc";
			this.lbldesc.Size = new Size(66, 13);
			this.lbldesc.Text = "Descripción:";
			this.txtDescription.Location = new Point(97, 47);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new Size(121, 20);
			this.txtDescription.TabIndex = 1;
			this.lblhost.AutoSize = true;
			this.lblhost.Location = new Point(283, 23);
			this.lblhost.Name = "lblhost";
			this.lblhost.Size = new Size(32, 13);
			this.lblhost.Text = "Host:";
			this.txtHost.Location = new Point(330, 18);
			this.txtHost.Name = "txtHost";
			this.txtHost.Size = new Size(121, 20);
			this.txtHost.TabIndex = 2;
			this.lbltcpport.AutoSize = true;
			this.lbltcpport.Location = new Point(247, 50);
			this.lbltcpport.Name = "lbltcpport";
			this.lbltcpport.Size = new Size(68, 13);
			this.lbltcpport.Text = "Puerto TCP:";
			this.txtTcpPort.Location = new Point(330, 47);
			this.txtTcpPort.Name = "txtTcpPort";
			this.txtTcpPort.Size = new Size(121, 20);
			this.txtTcpPort.TabIndex = 3;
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
			this.groupBox1.Location = new Point(12, 99);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(464, 113);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Serial";
			this.lblport.AutoSize = true;
			this.lblport.Location = new Point(33, 23);
			this.lblport.Name = "lblport";
			this.lblport.Size = new Size(41, 13);
			this.lblport.Text = "Puerto:";
			this.cmbPortName.FormattingEnabled = true;
			this.cmbPortName.Location = new Point(97, 18);
			this.cmbPortName.Name = "cmbPortName";
			this.cmbPortName.Size = new Size(121, 21);
			this.cmbPortName.TabIndex = 0;
			this.cmbFlow.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbFlow.Location = new Point(330, 45);
			this.cmbFlow.Name = "cmbFlow";
			this.cmbFlow.Size = new Size(121, 21);
			this.cmbFlow.TabIndex = 4;
			this.cmbStopBits.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbStopBits.Location = new Point(330, 72);
			this.cmbStopBits.Name = "cmbStopBits";
			this.cmbStopBits.Size = new Size(121, 21);
			this.cmbStopBits.TabIndex = 5;
			this.cmbParity.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbParity.Location = new Point(97, 45);
			this.cmbParity.Name = "cmbParity";
			this.cmbParity.Size = new Size(121, 21);
			this.cmbParity.TabIndex = 1;
			this.cmbBaud.FormattingEnabled = true;
			this.cmbBaud.Items.AddRange(new object[] { "600", "1200", "2400", "4800", "9600", "14400", "19200", "28800", "38400", "57600", "115200" });
			this.cmbBaud.Location = new Point(330, 18);
			this.cmbBaud.Name = "cmbBaud";
			this.cmbBaud.Size = new Size(121, 21);
			this.cmbBaud.TabIndex = 3;
			this.cmbDataBits.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbDataBits.Items.AddRange(new object[] { "5", "6", "7", "8" });
			this.cmbDataBits.Location = new Point(97, 75);
			this.cmbDataBits.Name = "cmbDataBits";
			this.cmbDataBits.Size = new Size(121, 21);
			this.cmbDataBits.TabIndex = 2;
			this.lblcf.AutoSize = true;
			this.lblcf.Location = new Point(232, 45);
			this.lblcf.Name = "lblcf";
			this.lblcf.Size = new Size(83, 13);
			this.lblcf.Text = "Control de Flujo:";
			this.lblbp.AutoSize = true;
			this.lblbp.Location = new Point(248, 72);
			this.lblbp.Name = "lblbp";
			this.lblbp.Size = new Size(67, 13);
			this.lblbp.Text = "Bits de Paro:";
			this.lblpa.AutoSize = true;
			this.lblpa.Location = new Point(33, 53);
			this.lblpa.Name = "lblpa";
			this.lblpa.Size = new Size(46, 13);
			this.lblpa.Text = "Paridad:";
			this.lblbd.AutoSize = true;
			this.lblbd.Location = new Point(3, 78);
			this.lblbd.Name = "lblbd";
			this.lblbd.Size = new Size(73, 13);
			this.lblbd.Text = "Bits de Datos:";
			this.lblvel.AutoSize = true;
			this.lblvel.Location = new Point(258, 23);
			this.lblvel.Name = "lblvel";
			this.lblvel.Size = new Size(57, 13);
			this.lblvel.Text = "Velocidad:";
			this.btnRefresh.Location = new Point(482, 105);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new Size(101, 23);
			this.btnRefresh.TabIndex = 2;
			this.btnRefresh.Text = "Actualizar Puertos";
			this.btnRefresh.UseVisualStyleBackColor = true;
			this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
			this.btnApply.Location = new Point(482, 18);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new Size(101, 23);
			this.btnApply.TabIndex = 3;
			this.btnApply.Text = "OK";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new EventHandler(this.btnApply_Click);
			this.btncancel.Location = new Point(482, 50);
			this.btncancel.Name = "btncancel";
			this.btncancel.Size = new Size(101, 23);
			this.btncancel.TabIndex = 4;
			this.btncancel.Text = "Cancelar";
			this.btncancel.UseVisualStyleBackColor = true;
			this.btncancel.Click += new EventHandler(this.btncancel_Click);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(595, 224);
			base.Controls.Add(this.btncancel);
			base.Controls.Add(this.btnApply);
			base.Controls.Add(this.btnRefresh);
			base.Controls.Add(this.groupBox1);
			base.Controls.Add(this.groupBox2);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "SettingsDialog";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Configuración";
			base.Load += new EventHandler(this.SettingsDialog_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
