using System.Xml.Serialization;

namespace TSv1.Entities
{
    /// <summary>
    /// The serial settings of SensorPloter's PortSettings plus what a TCP connection needs. With
    /// neither TCP flag set the tab is a serial port.
    /// </summary>
    // A name of its own keeps it apart from the base class in the settings XML.
    [XmlType("TerminalPortSettings")]
    public class PortSettings : SensorPloter.Entities.PortSettings
    {
        /// <summary>
        /// Shown after the tab title; never null, since MainForm calls Equals on it.
        /// </summary>
        public string PortShortDescription { get; set; } = "";

        /// <summary>
        /// TCP client: connects to TcpHost:TcpPort.
        /// </summary>
        public bool TcpCommunication { get; set; }

        /// <summary>
        /// TCP server: listens on TcpPort.
        /// </summary>
        public bool TcpCommunicationServer { get; set; }

        public string TcpHost { get; set; } = "127.0.0.1";

        public int TcpPort { get; set; } = 5000;

        public new PortSettings Clone()
        {
            return (PortSettings)base.Clone();
        }
    }
}
