/*
 * Base request and result types; their links to each other are explicit interface members,
 * reachable only through IProgressRequest or IProgressResult references.
 */
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ProgressHandling
{
  #region BaseProgressResult

  public class BaseProgressResult : IProgressResult
  {
    #region IProgressResult Members

    IProgressRequest IProgressResult.Request { get; set; }

    #endregion
  }

  #endregion

  #region BaseProgressRequest

  public abstract class BaseProgressRequest : BaseTaskHandler, IProgressRequest
  {
    #region IProgressRequest Members

    IProgressResult IProgressRequest.Result { get; set; }

    #endregion
  }

  #endregion
}
