/*
 * Task handler that also carries an IProgressResult, reachable only through the explicit
 * IProgressRequest interface.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling
{
    public abstract class BaseProgressRequest : BaseTaskHandler, IProgressRequest
    {
        IProgressResult IProgressRequest.Result { get; set; }

        public BaseProgressRequest(BaseTaskSynchronizer taskSynchronizer) : base(taskSynchronizer)
        {
        }
    }
}
