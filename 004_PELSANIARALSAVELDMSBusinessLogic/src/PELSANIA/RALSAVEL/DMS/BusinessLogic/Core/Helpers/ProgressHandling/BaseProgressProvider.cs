/*
 * Base for progress-reporting tasks: it holds per-task state (progress arguments, a bindable log
 * list, callback delegates and a writer) and guards a running flag. The derived class supplies the
 * synchronizer whose lock and flag both SetTaskIsRunning methods use.
 */
using System.ComponentModel;
using System.IO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ProgressHandling
{
  public abstract class BaseProgressProvider : IProgressProvider
  {
    #region IProgressProvider Members

    public abstract BaseTaskSynchronizer TaskSynchronizer { get; }

    public bool ShowProgressViewParentAsModalDialog { get; set; }

    public TaskProgressArgs ProgressArgs { get; private set; }

    public BindingList<string> LogItems { get; private set; }

    public DMS.Common.Helpers.SetTextDelegate SetProgressCaption { get; set; }
    public DMS.Common.Helpers.SetTextDelegate SetProgressDescription { get; set; }
    public DMS.Common.Helpers.SetProgressMaximumDelegate SetProgressMaximum { get; set; }
    public DMS.Common.Helpers.IncrementProgressDelegate IncrementProgress { get; set; }
    public DMS.Common.Helpers.WriteToLogDelegate WriteToLog { get; set; }
    public TextWriter Writer { get; set; }

    /// <summary>
    /// Test-and-set under the synchronizer's lock: only the caller that actually switches the flag
    /// from false to true gets true, so two concurrent starts cannot both succeed.
    /// </summary>
    public virtual bool SetTaskIsRunningToTrue()
    {
      bool result = false;

      lock (TaskSynchronizer.SyncLockObject)
      {
        if (!TaskSynchronizer.TaskIsRunning)
        {
          result = true;
          TaskSynchronizer.TaskIsRunning = true;
        }
      }

      return result;
    }

    /// <summary>
    /// Returns true only for the call that clears a set flag; a repeated call returns false.
    /// </summary>
    public virtual bool SetTaskIsRunningToFalse()
    {
      bool result = false;

      lock (TaskSynchronizer.SyncLockObject)
      {
        if (TaskSynchronizer.TaskIsRunning)
        {
          result = true;
          TaskSynchronizer.TaskIsRunning = false;
        }
      }

      return result;
    }

    public abstract void Run();

    #endregion

    public BaseProgressProvider()
      : base()
    {
      // TaskSynchronizer is read here before the derived constructor body has run, so an override
      // must return its synchronizer without relying on that body.
      ProgressArgs = new TaskProgressArgs(TaskSynchronizer);
      LogItems = new BindingList<string>();
    }
  }
}
