/*
 * Validates e-declaration documents as a scheduler task, taking them from the validation error
 * folder when ValidateAgain is set and from the working folder otherwise, either all of them or
 * only the selected ones. Each document is locked, and when ValidateAgain is set it is first moved
 * back to working status. Its XML is then validated, and it is moved to the to-sign or the
 * validation-error status together with the recorded validation data. The document list is read
 * once and cached, so OnBeforeStartTaskEx and Run work on the same list. Run validates before
 * calling base.Run, and the progress view is advanced per document and reset at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlValidation;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler
{
    public class ValidationTaskHandler : BaseSchedulerTaskHandler<BaseEDeclarationDocumentFoldersHolder>
    #region Class ValidationTaskHandler
    {
        #region Static and constant definitions
        /// <summary>
        /// Each call returns a fresh handler. The constructor is protected, so code outside the
        /// class and its subclasses must come through here.
        /// </summary>
        public static ValidationTaskHandler GetNewInstance(BaseEDeclarationDocumentFoldersHolder foldersHolder, bool onlySelected, bool validateAgain)
        #region Method GetNewInstance
        {
            return new ValidationTaskHandler(foldersHolder, onlySelected, validateAgain);
        }
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// foldersHolder goes to the base class, and the two flags are fixed for the lifetime of
        /// the handler.
        /// </summary>
        protected ValidationTaskHandler(BaseEDeclarationDocumentFoldersHolder foldersHolder, bool onlySelected, bool validateAgain)
            : base(foldersHolder)
        #region Constructor
        {
            OnlySelected = onlySelected;
            ValidateAgain = validateAgain;
        }
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// When true, only selected documents are read from the folder, and the same value is sent
        /// as LeaveSelectionUnchanged when a document is reset to working status.
        /// </summary>
        protected bool OnlySelected { get; private set; }
        /// <summary>
        /// Picks the source folder, adds the re-verification wording to captions and messages, and
        /// adds the reset-to-working step before each validation.
        /// </summary>
        protected bool ValidateAgain { get; private set; }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Null until the first GetDocumentsListForTask call and never reset in this class, so one
        /// handler instance processes the list as it was first read.
        /// </summary>
        private List<BaseEDeclarationDocument> DocumentsList { get; set; }
        /// <summary>
        /// The list is cached only by this implementation; an override decides its own caching.
        /// </summary>
        protected virtual List<BaseEDeclarationDocument> GetDocumentsListForTask()
        #region Method GetDocumentsListForTask
        {
            if (DocumentsList == null)
            {
                #region Get documents selected and pass them to validation
                // For example, ValidateAgain = true reads ValidationErrorFolder, and ValidateAgain
                // = false reads WorkingFolder.
                BaseEDeclarationDocumentFolder folder = ModelSection.GetFolderByEDeclarationDocumentFolderID(ValidateAgain ? EnumEDeclarationDocumentFolder.ValidationErrorFolder : EnumEDeclarationDocumentFolder.WorkingFolder);
                DocumentsList = folder.GetDocumentsList(OnlySelected);
                #endregion
            }
            return DocumentsList;
        }
        #endregion
        #endregion

        #region DoValidation
        private void DoValidationTask()
        #region Method DoValidationTask
        {
            List<BaseEDeclarationDocument> documentsList = GetDocumentsListForTask();
            // A null or empty list skips all work, but the finalize block below still clears the
            // caption and the maximum.
            if (documentsList != null && documentsList.Any())
            #region Perform validation
            {
                #region Initialize task
                ProgressView.DoSetProgressCaption("Proszę czekać trwa " + (ValidateAgain ? "ponowna " : null) + "weryfikacja ...");
                // The maximum equals the document count, and each processed document adds exactly
                // one increment whether it succeeded or failed. Documents left after a cancel add
                // none.
                ProgressView.DoSetProgressMaximum(documentsList.Count);

                // The three destination statuses are looked up once, before the loop, and shared
                // by every document.
                BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusTypeForWorkingDocuments = ModelSection.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType.WorkingStatus);
                BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusTypeForValidatedDocuments = ModelSection.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType.ToSignStatus);
                BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusTypeForValidationDocumentsWithErrors = ModelSection.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType.ValidationErrorStatus);

                SetDocumentProcessLockRequest setDocumentProcessLockRequest = SetDocumentProcessLockRequest.Create(true);

                if (documentsList.Count > 0)
                #region Process documents list
                {
                    foreach (BaseEDeclarationDocument document in documentsList)
                    {
                        // Cancelling leaves the remaining documents untouched, and the finalize
                        // block still runs.
                        if (ProgressView.IsCanceled()) break;

                        setDocumentProcessLockRequest.ProcessLock = true;
                        // If the lock is not obtained, result stays false and the document is
                        // skipped, but the progress still increments with a failure.
                        var result = document.SetDocumentProcessLock(setDocumentProcessLockRequest);
                        // Re-validation first moves the document to Working status. If that change
                        // fails, result becomes false and validation is skipped.
                        if (result && ValidateAgain)
                        {
                            #region Make document working to enable validation for previously validated documents
                            var setDocumentWorkflowStatusRequest = new SetDocumentWorkflowStatusRequest { ProcessLockRequest = setDocumentProcessLockRequest, DestinationEDeclarationDocumentWorkflowStatusType = destinationEDeclarationDocumentWorkflowStatusTypeForWorkingDocuments, LeaveSelectionUnchanged = OnlySelected };
                            result = document.SafeSetDocumentWorkflowStatus(setDocumentWorkflowStatusRequest, "Wystąpił błąd podczas zmiany statusu dokumentu rodzaju e-Deklaracje \"{0}\" na \"Roboczy\" przed ponowną weryfikacją.", ProgressView);
                            #endregion
                        }
                        if (result)
                        {
                            // Reset so that the document counts as a success only when the later
                            // status change succeeds. The inner-exception path leaves it false.
                            result = false;

                            IXmlValidator xmlValidator = document.ValidateDocumentAsync(setDocumentProcessLockRequest);
                            // Cleared after validation, so both later uses of the shared request
                            // carry ProcessLock false: the direct lock call on error and the
                            // ProcessLockRequest inside the status change.
                            setDocumentProcessLockRequest.ProcessLock = false;
                            string validationMessage = xmlValidator.GetLastValidationMessage();

                            // A non-null inner exception means the validation run itself failed,
                            // not that the document was invalid. The error is logged and shown,
                            // the task pauses, the status is left unchanged, and result stays
                            // false.
                            if (xmlValidator.LastValidationInnerEx != null)
                            #region Report validation error
                            {
                                string errorMessage = string.Format("Wystąpił błąd podczas weryfikowania dokumentu rodzaju e-Deklaracje \"{0}\". Szczegóły: {1}", document.FileName, validationMessage);
                                Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errorMessage, xmlValidator.LastValidationInnerEx);

                                ProgressView.DoSetProgressDescription(errorMessage);
                                TaskProgressHelper.AfterErrorSleep();

                                document.SetDocumentProcessLock(setDocumentProcessLockRequest);
                            }
                            #endregion
                            else
                            #region Set EDeclarationDocumentValidationStatusData
                            {
                                // The validation ran. Success sends the document to ToSignStatus,
                                // and failure sends it to ValidationErrorStatus. Either way the
                                // outcome, schema location and message are stored in
                                // ValidationStatus.
                                BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType = xmlValidator.LastValidationSuccessful ? destinationEDeclarationDocumentWorkflowStatusTypeForValidatedDocuments : destinationEDeclarationDocumentWorkflowStatusTypeForValidationDocumentsWithErrors;

                                SetDocumentWorkflowStatusRequest setDocumentWorkflowStatusRequest = new SetDocumentWorkflowStatusRequest()
                                {
                                    ProcessLockRequest = setDocumentProcessLockRequest,
                                    DestinationEDeclarationDocumentWorkflowStatusType = destinationEDeclarationDocumentWorkflowStatusType,
                                    ValidationStatus = new EDeclarationDocumentValidationStatusData()
                                    {
                                        GivenSchemaLocationValidation = xmlValidator.GivenSchemaLocationValidation,
                                        SchemaLocation = xmlValidator.SchemaLocation,
                                        ValidationSuccess = xmlValidator.LastValidationSuccessful,
                                        ValidationMessage = validationMessage
                                    }
                                };

                                string setWorkflowStatusErrorMessage = string.Format("Wystąpił błąd podczas zmiany statusu dokumentu rodzaju e-Deklaracje \"{{0}}\" na \"{0}\" po {1}weryfikacji.", destinationEDeclarationDocumentWorkflowStatusType.Name, ValidateAgain ? "ponownej " : null);
                                result = document.SafeSetDocumentWorkflowStatus(setDocumentWorkflowStatusRequest, setWorkflowStatusErrorMessage, ProgressView);
                            }
                            #endregion
                        }

                        // Runs for every document that was not cancelled, including failures, so
                        // the bar always reaches the count of documents processed.
                        TaskProgressHelper.TemporaryTestSleep();
                        ProgressView.DoIncrementProgress(result);
                    }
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
            get { return EnumSchedulerTaskHandlerKinds.ValidationTask; }
        }
        #endregion

        /// <summary>
        /// Returns false when there is nothing to validate, and fills the cache as a side effect.
        /// </summary>
        protected override bool OnBeforeStartTaskEx()
        {
            List<BaseEDeclarationDocument> documentsList = GetDocumentsListForTask();
            bool result = documentsList != null && documentsList.Any();
            return result;
        }

        #endregion

        /// <summary>
        /// Validation runs to completion, including any cancel, before the base class handles the
        /// end of the task.
        /// </summary>
        public override void Run()
        #region Method Run
        {
            DoValidationTask();
            
            base.Run();
        }
        #endregion

    }
    #endregion
}
