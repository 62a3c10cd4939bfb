/*
 * Base for long-running jobs that report progress. It holds one BaseTaskSynchronizer, a
 * TaskProgressArgs built on that same synchronizer, a bindable log list, and delegate slots that
 * callers assign to receive caption, maximum, increment and log updates. Subclasses implement Run,
 * and the running flag is claimed and released under the synchronizer's lock, so only one caller
 * at a time can claim it.
 */
using System;
using System.ComponentModel;
using System.IO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling
{
    public abstract class BaseProgressProvider : IProgressProvider
    {


        /// <summary>
        /// Calls AssemblyResolver.Init once, before the type is first used.
        /// </summary>
        static BaseProgressProvider()
        {
            AssemblyResolver.Init();
        }

        [Obsolete("TODO: Postarać się pozbyć wykorzystania właściwości BaseProgressProvider.ShowProgressViewParentAsModalDialog i argumentu metody IProgressViewParent.ShowViewParent(bool showProgressViewParentAsModalDialog)")]
        public bool ShowProgressViewParentAsModalDialog { get; set; }

        private BaseTaskSynchronizer taskSynchronizer;

        public BaseTaskSynchronizer TaskSynchronizer
        {
            get { return taskSynchronizer; }
            private set { taskSynchronizer = value; }
        }

        /// <summary>
        /// Returns true only for the caller that moves the flag from false to true; a second call
        /// while the task is running returns false and changes nothing.
        /// </summary>
        public virtual bool SetTaskIsRunningToTrue()
        {
            var taskStart = false;

            lock (TaskSynchronizer.SyncLockObject)
            {
                if (!TaskSynchronizer.TaskIsRunning)
                {
                    taskStart = true;
                    TaskSynchronizer.TaskIsRunning = true;
                }
            }

            return taskStart;
        }

        /// <summary>
        /// Mirrors the method above: returns true only when this call clears a set flag, and false
        /// if the flag was already clear.
        /// </summary>
        public virtual bool SetTaskIsRunningToFalse()
        {
            var taskEnded = false;

            lock (TaskSynchronizer.SyncLockObject)
            {
                if (TaskSynchronizer.TaskIsRunning)
                {
                    taskEnded = true;
                    TaskSynchronizer.TaskIsRunning = false;
                }
            }

            return taskEnded;
        }

        public TaskProgressArgs ProgressArgs { get; private set; }
        public BindingList<string> LogItems { get; private set; }

        public SetTextDelegate SetProgressCaption { get; set; }
        public SetTextDelegate SetProgressDescription { get; set; }
        public SetProgressMaximumDelegate SetProgressMaximum { get; set; }
        public IncrementProgressDelegate IncrementProgress { get; set; }

        public WriteToLogDelegate WriteToLog { get; set; }

        public TextWriter Writer { get; set; }


        public BaseProgressProvider(BaseTaskSynchronizer taskSynchronizer)
        {
            // A null synchronizer throws at once, because the lock, the flag and ProgressArgs all
            // depend on it.
            if (taskSynchronizer == null)
            {
                throw new ArgumentNullException("Argument taskSynchronizer jest wymagany.");
            }

            TaskSynchronizer = taskSynchronizer;

            ProgressArgs = new TaskProgressArgs(taskSynchronizer);
            LogItems = new BindingList<string>();
        }

        public abstract void Run();
    }
}
