/*
 * A provider that can be started alone, or with a shared view and a queue of handlers.
 */
using System.Collections.Generic;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling
{
    public interface ITaskHandler : IProgressProvider
    {
        bool StartTask();
        bool StartTask(IProgressView progressView, List<ITaskHandler> tasksFifo);
    }
}
