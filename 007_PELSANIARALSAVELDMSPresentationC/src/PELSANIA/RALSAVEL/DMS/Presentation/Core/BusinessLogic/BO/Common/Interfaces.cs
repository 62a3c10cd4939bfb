/*
 * Contracts for the main application state and the model sections it exposes. IMainState hands out
 * the views factory, a clone of the restricted context and several holders; the folders holder and
 * the primitive filter are IModelSection instances, and every model section points back through
 * ParentMainState, so the main state and its sections reference each other both ways.
 */
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common {
    public interface IDictionariesHolder {
        RestrictedContext RestrictedContextInstanceClone { get; }
    }

    public interface IEDeclarationDocumentFoldersHolder : IModelSection {
    }

    public interface IMainState {
        #region Public Properties

        IViewsFactory ViewsFactoryInstance { get; }
        RestrictedContext RestrictedContextInstanceClone { get; }
        IDictionariesHolder DictionariesHolder { get; }
        IPermissionsDependenciesHolder PermissionsDependenciesHolder { get; }
        IEDeclarationDocumentFoldersHolder FoldersHolder { get; }
        IPrimitiveFilter PrimitiveFilter { get; }

        #endregion Public Properties

        #region Public Methods

        DialogResult ShowMessage(string messageText, string messageCaption, MessageBoxButtons buttons, MessageBoxIcon icon);

        #endregion Public Methods
    }

    /// <summary>
    /// ShowMessage here, as on IMainState, drops the restricted context parameter that
    /// IViewsFactory.ShowMessage requires.
    /// </summary>
    public interface IModelSection : ProgressHandling.IHasTaskSynchronizer, Filtering.IHasLayoutPagerStateManager, ProgressHandling.ICanFocusRow {
        #region Public Properties

        // Pole na referencję do nadrzędnego stanu głównego.
        IMainState ParentMainState { get; }
        // Pole na obiekt powodujący rysowanie widoku paska postepu.
        ProgressHandling.ICombinedProgressViewFactoryEx ControlForBindingListChangedEvent { get; set; }

        #endregion Public Properties
        #region Public Methods

        bool StartEnsureRefreshAllTask();
        DialogResult ShowMessage(string messageText, string messageCaption, MessageBoxButtons buttons, MessageBoxIcon icon);

        #endregion Public Methods
    }

        public interface IPermissionsDependenciesHolder {
        PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext RestrictedContextInstanceClone { get; }
    }

    /// <summary>
    /// Adds nothing to IModelSection, just like IEDeclarationDocumentFoldersHolder, so the two
    /// differ only by type, which lets IMainState expose them as distinct properties.
    /// </summary>
    public interface IPrimitiveFilter : IModelSection {
    }

}
