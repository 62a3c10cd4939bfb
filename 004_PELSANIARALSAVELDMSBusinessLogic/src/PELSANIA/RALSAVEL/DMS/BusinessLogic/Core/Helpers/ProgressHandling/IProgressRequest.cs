/*
 * Links a progress request and its result to each other in both directions.
 */
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ProgressHandling
{

  public interface IProgressRequest : IProgressProvider
  {
    IProgressResult Result { get; set; }
  }

  public interface IProgressResult
  {
    IProgressRequest Request { get; set; }
  }
}
