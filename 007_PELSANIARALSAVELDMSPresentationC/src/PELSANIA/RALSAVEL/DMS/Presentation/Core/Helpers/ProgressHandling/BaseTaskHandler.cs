/*
 * Runs progress tasks one after another through a shared IProgressView and a list used as a queue.
 * StartTask claims the synchronizer's running flag, asks OnBeforeStartTaskEx, then hands itself to
 * the view. The base Run releases the flag, drops this handler from the head of the queue, and
 * starts the next handler, or hides the view when nothing follows.
 */
using System.Collections.Generic;
using System.Linq;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling
{
    public abstract class BaseTaskHandler : BaseProgressProvider, ITaskHandler
    {
        protected abstract bool OnBeforeStartTaskEx();

        protected IProgressView ProgressView { get; set; }
        protected List<ITaskHandler> TasksFifo { get; set; }

        public BaseTaskHandler(BaseTaskSynchronizer taskSynchronizer) : base(taskSynchronizer)
        {
        }

        /// <summary>
        /// Example: with the queue [A, B], finishing A leaves [B] and starts B with the same view;
        /// when B finishes, the queue is empty and the view is hidden. If the flag was already
        /// cleared, as setting IsCanceled does, the rest of the queue is not started.
        /// </summary>
        protected virtual void SetTaskIsRunningToFalseEx(IProgressView progressView, List<ITaskHandler> tasksFifo)
        {
            var taskEnded = false;

            lock (TaskSynchronizer.SyncLockObject)
            {
                if (TaskSynchronizer.TaskIsRunning)
                {
                    taskEnded = true;
                    TaskSynchronizer.TaskIsRunning = false;
                }

                if (tasksFifo != null && this == tasksFifo.FirstOrDefault())
                {
                    tasksFifo.RemoveAt(0);
                }
            }

            if (taskEnded && tasksFifo != null && tasksFifo.Any())
            {
                tasksFifo.First().StartTask(progressView, tasksFifo);
            }
            else if (progressView != null)
            {
                progressView.HideView();
            }
            else if (ProgressView != null)
            {
                ProgressView.HideView();
            }

            ProgressView = null;
            TasksFifo = null;
        }

        /// <summary>
        /// With no view, the base StartTaskEx returns false, so the flag is released again unless a
        /// subclass overrides StartTaskEx.
        /// </summary>
        public bool StartTask()
        {
            return StartTask(null, null);
        }

        public bool StartTask(IProgressView progressView, List<ITaskHandler> tasksFifo)
        {
            var taskStarted = false;

            if (TaskSynchronizer.SetTaskIsRunningToTrue())
            {
                if (OnBeforeStartTaskEx())
                {
                    taskStarted = StartTaskEx(progressView, tasksFifo);
                }

                if (!taskStarted)
                {
                    SetTaskIsRunningToFalseEx(progressView, tasksFifo);
                }
            }

            return taskStarted;
        }

        protected virtual bool StartTaskEx(IProgressView progressView, List<ITaskHandler> tasksFifo)
        {
            var taskStarted = false;

            ProgressView = progressView;

            if (ProgressView != null)
            {
                TasksFifo = tasksFifo;

                ProgressView.ShowViewAndRun(this);

                taskStarted = true;
            }

            return taskStarted;
        }

        public override void Run()
        {
            SetTaskIsRunningToFalseEx(ProgressView, TasksFifo);
        }
    }
}
