/*
 * Runs tasks in a progress view and chains them through a shared queue: StartTask shows the view,
 * the view calls Run, and Run's cleanup dequeues the finished handler and starts the next or hides
 * the view.
 */
using System.Collections.Generic;
using System.Linq;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ProgressHandling
{

  public abstract class BaseTaskHandler : BaseProgressProvider, ITaskHandler
  {
    protected IProgressView ProgressView { get; set; }

    protected List<ITaskHandler> TasksFifo { get; set; }


    public BaseTaskHandler()
      : base()
    {
    }


    protected virtual void SetTaskIsRunningToFalseEx(IProgressView progressView, List<ITaskHandler> tasksFifo)
    {
      bool setTaskIsRunningToFalse = false;

      lock (TaskSynchronizer.SyncLockObject)
      {
        if (TaskSynchronizer.TaskIsRunning)
        {
          setTaskIsRunningToFalse = true;
          TaskSynchronizer.TaskIsRunning = false;
        }

        // Dequeues only when this handler is at the head, so any other queue order is left
        // unchanged.
        if (tasksFifo != null && tasksFifo.FirstOrDefault() == this)
        {
          tasksFifo.RemoveAt(0);
        }
      }

      // Example: queue [A, B], A finishes, so A is removed and B starts in the same view; when B
      // finishes the queue is empty and the view is hidden. If the flag was already cleared, for
      // instance by cancellation, the chain stops here.
      if (setTaskIsRunningToFalse && tasksFifo != null && tasksFifo.Any())
      {
        tasksFifo.First().StartTask(progressView, tasksFifo);
      }
      else if (progressView != null)
      {
        progressView.HideView();
      }
      else if (ProgressView != null)
      {
        ProgressView.HideView();
      }

      ProgressView = null;
      TasksFifo = null;
    }


    #region ITaskHandler Members

    public virtual void StartTask()
    {
      StartTask(null, null);
    }


    public virtual void StartTask(IProgressView progressView, List<ITaskHandler> tasksFifo)
    {
      ProgressView = progressView;

      // With a null view nothing is shown, Run is not called here and TasksFifo keeps its previous
      // value.
      if (ProgressView != null)
      {
        TasksFifo = tasksFifo;

        // pokazanie widoku i wywołanie metody Run() dostarczonej przez BaseProgressProvider
        ProgressView.ShowViewAndRun(this);
      }
    }


    public override void Run()
    {
      // clean up after task execution
      SetTaskIsRunningToFalseEx(ProgressView, TasksFifo);
    }

    #endregion
  }
}
