/*
 * A progress provider linked to a result object.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling
{
    public interface IProgressRequest : IProgressProvider
    {
        IProgressResult Result { get; set; }
    }
}
