/*
 * Runs the terminal against real TCP connections on the loopback address, with the test acting as
 * the peer. AddPort creates a tab by filling and applying the settings dialog that the Agregar
 * menu item opens. Data a tab receives is read back from its DataViewer's provider, and text typed
 * into the tab's send box is read from the peer's socket. Each test starts and ends with no
 * settings.xml beside the program, so only the saved-tabs test starts a terminal that finds one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using TSv1;
using TSv1.Controls;
using TSv1.Dialogs;
using Xunit;
using static Tests.FormDriver;

namespace Tests
{
    /// <summary>
    /// The terminal's jobs, driven through MainForm's menu and each tab's buttons. TCP peers are
    /// opened on 127.0.0.1 by the tests.
    /// </summary>
    public class TerminalTests : IDisposable
    {
        /// <summary>
        /// Index values for cmbKind in the settings dialog.
        /// </summary>
        const int Serial = 0, TcpClient = 1, TcpServer = 2;

        static readonly string SettingsPath = Path.Combine(Application.StartupPath, "settings.xml");

        /// <summary>
        /// Port 0 lets the system pick a free port, which PeerPort reads back once Start has run.
        /// </summary>
        readonly TcpListener peerListener = new TcpListener(IPAddress.Loopback, 0);

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own listener and no
        /// settings file before any terminal starts.
        /// </summary>
        public TerminalTests()
        {
            File.Delete(SettingsPath);
            peerListener.Start();
        }

        public void Dispose()
        {
            peerListener.Stop();
            File.Delete(SettingsPath);
        }

        int PeerPort => ((IPEndPoint)peerListener.LocalEndpoint).Port;

        /// <summary>
        /// Finds a port the system considers free by opening and closing a listener on it, for a
        /// tab that must listen on that port itself.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static MainForm StartTerminal()
        {
            var form = new MainForm();
            form.Show();
            return form;
        }

        static TabControl Tabs(MainForm form) => Find<TabControl>(form, "tabControl1");

        /// <summary>
        /// The first control on each tab page is that port's SerialTabControl.
        /// </summary>
        static SerialTabControl Tab(MainForm form, int index) => (SerialTabControl)Tabs(form).TabPages[index].Controls[0];

        static string[] Titles(MainForm form) => Tabs(form).TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();

        static void ClickMenu(MainForm form, string name) => ((ToolStripMenuItem)form.MainMenuStrip.Items[name]).PerformClick();

        /// <summary>
        /// Every field is filled and then Apply is clicked, so values the chosen kind does not use
        /// are written as well.
        /// </summary>
        internal static void FillAndApply(SettingsDialog dialog, int kind, int tcpPort, string description, string portName = "COM1", string host = "127.0.0.1")
        {
            Find<ComboBox>(dialog, "cmbKind").SelectedIndex = kind;
            Find<TextBox>(dialog, "txtHost").Text = host;
            Find<TextBox>(dialog, "txtTcpPort").Text = tcpPort.ToString();
            Find<TextBox>(dialog, "txtDescription").Text = description;
            Find<ComboBox>(dialog, "cmbPortName").Text = portName;
            Find<Button>(dialog, "btnApply").PerformClick();
        }

        static void AddPort(MainForm form, int kind, int tcpPort, string description)
        {
            WhenShown<SettingsDialog>(d => FillAndApply(d, kind, tcpPort, description));
            ClickMenu(form, "agregarToolStripMenuItem");
        }

        static AbstractDataProvider Data(SerialTabControl tab) => Find<DataViewer>(tab, "dataViewer").DataProvider;

        /// <summary>
        /// Pump waits until the provider holds at least count bytes, since socket data arrives
        /// after the peer's write returns; then exactly the first count bytes are read.
        /// </summary>
        static byte[] Received(SerialTabControl tab, int count)
        {
            Pump(() => Data(tab).GetLength() >= count);
            return Data(tab).ReadBytes(0, count);
        }

        static void Send(SerialTabControl tab, string text)
        {
            Find<TextBox>(tab, "txtSend").Text = text;
            Find<Button>(tab, "btnSend").PerformClick();
        }

        /// <summary>
        /// Reads until count bytes arrive or the terminal closes the connection, when Read returns
        /// 0. Each read waits at most 5 seconds, so an empty result means the terminal closed its
        /// end.
        /// </summary>
        static string ReadFrom(System.Net.Sockets.TcpClient peer, int count)
        {
            peer.ReceiveTimeout = 5000;
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = peer.GetStream().Read(buffer, read, count - read);
                if (n == 0)
                    break;
                read += n;
            }
            return Encoding.ASCII.GetString(buffer, 0, read);
        }

        /// <summary>
        /// Sent by the peer and compared byte for byte with what the tab stores.
        /// </summary>
        static readonly byte[] PeerBytes = { 0x48, 0x6F, 0x6C, 0x61, 0x00, 0xFF };

        [Fact]
        public void TerminalStartsWithNoTabs()
        {
            var form = StartTerminal();
            Assert.True(form.Visible);
            Assert.Empty(Tabs(form).TabPages);
            form.Close();
        }

        [Fact]
        public void TcpClientTabShowsWhatThePeerSendsAndSendsWhatIsTyped()
        {
            var form = StartTerminal();
            AddPort(form, TcpClient, PeerPort, "Sensor");
            // AddPort made the tab connect to peerListener, so the accepted client is the tab's
            // connection.
            using (var peer = peerListener.AcceptTcpClient())
            {
                peer.GetStream().Write(PeerBytes, 0, PeerBytes.Length);

                // The title is " TCP " followed by " - " and the description.
                Assert.Equal(new[] { " TCP  - Sensor" }, Titles(form));
                Assert.Equal(PeerBytes, Received(Tab(form, 0), PeerBytes.Length));
                form.Refresh();
                Send(Tab(form, 0), "hola");
                Assert.Equal("hola", ReadFrom(peer, 4));
            }
            form.Close();
        }

        [Fact]
        public void TcpServerTabTakesAClientAndExchangesData()
        {
            var form = StartTerminal();
            int port = FreePort();
            AddPort(form, TcpServer, port, "");
            using (var peer = new System.Net.Sockets.TcpClient("127.0.0.1", port))
            {
                peer.GetStream().Write(PeerBytes, 0, PeerBytes.Length);

                // With an empty description, no " - " suffix is added.
                Assert.Equal(new[] { " TCP " }, Titles(form));
                Assert.Equal(PeerBytes, Received(Tab(form, 0), PeerBytes.Length));
                Send(Tab(form, 0), "ok");
                Assert.Equal("ok", ReadFrom(peer, 2));
            }
            form.Close();
        }

        [Fact]
        public void ConfigurarChangesTheConnectionAndTheTitleAndAFailedPortShowsInTheTab()
        {
            var form = StartTerminal();
            AddPort(form, TcpClient, PeerPort, "A");
            using (var peer = peerListener.AcceptTcpClient())
            {
                var tab = Tab(form, 0);
                // Reconfigures the open TCP tab as serial on a port expected not to exist.
                WhenShown<SettingsDialog>(d => FillAndApply(d, Serial, 0, "B", "/dev/ttyNONE0"));
                Find<Button>(tab, "btnSettings").PerformClick();

                Assert.Equal(new[] { "/dev/ttyNONE0 - B" }, Titles(form));
                Assert.StartsWith("Error:", Find<Label>(tab, "lblStatus").Text);
                // The peer reads end of stream, so changing the settings closed the old TCP
                // connection.
                Assert.Equal("", ReadFrom(peer, 1));
            }
            form.Close();
        }

        [Fact]
        public void CerrarPuertoDisconnectsAndRemovesTheSelectedTab()
        {
            var form = StartTerminal();
            AddPort(form, TcpClient, PeerPort, "A");
            using (var peer = peerListener.AcceptTcpClient())
            {
                ClickMenu(form, "cerrarToolStripMenuItem");

                Assert.Empty(Tabs(form).TabPages);
                // Reading end of stream shows the tab's connection was closed, not just its page
                // removed.
                Assert.Equal("", ReadFrom(peer, 1));
            }
            form.Close();
        }

        [Fact]
        public void TabsInStripOrderSelectionAndSizeComeBackUnlessSaveTabsIsOff()
        {
            var form = StartTerminal();
            AddPort(form, TcpServer, FreePort(), "uno");
            AddPort(form, TcpServer, FreePort(), "dos");
            AddPort(form, TcpServer, FreePort(), "tres");
            // Selects "dos", which Cerrar then removes, so "cuatro" is added after "tres".
            Tabs(form).SelectedIndex = 1;
            ClickMenu(form, "cerrarToolStripMenuItem");
            AddPort(form, TcpServer, FreePort(), "cuatro");
            form.Size = new System.Drawing.Size(2000, 900);
            // The size is read back after setting it, so the comparison uses the size the window
            // actually took.
            var size = form.Size;
            form.Close();

            var again = StartTerminal();
            Assert.Equal(new[] { " TCP  - uno", " TCP  - tres", " TCP  - cuatro" }, Titles(again));
            // The restored selection is index 2, "cuatro".
            Assert.Equal(2, Tabs(again).SelectedIndex);
            Assert.Equal(size, again.Size);

            // The only control for SaveTabs is the designer-hidden toolbar's Settings button.
            WhenShown<AppSettingsDialog>(d =>
            {
                Find<CheckBox>(d, "chkSaveTabs").Checked = false;
                Find<Button>(d, "btnApply").PerformClick();
            });
            // Called by name with a null sender because the toolbar that holds the button is not
            // shown.
            Call(again, "tlButSettings_Click", null, EventArgs.Empty);
            again.Close();

            var third = StartTerminal();
            // With SaveTabs off, no tab is restored.
            Assert.Empty(Tabs(third).TabPages);
            third.Close();
        }

        [Fact]
        public void AyudaReportsALinkThatCannotBeOpened()
        {
            var form = StartTerminal();
            var messages = CloseNextMessageBox();
            ClickMenu(form, "ayudaToolStripMenuItem");

            Assert.Equal(new[] { "No es posible abrir el link." }, messages);
            form.Close();
        }
    }
}
