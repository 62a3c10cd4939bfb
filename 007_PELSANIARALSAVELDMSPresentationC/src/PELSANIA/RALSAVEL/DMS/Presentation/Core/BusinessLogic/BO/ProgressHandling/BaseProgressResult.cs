/*
 * Holds the request a progress result belongs to, which is reachable only through IProgressResult.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling
{
    public class BaseProgressResult : IProgressResult
    {
        IProgressRequest request;
        IProgressRequest IProgressResult.Request
        {
            get { return request; }
            set { request = value; }
        }
    }
}
