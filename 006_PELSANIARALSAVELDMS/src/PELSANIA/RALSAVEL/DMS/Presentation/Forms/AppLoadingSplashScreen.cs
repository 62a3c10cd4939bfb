/*
 * A borderless white splash window centred on the screen, showing a zoomed splash image above a
 * 30-pixel bottom strip that holds the caller's message.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Forms
{
    public class AppLoadingSplashScreen : Form
    {
        public AppLoadingSplashScreen(string message)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.BackColor = Color.White;
            this.Size = new Size(450, 250);
            // The image is added before the label, so under reverse docking order the label claims
            // the bottom strip and the image fills what remains.
            this.Controls.Add(new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, Image = Properties.Resources.ralsavel_splash_e_Deklaracje_outline_grey });
            this.Controls.Add(new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = ContentAlignment.MiddleCenter, Text = message });
        }
    }
}
