/*
 * A small Windows Forms dialog with a multiline text box and an OK button. Clicking OK builds an
 * XML document that embeds the text box content and stores it in TestTextXml, and the button's
 * DialogResult.OK closes the form when it is shown modally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;

namespace PELSANIA.RALSAVEL.DMS.Library.Forms
{
    public class SimpleTestForm : Form
    {
        private TextBox textBoxTestText;
        private Button buttonOK;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Stays null until OK is clicked.
        /// </summary>
        public string TestTextXml { get; private set; }

        public SimpleTestForm()
            : this(null)
        {
        }

        public SimpleTestForm(string text)
        {
            InitializeComponent();

            textBoxTestText.Text = text;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Only the TestText field depends on user input; the ID, Code and Name values are
            // constants.
            XElement root = new XElement("Root",
                new XAttribute("ID", 1),
                new XAttribute("Code", "Jakiś kod"),
                new XElement("Field", new XAttribute("Name", "Name"),"Jakaś nazwa"),
                new XElement("Field", new XAttribute("Name", "TestText"), textBoxTestText.Text)
                );

            // SaveOptions.None produces indented XML.
            this.TestTextXml = root.ToString(SaveOptions.None);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBoxTestText = new TextBox();
            this.buttonOK = new Button();
            this.SuspendLayout();
            // 
            // textBoxTestText
            // 
            this.textBoxTestText.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right)));
            this.textBoxTestText.Location = new Point(13, 13);
            this.textBoxTestText.Multiline = true;
            this.textBoxTestText.Name = "textBoxTestText";
            this.textBoxTestText.Size = new Size(259, 188);
            this.textBoxTestText.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(196, 225);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // SimpleTestForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 262);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxTestText);
            this.Name = "SimpleTestForm";
            this.Text = "SimpleTestForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
