// Stand-in for DevExpress DevExpress.XtraWaitForm (WinForms-based): only the members PELSANIA.RALSAVEL.DMS uses.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraWaitForm
{
    public class ProgressPanel : Panel
    {
        private readonly Label captionLabel = new Label { Dock = DockStyle.Top, AutoSize = true };
        private readonly Label descriptionLabel = new Label { Dock = DockStyle.Top, AutoSize = true };

        public ProgressPanel()
        {
            Controls.Add(new ProgressBar { Dock = DockStyle.Bottom, Height = 12, Style = ProgressBarStyle.Marquee });
            Controls.Add(descriptionLabel);
            Controls.Add(captionLabel);
            // Only the back color and the two fonts reach the child controls here; the DevExpress
            // ProgressPanel also applies other appearance settings, such as the caption and
            // description fore colors.
            Appearance.Changed += (s, e) => BackColor = Appearance.BackColor;
            AppearanceCaption.Changed += (s, e) => captionLabel.Font = AppearanceCaption.Font;
            AppearanceDescription.Changed += (s, e) => descriptionLabel.Font = AppearanceDescription.Font;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();

        public AppearanceObject AppearanceDescription { get; } = new AppearanceObject();

        public string Caption { get { return captionLabel.Text; } set { captionLabel.Text = value; } }

        public string Description { get { return descriptionLabel.Text; } set { descriptionLabel.Text = value; } }
    }
}
