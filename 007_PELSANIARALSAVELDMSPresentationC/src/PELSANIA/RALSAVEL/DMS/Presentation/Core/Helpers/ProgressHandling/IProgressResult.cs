/*
 * Result side of a request and result pair, pointing back to its request.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling
{
    public interface IProgressResult
    {
        IProgressRequest Request { get; set; }
    }
}
