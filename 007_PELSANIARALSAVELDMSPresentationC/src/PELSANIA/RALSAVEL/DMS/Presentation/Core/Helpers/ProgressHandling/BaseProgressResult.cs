/*
 * Result object linked back to its request through an explicitly implemented property.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling
{
    public class BaseProgressResult : IProgressResult
    {
        IProgressRequest IProgressResult.Request { get; set; }
    }
}
