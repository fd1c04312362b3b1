using System.IO.Ports;

namespace SensorPloter.Entities
{
    /// <summary>
    /// The serial settings a port is opened with. DialogSettings edits only the port name, so the
    /// other fields keep the defaults below: 9600 baud, 8 data bits, no parity, one stop bit.
    /// </summary>
    public class PortSettings
    {
        public string PortName { get; set; } = "COM1";
        public int BaudRate { get; set; } = 9600;
        public int DataBits { get; set; } = 8;
        public Parity Parity { get; set; } = Parity.None;
        public StopBits StopBits { get; set; } = StopBits.One;
        public Handshake Handshake { get; set; } = Handshake.None;
        public int ReadTimeout { get; set; } = SerialPort.InfiniteTimeout;
        public int WriteTimeout { get; set; } = SerialPort.InfiniteTimeout;

        /// <summary>
        /// Every field is a value or an immutable string, so a member-wise copy is independent; it
        /// keeps the runtime type of a derived class.
        /// </summary>
        public PortSettings Clone()
        {
            return (PortSettings)this.MemberwiseClone();
        }

        /// <summary>
        /// Opens a port with these settings; throws when it can't be opened.
        /// </summary>
        public SerialPort OpenPort()
        {
            SerialPort port = new SerialPort(this.PortName, this.BaudRate, this.Parity, this.DataBits, this.StopBits);
            try
            {
                port.Handshake = this.Handshake;
                port.ReadTimeout = this.ReadTimeout;
                port.WriteTimeout = this.WriteTimeout;
                port.Open();
            }
            catch
            {
                port.Dispose();
                throw;
            }
            return port;
        }
    }
}
