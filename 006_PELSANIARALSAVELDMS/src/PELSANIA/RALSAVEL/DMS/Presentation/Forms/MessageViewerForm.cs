/*
 * An 800x600 window that shows a message in a read-only, unwrapped monospace box. It can also
 * highlight XML and add a bottom close button.
 */
using System.Drawing;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.Presentation.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Forms
{
    public class MessageViewerForm : Form
    {
        public MessageViewerForm(string caption, string message, bool highlightXml, bool showCloseButton)
        {
            this.Text = caption;
            this.Size = new Size(800, 600);
            var richTextBoxMessage = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9F), Text = message };
            this.Controls.Add(richTextBoxMessage);
            if (highlightXml)
            {
                // Replaces the text set in the initializer, turning tabs into four spaces so
                // indentation lines up before highlighting.
                richTextBoxMessage.Text = message.Replace("\t", "    ");
                // Highlighting runs at the form's Load event, after its handle exists, instead of
                // inside the constructor.
                this.Load += (sender, e) => richTextBoxMessage.HighlightXmlInRichTextBox();
            }
            if (showCloseButton)
            {
                var buttonClose = new Button { Text = "Zamknij", Dock = DockStyle.Bottom };
                buttonClose.Click += (sender, e) => this.Close();
                this.Controls.Add(buttonClose);
            }
        }
    }
}
