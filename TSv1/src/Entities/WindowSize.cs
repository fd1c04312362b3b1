using System.Drawing;
using System.Windows.Forms;

namespace TSv1.Entities
{
    /// <summary>
    /// Position, size and state of a window. A Width of 0, the default, leaves the window as the
    /// designer made it.
    /// </summary>
    public class WindowSize
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public FormWindowState State { get; set; } = FormWindowState.Normal;

        /// <summary>
        /// A maximized or minimized window is stored with its normal bounds and its state.
        /// </summary>
        public static WindowSize GetFromWindow(Form form)
        {
            Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            return new WindowSize
            {
                X = bounds.X,
                Y = bounds.Y,
                Width = bounds.Width,
                Height = bounds.Height,
                State = form.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : form.WindowState
            };
        }

        public void SetToWindow(Form form)
        {
            if (this.Width <= 0 || this.Height <= 0)
            {
                return;
            }
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle(this.X, this.Y, this.Width, this.Height);
            form.WindowState = this.State;
        }
    }
}
