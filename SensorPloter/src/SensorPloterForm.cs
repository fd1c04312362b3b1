/*
 * Reads the port on a 50 ms UI timer, cuts the text into lines, turns each line's numbers into one
 * sample and draws the latest samples in pbPlot. The connect handler opens the port from
 * _settings, clears the partial-line buffer and starts the timer; Disconnect stops the timer,
 * closes the port and sets _port back to null, and ShowStatus enables the buttons from whether
 * _port is set. The receive path, the Clear button and the Paint handler share _samples and
 * _sampleCount, and Paint numbers the x axis from those two. Load applies the stored language.
 */
using SensorPloter.Properties;
using SensorPloter.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Windows.Forms;
namespace SensorPloter
{
	/// <summary>
	/// Main window: connects to a serial port and plots each received line of numbers, one curve
	/// per column.
	/// </summary>
	public class SensorPloterForm : Form
	{
		/// <summary>
		/// How many of the latest samples are kept and drawn.
		/// </summary>
		public const int MaxSamples = 500;

		/// <summary>
		/// Space and tab split as well, and empty parts are dropped, so "1, 2" and "1 ,,2" both
		/// give two parts.
		/// </summary>
		private static readonly char[] Separators = new char[] { ',', ';', ' ', '\t' };

		/// <summary>
		/// Columns past the eighth reuse these colours: column 8 is red again (8 % 8 = 0).
		/// </summary>
		private static readonly Color[] CurveColors = new Color[] { Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.Magenta, Color.Teal };

		private string language;

		/// <summary>
		/// Replaced only when the settings dialog returns OK; ShowStatus disables that button while
		/// connected.
		/// </summary>
		private PortSettings _settings = new PortSettings();

		/// <summary>
		/// Null means disconnected; ShowStatus and Disconnect use it as the connection state.
		/// </summary>
		private SerialPort _port;

		/// <summary>
		/// Text received after the last line end, completed by the next read.
		/// </summary>
		private string _pending = "";

		/// <summary>
		/// Oldest first, at most MaxSamples entries; rows may differ in length when lines have
		/// different numbers of values.
		/// </summary>
		private readonly List<double[]> _samples = new List<double[]>();

		/// <summary>
		/// Number of samples received since the last clear; x of the newest sample.
		/// </summary>
		private int _sampleCount;

		private IContainer components;

		private Button btnSettings;

		private Button btnConnect;

		private Button btnDisconnect;

		private Button btnClear;

		private Button btnAbout;

		private Label lblStatus;

		private PictureBox pbPlot;

		private Timer tmrRead;

		public string Language
		{
			get
			{
				return this.language;
			}
			set
			{
				this.language = value;
				// The value is also stored under the "Language" setting, which Load reads when the
				// window opens.
				Settings.Default["Language"] = value;
			}
		}

		public SensorPloterForm()
		{
			this.InitializeComponent();
			// Needs the controls made by InitializeComponent; with _port null it enables only
			// Connect and Settings.
			this.ShowStatus();
		}

		private void SensorPloterForm_Load(object sender, EventArgs e)
		{
			if (Settings.Default["Language"] != null && !string.IsNullOrEmpty(Settings.Default["Language"].ToString().Trim()))
			{
				LanguageConfig.ChangeLanguage(Settings.Default["Language"].ToString(), this);
			}
		}

		private void btnSettings_Click(object sender, EventArgs e)
		{
			// The dialog gets the current settings; its result is used only on OK.
			DialogSettings dialog = new DialogSettings(this._settings);
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				this._settings = dialog.PortSettings;
				this.ShowStatus();
			}
		}

