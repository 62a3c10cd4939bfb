/*
 * Provides the base for model sections that belong to one MainState and can refresh a bound UI
 * control. Each section gets a task synchronizer and a reference to its parent state, and both are
 * checked and set in the constructor. The UI control is assigned later from outside, for example
 * by MainState.EnsureLayoutPagerStateManager. Focus and pager requests are forwarded to that
 * control. Every field is marked NonSerialized, so none of this state survives serialization of a
 * section.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Common
{
    [Serializable]
    public abstract class BaseModelSection : IModelSection, IHasTaskSynchronizer, IHasLayoutPagerStateManager, ICanFocusRow
    {
        [NonSerialized]
        private MainState parentMainState;

        public MainState ParentMainState
        {
            get
            {
                return this.parentMainState;
            }
            private set
            {
                this.parentMainState = value;
            }
        }

        /// <summary>
        /// IMainState
        /// </summary>
        IMainState IModelSection.ParentMainState
        {
            get
            {
                return this.ParentMainState;
            }
        }

        [NonSerialized]
        private ICombinedProgressViewFactoryEx controlForBindingListChangedEvent;

        /// <summary>
        /// Obsługa IBindingList::ListChanged (odświeżanie GUI gdy zmienił się stan obiektu.)
        /// </summary>
        public ILayoutPagerStateManager LayoutPagerStateManager
        {
            get
            {
                // Returns null until a control is assigned; the pager state manager is always read
                // from the current control rather than stored here.
                return this.controlForBindingListChangedEvent != null ? this.controlForBindingListChangedEvent.LayoutPagerStateManager : null;
            }
        }

        public ICombinedProgressViewFactoryEx ControlForBindingListChangedEvent
        {
            get
            {
                return this.controlForBindingListChangedEvent;
            }
            set
            {
                this.controlForBindingListChangedEvent = value;
            }
        }

        [NonSerialized]
        private Presentation.Core.BusinessLogic.BO.ProgressHandling.BaseTaskSynchronizer taskSynchronizer;

        public BaseTaskSynchronizer TaskSynchronizer
        {
            get
            {
                return this.taskSynchronizer;
            }
            private set
            {
                this.taskSynchronizer = value;
            }
        }

        /// <summary>
        /// A null parent throws, so ParentMainState is never null on a constructed section. Each
        /// section gets its own task synchronizer.
        /// </summary>
        protected BaseModelSection(MainState parentMainState)
        {
            if (parentMainState == null)
            {
                throw new ArgumentNullException("Argument parentMainState jest wymagany.");
            }

            this.ParentMainState = parentMainState;

            this.TaskSynchronizer = new BaseModelSectionTaskSynchronizer();
        }

        /// <summary>
        /// Does nothing when no control is set. When called off the UI thread, it re-invokes itself
        /// on the control's thread and returns, so the forwarding call below only ever runs on the
        /// control's thread.
        /// </summary>
        public void EnsureHandleFocusedRowChanged()
        {
            ICombinedProgressViewFactoryEx controlForBindingListChangedEvent = this.ControlForBindingListChangedEvent;
            if (controlForBindingListChangedEvent != null)
            {
                if (controlForBindingListChangedEvent.InvokeRequired)
                {
                    controlForBindingListChangedEvent.Invoke(new Action(this.EnsureHandleFocusedRowChanged), null);
                    return;
                }
                controlForBindingListChangedEvent.EnsureHandleFocusedRowChanged();
            }
        }

        public abstract bool StartEnsureRefreshAllTask();

        public DialogResult ShowMessage(string messageText, string messageCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return this.ParentMainState.ShowMessage(messageText, messageCaption, buttons, icon);
        }

        /// <summary>
        /// Concrete synchronizer type created for every section; it adds no behaviour to
        /// BaseTaskSynchronizer.
        /// </summary>
        protected class BaseModelSectionTaskSynchronizer : BaseTaskSynchronizer
        {
            public BaseModelSectionTaskSynchronizer()
            {

            }
        }
    }
}
