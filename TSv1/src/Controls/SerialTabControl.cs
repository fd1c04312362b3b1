/*
 * One terminal tab that runs as a TCP server, a TCP client or a serial port, chosen from
 * PortSettings, and appends the received bytes to a MemoryDataProvider shown in the DataViewer.
 * Connect first calls Disconnect, opens one of _listener, _client or _serial, then starts the 50
 * ms read timer; Disconnect stops the timer and closes whatever is open. Each tick reads serial
 * bytes, or accepts one waiting TCP client and reads from it through ReadTcp, which also notices a
 * closed peer. Which of the three fields are set is the state ShowState turns into enabled
 * buttons. A new or restored set of settings raises PortNameChanged before reconnecting.
 */
using SensorPloter;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using TSv1.Dialogs;
using TSv1.Entities;
using TSv1.Properties;

namespace TSv1.Controls
{
    /// <summary>
    /// One tab of the terminal: a serial port, a TCP client or a TCP server, whose received bytes
    /// are shown in a DataViewer. Received data is taken in by polling on a UI timer, since
    /// SerialPort.DataReceived is not raised under Mono.
    /// </summary>
    public class SerialTabControl : UserControl
    {
        /// <summary>
        /// Raised after PortSettings is replaced and before Connect, so handlers read the new
        /// settings.
        /// </summary>
        public event EventHandler PortNameChanged;

        /// <summary>
        /// Replaced by the constructor, SetSettings and the settings dialog; GetSettings hands out
        /// a clone.
        /// </summary>
        public PortSettings PortSettings { get; private set; }

        /// <summary>
        /// Set as the viewer's data provider in the constructor; the Clear button empties it.
        /// </summary>
        private readonly MemoryDataProvider _data = new MemoryDataProvider();
        private SerialPort _serial;
        /// <summary>
        /// Set only in server mode; _client then stays null until a client is accepted.
        /// </summary>
        private TcpListener _listener;
        /// <summary>
        /// The TCP connection: to the server in client mode, or the one accepted client in server
        /// mode.
        /// </summary>
        private TcpClient _client;

        public SerialTabControl()
        {
            this.InitializeComponent();
            this.PortSettings = new PortSettings();
            // Wired before any connection so the first bytes received are already shown.
            this.dataViewer.DataProvider = this._data;
            this.ShowState("Desconectado");
        }

        /// <summary>
        /// Connects with the settings given.
        /// </summary>
        public SerialTabControl(PortSettings settings) : this()
        {
            // this() runs first, so the controls exist; the settings must be set before Connect
            // reads them.
            this.PortSettings = settings;
            this.Connect();
        }

        /// <summary>
        /// Takes the settings of a restored tab, raises PortNameChanged and connects.
        /// </summary>
        public void SetSettings(SerialPageSettings settings)
        {
            this.PortSettings = settings.PortSettings;
            this.PortNameChanged?.Invoke(this, EventArgs.Empty);
            this.Connect();
        }

        public SerialPageSettings GetSettings()
        {
            // A clone, so a caller changing the saved settings does not change this tab's.
            return new SerialPageSettings { PortSettings = this.PortSettings.Clone() };
        }

        /// <summary>
        /// A connection that fails is shown in the tab.
        /// </summary>
        private void Connect()
        {
            // Reconnecting with new settings closes the previous port or socket first; the
            // "Desconectado" it shows is replaced below.
            this.Disconnect();
            string state;
            try
            {
                // The server flag is tested first, so with both flags set the tab is a server.
                if (this.PortSettings.TcpCommunicationServer)
                {
                    // IPAddress.Any listens on every local interface.
                    this._listener = new TcpListener(IPAddress.Any, this.PortSettings.TcpPort);
                    this._listener.Start();
                    state = "Esperando cliente en el puerto " + this.PortSettings.TcpPort;
                }
                else if (this.PortSettings.TcpCommunication)
                {
                    this._client = new TcpClient();
                    // Blocks the UI thread until connected or failed.
                    this._client.Connect(this.PortSettings.TcpHost, this.PortSettings.TcpPort);
                    state = "Conectado a " + this.PortSettings.TcpHost + ":" + this.PortSettings.TcpPort;
                }
                else
                {
                    this._serial = this.PortSettings.OpenPort();
                    state = "Conectado a " + this.PortSettings.PortName;
                }
            }
            catch (Exception exception)
            {
                // Closes anything made before the failure, such as a TcpClient whose Connect
                // threw, before the error replaces "Desconectado".
                this.Disconnect();
                this.ShowState("Error: " + exception.Message);
                return;
            }
            // Reached only on success, so a failed tab does not poll.
            this.tmrRead.Start();
            this.ShowState(state);
        }

