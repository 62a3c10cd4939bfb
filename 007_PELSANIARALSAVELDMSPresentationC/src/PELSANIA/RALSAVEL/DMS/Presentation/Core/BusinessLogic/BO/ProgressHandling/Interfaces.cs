/*
 * Contracts for running work as tasks with a progress view. A task handler is a progress provider
 * that can be started alone or with a progress view and a list of further handlers. The provider
 * carries settable delegates for caption, description, maximum, increment and logging plus a
 * TextWriter, while an IProgressView offers matching Do methods, a cancel check and
 * ShowViewAndRun, which receives the provider. A combined progress view is both a view and a view
 * parent, and a progress request and its result refer to each other through settable properties.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling {
    public interface ICanActivateControls {
        #region Public Methods

        void ActivateControls(bool active);

        #endregion Public Methods
    }

    public interface ICanCloseEditor {
        #region Public Methods

        void CloseEditor();

        #endregion Public Methods
    }

    public interface ICanFocusRow {
        #region Public Methods

        void EnsureHandleFocusedRowChanged();

        #endregion Public Methods
    }

    public interface ICombinedProgressViewFactory {
        #region Public Properties

        IViewsFactory ViewsFactoryInstance { get; }

        #endregion Public Properties

        #region Public Methods

        ICombinedProgressView CreateCombinedProgressView();

        #endregion Public Methods
    }

    public interface ICombinedProgressView : IProgressView, IProgressViewParent {
    }

    public interface ICombinedProgressViewFactoryEx : ICombinedProgressViewFactory, ISynchronizeInvoke, ICanFocusRow, IFilteredDataFactory,
        Filtering.IHasLayoutPagerControl, Filtering.IHasLayoutPagerStateManager {
    }

    public interface IContainerGroupRelatedDataControl : ICanActivateControls {
        #region Public Properties

        System.Windows.Forms.Control InnerContainerGroupControlContainerControl { get; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The out parameter has to be assigned on every normal return of an implementation.
        /// </summary>
        void FillControls(out string caption);

        #endregion Public Methods
    }

    public interface IFilteredDataFactory {
        #region Public Methods

        /// <summary>
        /// The type argument is chosen by each caller and has no constraint, so nothing at compile
        /// time ties it to the data the implementer holds.
        /// </summary>
        List<TRowBoundItemDataType> GetFilteredData<TRowBoundItemDataType>();

        #endregion Public Methods
    }

    public interface IHasSchedulerTasksTimerEnabled {
        #region Public Properties

        bool SchedulerTasksTimerEnabled { get; set; }

        #endregion Public Properties
    }

    public interface IHasTaskSynchronizer {
        #region Public Properties

        BaseTaskSynchronizer TaskSynchronizer { get; }

        #endregion Public Properties
    }

    /// <summary>
    /// LogItems is a BindingList, which raises ListChanged on the thread that adds an item, so
    /// anything bound to it sees that change on the adding thread.
    /// </summary>
    public interface IProgressProvider : IHasTaskSynchronizer {
        #region Public Properties

        /// <summary>
        /// Holds the same modal choice that IProgressViewParent.ShowViewParent takes as its
        /// parameter.
        /// </summary>
        bool ShowProgressViewParentAsModalDialog { get; set; }
        /// <summary>
        /// Redeclared with new but keeps the same type as IHasTaskSynchronizer.TaskSynchronizer, so
        /// a single public property in a class satisfies both.
        /// </summary>
        new BaseTaskSynchronizer TaskSynchronizer { get; }
        // Pole na dane służące ustalaniu postępu wykonywanego zadania, a także komunikowaniu stanu wykonania operacji.
        // Właściwość w sposób bezpośredni ułatwia bezpośredni odczyt wartości bez konieczności pobierania referencji do obiektu
        // podłączonego do określonej operacji poprzez pole klasy TaskSynchronizer.
        TaskProgressArgs ProgressArgs { get; }
        // Pole do dodawania zawartości logu.
        // Właściwość w sposób bezpośredni ułatwia wyświetlanie informacji na podłączonym do danej operacji podglądzie postępu bez konieczności
        // pobierania referencji do obiektu podłączonego do określonej operacji poprzez pole klasy TaskSynchronizer.
        BindingList<string> LogItems { get; }

        SetTextDelegate SetProgressCaption { get; set; }
        SetTextDelegate SetProgressDescription { get; set; }
        SetProgressMaximumDelegate SetProgressMaximum { get; set; }
        IncrementProgressDelegate IncrementProgress { get; set; }
        WriteToLogDelegate WriteToLog { get; set; }
        TextWriter Writer { get; set; }

        #endregion Public Properties

        #region Public Methods

        void Run();

        #endregion Public Methods
    }

    public interface IProgressRequest : IProgressProvider, IHasTaskSynchronizer {
        #region Public Properties

        /// <summary>
        /// Result here and Request on IProgressResult are both settable, so a request and its
        /// result can point at each other; the types alone do not pair them.
        /// </summary>
        IProgressResult Result { get; set; }

        #endregion Public Properties
    }

    public interface IProgressResult {
        #region Public Properties

        IProgressRequest Request { get; set; }

        #endregion Public Properties
    }

    public interface IProgressView {
        #region Public Methods

        void DoSetProgressMaximum(int count);
        void DoIncrementProgress(bool successful);
        void DoSetProgressCaption(string caption);
        void DoSetProgressDescription(string description);
        bool IsCanceled();
        /// <summary>
        /// The provider passed here is the object that declares Run and the progress delegates.
        /// </summary>
        void ShowViewAndRun(IProgressProvider progressProvider);
        void HideView(); 

        #endregion Public Methods
    }

    public interface IProgressViewParent {
        #region Public Properties

        bool IsViewParentVisible { get; }

        #endregion Public Properties

        #region Public Methods

        void ShowViewParent(bool showProgressViewParentAsModalDialog);
        void HideViewParent();

        #endregion Public Methods
    }

    public interface ITaskHandler : IProgressProvider, IHasTaskSynchronizer {
        #region Public Methods

        bool StartTask();
        /// <summary>
        /// The handlers travel as a mutable List passed by reference, so any change an
        /// implementation makes to it is visible to the caller.
        /// </summary>
        bool StartTask(IProgressView progressView, List<ITaskHandler> tasksFifo);

        #endregion Public Methods
    }
}
