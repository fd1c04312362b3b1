/*
 * Paints a group box whose frame uses the settable BorderColor, which starts as black, instead of
 * the default frame color. It then blanks a strip behind the caption and draws the caption on top.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WeldeLix {
    public class myGroupBox : GroupBox {
        // Backing field for BorderColor
        private Color borderColor;

        // Property to expose the border color
        public Color BorderColor {
            get { return borderColor; }
            set { borderColor = value; }
        }

        public myGroupBox() {
            // Set the default border color
            borderColor = Color.Black;
        }

        protected override void OnPaint(PaintEventArgs e) {
            // Measure text layout
            Size tagSize = TextRenderer.MeasureText(this.Text, this.Font);
            Rectangle borderRect = this.ClientRectangle;
            // Shifting the top edge down by half the caption height makes the line run through the
            // caption's middle. For example, a caption 16 pixels high moves Y down 8 and shrinks
            // Height by 8.
            borderRect.Y += (tagSize.Height / 2);
            borderRect.Height -= (tagSize.Height / 2);

            // Draw border with our custom BorderColor
            ControlPaint.DrawBorder(
                e.Graphics,
                borderRect,
                borderColor,
                ButtonBorderStyle.Solid
            );

            // Clear tag area background
            Rectangle tagRect = this.ClientRectangle;
            // The caption box starts 6 pixels from the left edge and matches the measured text
            // size.
            tagRect.X += 6;
            tagRect.Width = tagSize.Width;
            tagRect.Height = tagSize.Height;

            // This fill must follow the border drawing so that it erases the line segment behind
            // the caption.
            using (SolidBrush backBrush = new SolidBrush(this.BackColor))
                e.Graphics.FillRectangle(
                    backBrush,
                    tagRect
                );

            // Draw the text
            using (SolidBrush textBrush = new SolidBrush(this.ForeColor))
                e.Graphics.DrawString(
                    this.Text,
                    this.Font,
                    textBrush,
                    tagRect
                );
        }
    }
}
