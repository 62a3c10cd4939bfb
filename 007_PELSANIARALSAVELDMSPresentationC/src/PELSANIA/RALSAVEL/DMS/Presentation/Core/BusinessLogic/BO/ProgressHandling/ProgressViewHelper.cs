/*
 * Extension method that creates a combined progress view. When the factory reports InvokeRequired,
 * it moves the creation onto the factory's own thread.
 */
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling
{
    public static class ProgressViewHelper
    {
        public static IProgressView CreateProgressView(this ICombinedProgressViewFactory combinedProgressViewFactory)
        {
            ICombinedProgressViewFactoryEx combinedProgressViewFactoryEx
                = combinedProgressViewFactory as ICombinedProgressViewFactoryEx;

            // The delegate calls this same method again from inside Invoke. The result goes
            // through "as", so a return value that is not an IProgressView becomes null. Factories
            // without the Ex interface are always called directly.
            return (combinedProgressViewFactoryEx != null && combinedProgressViewFactoryEx.InvokeRequired)
                ? combinedProgressViewFactoryEx.Invoke(new CreateProgressViewCaller(() => ProgressViewHelper.CreateProgressView(combinedProgressViewFactoryEx)), null) as IProgressView
                : combinedProgressViewFactory.CreateCombinedProgressView();
        }
    }
}
