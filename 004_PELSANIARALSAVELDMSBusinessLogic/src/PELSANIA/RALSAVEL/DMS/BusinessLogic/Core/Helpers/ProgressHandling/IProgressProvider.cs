/*
 * Contract for a runnable task that reports progress: a synchronizer for its running flag,
 * cancellation arguments, a log list, delegates for caption, description, maximum, increments and
 * log writes, a text writer, and Run, which does the work.
 */
using System.ComponentModel;
using System.IO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ProgressHandling
{

  public interface IProgressProvider
  {
    bool ShowProgressViewParentAsModalDialog { get; set; }

    BaseTaskSynchronizer TaskSynchronizer { get; }
    TaskProgressArgs ProgressArgs { get; }
    BindingList<string> LogItems { get; }

    DMS.Common.Helpers.SetTextDelegate SetProgressCaption { get; set; }
    DMS.Common.Helpers.SetTextDelegate SetProgressDescription { get; set; }
    DMS.Common.Helpers.SetProgressMaximumDelegate SetProgressMaximum { get; set; }
    DMS.Common.Helpers.IncrementProgressDelegate IncrementProgress { get; set; }
    DMS.Common.Helpers.WriteToLogDelegate WriteToLog { get; set; }
    TextWriter Writer { get; set; }

    void Run();
  }
}
