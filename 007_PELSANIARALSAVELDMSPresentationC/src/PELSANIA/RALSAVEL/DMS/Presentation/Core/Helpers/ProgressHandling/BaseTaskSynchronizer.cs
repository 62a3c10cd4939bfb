/*
 * Holds one running flag and the lock object that guards it. The flag is volatile so readers
 * outside the lock see the latest value, and both Set methods test and change it under the lock as
 * one step.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling
{
    public abstract class BaseTaskSynchronizer
    {
        private readonly object syncLockObject = new object();
        private volatile bool taskIsRunning;

        static BaseTaskSynchronizer()
        {
            AssemblyResolver.Init();
        }

        public object SyncLockObject
        {
            get { return syncLockObject; }
        }

        public bool TaskIsRunning
        {
            get { return taskIsRunning; }
            set { taskIsRunning = value; }
        }

        /// <summary>
        /// Returns true only to the caller that moved the flag from false to true, so it works as a
        /// try-acquire.
        /// </summary>
        public bool SetTaskIsRunningToTrue()
        {
            var result = false;

            lock (SyncLockObject)
            {
                if (!TaskIsRunning)
                {
                    result = true;
                    TaskIsRunning = true;
                }
            }

            return result;
        }

        public bool SetTaskIsRunningToFalse()
        {
            var result = false;

            lock (SyncLockObject)
            {
                if (TaskIsRunning)
                {
                    result = true;
                    TaskIsRunning = false;
                }
            }

            return result;
        }
    }
}
