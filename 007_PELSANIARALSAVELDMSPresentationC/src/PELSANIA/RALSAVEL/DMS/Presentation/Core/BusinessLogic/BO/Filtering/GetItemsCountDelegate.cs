using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;

using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering {
  // Typ delegata określającego niczym nieograniczoną referencję do kodu, który powinien ustalić ilość obiektów wchodzących w skład modelu
  // przy pomocy obiektu stanu filtra, będącego częścią operacji.
  public delegate long GetItemsCountDelegate(RestrictedContext restrictedContextInstance, IFilterSelectorState filterSelectorState);
}
