/*
 * Runs a task handler through a shared progress view and an optional queue of handlers. StartTask
 * claims the synchronizer's running flag, checks OnBeforeStartTaskEx, and then hands the handler
 * to the view's ShowViewAndRun. The view later calls Run, which releases the flag, removes this
 * handler from the head of the queue and starts the next handler with the same view. When the
 * queue is empty, the view is hidden.
 */
using System.Collections.Generic;
using System.Linq;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling
{
    /// <summary>
    /// Klasa bazowa z logiką zadania, która wykona się w tzw. worker thread, w oddzielnym wątku.
    /// </summary>
    public abstract class BaseTaskHandler : BaseProgressProvider, ITaskHandler
    {
        /// <summary>
        /// Tzw. widok klasy <see cref="BaseTaskHandler"/>
        /// </summary>
        protected IProgressView ProgressView {
            get { return progressView; }
            set { progressView = value; }
        }
        IProgressView progressView = null;

        protected List<ITaskHandler> TasksFifo
        {
            get { return tasksFifo; }
            set { tasksFifo = value; }
        }
        List<ITaskHandler> tasksFifo = null;

        public BaseTaskHandler(BaseTaskSynchronizer taskSynchronizer) : base(taskSynchronizer)
        { }

        /// <summary>
        /// The running flag and the queue head are changed together under SyncLockObject, and only
        /// a call that found the flag set starts a successor. Example: with the queue [A, B], A
        /// ends, A is removed and B starts with the same view; after B ends, the queue is empty and
        /// the view is hidden.
        /// </summary>
        protected virtual void SetTaskIsRunningToFalseEx(IProgressView progressView, List<ITaskHandler> tasksFifo)
        {
            bool runFirstTaskFromFifo = false;

            lock (TaskSynchronizer.SyncLockObject)
            {
                if (TaskSynchronizer.TaskIsRunning)
                {
                    runFirstTaskFromFifo = true;
                    TaskSynchronizer.TaskIsRunning = false;
                }

                if (tasksFifo != null)
                {
                    // The handler is removed only when it is at the head, so a handler that is not
                    // at the head leaves the list untouched.
                    if (tasksFifo.FirstOrDefault() == this)
                    {
                        tasksFifo.RemoveAt(0);
                    }
                }
            }

            if (runFirstTaskFromFifo && tasksFifo != null && tasksFifo.Any())
            {
                tasksFifo.First().StartTask(progressView, tasksFifo);
            }
            else
            {
                if (progressView != null)
                {
                    progressView.HideView();
                }
                else if (this.ProgressView != null)
                {
                    this.ProgressView.HideView();
                }
            }

            ProgressView = null;
            TasksFifo = null;
        }

        public bool StartTask()
        {
            return StartTask(null, null);
        }

        public bool StartTask(IProgressView progressView, List<ITaskHandler> tasksFifo)
        {
            bool rv = false;

            // StartTask returns true only when the flag is claimed, OnBeforeStartTaskEx agrees and
            // StartTaskEx succeeds. A start that is turned down releases the flag again.
            if (TaskSynchronizer.SetTaskIsRunningToTrue())
            {
                if (OnBeforeStartTaskEx())
                {
                    rv = StartTaskEx(progressView, tasksFifo);
                }
                else
                {
                    SetTaskIsRunningToFalseEx(progressView, tasksFifo);
                }
            }

            return rv;
        }

        protected virtual bool StartTaskEx(IProgressView progressView, List<ITaskHandler> tasksFifo)
        {
            bool rv = false;

            this.ProgressView = progressView;

            // With no view, nothing calls Run, so the flag is released here and false is returned.
            // The no-argument StartTask() always ends on this path.
            if (this.ProgressView != null)
            {
                TasksFifo = tasksFifo;
                this.ProgressView.ShowViewAndRun(this);
                rv = true;
            }
            else
            {
                SetTaskIsRunningToFalseEx(progressView, tasksFifo);
            }

            return rv;
        }

        public override void Run()
        {
            //Operację oznaczającą, że zadanie zakończyło się, wykonujemy tutaj, bo po wyjściu z tej metody wątek kończy działanie,
            //a o to chodzi by od razu kolejny wątek (worker thread) mógł zacząć być wykonywany.
            SetTaskIsRunningToFalseEx(this.ProgressView, this.TasksFifo);
        }

        protected abstract bool OnBeforeStartTaskEx();
    }
}
