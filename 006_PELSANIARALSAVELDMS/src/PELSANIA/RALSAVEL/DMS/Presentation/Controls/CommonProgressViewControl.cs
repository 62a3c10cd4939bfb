/*
 * Shows the progress of a job supplied by an IProgressProvider and runs that job on a thread-pool
 * thread. ShowViewAndRun stores the provider and then either asks the parent to show itself, with
 * the run started later from HandleParentForm_Shown, or queues the run directly. Run points the
 * provider's callbacks at this control's Do* methods, each of which marshals to the UI thread with
 * Invoke, and detaches them when the job returns or throws. Three bars count total, successful and
 * failed items. Cancelling only sets a flag on the provider's ProgressArgs, which IsCanceled
 * reads.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Controls
{
    public partial class CommonProgressViewControl : DevExpress.XtraEditors.XtraUserControl, IProgressView
    {
        /// <summary>
        /// Built in Init rather than by the designer. It covers the same area as panelControlMain
        /// and starts hidden and read-only.
        /// </summary>
        private DevExpress.XtraEditors.MemoEdit memoEditStatusMessage;

        /// <summary>
        /// Volatile because QueueRun sets it on the UI thread while Run clears it on a pool thread.
        /// </summary>
        private volatile bool isRunQueued = false;

        protected IProgressProvider ProgressProvider { get; private set; }
        protected IProgressViewParent ProgressViewParent { get; private set; }

        public CommonProgressViewControl()
            : this(null)
        {
        }

        /// <summary>
        /// The parameterless constructor passes null here, so a parent must exist before
        /// ShowViewAndRun or HideView is called.
        /// </summary>
        public CommonProgressViewControl(IProgressViewParent progressViewParent)
        {
            ProgressViewParent = progressViewParent;
            InitializeComponent();
            // Runs after InitializeComponent so the memo is added to the control collection the
            // designer has already built.
            Init();
        }

        /// <summary>
        /// Inicjalizacja dodatkowych kontrolek
        /// </summary>
        private void Init()
        {
            this.SuspendLayout();

            this.memoEditStatusMessage = new DevExpress.XtraEditors.MemoEdit();

            ((System.ComponentModel.ISupportInitialize)(this.memoEditStatusMessage.Properties)).BeginInit();
            this.memoEditStatusMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.memoEditStatusMessage.Location = new System.Drawing.Point(15, 20);
            this.memoEditStatusMessage.Name = "memoEditStatusMessage";
            this.memoEditStatusMessage.Properties.ReadOnly = true;
            this.memoEditStatusMessage.Size = new System.Drawing.Size(415, 123);
            this.memoEditStatusMessage.TabIndex = 0;
            this.memoEditStatusMessage.Visible = false;

            this.Controls.Add(this.memoEditStatusMessage);
            ((System.ComponentModel.ISupportInitialize)(this.memoEditStatusMessage.Properties)).EndInit();

            this.ResumeLayout(false);
        }

        private void buttonBreak_Click(object sender, EventArgs e)
        {
            // Only hides the parent; this handler does not set the cancel flag itself.
            HideView();
        }

        public void HandleParentForm_Shown()
        {
            if (!isRunQueued) // gdyby progressProvider.ShowProgressViewParentAsModalDialog == false
            {
                QueueRun();
            }
        }

        public void HandleParentForm_FormClosing()
        {
            // Only raises the flag, and the worker thread is not stopped here. It needs
            // ProgressProvider to have been set by ShowViewAndRun.
            this.ProgressProvider.ProgressArgs.IsCanceled = true;
        }

        private void QueueRun()
        {
            // Set before queuing, so a Shown event that arrives before the worker starts does not
            // queue a second run.
            isRunQueued = true;
            ThreadPool.QueueUserWorkItem(new WaitCallback(Run), ProgressProvider);
        }

        private void DoWriteToLog(string text)
        {
            if (InvokeRequired)
            {
                Invoke(new WriteToLogDelegate(DoWriteToLog), new object[] { text });
                return;
            }

            // The worker thread reaches this only through Invoke, so LogItems is changed on the UI
            // thread alone.
            ProgressProvider.LogItems.Add(text);
        }

        private void Run(object state)
        {
            // Cleared as soon as the worker starts, so a later ShowViewAndRun can queue the next
            // run.
            isRunQueued = false;
            IProgressProvider progressProvider = null;
            string errorMessage = null;
            Exception exception = null;

            try
            {
                progressProvider = state as IProgressProvider;
                // Every callback targets a Do* method that re-invokes itself on the UI thread, so
                // the provider may call them from this pool thread. Invoke blocks the worker until
                // the UI has applied each update.
                progressProvider.SetProgressCaption = new SetTextDelegate(DoSetProgressCaption);
                progressProvider.SetProgressDescription = new SetTextDelegate(DoSetProgressDescription);
                progressProvider.SetProgressMaximum = new SetProgressMaximumDelegate(DoSetProgressMaximum);
                progressProvider.IncrementProgress = new IncrementProgressDelegate(DoIncrementProgress);
                progressProvider.WriteToLog = new WriteToLogDelegate(DoWriteToLog);
                progressProvider.Writer = null;
                progressProvider.Run();
            }
            catch (Exception ex)
            {
                exception = ex;
                errorMessage = string.Format("Wyjątek ogólny: {0}", exception.Message);
            }

            // A failure goes to the error log and into the panel description, while the caption
            // and bars keep their last values.
            if (exception != null)
            {
                string message = string.Format("Wystąpił błąd podczas wykonywania zadania. Szczegóły: {0}", errorMessage);
                Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", new object[] { message, exception });
                DoSetProgressDescription(message);
            }

            // Reached after success or failure, so the provider keeps no delegates pointing at
            // this control once the job ends.
            if (progressProvider != null)
            {
                progressProvider.SetProgressCaption = null;
                progressProvider.SetProgressDescription = null;
                progressProvider.SetProgressMaximum = null;
                progressProvider.IncrementProgress = null;
                progressProvider.WriteToLog = null;
                progressProvider.Writer = null;
            }
        }

        public void DoSetProgressMaximum(int count)
        {
            if (InvokeRequired)
            {
                Invoke(new SetProgressMaximumDelegate(DoSetProgressMaximum), new object[] { count });
                return;
            }

            // A count of zero or less means there is nothing to count, so all bars are hidden and
            // the description is blanked.
            if (count <= 0)
            {
                DoSetProgressDescription("");
                progressBarControlTotal.Visible = false;
                progressBarControlSuccessful.Visible = false;
                progressBarControlFailures.Visible = false;
                return;
            }

            // For count 5, all three bars get Maximum 5 and Position 0. Only the total bar is
            // visible, and the other two stay hidden until the first failure.
            progressBarControlTotal.Position = 0;
            progressBarControlTotal.Properties.Maximum = count;
            if (!progressBarControlTotal.Visible)
            {
                progressBarControlTotal.Visible = true;
            }

            progressBarControlSuccessful.Position = progressBarControlTotal.Position;
            progressBarControlSuccessful.Properties.Maximum = progressBarControlTotal.Properties.Maximum;
            progressBarControlSuccessful.Visible = false;

            progressBarControlFailures.Position = progressBarControlTotal.Position;
            progressBarControlFailures.Properties.Maximum = progressBarControlTotal.Properties.Maximum;
            progressBarControlFailures.Visible = false;
        }

        public void DoIncrementProgress(bool successful)
        {
            if (InvokeRequired)
            {
                Invoke(new IncrementProgressDelegate(DoIncrementProgress), new object[] { successful });
                return;
            }

            // Calls beyond Maximum do nothing. With Maximum 3, two successes and then a failure
            // give positions 3, 2 and 1. The failure makes both secondary bars visible, and they
            // stay visible until the next DoSetProgressMaximum, so all three counts enter the
            // description.
            if (progressBarControlTotal.Position < progressBarControlTotal.Properties.Maximum)
            {
                progressBarControlTotal.Position += 1;
                if (successful)
                {
                    progressBarControlSuccessful.Position += 1;
                }
                else
                {
                    progressBarControlFailures.Position += 1;
                    if (!progressBarControlSuccessful.Visible || !progressBarControlFailures.Visible)
                    {
                        progressBarControlSuccessful.Visible = true;
                        progressBarControlFailures.Visible = true;
                    }
                }

                string description = string.Format("Postęp {0} z {1}", progressBarControlTotal.Position, progressBarControlTotal.Properties.Maximum);
                if (progressBarControlSuccessful.Visible)
                {
                    string successes = string.Format("Sukcesów {0}", progressBarControlSuccessful.Position);
                    string failures = string.Format("Niepowodzeń {0}", progressBarControlFailures.Position);
                    description = Strings.Join<string>("; ", new string[] { description, successes, failures });
                }

                DoSetProgressDescription(description);
            }
        }

        public void DoSetProgressCaption(string caption)
        {
            if (InvokeRequired)
            {
                Invoke(new SetTextDelegate(DoSetProgressCaption), new object[] { caption });
                return;
            }

            // Sets the caption on both the control's Text and the progress panel.
            this.Text = caption;
            progressPanel.Caption = caption;
        }

        public void DoSetProgressDescription(string description)
        {
            if (InvokeRequired)
            {
                Invoke(new SetTextDelegate(DoSetProgressDescription), new object[] { description });
                return;
            }

            progressPanel.Description = description;
        }

        public bool IsCanceled()
        {
            return ProgressProvider.ProgressArgs.IsCanceled;
        }

        public void ShowViewAndRun(IProgressProvider progressProvider)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => ShowViewAndRun(progressProvider)));
                return;
            }

            // While a run is queued, the call is ignored, including the provider it passes.
            if (!isRunQueued)
            {
                ProgressProvider = progressProvider;
                // The run is deferred here: once the parent is shown, HandleParentForm_Shown
                // queues it.
                if (!ProgressViewParent.IsViewParentVisible)
                {
                    ProgressViewParent.ShowViewParent(progressProvider.ShowProgressViewParentAsModalDialog);
                    return;
                }

                QueueRun();
            }
        }

        public void HideView()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => HideView()));
                return;
            }

            // Hiding always goes through the parent, which must have been given to the
            // constructor.
            ProgressViewParent.HideViewParent();
        }
    }
}
