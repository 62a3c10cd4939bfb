/*
 * Deletes primitive documents as a scheduler task, either one context document or the current
 * documents of a given kind, with progress reporting and per-document error logging. The list is
 * resolved once and cached, so OnBeforeStartTaskEx can decide whether to start and Run can process
 * the same list. A failure on one document is logged and the loop continues, but a cancel stops
 * it. After the loop the model's focused-row handling is refreshed once, and its errors are
 * reported the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Scheduler
{
    public class DeleteSelectedPrimitiveDocumentsTaskHandler : BaseSchedulerTaskHandler<BasePrimitiveFilter>
    #region Class DeleteSelectedPrimitiveDocumentsTaskHandler
    {
        #region Static and constant definitions
        /// <summary>
        /// Each call returns a fresh handler built with the protected constructor.
        /// </summary>
        public static DeleteSelectedPrimitiveDocumentsTaskHandler GetNewInstance(BasePrimitiveFilter primitiveFilter, BasePrimitiveDocumentKind sourcePrimitiveDocumentKind, BasePrimitiveDocument contextDocument, bool deletePermanently)
        #region Method GetNewInstance
        {
            DeleteSelectedPrimitiveDocumentsTaskHandler result = new DeleteSelectedPrimitiveDocumentsTaskHandler(primitiveFilter, sourcePrimitiveDocumentKind, contextDocument, deletePermanently);
            return result;
        }
        #endregion
        #endregion

        #region Constructors
        protected DeleteSelectedPrimitiveDocumentsTaskHandler(BasePrimitiveFilter primitiveFilter, BasePrimitiveDocumentKind sourcePrimitiveDocumentKind, BasePrimitiveDocument contextDocument, bool deletePermanently)
            : base(primitiveFilter)
        #region Constructor
        {
            // The kind is required in every case, even when a context document makes
            // GetDocumentsListForTask ignore it.
            if (sourcePrimitiveDocumentKind == null) throw new ArgumentNullException("Argument sourcePrimitiveDocumentKind jest wymagany.");

            SourcePrimitiveDocumentKind = sourcePrimitiveDocumentKind;
            ContextDocument = contextDocument;
            DeletePermanently = deletePermanently;
        }
        #endregion
        #endregion

        #region Properties
        protected bool DeletePermanently { get; private set; }
        protected BasePrimitiveDocumentKind SourcePrimitiveDocumentKind { get; private set; }
        #endregion

        #region Helper Methods
        /// <summary>
        /// When set, the task handles only this document and ignores the kind's list.
        /// </summary>
        private BasePrimitiveDocument ContextDocument { get; set; }
        private List<BasePrimitiveDocument> DocumentsList { get; set; }
        protected virtual List<BasePrimitiveDocument> GetDocumentsListForTask()
        #region Method GetDocumentsListForTask
        {
            if (DocumentsList == null)
            {
                #region Get documents selected and pass them to process
                // The context document takes precedence, giving a one-element list. Otherwise
                // ModelSection supplies the current list for SourcePrimitiveDocumentKind, and the
                // result is cached for later calls.
                DocumentsList = ContextDocument != null ? new List<BasePrimitiveDocument> { ContextDocument } : ModelSection.GetCurrentDocumentsListForTask(SourcePrimitiveDocumentKind, true);
                #endregion
            }
            return DocumentsList;
        }
        #endregion
        #endregion

        #region DoDeleteSelectedPrimitiveDocumentsTask
        private void DoDeleteSelectedPrimitiveDocumentsTask()
        #region Method DoDeleteSelectedPrimitiveDocumentsTask
        {
            List<BasePrimitiveDocument> documentsList = GetDocumentsListForTask();
            if (documentsList != null && documentsList.Any())
            #region Perform delete
            {
                #region Initialize task
                ProgressView.DoSetProgressCaption("Proszę czekać trwa " + (DeletePermanently ? "trwałe " : null) + "usuwanie dokumentów ...");
                ProgressView.DoSetProgressMaximum(documentsList.Count); 
                #endregion

                string errorMessage;
                Exception ex;

                #region Process documents list
                foreach (BasePrimitiveDocument document in documentsList)
                {
                    if (ProgressView.IsCanceled()) break;

                    // Stays false unless DeleteDocument returns true and the removal from the
                    // kind's list completes.
                    bool result = false;

                    #region Delete process
                    errorMessage = null;
                    ex = null;
                    try
                    {
                        // A false return without an exception counts as a failure but shows no
                        // message.
                        if (document.DeleteDocument(DeletePermanently))
                        {
                            // The document leaves the in-memory kind list only after
                            // DeleteDocument succeeds. If RemoveDocument throws, result stays
                            // false and the error is reported.
                            document.PrimitiveDocumentKind.KindDocumentsList.RemoveDocument(document);
                            result = true;
                        }
                    }
                    catch (ApplicationException appName)
                    {
                        // The message of an ApplicationException is shown as it is.
                        ex = appName;
                        errorMessage = string.Format("{0}", ex.Message);
                    }
                    catch (Exception exName)
                    {
                        // Other exceptions get the general-exception prefix in front of their
                        // message.
                        ex = exName;
                        errorMessage = string.Format("Wyjątek ogólny: {0}", ex.Message);
                    }

                    #region Report exception ex
                    // The error is logged with the full exception, shown in the progress view, and
                    // followed by a pause before the next document.
                    if (ex != null)
                    {
                        var errMsg = string.Format("Wystąpił błąd podczas usuwanie dokumentu \"{0}\". Szczegóły: {1}", document.FileName, errorMessage);
                        Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errMsg, ex);
                        ProgressView.DoSetProgressDescription(errMsg);
                        TaskProgressHelper.AfterErrorSleep();
                    }
                    #endregion 
                    #endregion

                    TaskProgressHelper.TemporaryTestSleep();
                    ProgressView.DoIncrementProgress(result);
                }
                #endregion

                #region Update document details
                // Runs once after the loop, also after a cancel, as long as the list was not
                // empty.
                errorMessage = null;
                ex = null;
                try
                {
                    // Failures here are reported but do not change any progress count.
                    ModelSection.EnsureHandleFocusedRowChanged();
                }
                catch (Exception exName)
                {
                    ex = exName;
                    errorMessage = string.Format("Wyjątek ogólny: {0}", ex.Message);
                }

                #region Report exception ex
                if (ex != null)
                {
                    var errMsg = string.Format("Wystąpił błąd podczas odświeżania szczegółów dokumentu. Szczegóły: {0}", errorMessage);

                    Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errMsg, ex);
                    ProgressView.DoSetProgressDescription(errMsg);
                    TaskProgressHelper.AfterErrorSleep();
                }
                #endregion 
                #endregion
            }
            #endregion

            #region Finalize task
            // Clearing the caption and setting the maximum to zero happens on every path,
            // including an empty list.
            ProgressView.DoSetProgressCaption("");
            ProgressView.DoSetProgressMaximum(0);
            #endregion
        }
        #endregion
        #endregion

        #region ITaskHandler
        public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
        #region Property SchedulerTaskHandlerKind
        {
            // Reports kind None, not a specific task kind.
            get { return EnumSchedulerTaskHandlerKinds.None; }
        }
        #endregion

        /// <summary>
        /// Returns false when there is nothing to delete, and fills the cache as a side effect.
        /// </summary>
        protected override bool OnBeforeStartTaskEx()
        {
            List<BasePrimitiveDocument> documentsList = GetDocumentsListForTask();
            bool result = documentsList != null && documentsList.Any();
            return result;
        }

        #endregion

        /// <summary>
        /// Deletion, and the refresh after it, finish before the base class handles the end of the
        /// task.
        /// </summary>
        public override void Run()
        #region Method Run
        {
            DoDeleteSelectedPrimitiveDocumentsTask();

            base.Run();
        }
        #endregion
    }
    #endregion
}
