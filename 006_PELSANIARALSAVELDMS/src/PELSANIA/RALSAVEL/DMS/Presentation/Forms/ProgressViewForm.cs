/*
 * A fixed dialog that hosts a single common progress control and implements the combined
 * progress-view interface. Progress calls are forwarded to that control. Calls about the parent
 * act on the form itself: showing it modally or modelessly, reading Visible, and closing it. The
 * form also passes its Shown and FormClosing moments to the control, so the control can follow the
 * form's lifecycle.
 */
using System.Drawing;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.Presentation.Controls;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Forms
{
    public class ProgressViewForm : Form, ICombinedProgressView
    {
        private readonly CommonProgressViewControl commonProgressViewControl;

        public ProgressViewForm()
        {
            this.Text = "Postęp operacji";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(444, 202);
            // The control gets this form as its owner and fills the whole client area.
            this.commonProgressViewControl = new CommonProgressViewControl(this) { Dock = DockStyle.Fill };
            this.Controls.Add(this.commonProgressViewControl);
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            // Called after base OnShown, so any Shown event handlers have already run when the
            // control reacts.
            this.commonProgressViewControl.HandleParentForm_Shown();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Called before base OnFormClosing, so the control reacts before FormClosing
            // subscribers run or cancel the close.
            this.commonProgressViewControl.HandleParentForm_FormClosing();
            base.OnFormClosing(e);
        }

        public void DoSetProgressMaximum(int count) { this.commonProgressViewControl.DoSetProgressMaximum(count); }

        public void DoIncrementProgress(bool successful) { this.commonProgressViewControl.DoIncrementProgress(successful); }

        public void DoSetProgressCaption(string caption) { this.commonProgressViewControl.DoSetProgressCaption(caption); }

        public void DoSetProgressDescription(string description) { this.commonProgressViewControl.DoSetProgressDescription(description); }

        public bool IsCanceled() { return this.commonProgressViewControl.IsCanceled(); }

        public void ShowViewAndRun(IProgressProvider progressProvider) { this.commonProgressViewControl.ShowViewAndRun(progressProvider); }

        public void HideView() { this.commonProgressViewControl.HideView(); }

        public bool IsViewParentVisible { get { return this.Visible; } }

        public void ShowViewParent(bool showProgressViewParentAsModalDialog)
        {
            // ShowDialog blocks the caller until the form closes, while Show returns at once.
            if (showProgressViewParentAsModalDialog)
            {
                this.ShowDialog();
            }
            else
            {
                this.Show();
            }
        }

        public void HideViewParent()
        {
            // Closing a form opened with Show disposes it, so it cannot be shown again; a form
            // opened with ShowDialog is only hidden.
            this.Close();
        }
    }
}