        public void Disconnect()
        {
            this.tmrRead.Stop();
            if (this._serial != null)
            {
                this._serial.Close();
                this._serial = null;
            }
            if (this._client != null)
            {
                this._client.Close();
                this._client = null;
            }
            if (this._listener != null)
            {
                this._listener.Stop();
                this._listener = null;
            }
            this.ShowState("Desconectado");
        }

        private void ShowState(string state)
        {
            // A server still waiting for a client counts as connected, which enables Send; the
            // send handler then writes to neither target.
            bool connected = this._serial != null || this._client != null || this._listener != null;
            this.lblStatus.Text = state;
            this.btnConnect.Enabled = !connected;
            this.btnDisconnect.Enabled = connected;
            this.btnSend.Enabled = connected;
        }

        private void tmrRead_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this._serial != null)
                {
                    // The count passed on is what Read returned, which can be less than the
                    // buffer.
                    byte[] buffer = new byte[this._serial.BytesToRead];
                    if (buffer.Length > 0)
                    {
                        this._data.AddBytes(buffer, 0, this._serial.Read(buffer, 0, buffer.Length));
                    }
                    // In serial mode the TCP steps are skipped.
                    return;
                }
                // Pending is asked only while no client is held, so one client is served at a time
                // and others wait in the listener's backlog.
                if (this._listener != null && this._client == null && this._listener.Pending())
                {
                    this._client = this._listener.AcceptTcpClient();
                    this.ShowState("Cliente conectado: " + this._client.Client.RemoteEndPoint);
                }
                if (this._client != null)
                {
                    this.ReadTcp();
                }
            }
            catch (Exception exception)
            {
                // Any read or accept error closes the whole tab, the listener included.
                this.Disconnect();
                this.ShowState("Error: " + exception.Message);
            }
        }

        /// <summary>
        /// A socket that is readable with nothing to read was closed by the peer: a client tab is
        /// then disconnected, a server tab waits for the next client.
        /// </summary>
        private void ReadTcp()
        {
            Socket socket = this._client.Client;
            // Receive returns how many bytes it read, and only that many are added.
            if (socket.Available > 0)
            {
                byte[] buffer = new byte[socket.Available];
                this._data.AddBytes(buffer, 0, socket.Receive(buffer));
            }
            else if (socket.Poll(0, SelectMode.SelectRead))
            {
                this._client.Close();
                this._client = null;
                // A null listener marks client mode.
                if (this._listener == null)
                {
                    this.Disconnect();
                    this.ShowState("Conexión cerrada");
                }
                else
                {
                    this.ShowState("Esperando cliente en el puerto " + this.PortSettings.TcpPort);
                }
            }
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // Characters outside ASCII become "?", and no line end is added.
            byte[] bytes = Encoding.ASCII.GetBytes(this.txtSend.Text);
            try
            {
                if (this._serial != null)
                {
                    this._serial.Write(bytes, 0, bytes.Length);
                }
                else if (this._client != null)
                {
                    this._client.GetStream().Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception exception)
            {
                // A send error is only shown; the connection stays open.
                this.lblStatus.Text = "Error: " + exception.Message;
            }
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            this.Connect();
        }

        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            this.Disconnect();
        }

        /// <summary>
        /// On OK the tab reconnects with the new settings and is retitled.
        /// </summary>
        private void btnSettings_Click(object sender, EventArgs e)
        {
            SettingsDialog dialog = new SettingsDialog(this.PortSettings);
            if (dialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // Connect then runs even if nothing changed.
            this.PortSettings = dialog.PortSettings;
            this.PortNameChanged?.Invoke(this, EventArgs.Empty);
            this.Connect();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            this._data.Clear();
        }

        private void SerialTabControl_Load(object sender, EventArgs e)
        {
            // Applies a stored, non-blank language to this control's texts.
            if (Settings.Default["Language"] != null && !string.IsNullOrEmpty(Settings.Default["Language"].ToString().Trim()))
            {
                LanguageConfig.ChangeLanguage(Settings.Default["Language"].ToString(), this);
            }
        }

        /// <summary>
        /// The connection is closed with the tab.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Closes the port or sockets and stops the timer before the components, which hold
                // the timer, are disposed.
                this.Disconnect();
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// tmrRead is made in the components container so it is disposed with it; it ticks every 50
        /// ms while started.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.btnConnect = new Button();
            this.btnDisconnect = new Button();
            this.btnSettings = new Button();
            this.btnClear = new Button();
            this.lblStatus = new Label();
            this.dataViewer = new DataViewer();
            this.txtSend = new TextBox();
            this.btnSend = new Button();
            this.tmrRead = new Timer(this.components);
            this.SuspendLayout();
            this.btnConnect.Location = new Point(3, 3);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new Size(101, 25);
            this.btnConnect.TabIndex = 0;
            this.btnConnect.Text = "Conectar";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new EventHandler(this.btnConnect_Click);
            this.btnDisconnect.Location = new Point(110, 3);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Size = new Size(101, 25);
            this.btnDisconnect.TabIndex = 1;
            this.btnDisconnect.Text = "Desconectar";
            this.btnDisconnect.UseVisualStyleBackColor = true;
            this.btnDisconnect.Click += new EventHandler(this.btnDisconnect_Click);
            this.btnSettings.Location = new Point(217, 3);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new Size(101, 25);
            this.btnSettings.TabIndex = 2;
            this.btnSettings.Text = "Configurar";
            this.btnSettings.UseVisualStyleBackColor = true;
            this.btnSettings.Click += new EventHandler(this.btnSettings_Click);
            this.btnClear.Location = new Point(324, 3);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(101, 25);
            this.btnClear.TabIndex = 3;
            this.btnClear.Text = "Limpiar";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new Point(436, 9);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(0, 13);
            this.lblStatus.TabIndex = 4;
            this.dataViewer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataViewer.AutoBytesPerLine = true;
            this.dataViewer.AutoScrollToBottom = true;
            this.dataViewer.BackColor = Color.White;
            this.dataViewer.Location = new Point(3, 34);
            this.dataViewer.Name = "dataViewer";
            this.dataViewer.Size = new Size(794, 330);
            this.dataViewer.TabIndex = 5;
            this.txtSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSend.Location = new Point(3, 372);
            this.txtSend.Name = "txtSend";
            this.txtSend.Size = new Size(687, 20);
            this.txtSend.TabIndex = 6;
            this.btnSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSend.Location = new Point(696, 370);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new Size(101, 25);
            this.btnSend.TabIndex = 7;
            this.btnSend.Text = "Enviar";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            this.tmrRead.Interval = 50;
            this.tmrRead.Tick += new EventHandler(this.tmrRead_Tick);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.txtSend);
            this.Controls.Add(this.dataViewer);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.btnDisconnect);
            this.Controls.Add(this.btnConnect);
            this.Name = "SerialTabControl";
            this.Size = new Size(800, 400);
            this.Load += new EventHandler(this.SerialTabControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private IContainer components;
        private Button btnConnect;
        private Button btnDisconnect;
        private Button btnSettings;
        private Button btnClear;
        private Label lblStatus;
        private DataViewer dataViewer;
        private TextBox txtSend;
        private Button btnSend;
        private Timer tmrRead;
    }
}
