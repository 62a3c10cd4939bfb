/*
 * A progress provider that starts alone or inside a view, with a queue of tasks.
 */
using System.Collections.Generic;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ProgressHandling
{

  public interface ITaskHandler : IProgressProvider
  {
    void StartTask();
    void StartTask(IProgressView progressView, List<ITaskHandler> tasksFifo);
  }
}
