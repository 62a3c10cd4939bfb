/*
 * Declares image index sets for the dock manager and the ribbon, and the central factory contract
 * through which the presentation layer creates forms, shows messages, reads file content and
 * builds progress views and layout pager managers. IViewsFactory gathers many small capability
 * interfaces, so one object passed around as IViewsFactory also serves as progress view factory,
 * row focuser and pager host. Through ISynchronizeInvoke it also lets code on worker threads
 * marshal calls with Invoke or BeginInvoke.
 */
using System.ComponentModel;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common {
    /// <summary>
    /// Only the first real member is given 0 explicitly, so TextViewDockPanelImageIndex is 0,
    /// ProgressViewDockPanelImageIndex is 1 and LayoutPagerDockPanelImageIndex is 2, while
    /// Empty_Common sits outside that run at -1.
    /// </summary>
    public enum ImageIndexesOfImageCollectionForDockManager {
        Empty_Common = -1,
        TextViewDockPanelImageIndex = 0,
        ProgressViewDockPanelImageIndex,
        LayoutPagerDockPanelImageIndex
    }

    /// <summary>
    /// Every value after Action_ChooseSkin (0) is implicit and counts up by one, so Action_Delete
    /// is 1 and Log at the end is 45; inserting or reordering a member shifts every later value,
    /// which changes any index stored or compared as a plain number.
    /// </summary>
    public enum ImageIndexesOfImageCollectionsForRibbon {
        Empty_Common = -1,
        Action_ChooseSkin = 0,
        Action_Delete,
        Action_Edit,
        Action_Exit,
        Action_Next,
        Action_Prev,
        Action_Print_Preview,
        Recurrence,
        Ribbon_Close,
        Ribbon_Content,
        Ribbon_Exit,
        Ribbon_Find,
        Ribbon_Help,
        Ribbon_Info,
        Ribbon_New,
        Ribbon_Open,
        Ribbon_Save,
        Ribbon_SaveAs,
        Ribbon_Settings,
        Anal_Exit,
        Wizard,
        Xpo,
        WebSerice,
        Ico_Folder,
        Ico_Folders,
        Ico_Database,
        Operacja_odswiez_wszystko,
        Operacja_odswiez_folder,    
        Operacja_zaznacz_wszystko,       
        Operacja_odznacz_wszystko,       
        Operacja_trwale_usun_zaznaczone, 
        Operacja_usun_zaznaczone,        
        Operacja_zapisz_zaznaczone,      
        Operacja_import,
        Operacja_weryfikuj_zaznaczone,           
        Operacja_weryfikuj_wszystkie,            
        Operacja_ponownie_weryfikuj,            
        Operacja_podpisz_zaznaczone,
        Operacja_podpisz_wyslij,
        Operacja_usun_podpis,
        Operacja_zmien_podpis,
        Operacja_wyslij_zaznaczone,
        Operacja_wyslij_odbierz_upo,
        Operacja_cofnij_do_podpisanych,
        Operacja_dodaj_dokument,
        Log,
    }

    public interface IViewsFactory : ICertificateSelector, ProgressHandling.ICombinedProgressViewFactoryEx,
        ProgressHandling.ICombinedProgressViewFactory, ISynchronizeInvoke,
        ProgressHandling.ICanFocusRow, ProgressHandling.IFilteredDataFactory, ProgressHandling.IHasSchedulerTasksTimerEnabled,
        ProgressHandling.IContainerGroupRelatedDataControl, ProgressHandling.ICanActivateControls, Filtering.IHasLayoutPagerControl,
        Filtering.IHasLayoutPagerStateManager, ProgressHandling.ICanCloseEditor {
        #region Public Properties

        Helpers.ILogEx LogExInstance { get; }
        Helpers.IFileDialogHelper FileDialogHelperInstance { get; }
        /// <summary>
        /// Reading a missing key through the Dictionary indexer throws KeyNotFoundException, so a
        /// lookup for a kind that may be absent needs TryGetValue or ContainsKey.
        /// </summary>
        System.Collections.Generic.Dictionary<int, System.Drawing.Image> ImagesByBinaryDataKindID { get; }

        #endregion Public Properties

        #region Public Methods

        string GetWindowCaption(PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance, string windowCaption);
        /// <summary>
        /// The parameterless overload gets no pager control;
        /// ILayoutPagerStateManager.EnsureInitialize and
        /// ILayoutPagerControl.EnsureAttachStateManager are the members that can tie such a manager
        /// to a control later.
        /// </summary>
        ILayoutPagerStateManager CreateLayoutPagerStateManager();
        ILayoutPagerStateManager CreateLayoutPagerStateManager(ILayoutPagerControl layoutPagerControl);
        /// <summary>
        /// Unlike IMainState.ShowMessage and IModelSection.ShowMessage, this variant takes the
        /// restricted context as its first argument.
        /// </summary>
        DialogResult ShowMessage(PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance, string messageText, string messageCaption, MessageBoxButtons buttons, MessageBoxIcon icon);
        void SetStatusMessageByShowMessage(PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance, PELSANIA.RALSAVEL.DMS.Common.Helpers.StatusMessageType statusMessageType, string messageFormat, params object[] args);
        Form CreateMainForm(IMainState mainState);
        Form CreateMessageViewerForm(string caption, string message, bool highlightXml, bool showCloseButton);
        Form CreateImageViewerForm(string caption, System.Drawing.Image image, bool showCloseButton);
        Form CreateHtmlXmlViewerForm(string caption, string htmlText, string xmlText, bool highlightXml, bool showCloseButton);
        void ShowMdiChildFormInContainerForm(PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance, Form mdiChildForm, string containerFormText, bool showDialog);
        Form GetContainerForm(PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance, string containerFormText, bool showDialog);
        PELSANIA.RALSAVEL.DMS.Common.Helpers.FileContent GetFileContent(PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance, string filePath, bool zipBytes);
        /// <summary>
        /// Wider overload of the one above: it adds a useWindowsForms flag, named like the one on
        /// the IFileDialogHelper methods, and a nullable long maximum length, so null can be passed
        /// instead of a limit.
        /// </summary>
        PELSANIA.RALSAVEL.DMS.Common.Helpers.FileContent GetFileContent(PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance, string filePath, bool useWindowsForms, long? maxFileLengthInBytes, bool zipBytes);
        bool PrintUpoReport(object document);
        string TransformJPKFile(PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance, string sourceFilePath);

        #endregion Public Methods
    }
}
