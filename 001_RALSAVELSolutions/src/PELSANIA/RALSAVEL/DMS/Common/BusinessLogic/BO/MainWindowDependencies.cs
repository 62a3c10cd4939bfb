/*
 * Declares the enums for item existence requirements, main view modes and window startup modes.
 */
using System;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO
{
    #region ENUMERATORS

    public enum ExistenceMode { Any, CreateIfNotExistsOnly, MustCreate, MustExist }

    /// <summary>
    /// The values 1, 2 and 256 are single bits, so modes combine; for example, 1 | 256 gives 257.
    /// </summary>
    [Flags]
    public enum EnumMainViewMode { None = 0, EDeclarationDocumentsView = 1, PrimitiveDocumentsView = 2, EDeclarationDocumentsDataAccessImportPreview = 256 }

    public enum EnumWindowStartupMode
    {
        None,
        ApplicationMainWindow,
        ChildWindow,
        Normal,
        MaximizedAndMain,
        SchedulerSingleShot
    }

    #endregion
}
