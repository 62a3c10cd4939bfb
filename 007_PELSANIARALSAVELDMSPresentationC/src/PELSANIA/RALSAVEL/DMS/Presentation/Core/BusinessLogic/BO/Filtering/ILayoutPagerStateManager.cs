/*
 * Contracts for the pager area that pages, filters and sorts a model's items. An
 * ILayoutPagerControl hosts three selector controls, for filter, page and sort; each selector has
 * a state and a state manager, and ILayoutPagerStateManager gathers the three managers and their
 * states and links them to a parent IModelSection. Item counts arrive either as a
 * GetItemsCountDelegate, which maps a restricted context and the filter state to a count, or as a
 * ready count. Each selector state can add parameters to a SqlCommand, and each selector control
 * implements ISynchronizeInvoke for calls from other threads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PELSANIA.RALSAVEL.DMS.Common;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.Events;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering {
    public interface IFilterSelectorControl : Filtering.ISomeSelectorControl, ISynchronizeInvoke {
        void ShowFilterSelectorStateManagerTestMessage(IFilterSelectorStateManager filterSelectorStateManager);
    }

    public interface IFilterSelectorState : ISomeSelectorState {
        /// <summary>
        /// The list holds untyped IComboBoxEditState items, so one filter can mix edits whose
        /// values have different types.
        /// </summary>
        List<IComboBoxEditState> EditStates { get; }
    }

    public interface IFilterSelectorStateManager {
        #region Public Events

        /// <summary>
        /// Uses the same handler type as
        /// ILayoutPagerStateManager.RefreshingLayoutPagerStateManagerEventCaller, so a handler
        /// stored there can also be subscribed here.
        /// </summary>
        event EventHandler<GenericEventArgs<RefreshingLayoutPagerStateManagerEventArgsValue>> Refreshing;

        #endregion Public Events
        #region Public Properties

        IFilterSelectorState State { get; }
        /// <summary>
        /// Keyed by control name, the same kind of key GetItemTextByControlName takes; the
        /// Dictionary indexer throws KeyNotFoundException for an absent name.
        /// </summary>
        Dictionary<string, System.Windows.Forms.Control> FilterEditControlsByControlName { get; }

        #endregion Public Properties

        #region Public Methods

        new string ToString();
        bool FillControls(IFilterSelectorState state);
        string GetItemTextByControlName(string controlName);
        bool EnsureStateManager();
        void Refresh();

        #endregion Public Methods
    }

    public interface IHasLayoutPagerControl {
        #region Public Properties

        ILayoutPagerControl LayoutPagerControl { get; }

        #endregion Public Properties
    }

    public interface IHasLayoutPagerStateManager {
        #region Public Properties

        // Pole na instancję klasy, której rolą jest zarządzanie stanem kontrolek odpowiedzialnych za stronicowanie właściwości modelu,
        // jego filtrowanie, oraz sposób porządkowania.
        ILayoutPagerStateManager LayoutPagerStateManager { get; }

        #endregion Public Properties
    }

    /// <summary>
    /// Values combine bitwise, so Check | BeginGroup is 3; Normal is 0, so HasFlag(Normal) is true
    /// for every value and a test for a plain item has to compare with 0 instead.
    /// </summary>
    [Flags]
    public enum ContextMenuOperationItemType {
        Normal = 0,
        Check = 1,
        BeginGroup = 2
    };

    public interface ILayoutPagerControl : IHasLayoutPagerStateManager {
        #region Public Properties

        IFilterSelectorControl ManagedFilterSelectorControl { get; }
        IPageSelectorControl ManagedPageSelectorControl { get; }
        ISortSelectorControl ManagedSortSelectorControl { get; }

        #endregion Public Properties

        #region Public Methods

        void EnsureAddControlToLayoutGroup(bool callBeginAndEndUpdate, System.Windows.Forms.Control control, string itemText, string itemName);
        void EnsureHideAllControlItems();
        void BeginUpdate();
        void EndUpdate();
        void SetTestMessagesVisible(bool visible);
        bool EnsureAttachStateManager(ILayoutPagerStateManager layoutPagerStateManager);

        #endregion Public Methods
    }

    /// <summary>
    /// ParentModelSection is settable while the three managers are read-only, and the three states
    /// are replaced only through SetPageSelectorState, SetSortSelectorState and
    /// SetFilterSelectorState.
    /// </summary>
    public interface ILayoutPagerStateManager {
        #region Public Properties

        IModelSection ParentModelSection { get; set; }
        IFilterSelectorStateManager FilterSelectorStateManager { get; }
        IFilterSelectorState FilterSelectorState { get; }
        IPageSelectorStateManager PageSelectorStateManager { get; }
        IPageSelectorState PageSelectorState { get; }
        ISortSelectorStateManager SortSelectorStateManager { get; }
        ISortSelectorState SortSelectorState { get; }
        EventHandler<GenericEventArgs<RefreshingLayoutPagerStateManagerEventArgsValue>> RefreshingLayoutPagerStateManagerEventCaller { get; set; }
        /// <summary>
        /// Settable hook: the handler receives this manager, a page state and an item count and
        /// returns an IPageSelectorState, so an implementation can replace the page state once a
        /// count is known.
        /// </summary>
        EnsurePageSelectorStateHandler EnsurePageSelectorStateCaller { get; set; }

        #endregion Public Properties

        #region Public Methods

        bool EnsureInitialize(ILayoutPagerControl layoutPagerControl);
        /// <summary>
        /// The delegate passed here maps a restricted context and a filter state to a long count,
        /// while HandleStateManagerItemsCountRefreshing takes a count that is already computed.
        /// </summary>
        void HandleStateManagerItemsGetting(RestrictedContext restrictedContextInstance, GetItemsCountDelegate getItemsCountDelegate);
        void HandleStateManagerItemsCountRefreshing(long itemsCount);
        void SetTestMessagesVisible(bool visible);
        void SetPageSelectorState(IPageSelectorState pageSelectorState);
        void SetSortSelectorState(ISortSelectorState sortSelectorState);
        void SetFilterSelectorState(IFilterSelectorState filterSelectorState);

        #endregion Public Methods
    }

    public interface IPageSelectorControl : ISomeSelectorControl, ISynchronizeInvoke {
        #region Public Events

        event EventHandler StateValueChanged;

        #endregion Public Events

        #region Public Methods

        void Refresh();
        bool FillControls(IPageSelectorState state);

        #endregion Public Methods
    }

    public interface IPageSelectorState : ISomeSelectorState {
        #region Public Properties

        /// <summary>
        /// Page size, item count and current page are long, while the min and max page numbers are
        /// decimal; long converts implicitly to decimal, so comparing CurrentPageNumber with
        /// MaxPageNumber needs no cast, but assigning a decimal back to a long does.
        /// </summary>
        long PageSize { get; set; }
        long ItemsCount { get; set; }
        long CurrentPageNumber { get; set; }
        decimal MinPageNumber { get; }
        decimal MaxPageNumber { get; }

        #endregion Public Properties

        #region Public Methods

        bool EnsurePageNumberProperties(bool setCurrentPageNumberToMinPageNumber);

        #endregion Public Methods
    }

    public interface IPageSelectorStateManager {
        #region Public Events

        event EventHandler StateValueChanged;

        #endregion Public Events
        #region Public Properties

        IPageSelectorState State { get; }

        #endregion Public Properties

        #region Public Methods

        new string ToString();
        bool FillControls(IPageSelectorState state);

        #endregion Public Methods
    }

    public interface ISomeSelectorControl : ISynchronizeInvoke {
        #region Public Properties

        bool Enabled { get; set; }

        #endregion Public Properties

        #region Public Events

        event EventHandler Refreshed;

        #endregion Public Events
        #region Public Methods

        void SetTestMessagesVisible(bool visible);

        #endregion Public Methods
    }

    public interface ISomeSelectorState {
        #region Public Methods

        new string ToString();
        /// <summary>
        /// Each state adds its own parameters to the given command, so one SqlCommand can receive
        /// parameters from the filter, page and sort states in turn.
        /// </summary>
        void AddStateParameters(System.Data.SqlClient.SqlCommand sqlCmd);

        #endregion Public Methods
    }

    public interface ISortSelectorControl : Filtering.ISomeSelectorControl, ISynchronizeInvoke {
        #region Public Methods

        bool FillControls(ISortSelectorState state);

        #endregion Public Methods
    }

    /// <summary>
    /// The column is picked by string, the order by nullable bool, which allows three values
    /// including null, and the page size by long, the same type as IPageSelectorState.PageSize.
    /// </summary>
    public interface ISortSelectorState : ISomeSelectorState {
        #region Public Properties

        IGenericComboBoxEditState<string> ColumnEditState { get; set; }
        IGenericComboBoxEditState<bool?> OrderEditState { get; set; }
        IGenericComboBoxEditState<long> PageSizeEditState { get; set; }

        #endregion Public Properties
    }

    /// <summary>
    /// Unlike the page manager it raises Refreshed rather than StateValueChanged, and unlike the
    /// filter manager its event carries nothing beyond plain EventArgs.
    /// </summary>
    public interface ISortSelectorStateManager {
        #region Public Events

        event EventHandler Refreshed;

        #endregion Public Events
        #region Public Properties

        ISortSelectorState State { get; }

        #endregion Public Properties

        #region Public Methods

        new string ToString();
        bool FillControls(ISortSelectorState state);
        void Refresh();

        #endregion Public Methods
    }
}
