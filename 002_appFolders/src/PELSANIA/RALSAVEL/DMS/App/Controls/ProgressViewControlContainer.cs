/*
 * Fills a dock panel with either a logo or a progress view and switches between them when the
 * progress view is shown or hidden. Both child controls are created once in the constructor, and
 * only the logo is added at first. ShowViewParent and HideViewParent go through one method, which
 * swaps the content and tells the progress control that its parent was shown or is closing.
 */
using System.Windows.Forms;

using DevExpress.XtraBars.Docking;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Controls;

namespace PELSANIA.RALSAVEL.DMS.App.Controls
{
    public class ProgressViewControlContainer : ControlContainer, IProgressViewParent
    {

        private bool isViewParentVisible;

        private bool isViewParentVisibleAsModalDialog;

        private BoxLogoControl boxLogoControl;

        /// <summary>
        /// Created with this container as its parent, but not placed in Controls until the view is
        /// first shown.
        /// </summary>
        private CommonProgressViewControl commonProgressViewControl;


        #region Properties

        public CommonProgressViewControl CommonProgressViewControl
        {
            get { return commonProgressViewControl; }
        }

        #endregion
        

        #region Constructors

        public ProgressViewControlContainer()
        {
            Init();
        }

        #endregion


        #region Methods

        private void Init()
        {
            isViewParentVisible = false;
            isViewParentVisibleAsModalDialog = false;

            SuspendLayout();

            boxLogoControl = new BoxLogoControl();
            boxLogoControl.Dock = DockStyle.Fill;
            Controls.Add(boxLogoControl);

            commonProgressViewControl = new CommonProgressViewControl(this);

            ResumeLayout(false);
        }

        #endregion


        #region IProgressViewParent Members

        /// <summary>
        /// Acts only when visibility actually changes, so repeated show or hide calls are ignored,
        /// and the modal flag changes only together with visibility. Clear detaches the current
        /// child without disposing it, so both controls are reused; the progress control is
        /// notified after the layout swap.
        /// </summary>
        private void ShowViewParentEx(bool showProgressViewParentAsModalDialog, bool isViewParentVisible)
        {
            if (this.isViewParentVisible != isViewParentVisible)
            {
                this.isViewParentVisible = isViewParentVisible;
                this.isViewParentVisibleAsModalDialog = showProgressViewParentAsModalDialog;

                this.SuspendLayout();
                this.Controls.Clear();
                Control control = !isViewParentVisible ? (Control)boxLogoControl : (Control)commonProgressViewControl;
                control.Dock = DockStyle.Fill;
                this.Controls.Add(control);
                this.ResumeLayout(true);

                if (isViewParentVisible)
                {
                    commonProgressViewControl.HandleParentForm_Shown();
                }
                else
                {
                    commonProgressViewControl.HandleParentForm_FormClosing();
                }

            }
        }

        public bool IsViewParentVisible
        {
            get { return isViewParentVisible; }
        }

        public void ShowViewParent(bool showProgressViewParentAsModalDialog)
        {
            ShowViewParentEx(showProgressViewParentAsModalDialog, true);
        }

        public void HideViewParent()
        {
            ShowViewParentEx(false, false);
        }

        #endregion
    }
}
