using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering {
  // Typ delegata wywoływanego w celu potwierdzenia lub ustalenia stanu predefiniowanego.
  public delegate IPageSelectorState EnsurePageSelectorStateHandler(ILayoutPagerStateManager layoutPagerStateManager, IPageSelectorState pageSelectorState, long itemsCount);
}
