/*
 * Abstract task handler that also implements IProgressRequest. It keeps the result in a private
 * field that is reachable only through the explicit interface property.
 */
using System.Windows.Forms;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling
{
    public abstract class BaseProgressRequest : BaseTaskHandler, IProgressRequest
    {
        IProgressResult result;
        IProgressResult IProgressRequest.Result
        {
            get { return result; }
            set { result = value; }
        }
        
        public BaseProgressRequest(BaseTaskSynchronizer taskSynchronizer) : base(taskSynchronizer)
        { }
    }
}
