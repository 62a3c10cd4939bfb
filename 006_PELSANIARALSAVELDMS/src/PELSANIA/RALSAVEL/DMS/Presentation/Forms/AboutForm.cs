using System.Drawing;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Forms
{
    public class AboutForm : Form
    {
        public AboutForm()
        {
            this.Text = AssemblyHelper.AboutTitle;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(420, 180);
            var buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            this.Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(10),
                Text = string.Join("\r\n\r\n", AssemblyHelper.AssemblyTitle, AssemblyHelper.GetAssemblyFileVersionDescription(), AssemblyHelper.AssemblyDescription, AssemblyHelper.AssemblyCopyright)
            });
            // The button is added after the filling label. WinForms docks later-added controls
            // first, so the button takes the bottom strip and the label fills the rest.
            this.Controls.Add(buttonOK);
            // Together with the button's DialogResult, this lets Enter or a click close the dialog
            // with OK.
            this.AcceptButton = buttonOK;
        }

        public static void ShowAboutBox()
        {
            using (var aboutForm = new AboutForm())
            {
                aboutForm.ShowDialog();
            }
        }
    }
}
