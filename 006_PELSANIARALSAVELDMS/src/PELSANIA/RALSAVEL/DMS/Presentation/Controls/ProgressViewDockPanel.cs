/*
 * A bottom-docked panel that hosts a progress container and implements the combined progress-view
 * interface by forwarding every call. Calls about the progress itself go to the container's common
 * progress control. Calls about whether the hosting parent is visible go to the container. The
 * container is created with the panel and added to its controls in the constructor, so both
 * forwarding targets exist before any caller uses them.
 */
using DevExpress.XtraBars.Docking;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Controls
{
    /// <summary>
    /// Panel dokowany z kontenerem <see cref="ProgressViewControlContainer"/> do wyświetlania postępów prac asynchronicznych.
    /// </summary>
    public class ProgressViewDockPanel : DockPanel, ICombinedProgressView
    {
        /// <summary>
        /// Owned by this panel for its whole life; every interface call ends up in this container
        /// or in the control it exposes.
        /// </summary>
        private readonly ProgressViewControlContainer progressViewControlContainer = new ProgressViewControlContainer();

        public ProgressViewDockPanel()
        {
            this.Text = "Postęp operacji";
            this.Dock = DockingStyle.Bottom;
            this.Height = 210;
            this.Options.ShowCloseButton = false;
            this.Controls.Add(this.progressViewControlContainer);
        }

        /// <summary>
        /// Read again on every access instead of being cached, so forwarding always reaches the
        /// control the container currently exposes.
        /// </summary>
        private IProgressView ProgressView { get { return this.progressViewControlContainer.CommonProgressViewControl; } }

        public void DoSetProgressMaximum(int count) { this.ProgressView.DoSetProgressMaximum(count); }

        public void DoIncrementProgress(bool successful) { this.ProgressView.DoIncrementProgress(successful); }

        public void DoSetProgressCaption(string caption) { this.ProgressView.DoSetProgressCaption(caption); }

        public void DoSetProgressDescription(string description) { this.ProgressView.DoSetProgressDescription(description); }

        public bool IsCanceled() { return this.ProgressView.IsCanceled(); }

        public void ShowViewAndRun(IProgressProvider progressProvider) { this.ProgressView.ShowViewAndRun(progressProvider); }

        public void HideView() { this.ProgressView.HideView(); }

        /// <summary>
        /// Parent visibility is decided by the container, not by this panel's own Visible state.
        /// </summary>
        public bool IsViewParentVisible { get { return this.progressViewControlContainer.IsViewParentVisible; } }

        public void ShowViewParent(bool showProgressViewParentAsModalDialog) { this.progressViewControlContainer.ShowViewParent(showProgressViewParentAsModalDialog); }

        public void HideViewParent() { this.progressViewControlContainer.HideViewParent(); }
    }
}
