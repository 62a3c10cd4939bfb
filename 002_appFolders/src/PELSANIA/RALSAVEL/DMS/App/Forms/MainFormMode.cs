/*
 * Defines the two modes the main form can run in, each with an explicit integer value.
 */
namespace PELSANIA.RALSAVEL.DMS.App.Forms
{
    public enum MainFormMode
    {
        ApplicationWindow = 0,
        DataAccessImportDocumentsPreview = 1
    }
}
