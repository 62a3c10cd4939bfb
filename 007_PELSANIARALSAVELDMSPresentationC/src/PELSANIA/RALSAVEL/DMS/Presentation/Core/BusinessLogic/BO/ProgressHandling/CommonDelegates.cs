using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling {
    // Typ delegata określającego niczym nieograniczoną referencję do metody służącej utworzeniu instancji interfejsu widoku podglądu postępu nad operacją wykonywaną w postaci zadania.
    public delegate IProgressView CreateProgressViewCaller();
}
