/*
 * Declares a single method that creates an ICombinedProgressView.
 */
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ProgressHandling
{

  public interface ICombinedProgressViewFactory
  {
    ICombinedProgressView CreateCombinedProgressView();
  }
}
