/*
 * Sets the Selected flag on the documents of one primitive document kind to a given value, as a
 * scheduler task with progress and cancel. The document list is built once and cached. It comes
 * from the bound control's filtered data when that is available, keeping only documents whose flag
 * differs; otherwise it is the whole list of the kind. OnBeforeStartTaskEx builds the list first
 * and reports whether there is any work, and Run then uses the same cached list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering;

using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Scheduler
{
    public class SetSelectedPrimitiveDocumentsTaskHandler : BaseSchedulerTaskHandler<BasePrimitiveFilter>
    {
        #region Factory methods

        public static SetSelectedPrimitiveDocumentsTaskHandler GetNewInstance(
              BasePrimitiveFilter primitiveFilter
            , BasePrimitiveDocumentKind sourcePrimitiveDocumentKind
            , bool selected
            )
        {
            SetSelectedPrimitiveDocumentsTaskHandler result =
                new SetSelectedPrimitiveDocumentsTaskHandler(primitiveFilter, sourcePrimitiveDocumentKind, selected);

            return result;
        }
        protected SetSelectedPrimitiveDocumentsTaskHandler(
              BasePrimitiveFilter primitiveFilter
            , BasePrimitiveDocumentKind sourcePrimitiveDocumentKind
            , bool selected
            )
            : base(primitiveFilter)
        {
            // The kind is required because both the fallback list and the progress caption read
            // it.
            if (sourcePrimitiveDocumentKind == null) { throw new ArgumentNullException("Argument sourcePrimitiveDocumentKind jest wymagany."); }

            SourcePrimitiveDocumentKind = sourcePrimitiveDocumentKind;
            Selected = selected;
        }

        #endregion Factory methods

        #region Public properties

        protected BasePrimitiveDocumentKind SourcePrimitiveDocumentKind { get; private set; }
        protected bool Selected { get; private set; }
        /// <summary>
        /// True only when the list came from the filtered data; it adds the word for visible to the
        /// caption.
        /// </summary>
        protected bool UseFilteredDataFactory { get; private set; }
        #endregion Public properties

        #region Protected properties

        private List<BasePrimitiveDocument> DocumentsList { get; set; }

        #endregion Protected properties

        /// <summary>
        /// Example: with five visible documents, two already selected and Selected true, the list
        /// holds the other three. If the control is null or returns null, the kind's full list is
        /// used instead. The cast to IFilteredDataFactory throws when a non-null control does not
        /// implement it.
        /// </summary>
        protected virtual List<BasePrimitiveDocument> GetDocumentsListForTask()
        {
            if (DocumentsList == null)
            {
                if (ModelSection.ControlForBindingListChangedEvent != null)
                {
                    var filteredData = ((IFilteredDataFactory)ModelSection.ControlForBindingListChangedEvent).GetFilteredData<BasePrimitiveDocument>();
                    if (filteredData != null)
                    {
                        DocumentsList = filteredData.Where(document => document.Selected != Selected).ToList();
                        UseFilteredDataFactory = true;
                    }
                }
                
                if(DocumentsList == null)
                {
                    DocumentsList = SourcePrimitiveDocumentKind.GetDocumentsList(false);
                }
            }
            return DocumentsList;
        }

        private void DoSetSelectedTask()
        {
            List<BasePrimitiveDocument> documentsList = GetDocumentsListForTask();
            if (documentsList != null && documentsList.Any())
            {
                // Argument {1} is the Polish word for visible, or null; string.Format writes null
                // as an empty string.
                base.ProgressView.DoSetProgressCaption(
                    string.Format(
                          "Proszę czekać trwa zmiana zaznaczenia {1}dokumentów z rodzaju \"{0}\" ..."
                        , SourcePrimitiveDocumentKind.DisplayKindName
                        , UseFilteredDataFactory ? "widocznych " : null
                        ));
                base.ProgressView.DoSetProgressMaximum(documentsList.Count);

                bool currentOperationIsSucceeded;
                // Never set to false, so every step counts as a success.
                currentOperationIsSucceeded = true;

                foreach (BasePrimitiveDocument primitiveDocument in documentsList)
                {
                    if (base.ProgressView.IsCanceled()) { break; }

                    // Documents from the fallback list may already hold the value; they are left
                    // unchanged but still count as a step.
                    if (primitiveDocument.Selected != Selected)
                    {
                        primitiveDocument.Selected = Selected;
                    }

                    TaskProgressHelper.TemporaryTestSleep();
                    base.ProgressView.DoIncrementProgress(currentOperationIsSucceeded);
                }
            }

            base.ProgressView.DoSetProgressCaption("");
            base.ProgressView.DoSetProgressMaximum(0);
        }

        /// <summary>
        /// None: this task belongs to no kind group.
        /// </summary>
        public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
        {
            get
            {
                return EnumSchedulerTaskHandlerKinds.None;
            }
        }

        /// <summary>
        /// Builds and caches the list, so Run later works on this same snapshot; documents changed
        /// in between are not read again.
        /// </summary>
        protected override bool OnBeforeStartTaskEx()
        {
            List<BasePrimitiveDocument> documentsList = GetDocumentsListForTask();
            bool res = (documentsList != null && documentsList.Any());
            return res;
        }

        public override void Run()
        {
            DoSetSelectedTask();
            base.Run();
        }

    }
}
