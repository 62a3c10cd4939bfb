/*
 * Contract shared by progress-reporting tasks: the synchronizer and cancel arguments, a bindable
 * log list, settable delegates that pass on progress and log output, an optional TextWriter, and
 * Run as the entry point for the work.
 */
using System.ComponentModel;
using System.IO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling
{
    public interface IProgressProvider
    {
        bool ShowProgressViewParentAsModalDialog { get; set; }

        BaseTaskSynchronizer TaskSynchronizer { get; }

        TaskProgressArgs ProgressArgs { get; }

        BindingList<string> LogItems { get; }

        SetTextDelegate SetProgressCaption { get; set; }
        SetTextDelegate SetProgressDescription { get; set; }
        SetProgressMaximumDelegate SetProgressMaximum { get; set; }
        IncrementProgressDelegate IncrementProgress { get; set; }

        WriteToLogDelegate WriteToLog { get; set; }
        TextWriter Writer { get; set; }

        void Run();
    }
}
