/*
 * Holds the running flag and its lock, a cancellation flag that also clears the running flag, and
 * configurable sleeps used by tasks. Both sleep lengths come from app settings read once, when
 * TaskProgressHelper is first used, and the sleeps block the calling thread.
 */
using System;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ProgressHandling
{

  #region BaseTaskSynchronizer

  public abstract class BaseTaskSynchronizer
  {
    private readonly object syncLockObject = new object();
    /// <summary>
    /// Volatile so reads outside the lock see the latest value; the lock is still needed to make
    /// check-then-set atomic.
    /// </summary>
    private volatile bool taskIsRunning;


    public object SyncLockObject { get { return syncLockObject; } }
    public bool TaskIsRunning { get { return taskIsRunning; } set { taskIsRunning = value; } }


    /// <summary>
    /// Returns true only to the caller that switched the flag from false to true.
    /// </summary>
    public virtual bool SetTaskIsRunningToTrue()
    {
      bool result = false;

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

    /// <summary>
    /// Returns true only to the caller that switched the flag from true to false.
    /// </summary>
    public virtual bool SetTaskIsRunningToFalse()
    {
      bool result = false;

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

  #endregion

  #region TaskProgressHelper

  public static class TaskProgressHelper
  {
    // don't use namespace and class name prefixes for the following settings - it's not mistake

    private static readonly int temporaryTestSleepInMiliseconds = NameValueCollectionExtensions.ConfigurationAppSettings.GetInt32("TaskProgressHelper.VeryAdvancedOption.TemporaryTestSleepInMiliseconds", 0);

    /// <summary>
    /// The second argument, 10000, is the fallback passed to GetInt32, while the test sleep's
    /// fallback is 0, which disables it.
    /// </summary>
    private static readonly int afterErrorSleepInMiliseconds = NameValueCollectionExtensions.ConfigurationAppSettings.GetInt32("TaskProgressHelper.VeryAdvancedOption.AfterErrorSleepInMiliseconds", 10000);


    private static int TemporaryTestSleepInMiliseconds { get { return temporaryTestSleepInMiliseconds; } }

    // don't use it in final version of software for any clients
    public static void TemporaryTestSleep()
    {
      if (TemporaryTestSleepInMiliseconds > 0)
        System.Threading.Thread.Sleep(TemporaryTestSleepInMiliseconds);
    }


    private static int AfterErrorSleepInMiliseconds { get { return afterErrorSleepInMiliseconds; } }

    [Obsolete("TODO: Zamiast AfterErrorSleep() dodać do widoku postępu procesu przycisk \"Kontynuuj\" pokazywany warunkowo i pozwalający wznowić przerwany błędem proces. Być może pozostawić automatyczne kantynuowanie w niektórych przypadkach. Pozwalać też na rozszerzanie okna postępu by umożliwić zobaczenie całej treści komunikatu o błędzie.")]
    public static void AfterErrorSleep()
    {
      // A value of 0 or less skips the sleep entirely.
      if (AfterErrorSleepInMiliseconds > 0)
        System.Threading.Thread.Sleep(AfterErrorSleepInMiliseconds);
    }
  }

  #endregion

  #region TaskProgressArgs

  public class TaskProgressArgs
  {
    private volatile bool isCanceled;

    public bool IsCanceled
    {
      get { return isCanceled; }

      set
      {
        // Assigning false is ignored, so once canceled the flag stays true; assigning true also
        // clears the synchronizer's running flag, which, when it is the handler's synchronizer,
        // makes end-of-run cleanup hide the view instead of starting the next queued task.
        if (value)
        {
          isCanceled = value;
          TaskSynchronizer.SetTaskIsRunningToFalse();
        }
      }
    }


    public BaseTaskSynchronizer TaskSynchronizer { get; private set; }

    public TaskProgressArgs(BaseTaskSynchronizer taskSynchronizer)
      : base()
    {
      TaskSynchronizer = taskSynchronizer;
    }
  }

  #endregion
}
