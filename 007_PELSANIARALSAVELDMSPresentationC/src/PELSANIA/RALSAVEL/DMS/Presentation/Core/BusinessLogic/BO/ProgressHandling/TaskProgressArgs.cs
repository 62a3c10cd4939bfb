/*
 * Carries a cancel flag for a running task and links it to a BaseTaskSynchronizer. Setting the
 * flag also marks the synchronizer's task as not running.
 */
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling
{
    public class TaskProgressArgs
    {
        private volatile bool isCanceled;
        private BaseTaskSynchronizer taskSynchronizer;

        static TaskProgressArgs()
        {
            AssemblyResolver.Init();
        }

        public bool IsCanceled
        {
            get
            {
                return isCanceled;
            }

            // Only true is stored, and assigning false is ignored, so a cancellation cannot be
            // undone. The flag is set before the synchronizer is updated. The synchronizer passed
            // to the constructor must not be null, or setting true throws here.
            set
            {
                if (value == true)
                {
                    isCanceled = value;
                    TaskSynchronizer.SetTaskIsRunningToFalse();
                }
            }
        }

        protected BaseTaskSynchronizer TaskSynchronizer
        {
            get { return taskSynchronizer; }
            private set { taskSynchronizer = value; }
        }

        public TaskProgressArgs(BaseTaskSynchronizer taskSynchronizer)
        {
            TaskSynchronizer = taskSynchronizer;
        }
    }
}
