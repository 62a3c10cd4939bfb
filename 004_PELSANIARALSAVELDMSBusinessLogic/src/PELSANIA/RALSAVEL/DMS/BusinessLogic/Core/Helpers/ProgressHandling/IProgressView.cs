/*
 * A progress view receives progress updates, reports cancellation, shows itself while running a
 * provider, and hides; its parent can be shown, optionally modally, hidden and queried.
 */
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ProgressHandling
{

  public interface IProgressView
  {
    void DoSetProgressMaximum(int count);
    void DoIncrementProgress(bool successful);
    void DoSetProgressCaption(string caption);
    void DoSetProgressDescription(string description);

    bool IsCanceled();

    void ShowViewAndRun(IProgressProvider progressProvider);
    void HideView();
  }

  public interface IProgressViewParent
  {
    bool IsViewParentVisible { get; }

    void ShowViewParent(bool showProgressViewParentAsModalDialog);
    void HideViewParent();
  }
}
