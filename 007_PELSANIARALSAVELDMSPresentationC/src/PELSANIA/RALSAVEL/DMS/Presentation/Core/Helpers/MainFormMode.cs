/*
 * Main form modes. The aliases reuse existing values: Default, Normal and NonRestricted equal
 * ApplicationWindow (0), Import equals 2, and WapRepo is 3.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers
{
    public enum MainFormMode
    {
        ApplicationWindow, 
        DllExportedWindow, 
        DataAccessImportDocumentsPreview, 
        Default = ApplicationWindow,
        Normal = ApplicationWindow,
        Import = DataAccessImportDocumentsPreview,
        NonRestricted = Default,
        WapRepo = DataAccessImportDocumentsPreview + 1
    }
}
