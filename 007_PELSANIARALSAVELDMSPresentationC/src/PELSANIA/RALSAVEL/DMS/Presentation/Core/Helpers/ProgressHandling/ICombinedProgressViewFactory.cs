/*
 * Creates combined progress views and gives back an IViewsFactory.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling
{
    public interface ICombinedProgressViewFactory
    {
        IViewsFactory ViewsFactoryInstance { get; }

        ICombinedProgressView CreateCombinedProgressView();
    }
}
