/*
 * Holds the documents of one related document kind and fills them from a list of rows, creating
 * each through DataAccessPrimitiveDocument.CreateDocumentMarkedAsChild. Fetching, adding and
 * removing are marshalled with ISynchronizeInvoke onto the thread of
 * ControlForBindingListChangedEvent when it requires invoke. Changes to the items happen under
 * thisSyncLockObject. During a fetch, list-changed events can be switched off and replaced by one
 * reset notification at the end.
 */
using System;
using System.Data;
using System.Security.Permissions;
using System.Collections.Generic;

using Csla;
using Csla.Core;
using Csla.Data;
using Csla.Serialization;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;

using System.Linq.Expressions;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using System.ComponentModel;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.Common;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess
{
    [Serializable()]
    public class DataAccessPrimitiveDocumentsList : BasePrimitiveDocumentsList
    {
        #region Business Methods and Properties

        public DataAccessPrimitiveDocumentsList(BasePrimitiveDocumentKind relatedPrimitiveDocumentKind) : base(relatedPrimitiveDocumentKind)
        {
        }

        #region Static


        /// <summary>
        /// Creates the list and fills it with events off and the reset handler on, so bound views
        /// get one reset after all rows are added instead of one change per row.
        /// </summary>
        internal static BasePrimitiveDocumentsList GetRelatedKindDocumentsList(BasePrimitiveDocumentKind relatedPrimitiveDocumentKind, bool detailsObservation, List<DataRow> kindDataRows)
        {
            DataAccessPrimitiveDocumentsList result = new DataAccessPrimitiveDocumentsList(relatedPrimitiveDocumentKind)
            {
                DetailsObservation = detailsObservation
            };
            result.DataPortal_Fetch(false, kindDataRows, true);
            return result;
        }
        #endregion Static
        #endregion Business Methods and Properties

        #region Data Access - Retrieve
        /// <summary>
        /// Invoke runs this same method on the control's thread and waits for it, so the body below
        /// runs there, or runs directly when there is no control. If events were turned off for the
        /// load, they are turned back on afterwards, and the reset handler runs only when
        /// callListChangedResetHandler is true. With raiseListChangedEvents true, neither step
        /// happens.
        /// </summary>
        protected override void DataPortal_Fetch(bool raiseListChangedEvents, List<DataRow> kindDataRows, bool callListChangedResetHandler)
        {
            ISynchronizeInvoke invoker = this.ControlForBindingListChangedEvent;

            if (invoker != null && invoker.InvokeRequired)
            {
                invoker.Invoke(new Action<bool, List<DataRow>, bool>(this.DataPortal_Fetch), new object[] { raiseListChangedEvents, kindDataRows, callListChangedResetHandler });
            }
            else
            {
                this.RaiseListChangedEvents = raiseListChangedEvents;

                AddDocumentsFromRelatedRelatedPrimitiveDocumentKind(this.PrimitiveFilter, kindDataRows);

                if (!this.RaiseListChangedEvents)
                {
                    this.RaiseListChangedEvents = true;

                    if (callListChangedResetHandler)
                    {
                        CallListChangedResetHandler();
                    }
                }
            }
        }
        #endregion Data Access - Retrieve

        #region Data Access - Add specific

        /// <summary>
        /// Replaces the whole contents: existing items are cleared first, then each row is added
        /// with the related kind's ID as filter, so rows of another kind are dropped. A null row
        /// list leaves the list empty. RelatedPrimitiveDocumentKind must be a
        /// DataAccessPrimitiveDocumentKind, otherwise the as-cast yields null and reading
        /// PrimitiveDocumentKindID throws.
        /// </summary>
        void AddDocumentsFromRelatedRelatedPrimitiveDocumentKind(BasePrimitiveFilter primitiveFilter, List<DataRow> kindDataRows)
        {
            var relatedPrimitiveDocumentKind = (this.RelatedPrimitiveDocumentKind as DataAccessPrimitiveDocumentKind).PrimitiveDocumentKindID;

            this.ClearItems();
            if (kindDataRows != null)
            {
                foreach (var documentRow in kindDataRows)
                {
                    AddDocumentFromDataRow(primitiveFilter, documentRow, false, relatedPrimitiveDocumentKind);
                }
            }
        }

        public BasePrimitiveDocument AddDocumentFromDataRow(BasePrimitiveFilter primitiveFilter, DataRow dataRow, bool detailsObservation, EnumPrimitiveDocumentKind ePrimitiveDocumentKindID)
        {
            // Returns null, and adds nothing, when the row is null or its kind differs from
            // ePrimitiveDocumentKindID.
            DataAccessPrimitiveDocument currentDataAccessPrimitiveDocument = DataAccessPrimitiveDocument.CreateDocumentMarkedAsChild(primitiveFilter, dataRow, ePrimitiveDocumentKindID) as DataAccessPrimitiveDocument;

            if (currentDataAccessPrimitiveDocument != null)
            {
                this.AddDocument(currentDataAccessPrimitiveDocument);
            }
            return currentDataAccessPrimitiveDocument;
        }

        /// <summary>
        /// Marshals to the control's thread like DataPortal_Fetch, then adds under
        /// thisSyncLockObject so changes to the list from different threads run one at a time.
        /// </summary>
        public override void AddDocument(BasePrimitiveDocument document)
        {
            ISynchronizeInvoke invoker = this.ControlForBindingListChangedEvent;

            if (invoker != null && invoker.InvokeRequired)
            {
                invoker.Invoke(new Action<BasePrimitiveDocument>(this.AddDocument), new object[] { document });
            }
            else
            {
                lock (thisSyncLockObject)
                {
                    base.AddDocument(document);
                }
            }
        }

        /// <summary>
        /// Mirrors AddDocument: marshal first if needed, then remove under the same lock.
        /// </summary>
        public override void RemoveDocument(BasePrimitiveDocument document)
        {
            ISynchronizeInvoke invoker = this.ControlForBindingListChangedEvent;

            if (invoker != null && invoker.InvokeRequired)
            {
                invoker.Invoke(new Action<BasePrimitiveDocument>(this.RemoveDocument), new object[] { document });
            }
            else
            {
                lock (thisSyncLockObject)
                {
                    base.RemoveDocument(document);
                }
            }
        }

        /// <summary>
        /// Takes the same lock as AddDocument and RemoveDocument but does not marshal to the
        /// control's thread.
        /// </summary>
        protected override void ClearItems()
        {
            lock (thisSyncLockObject)
            {
                base.ClearItems();
            }
        }
        #endregion Data Access - Add specific
    }
}
