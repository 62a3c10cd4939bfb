/*
 * Declares view abstractions: a dialog that returns a WinForms DialogResult, and a factory that
 * shows message boxes and builds an import-documents preview over a folders holder.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using System.Windows.Forms;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers
{
    public interface IBaseDialogView
    {
        DialogResult ShowDialog();
    }

    public interface IViewsFactory
    {
        DialogResult ShowMessage(string messageText, string messageCaption, MessageBoxButtons buttons, MessageBoxIcon icon);

        IDataAccessImportDocumentsPreview CreateDataAccessImportDocumentsPreview(BaseEDeclarationDocumentFoldersHolder foldersHolder);
    }
}
