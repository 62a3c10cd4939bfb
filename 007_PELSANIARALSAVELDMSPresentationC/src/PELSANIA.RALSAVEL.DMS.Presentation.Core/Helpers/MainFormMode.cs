namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers
{
    public enum MainFormMode
    {
        ApplicationWindow, 
        DllExportedWindow, 
        DataAccessImportDocumentsPreview, 
        Default = ApplicationWindow
    }
}
