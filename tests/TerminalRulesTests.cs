/*
 * Checks terminal rules that need no open port: the in-memory byte store behind the data viewer,
 * the refusals of the connection dialog, and the defaults used when the settings file cannot be
 * read.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TSv1.Controls;
using TSv1.Dialogs;
using TSv1.Entities;
using Xunit;
using static Tests.FormDriver;

namespace Tests
{
    public class TerminalRulesTests
    {
        [Fact]
        public void DataProviderReportsChangesAndEndsWithNull()
        {
            var data = new MemoryDataProvider();
            var events = new List<(int, int)>();
            // Each change is recorded as its starting position and byte count.
            data.DataHasChanged += (position, count) => events.Add((position, count));

            data.AddBytes(new byte[10]);
            // Offset 1 and count 5 add the bytes 2 to 6 at positions 10 to 14, which is reported
            // as (10, 5).
            data.AddBytes(new byte[] { 1, 2, 3, 4, 5, 6, 7 }, 1, 5);

            // Reading 10 bytes from position 12 returns only the three that are stored, 4, 5 and
            // 6. At position 15, the end, it returns null, and Clear then reports (0, 15) for all
            // the bytes it removed.
            Assert.Equal(new byte[] { 4, 5, 6 }, data.ReadBytes(12, 10));
            Assert.Null(data.ReadBytes(15, 1));
            data.Clear();
            Assert.Equal(new[] { (0, 10), (10, 5), (0, 15) }, events);
            Assert.Null(data.ReadBytes(0, 1));
        }

        /// <summary>
        /// The cmbKind index picks the rule being checked: 0 needs a port name, 1 needs a host, and
        /// 2 needs a TCP port from 1 to 65535, so 70000 is refused.
        /// </summary>
        [Theory]
        [InlineData(0, "", "5000", "Port name can not be empty")]
        [InlineData(1, "COM1", "5000", "Host can not be empty")]
        [InlineData(2, "COM1", "70000", "TCP port must be between 1 and 65535")]
        public void SettingsDialogRefusesAndStaysOpen(int kind, string portName, string tcpPort, string message)
        {
            var dialog = new SettingsDialog(new PortSettings());
            var shown = ApplyThenCancel(dialog, () =>
            {
                Find<ComboBox>(dialog, "cmbKind").SelectedIndex = kind;
                Find<ComboBox>(dialog, "cmbPortName").Text = portName;
                Find<TextBox>(dialog, "txtHost").Text = "";
                Find<TextBox>(dialog, "txtTcpPort").Text = tcpPort;
            });

            Assert.Equal((true, DialogResult.Cancel), (shown.stayedOpen, shown.result));
            Assert.Equal(new[] { message }, shown.messages);
        }

        [Fact]
        public void MissingOrUnreadableSettingsGiveTheDefaults()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "no es XML");
            // A path that does not exist and a file that is not XML both give the same defaults.
            foreach (var settings in new[] { AppSettings.Load(path + ".missing"), AppSettings.Load(path) })
            {
                Assert.True(settings.SaveTabs);
                Assert.Empty(settings.Pages);
                Assert.Equal(0, settings.MainWindow.Width);
            }
            File.Delete(path);
        }
    }
}
