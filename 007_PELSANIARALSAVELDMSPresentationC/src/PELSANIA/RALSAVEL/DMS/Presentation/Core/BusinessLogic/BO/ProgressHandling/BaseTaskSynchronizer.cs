/*
 * Tracks whether a task is running with a volatile flag. Two methods flip that flag under a shared
 * lock, so only one caller wins each change of state. The lock object is public, so other code can
 * guard related state with the same monitor. RunInCurrentThread is a plain volatile flag with no
 * logic of its own here.
 */
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;
using System;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling
{
    public abstract class BaseTaskSynchronizer
    {
        private readonly object syncLockObject = new Object();
        private volatile bool taskIsRunning = false;
        private volatile bool runInCurrentThread = false;

        /// <summary>
        /// Runs once, before the type is first used, so AssemblyResolver.Init has been called
        /// before any instance exists.
        /// </summary>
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

        public bool RunInCurrentThread
        {
            get { return runInCurrentThread; }
            set { runInCurrentThread = value; }
        }

        /// <summary>
        /// The check and the set happen inside one lock, so if two callers race, only the first
        /// gets true. Returns false when the flag was already set.
        /// </summary>
        public bool SetTaskIsRunningToTrue()
        {
            bool isCanceled = false;

            lock (SyncLockObject)
            {
                if (!TaskIsRunning)
                {
                    isCanceled = true;
                    TaskIsRunning = true;
                }
            }

            return isCanceled;
        }

        /// <summary>
        /// Mirrors SetTaskIsRunningToTrue: returns true only for the caller that actually cleared
        /// the flag, and false if it was already clear.
        /// </summary>
        public bool SetTaskIsRunningToFalse()
        {
            bool isCanceled = false;

            lock (SyncLockObject)
            {
                if (TaskIsRunning)
                {
                    isCanceled = true;
                    TaskIsRunning = false;
                }
            }

            return isCanceled;
        }
    }
}
