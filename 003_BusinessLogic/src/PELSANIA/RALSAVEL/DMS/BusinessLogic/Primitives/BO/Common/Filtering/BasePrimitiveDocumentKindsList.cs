/*
 * Holds one level of a document-kind tree as a bindable list and serves it to a DevExpress virtual
 * tree list, where each kind's ChildrenKindsList supplies the next level. A list with no related
 * kind is a root level. Otherwise, kinds created through AddNewKind get the related kind's ID as
 * their parent ID. Derived classes decide how a kind object is built, and GetTotalKindsList walks
 * the whole subtree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using DevExpress.XtraTreeList;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering
{
    #region BasePrimitiveDocumentKindsList
    [Serializable()]
    public abstract class BasePrimitiveDocumentKindsList : System.ComponentModel.BindingList<BasePrimitiveDocumentKind>, TreeList.IVirtualTreeListData
    {
        #region Properties
        /// <summary>
        /// Not serialized, so a deserialized list has no filter; only the constructor assigns it.
        /// </summary>
        [NonSerialized()]
        private BasePrimitiveFilter primitiveFilter;

        private BasePrimitiveDocumentKind relatedPrimitiveDocumentKind;
        public BasePrimitiveDocumentKind RelatedPrimitiveDocumentKind
        {
            get { return relatedPrimitiveDocumentKind; }
            private set { relatedPrimitiveDocumentKind = value; }
        }

        #region PrimitiveFilter
        protected BasePrimitiveFilter PrimitiveFilter
        {
            get { return primitiveFilter; }
            private set { primitiveFilter = value; }
        }
        #endregion PrimitiveFilter
        #endregion Properties

        #region Constructors
        #region BasePrimitiveDocumentKindsList
        /// <summary>
        /// The filter is required and a null one throws ArgumentNullException; a null related kind
        /// makes this a root list.
        /// </summary>
        protected BasePrimitiveDocumentKindsList(BasePrimitiveFilter primitiveFilter, BasePrimitiveDocumentKind relatedPrimitiveDocumentKind)
        {
			if (primitiveFilter == null)
                throw new ArgumentNullException("Argument primitiveFilter jest wymagany.");

            this.PrimitiveFilter = primitiveFilter;
            this.RelatedPrimitiveDocumentKind = relatedPrimitiveDocumentKind;
        }
        #endregion BasePrimitiveDocumentKindsList
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Builds a kind without adding it; parentPrimitiveDocumentKindID is null when this list is
        /// a root level.
        /// </summary>
        protected abstract BasePrimitiveDocumentKind CreateNewKind(EnumPrimitiveDocumentKind primitiveDocumentKindID, EnumPrimitiveDocumentKind? parentPrimitiveDocumentKindID, string kindName, string codeName);

        #region AddNewKind
        #region AddNewKind (BasePrimitiveDocumentKind primitiveDocumentKind)
        /// <summary>
        /// A null kind is not added and comes back as null, so a failed CreateNewKind passes
        /// straight through the other overload.
        /// </summary>
        public virtual BasePrimitiveDocumentKind AddNewKind(BasePrimitiveDocumentKind primitiveDocumentKind)
        {
            if (primitiveDocumentKind != null)
                this.Add(primitiveDocumentKind);
            return primitiveDocumentKind;
        }
        #endregion AddNewKind (BasePrimitiveDocumentKind primitiveDocumentKind)

        #region AddNewKind (EnumPrimitiveDocumentKind primitiveDocumentKindID, string kindName, string codeName)
        public virtual BasePrimitiveDocumentKind AddNewKind(EnumPrimitiveDocumentKind primitiveDocumentKindID, string kindName, string codeName)
        {
            // Example: in a list whose related kind has ID X, the new kind gets parent X; in a
            // root list the parent is null.
            return this.AddNewKind(this.CreateNewKind(primitiveDocumentKindID, RelatedPrimitiveDocumentKind == null ? null : (EnumPrimitiveDocumentKind?)RelatedPrimitiveDocumentKind.PrimitiveDocumentKindID, kindName, codeName));
        }
        #endregion AddNewKind (EnumPrimitiveDocumentKind primitiveDocumentKindID, string kindName, string codeName)
        #endregion AddNewKind

        #region RefreshCaption
        /// <summary>
        /// On a root list this does nothing.
        /// </summary>
        internal void RefreshCaption()
        {
            if (this.RelatedPrimitiveDocumentKind != null)
                this.RelatedPrimitiveDocumentKind.RefreshCaption(true);
        }
        #endregion RefreshCaption

        #region GetTotalKindsList
        /// <summary>
        /// Collects this level first and then each kind's subtree in turn, so roots A and B with
        /// children A1 and B1 give [A, B, A1, B1].
        /// </summary>
        public virtual List<BasePrimitiveDocumentKind> GetTotalKindsList()
        {
            List<BasePrimitiveDocumentKind> kindsList = new List<BasePrimitiveDocumentKind>();

            kindsList.AddRange(this);

            foreach (BasePrimitiveDocumentKind kind in this)
                kindsList.AddRange(kind.ChildrenKindsList.GetTotalKindsList());

            return kindsList;
        }
        #endregion GetTotalKindsList

        #region IVirtualTreeListData
        public void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info)
        {
            if (info.Node is BasePrimitiveDocumentKind)
            {
                BasePrimitiveDocumentKind item = info.Node as BasePrimitiveDocumentKind;
                // Only a column with an empty caption gets a value, the kind's Caption; other
                // columns and nodes that are not kinds get no cell data.
                switch (info.Column.Caption)
                {
                    case "":
                        info.CellData = item.Caption;
                        break;
                }
            }
        }

        public void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info)
        {
            BasePrimitiveDocumentKind item = info.Node as BasePrimitiveDocumentKind;
            // The kind's own children list becomes the node's children, so the tree goes one level
            // deeper per call.
            info.Children = item.ChildrenKindsList;
        }

        /// <summary>
        /// Edits made in the tree are not written back to the kinds.
        /// </summary>
        public void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info)
        {
        }
        #endregion IVirtualTreeListData
        #endregion Methods
    }
    #endregion BasePrimitiveDocumentKindsList
}
