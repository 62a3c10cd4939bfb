/*
 * Carries the cancel state of a task and ties it to that task's synchronizer.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling
{
    public class TaskProgressArgs
    {
        private volatile bool isCanceled;

        public bool IsCanceled
        {
            get { return isCanceled; }
            // Cancellation is one-way: false is ignored, and true also clears the synchronizer's
            // running flag, so a queued BaseTaskHandler chain stops instead of starting its next
            // task.
            set
            {
                if (value)
                {
                    isCanceled = value;

                    TaskSynchronizer.SetTaskIsRunningToFalse();
                }
            }
        }

        private BaseTaskSynchronizer taskSynchronizer;

        protected BaseTaskSynchronizer TaskSynchronizer
        {
            get { return taskSynchronizer; }
            private set { taskSynchronizer = value; }
        }

        static TaskProgressArgs()
        {
            AssemblyResolver.Init();
        }

        public TaskProgressArgs(BaseTaskSynchronizer taskSynchronizer)
        {
            TaskSynchronizer = taskSynchronizer;
        }
    }
}