		private void btnConnect_Click(object sender, EventArgs e)
		{
			try
			{
				// OpenPort disposes the port itself when opening fails, so on an exception _port
				// stays null and nothing is left to close.
				this._port = this._settings.OpenPort();
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			// Drops text left from an earlier connection, which would otherwise be prefixed to the
			// first new line.
			this._pending = "";
			this.tmrRead.Start();
			this.ShowStatus();
		}

		private void btnDisconnect_Click(object sender, EventArgs e)
		{
			this.Disconnect();
		}

		private void btnClear_Click(object sender, EventArgs e)
		{
			this._samples.Clear();
			// Both are reset so the x numbers restart at 0.
			this._sampleCount = 0;
			this.pbPlot.Invalidate();
		}

		private void btnAbout_Click(object sender, EventArgs e)
		{
			new DialogAboutForm().ShowDialog(this);
		}

		/// <summary>
		/// DataReceived is not raised under Mono, so what is waiting is read on this UI timer.
		/// </summary>
		private void tmrRead_Tick(object sender, EventArgs e)
		{
			string text;
			try
			{
				// Nothing waiting: returns without repainting.
				if (this._port.BytesToRead == 0)
				{
					return;
				}
				text = this._port.ReadExisting();
			}
			catch (Exception exception)
			{
				// The timer is stopped before the message box; a WinForms timer keeps ticking
				// while a modal box runs its message loop.
				this.Disconnect();
				MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			this.AddReceivedText(text);
		}

		/// <summary>
		/// Adds one sample per complete line; the part after the last line end waits for the next
		/// call.
		/// </summary>
		private void AddReceivedText(string text)
		{
			// Example: pending "1,2" and text "3\n4,5\n6" give "1,23", "4,5" and "6", so samples
			// [1, 23] and [4, 5] are added and "6" waits. A "\r" before "\n" stays on the line and
			// is removed by the Trim in ParseLine.
			string[] lines = (this._pending + text).Split('\n');
			// The last piece is the unfinished tail, or "" when the text ends with "\n".
			this._pending = lines[lines.Length - 1];
			for (int i = 0; i < lines.Length - 1; i++)
			{
				double[] values = ParseLine(lines[i]);
				// Blank or all-text lines add no sample and are not counted.
				if (values.Length == 0)
				{
					continue;
				}
				this._samples.Add(values);
				// Keeps counting after old samples are dropped, so _sampleCount - _samples.Count
				// is the number of the oldest kept sample.
				this._sampleCount++;
				if (this._samples.Count > MaxSamples)
				{
					this._samples.RemoveAt(0);
				}
			}
			this.pbPlot.Invalidate();
		}

		/// <summary>
		/// The numbers of one line, in column order; words between them are skipped.
		/// </summary>
		private static double[] ParseLine(string line)
		{
			List<double> values = new List<double>();
			// Example: "t=5; 3.5 abc -2e1" splits into "t=5", "3.5", "abc", "-2e1" and yields 3.5
			// and -20.
			foreach (string part in line.Split(Separators, StringSplitOptions.RemoveEmptyEntries))
			{
				double value;
				// Invariant culture makes "." the decimal point whatever the system language.
				if (double.TryParse(part.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				{
					values.Add(value);
				}
			}
			return values.ToArray();
		}

		private void Disconnect()
		{
			// Stopped first so no tick reads from a port being closed.
			this.tmrRead.Stop();
			if (this._port != null)
			{
				this._port.Close();
				this._port = null;
			}
			this.ShowStatus();
		}

		private void ShowStatus()
		{
			bool connected = this._port != null;
			this.lblStatus.Text = "Puerto: " + this._settings.PortName + (connected ? " (conectado)" : " (desconectado)");
			this.btnConnect.Enabled = !connected;
			this.btnDisconnect.Enabled = connected;
			this.btnSettings.Enabled = !connected;
		}

		private void SensorPloterForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.Disconnect();
		}

		/// <summary>
		/// x is the sample number and y is scaled to the lowest and highest value shown, so the
		/// samples kept span the whole area.
		/// </summary>
		private void pbPlot_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// Leaves 50 px on the left for the y labels, 10 px on top and right, and 20 px below
			// for the x labels.
			Rectangle area = new Rectangle(50, 10, this.pbPlot.ClientSize.Width - 60, this.pbPlot.ClientSize.Height - 30);
			g.Clear(Color.White);
			g.DrawRectangle(Pens.Gray, area);
			// With no samples, or a window too small for the area, only the frame is drawn.
			if (this._samples.Count == 0 || area.Width <= 0 || area.Height <= 0)
			{
				return;
			}
			// One range over every column of every kept sample, so all curves share one y scale.
			double min = double.MaxValue;
			double max = double.MinValue;
			int columns = 0;
			foreach (double[] sample in this._samples)
			{
				columns = Math.Max(columns, sample.Length);
				foreach (double value in sample)
				{
					min = Math.Min(min, value);
					max = Math.Max(max, value);
				}
			}
			// Equal values would divide by zero below; all values 5 give the range 4 to 6 and a
			// flat line in the middle.
			if (max == min)
			{
				max += 1;
				min -= 1;
			}
			// Example: 620 samples received with 500 kept labels the x axis 120 to 619.
			int first = this._sampleCount - this._samples.Count;
			g.DrawString(max.ToString("G4", CultureInfo.InvariantCulture), this.Font, Brushes.Black, 2, area.Top);
			g.DrawString(min.ToString("G4", CultureInfo.InvariantCulture), this.Font, Brushes.Black, 2, area.Bottom - this.Font.Height);
			g.DrawString(first.ToString(), this.Font, Brushes.Black, area.Left, area.Bottom + 2);
			g.DrawString((this._sampleCount - 1).ToString(), this.Font, Brushes.Black, area.Right - 30, area.Bottom + 2);
			// Count - 1 gaps fill the width: 500 samples over 700 px gives about 1.403 px each;
			// Math.Max keeps one sample from dividing by zero.
			float xStep = (float)area.Width / Math.Max(1, this._samples.Count - 1);
			for (int column = 0; column < columns; column++)
			{
				using (Pen pen = new Pen(CurveColors[column % CurveColors.Length], 2f))
				{
					PointF? previous = null;
					for (int i = 0; i < this._samples.Count; i++)
					{
						// A sample without this column breaks the curve; the next point starts a
						// new piece.
						if (column >= this._samples[i].Length)
						{
							previous = null;
							continue;
						}
						// min maps to area.Bottom and max to area.Top: with 0 to 10 and a height
						// of 100, the value 2.5 lies 25 px above the bottom.
						PointF point = new PointF(area.Left + i * xStep, (float)(area.Bottom - (this._samples[i][column] - min) / (max - min) * area.Height));
						if (previous.HasValue)
						{
							g.DrawLine(pen, previous.Value, point);
						}
						else
						{
							// The first point of a piece is drawn as a 3 by 3 square so a point
							// with no neighbours is still seen.
							g.FillRectangle(pen.Brush, point.X - 1, point.Y - 1, 3, 3);
						}
						previous = point;
					}
				}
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
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SensorPloterForm));
			this.btnSettings = new Button();
			this.btnConnect = new Button();
			this.btnDisconnect = new Button();
			this.btnClear = new Button();
			this.btnAbout = new Button();
			this.lblStatus = new Label();
			this.pbPlot = new PictureBox();
			this.tmrRead = new Timer(this.components);
			((ISupportInitialize)this.pbPlot).BeginInit();
			base.SuspendLayout();
			this.btnSettings.Location = new Point(12, 12);
			this.btnSettings.Name = "btnSettings";
			this.btnSettings.Size = new Size(101, 23);
			this.btnSettings.TabIndex = 0;
			this.btnSettings.Text = "Configurar";
			this.btnSettings.UseVisualStyleBackColor = true;
			this.btnSettings.Click += new EventHandler(this.btnSettings_Click);
			this.btnConnect.Location = new Point(119, 12);
			this.btnConnect.Name = "btnConnect";
			this.btnConnect.Size = new Size(101, 23);
			this.btnConnect.TabIndex = 1;
			this.btnConnect.Text = "Conectar";
			this.btnConnect.UseVisualStyleBackColor = true;
			this.btnConnect.Click += new EventHandler(this.btnConnect_Click);
			this.btnDisconnect.Location = new Point(226, 12);
			this.btnDisconnect.Name = "btnDisconnect";
			this.btnDisconnect.Size = new Size(101, 23);
			this.btnDisconnect.TabIndex = 2;
			this.btnDisconnect.Text = "Desconectar";
			this.btnDisconnect.UseVisualStyleBackColor = true;
			this.btnDisconnect.Click += new EventHandler(this.btnDisconnect_Click);
			this.btnClear.Location = new Point(333, 12);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new Size(101, 23);
			this.btnClear.TabIndex = 3;
			this.btnClear.Text = "Limpiar";
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new EventHandler(this.btnClear_Click);
			this.btnAbout.Location = new Point(440, 12);
			this.btnAbout.Name = "btnAbout";
			this.btnAbout.Size = new Size(101, 23);
			this.btnAbout.TabIndex = 4;
			this.btnAbout.Text = "Acerca de";
			this.btnAbout.UseVisualStyleBackColor = true;
			this.btnAbout.Click += new EventHandler(this.btnAbout_Click);
			this.lblStatus.AutoSize = true;
			this.lblStatus.Location = new Point(556, 17);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new Size(0, 13);
			this.lblStatus.TabIndex = 5;
			this.pbPlot.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pbPlot.BorderStyle = BorderStyle.FixedSingle;
			this.pbPlot.Location = new Point(12, 41);
			this.pbPlot.Name = "pbPlot";
			this.pbPlot.Size = new Size(776, 397);
			this.pbPlot.TabIndex = 6;
			this.pbPlot.TabStop = false;
			this.pbPlot.Paint += new PaintEventHandler(this.pbPlot_Paint);
			this.pbPlot.Resize += (s, e) => this.pbPlot.Invalidate();
			this.tmrRead.Interval = 50;
			this.tmrRead.Tick += new EventHandler(this.tmrRead_Tick);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(800, 450);
			base.Controls.Add(this.pbPlot);
			base.Controls.Add(this.lblStatus);
			base.Controls.Add(this.btnAbout);
			base.Controls.Add(this.btnClear);
			base.Controls.Add(this.btnDisconnect);
			base.Controls.Add(this.btnConnect);
			base.Controls.Add(this.btnSettings);
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.Name = "SensorPloterForm";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Graficador de Sensores";
			base.Load += new EventHandler(this.SensorPloterForm_Load);
			base.FormClosing += new FormClosingEventHandler(this.SensorPloterForm_FormClosing);
			((ISupportInitialize)this.pbPlot).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
