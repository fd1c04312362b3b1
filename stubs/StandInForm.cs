// Stand-in window for an outside program that is not here: it says what it stands for and shows
// the arguments it was given. Base of FormPICkit2 and avrdudess.Form1.
using System.Drawing;
using System.Windows.Forms;

public class StandInForm : Form
{
    private Label lblStandIn;

    public StandInForm(string standsFor, string arguments)
    {
        this.lblStandIn = new Label();
        this.lblStandIn.Dock = DockStyle.Fill;
        this.lblStandIn.Name = "lblStandIn";
        this.lblStandIn.TextAlign = ContentAlignment.MiddleCenter;
        this.lblStandIn.Text = "Sustituto del " + standsFor + ": no programa nada.\n" + arguments;
        this.Controls.Add(this.lblStandIn);
        this.ClientSize = new Size(420, 120);
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Sustituto del " + standsFor;
    }
}
