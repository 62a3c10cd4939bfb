using PELSANIA.RALSAVEL.DMS.Common.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.Presentation.Common.Commands;
using PELSANIA.RALSAVEL.DMS.Presentation.Common.Parameters;
using PELSANIA.RALSAVEL.DMS.Presentation.Common.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.Presentation.Common.Views;
using PELSANIA.RALSAVEL.DMS.Presentation.Common.Views.Hints;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling
{
    public static class ProgressViewHelper
    {
        public static IProgressView CreateProgressView(this ICombinedProgressViewFactory combinedProgressViewFactory)
        {
            ICombinedProgressViewFactoryEx combinedProgressViewFactoryEx
                = combinedProgressViewFactory as ICombinedProgressViewFactoryEx;

            return (combinedProgressViewFactoryEx != null && combinedProgressViewFactoryEx.InvokeRequired)
                ? combinedProgressViewFactoryEx.Invoke(new CreateProgressViewCaller(() => ProgressViewHelper.CreateProgressView(combinedProgressViewFactoryEx)), null) as IProgressView
                : combinedProgressViewFactory.CreateCombinedProgressView();
        }
    }
}
