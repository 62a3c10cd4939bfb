/*
 * Keeps the tree of document kinds, the kind that is current, and a bindable list of that kind's
 * documents, and starts refresh tasks over the kinds. Setting CurrentPrimitiveDocumentKind
 * replaces the binding list. RefreshCurrentKindDocumentsListForBinding refills the existing list
 * in place when the kind aggregates its children's documents, so bound controls keep one list
 * instance. List changes go through ControlForBindingListChangedEvent, which GetNewInstance sets
 * to the views factory. Derived classes supply the root kinds list, and GetNewInstance builds the
 * data-access variant.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering
{
    #region BasePrimitiveFilter
    [Serializable()]
    public abstract class BasePrimitiveFilter : BaseModelSection, IPrimitiveFilter
    {
        [NonSerialized()]
        private BasePrimitiveDocumentKind currentPrimitiveDocumentKind;

        [NonSerialized()]
        private BindingList<BasePrimitiveDocument> currentKindDocumentsListForBinding;

        /// <summary>
        /// Starts null and is not assigned in this class; derived classes keep the root level here.
        /// </summary>
        [NonSerialized()]
        protected BasePrimitiveDocumentKindsList rootKindsList = null;

        /// <summary>
        /// The parameterless overload passes true, GetKindsListForEnsureRefreshAllKindsContent
        /// passes false, and GetNewInstance forwards its own flag.
        /// </summary>
        public abstract BasePrimitiveDocumentKindsList GetRootKindsList(bool getKindsDocuments);

        protected abstract void EnsureGetKindsDocuments();

        #region CurrentPrimitiveDocumentKind
        public BasePrimitiveDocumentKind CurrentPrimitiveDocumentKind
        {
            get
            {
                return this.currentPrimitiveDocumentKind;
            }
            set
            {
                // Every assignment, even of the same kind, fetches a new binding list from the
                // kind, so views bound to the old list must rebind; null clears the list.
                this.currentPrimitiveDocumentKind = value;

                if (this.currentPrimitiveDocumentKind != null)
                    this.CurrentKindDocumentsListForBinding = this.currentPrimitiveDocumentKind.GetKindDocumentsListForBinding();
                else
                    this.CurrentKindDocumentsListForBinding = null;
            }
        }
        #endregion CurrentPrimitiveDocumentKind

        #region CurrentKindDocumentsListForBinding
        public BindingList<BasePrimitiveDocument> CurrentKindDocumentsListForBinding
        {
            get
            {
                return this.currentKindDocumentsListForBinding;
            }
            private set
            {
                this.currentKindDocumentsListForBinding = value;
            }
        }
        #endregion CurrentKindDocumentsListForBinding

        #region GetCurrentDocumentsListForTask()
        /// <summary>
        /// When the source is the current kind and that kind aggregates its children, the bound
        /// list is used, so its Selected flags decide the result. Any other source is asked
        /// directly, and a null source gives null.
        /// </summary>
        public List<BasePrimitiveDocument> GetCurrentDocumentsListForTask(BasePrimitiveDocumentKind sourcePrimitiveDocumentKind, bool onlySelected)
        {
            List<BasePrimitiveDocument> documentsList = null;
            if (this.CurrentPrimitiveDocumentKind != null && 
				this.CurrentPrimitiveDocumentKind.UseTotalChildrenDocumentsList && 
				this.CurrentPrimitiveDocumentKind == sourcePrimitiveDocumentKind)
                documentsList = this.GetCurrentDocumentsList(onlySelected);
			else if (sourcePrimitiveDocumentKind != null)
                documentsList = sourcePrimitiveDocumentKind.GetDocumentsList(onlySelected);

            return documentsList;
        }
        #endregion GetCurrentDocumentsListForTask()

        #region GetCurrentDocumentsList()
        public List<BasePrimitiveDocument> GetCurrentDocumentsList(bool onlySelected)
        {
			// Returns a new list, so callers can change it without touching the binding. Example:
			// five bound documents with two selected give two with onlySelected and five without;
			// no bound list gives null.
			return this.CurrentKindDocumentsListForBinding == null ? null :
				(from document in (onlySelected ? 
				from document in this.CurrentKindDocumentsListForBinding where document.Selected select document
				: this.CurrentKindDocumentsListForBinding) select document).ToList();
        }
        #endregion GetCurrentDocumentsList()

		#region RefreshCurrentKindDocumentsListForBinding()
		public void RefreshCurrentKindDocumentsListForBinding()
		{
            // ISynchronizeInvoke.Invoke runs this same method synchronously on the control's
            // thread, so the list is changed only there.
            ISynchronizeInvoke controlForBindingListChangedEvent = this.ControlForBindingListChangedEvent;
            if (controlForBindingListChangedEvent != null && controlForBindingListChangedEvent.InvokeRequired)
			{
                controlForBindingListChangedEvent.Invoke(
					new Action(this.RefreshCurrentKindDocumentsListForBinding), null);
			}
			else
			{
                if (this.CurrentPrimitiveDocumentKind != null)
                {
					// Three cases: with no list yet, the fresh one is adopted; when the kind
					// aggregates its children, the existing instance is cleared and refilled from
					// the fresh one; otherwise the existing list stays as it is and only its
					// bindings are reset.
					BindingList<BasePrimitiveDocument> list = this.CurrentPrimitiveDocumentKind.GetKindDocumentsListForBinding();
					if (this.CurrentKindDocumentsListForBinding == null)
					{
						this.CurrentKindDocumentsListForBinding = list;
					}
					else if (this.CurrentPrimitiveDocumentKind.UseTotalChildrenDocumentsList) 
					{
						// Events are off during Clear and the Add loop, so bound controls see the
						// single reset below instead of one notification per document.
						this.CurrentKindDocumentsListForBinding.RaiseListChangedEvents = false;
						this.CurrentKindDocumentsListForBinding.Clear();
						foreach (BasePrimitiveDocument document in list )
							this.CurrentKindDocumentsListForBinding.Add(document);
						this.CurrentKindDocumentsListForBinding.RaiseListChangedEvents = true;
					}
					// Reached in all three cases, so bound controls redraw even when the list
					// instance did not change.
					if (this.CurrentKindDocumentsListForBinding != null)
						this.CurrentKindDocumentsListForBinding.ResetBindings();
				}
			}
		}
		#endregion RefreshCurrentKindDocumentsListForBinding()

        #region EnsureRemoveDocumentFromCurrentKindDocumentsListForBinding()
        public void EnsureRemoveDocumentFromCurrentKindDocumentsListForBinding(BasePrimitiveDocument document)
        {
            ISynchronizeInvoke controlForBindingListChangedEvent = this.ControlForBindingListChangedEvent;
            if (controlForBindingListChangedEvent != null && controlForBindingListChangedEvent.InvokeRequired)
            {
                controlForBindingListChangedEvent.Invoke(
                    new Action(this.RefreshCurrentKindDocumentsListForBinding), null);
            }
            else
            {
				// Removes the document only when the current kind aggregates its children and the
				// document belongs to another kind; documents of the current kind itself stay.
				if (this.CurrentPrimitiveDocumentKind != null && 
					document != null && 
					document.PrimitiveDocumentKind != this.CurrentPrimitiveDocumentKind && 
					this.CurrentKindDocumentsListForBinding != null &&
					this.CurrentPrimitiveDocumentKind.UseTotalChildrenDocumentsList)
				{
					this.CurrentKindDocumentsListForBinding.Remove(document);
				}
            }           
        }
        #endregion EnsureRemoveDocumentFromCurrentKindDocumentsListForBinding()

        #region primitiveDocumentKindsByPrimitiveDocumentKindID
        [NonSerialized()]
        private Dictionary<EnumPrimitiveDocumentKind, BasePrimitiveDocumentKind> primitiveDocumentKindsByPrimitiveDocumentKindID = new Dictionary<EnumPrimitiveDocumentKind, BasePrimitiveDocumentKind>();

        /// <summary>
        /// Returns the dictionary itself, not a copy, so callers can fill it;
        /// GetPrimitiveDocumentKindByPrimitiveDocumentKindID reads from it.
        /// </summary>
        public Dictionary<EnumPrimitiveDocumentKind, BasePrimitiveDocumentKind> PrimitiveDocumentKindsByPrimitiveDocumentKindID
        {
            get
            {
                return this.primitiveDocumentKindsByPrimitiveDocumentKindID;
            }
        }
        #endregion primitiveDocumentKindsByPrimitiveDocumentKindID

        #region Constructors
        #region BasePrimitiveFilter
        protected BasePrimitiveFilter(MainState parentMainState) : base(parentMainState)
        {
            // Registration happens in the base constructor, before any derived constructor body
            // has run.
            parentMainState.SetPrimitiveFilter(this);
        }
        #endregion BasePrimitiveFilter
        #endregion Constructors

        #region Methods


        /// <summary>
        /// False for a null context or for no-server-no-database mode, and GetNewInstance throws in
        /// these cases.
        /// </summary>
        public static bool CanCreateNewInstance(RestrictedContext restrictedContextInstance)
        {
            return restrictedContextInstance != null && !restrictedContextInstance.IsNoServerNoDatabaseMode;
        }

        #region GetNewInstance()
        /// <summary>
        /// The public overloads pass false for getKindsDocuments; only the private overload takes
        /// that flag.
        /// </summary>
        public static BasePrimitiveFilter GetNewInstance(MainState parentMainState)
        {
            return GetNewInstance(parentMainState, false, false);
        }

        public static BasePrimitiveFilter GetNewInstance(MainState parentMainState, bool getRootKindsList)
        {
            return GetNewInstance(parentMainState, getRootKindsList, false);
        }

        private static BasePrimitiveFilter GetNewInstance(MainState parentMainState, bool getRootKindsList, bool getKindsDocuments)
        {
            if (!CanCreateNewInstance(parentMainState.RestrictedContextInstanceClone))
                throw new ArgumentException("Error in BasePrimitiveFilter.GetNewInstance: Unexpected parentMainState.RestrictedContextInstanceClone value - cannot create a new instance of BasePrimitiveFilter.");

            // Once the check above passes, this constructs a DataAccessPrimitiveFilter, which the
            // next lines wire to the views factory.
            BasePrimitiveFilter filterInstance = 
                parentMainState.RestrictedContextInstanceClone.IsNoServerNoDatabaseMode ? 
                null :
                new DataAccessPrimitiveFilter(parentMainState);
            filterInstance.ControlForBindingListChangedEvent = parentMainState.ViewsFactoryInstance;
            // The root kinds are built now only when requested, passing getKindsDocuments along.
            if (getRootKindsList)
                filterInstance.GetRootKindsList(getKindsDocuments);                

            return filterInstance;
        }
        #endregion GetNewInstance()

        #region StartEnsureRefreshKindsContentTask()
        /// <summary>
        /// Refreshes either the single related kind or all root kinds, as
        /// GetKindsListForEnsureRefreshAllKindsContent chooses, and returns StartTask's result.
        /// </summary>
        public override bool StartEnsureRefreshAllTask()
        {
            return this.StartEnsureRefreshKindsContentTask(this.GetKindsListForEnsureRefreshAllKindsContent());
        }

        public virtual bool StartEnsureRefreshKindsContentTask(List<BasePrimitiveDocumentKind> kindsList)
        {
            return RefreshPrimitiveDocumentKindsContentTaskHandler.GetNewInstance(this, kindsList, true).StartTask();
        }
        #endregion StartEnsureRefreshKindsContentTask()

        #region GetPrimitiveDocumentKindByPrimitiveDocumentKindID()
        public virtual BasePrimitiveDocumentKind GetPrimitiveDocumentKindByPrimitiveDocumentKindID(EnumPrimitiveDocumentKind? primitiveDocumentKindID)
        {
            BasePrimitiveDocumentKind primitiveDocumentKind = null;
            // A null ID and an ID missing from the dictionary both give null.
            if (primitiveDocumentKindID.HasValue)
                PrimitiveDocumentKindsByPrimitiveDocumentKindID.TryGetValue(
                    primitiveDocumentKindID.Value, out primitiveDocumentKind);
            return primitiveDocumentKind;
        }
        #endregion GetPrimitiveDocumentKindByPrimitiveDocumentKindID()

        #region GetRootKindsList()
        public BasePrimitiveDocumentKindsList GetRootKindsList()
        {
            return this.GetRootKindsList(true);
        }
        #endregion GetRootKindsList()

        #region GetTotalChildrenDocumentsList()
        public List<BasePrimitiveDocument> GetTotalChildrenDocumentsList(bool onlySelected)
        {
            // Builds the root list via the overload that passes true and flattens it level by
            // level through GetTotalKindsList. It then concatenates each kind's documents in that
            // order.
            return this.GetRootKindsList().GetTotalKindsList().SelectMany(kind => kind.GetDocumentsList(onlySelected)).ToList();
        }
        #endregion GetTotalChildrenDocumentsList()

        #region GetPrefilteredDataSource()
        /// <summary>
        /// The base returns null, which GetKindDataRows passes on as null rather than as an empty
        /// list.
        /// </summary>
        public virtual Dictionary<EnumPrimitiveDocumentKind, List<DataRow>> GetPrefilteredDataSource()
        {
            return null;
        }
        #endregion GetPrefilteredDataSource()

        #region GetKindsListForEnsureRefreshAllKindsContent()
        public virtual List<BasePrimitiveDocumentKind> GetKindsListForEnsureRefreshAllKindsContent()
        {
            BasePrimitiveDocumentKindsList rootKinds = this.GetRootKindsList(false);
            // Example: if the root list belongs to a kind K, only K is returned; otherwise a copy
            // of the root level, such as [A, B].
            return rootKinds.RelatedPrimitiveDocumentKind != null ? new List<BasePrimitiveDocumentKind>(){rootKinds.RelatedPrimitiveDocumentKind} : rootKinds.ToList();
        }
        #endregion GetKindsListForEnsureRefreshAllKindsContent()

        #region GetKindDataRows()
        public List<DataRow> GetKindDataRows(Dictionary<EnumPrimitiveDocumentKind, List<DataRow>> prefilteredDataSource, EnumPrimitiveDocumentKind ePrimitiveDocumentKindID)
        {
            List<DataRow> kindDataRows = null;
            // A null source gives null, and a dictionary without the kind gives a new empty list.
            // A present key returns the stored list itself, so changes to it reach the dictionary.
            if (prefilteredDataSource != null)
                kindDataRows = prefilteredDataSource.ContainsKey(ePrimitiveDocumentKindID) ?
                    prefilteredDataSource[ePrimitiveDocumentKindID] : new List<DataRow>();
            return kindDataRows;
        }
        #endregion GetKindDataRows()
        #endregion Methods
    }
    #endregion BasePrimitiveFilter
}
