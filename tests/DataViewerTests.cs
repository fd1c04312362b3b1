/*
 * Tests DataViewer by calling its protected key, mouse and paint handlers through FormDriver's
 * reflection helpers. Screen points are worked out from the viewer's private layout fields. One
 * test hosts a SerialTabControl in a shown form, drags across hex bytes, copies with Ctrl
 * shortcuts and toggles views from the context menu. The others check that nothing is copied
 * without a selection, and that painting very long lines finishes in time.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using TSv1.Controls;
using Xunit;
using static Tests.FormDriver;

namespace Tests
{
    /// <summary>
    /// The data view of a terminal tab: mouse selection, keyboard copies and its context menu.
    /// </summary>
    public class DataViewerTests
    {
        /// <summary>
        /// Every press is sent with Control held, so C, A, H, T and S act as Ctrl shortcuts.
        /// </summary>
        static void Keys(DataViewer viewer, Keys key) => Call(viewer, "OnKeyDown", new KeyEventArgs(System.Windows.Forms.Keys.Control | key));

        /// <summary>
        /// Single throws unless exactly one item has this exact text.
        /// </summary>
        static void Menu(DataViewer viewer, string text)
        {
            var menu = (ContextMenu)Field(viewer, "_embeddedContextMenu");
            menu.MenuItems.Cast<MenuItem>().Single(i => i.Text == text).PerformClick();
        }

        /// <summary>
        /// The middle of hex byte index on the first line.
        /// </summary>
        static Point HexByte(DataViewer viewer, int index)
        {
            // x = 2 + line-number digits and margin, plus (index * 3 + 1) cells, since each byte
            // takes three cells. With a 7-pixel cell, index 1 lands 28 pixels past the start of
            // the hex area. y is the middle of the first line.
            var cell = (SizeF)Field(viewer, "_charSize");
            float left = 2 + cell.Width * (int)Field(viewer, "_lineNoDigits") + (int)Field(viewer, "_margin");
            return new Point((int)(left + (index * 3 + 1) * cell.Width), (int)(2 + (float)Field(viewer, "_topMargin") + cell.Height / 2));
        }

        /// <summary>
        /// The left button stays down on the move and no mouse-up is sent.
        /// </summary>
        static void Drag(DataViewer viewer, Point from, Point to)
        {
            Call(viewer, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            Call(viewer, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
        }

        [Fact]
        public void SelectionIsCopiedAsHexTextOrFileAndTheViewsSwitch()
        {
            using (var form = new Form { Size = new Size(900, 400) })
            {
                var tab = new SerialTabControl { Dock = DockStyle.Fill };
                form.Controls.Add(tab);
                form.Show();
                var viewer = Find<DataViewer>(tab, "dataViewer");
                // In hex these bytes are 48 6F 6C 61 21, so indexes 1 to 3 are 6F 6C 61.
                viewer.DataProvider.AddBytes(Encoding.ASCII.GetBytes("Hola!"));

                Drag(viewer, HexByte(viewer, 1), HexByte(viewer, 3));
                Keys(viewer, System.Windows.Forms.Keys.C);
                Assert.Equal("6F 6C 61", Clipboard.GetText());
                // After the switch, the same selection copies as text.
                Menu(viewer, "Switch Selection type");
                Keys(viewer, System.Windows.Forms.Keys.C);
                Assert.Equal("ola", Clipboard.GetText());

                // A selects everything. H then copies it as hex, T as text, and S as a file placed
                // in the file drop list.
                Keys(viewer, System.Windows.Forms.Keys.A);
                Keys(viewer, System.Windows.Forms.Keys.H);
                Assert.Equal("48 6F 6C 61 21", Clipboard.GetText());
                Keys(viewer, System.Windows.Forms.Keys.T);
                Assert.Equal("Hola!", Clipboard.GetText());
                Keys(viewer, System.Windows.Forms.Keys.S);
                Assert.Equal("Hola!", File.ReadAllText(Clipboard.GetFileDropList()[0]));

                // After both clicks the view shows hex only, and Refresh draws that state.
                Menu(viewer, "View HEX");
                Assert.False(viewer.ShowHexData);
                Menu(viewer, "View Ascii");
                Assert.True(viewer.ShowHexData);
                Assert.False(viewer.ShowTextData);
                form.Refresh();
            }
        }

        [Fact]
        public void NothingIsSelectedOrCopiedBeforeTheUserSelects()
        {
            // A clipboard that still holds this text proves nothing was copied, first with no data
            // and then with data but no selection.
            Clipboard.SetText("antes");
            using (var viewer = new DataViewer())
            {
                Keys(viewer, System.Windows.Forms.Keys.C);
                var data = new MemoryDataProvider();
                data.AddBytes(Encoding.ASCII.GetBytes("Hola mundo!"));
                viewer.DataProvider = data;
                Keys(viewer, System.Windows.Forms.Keys.C);

                Assert.Equal("antes", Clipboard.GetText());
            }
        }

        [Fact]
        public void LinesOfMoreThan255BytesAreDrawn()
        {
            // 300 bytes per line goes past what a byte can count.
            using (var viewer = new DataViewer { BytesPerLine = 300, Size = new Size(400, 100) })
            using (var bitmap = new Bitmap(400, 100))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // The paint runs on a worker task so a hang costs at most five seconds instead of
                // blocking the test.
                var paint = Task.Run(() => Call(viewer, "OnPaint", new PaintEventArgs(graphics, viewer.ClientRectangle)));
                bool drawn = paint.Wait(5000);
                // A paint that has not ended is ended here, before the graphics are disposed.
                viewer.BytesPerLine = 1;
                paint.Wait();
                // The assertion comes last, so the paint has ended before the graphics are
                // disposed even when it fails.
                Assert.True(drawn);
            }
        }
    }
}
