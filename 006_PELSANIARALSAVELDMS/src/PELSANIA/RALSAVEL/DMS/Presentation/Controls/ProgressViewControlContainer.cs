/*
 * Hosts a single child that switches between a logo control and a CommonProgressViewControl,
 * starting with the logo. ShowViewParent swaps in the progress control and then calls its
 * HandleParentForm_Shown. HideViewParent puts the logo back and then calls
 * HandleParentForm_FormClosing. The progress control is created with this container as its
 * IProgressViewParent, so it can show or hide itself through these two methods.
 */
using System.Windows.Forms;

using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

using DevExpress.XtraBars.Docking;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Controls
{
    /// <summary>
    /// Kontrolka kontenera wykorzystująca kontrolkę do zarządzania postępami prac asynchronicznych <see cref="CommonProgressViewControl"/>.
    /// </summary>
    public class ProgressViewControlContainer : ControlContainer, IProgressViewParent
    {
        private bool isViewParentVisible;
        private bool isViewParentVisibleAsModalDialog;
        private BoxLogoControl boxLogoControl;
        private CommonProgressViewControl commonProgressViewControl;
        /// <summary>
        /// Kontrolka do zarządzania postępami prac asynchronicznych.
        /// </summary>
        public CommonProgressViewControl CommonProgressViewControl
        {
            get { return this.commonProgressViewControl; }
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public ProgressViewControlContainer()
        {
            Init();
        }

        private void Init()
        {
            this.isViewParentVisible = false;
            this.isViewParentVisibleAsModalDialog = false;
            this.SuspendLayout();
            this.boxLogoControl = new BoxLogoControl();
            this.boxLogoControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(this.boxLogoControl);
            // Created with this container as its parent but not added to Controls until the view
            // is first shown.
            this.commonProgressViewControl = new CommonProgressViewControl(this);
            this.ResumeLayout(false);
        }

        private void ShowViewParentEx(bool showProgressViewParentAsModalDialog, bool isViewParentVisible)
        {
            // A call that does not change visibility is ignored, so repeated ShowViewParent calls
            // neither reswap the controls nor fire HandleParentForm_Shown again, and the modal
            // flag keeps its earlier value.
            if (this.isViewParentVisible != isViewParentVisible)
            {
                this.isViewParentVisible = isViewParentVisible;
                this.isViewParentVisibleAsModalDialog = showProgressViewParentAsModalDialog;
                this.SuspendLayout();
                // Clearing removes whichever control is currently shown, so exactly one child
                // remains after the add below.
                this.Controls.Clear();
                Control control;
                if (!isViewParentVisible)
                {
                    control = this.boxLogoControl;
                }
                else
                {
                    control = this.commonProgressViewControl;
                }
                control.Dock = DockStyle.Fill;
                this.Controls.Add(control);
                // ResumeLayout(true) lays out the new child immediately, before the progress
                // control's handler runs.
                this.ResumeLayout(true);
                if (isViewParentVisible)
                {
                    this.commonProgressViewControl.HandleParentForm_Shown();
                }
                else
                {
                    this.commonProgressViewControl.HandleParentForm_FormClosing();
                }
            }
        }

        #region IProgressViewParent Members

        /// <summary>
        /// Czy kontrolka nadrzędna jest widoczna.
        /// </summary>
        public bool IsViewParentVisible
        {
            get { return this.isViewParentVisible; }
        }

        /// <summary>
        /// Pokaż nadrzędną kontrolkę z komunikatami o postępie prac asynchronicznych.
        /// </summary>
        /// <param name="showProgressViewParentAsModalDialog">Czy nadrzędna kontrolka do wyświetlania postępów ma być wyświetlona jako modalne okno dialogowe.</param>
        public void ShowViewParent(bool showProgressViewParentAsModalDialog)
        {
            ShowViewParentEx(showProgressViewParentAsModalDialog, true);
        }

        /// <summary>
        /// Ukryj nadrzędną kontrolkę z komunikatami o postępie prac asynchronicznych.
        /// </summary>
        public void HideViewParent()
        {
            // Hiding always stores the modal flag as false.
            ShowViewParentEx(false, false);
        }

        #endregion
    }
}
