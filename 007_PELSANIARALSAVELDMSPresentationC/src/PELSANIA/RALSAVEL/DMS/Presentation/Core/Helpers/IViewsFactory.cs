/*
 * Single presentation-layer entry point that merges certificate selection, progress-view creation,
 * filtered data retrieval and ISynchronizeInvoke thread marshalling with logging, file dialogs,
 * message boxes and form creation, so callers can depend on one interface for all view work.
 */
using System.ComponentModel;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers
{
    public interface IViewsFactory : ICertificateSelector, ICombinedProgressViewFactoryEx, ICombinedProgressViewFactory, ISynchronizeInvoke, IFilteredDataFactory
    {
        ILogEx LogExInstance { get; }

        IFileDialogHelper FileDialogHelperInstance { get; }

        DialogResult ShowMessage(string messageText, string messageCaption, MessageBoxButtons buttons, MessageBoxIcon icon);

        Form CreateDataAccessImportDocumentsPreview(IBaseEDeclarationDocumentFoldersHolder foldersHolder);

        Form CreateMainForm(MainFormMode formMode, IBaseEDeclarationDocumentFoldersHolder foldersHolder);
        string GetWindowCaption(string windowCaption);

        /// <summary>
        /// Shares the containerFormText and showDialog parameters with GetContainerForm.
        /// </summary>
        void ShowMdiChildFormInContainerForm(Form mdiChildForm, string containerFormText, bool showDialog);

        Form GetContainerForm(string containerFormText, bool showDialog);
    }
}
