/*
 * Runs a scheduled task that first sends e-declaration documents and then fetches responses for
 * documents already sent. The send phase gathers documents from the outbox, invalid-SOAP-message
 * and send-again folders. The receive phase gathers documents under the during-processing folder.
 * For each document it takes a process lock and moves the workflow status forward. It then calls
 * the gate through the document and records the result as the next workflow status. Both phases
 * share the base handler's progress view, stop early when it is cancelled, and clear its caption
 * and maximum at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ClientWS;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler
{
    /// <summary>
    /// Scheduler task handler whose folder holder, model section and progress view come from the
    /// base class; OnBeforeStartTaskEx decides whether to start and Run does the work.
    /// </summary>
    public class GateSendReceiveTaskHandler : BaseSchedulerTaskHandler<BaseEDeclarationDocumentFoldersHolder>
    {
        /// <summary>
        /// The constructor is private, so this factory is the only way to create an instance from
        /// outside the class.
        /// </summary>
        public static GateSendReceiveTaskHandler GetNewInstance(BaseEDeclarationDocumentFoldersHolder foldersHolder)
        {
            return new GateSendReceiveTaskHandler(foldersHolder);
        }
        private GateSendReceiveTaskHandler(BaseEDeclarationDocumentFoldersHolder foldersHolder) : base(foldersHolder)
        {
        }

        /// <summary>
        /// Sends each pending document in four steps: lock it, bring it to signed status, move it
        /// to outbox status with send data, then send it and store the gate's answer as its new
        /// status.
        /// </summary>
        private void DoSendTask()
        {
            var outboxFolder = ModelSection.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.OutboxFolder);
            var invalidSoapMessageFolder = ModelSection.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.InvalidSOAPMessageFolder);
            var sendDocumentAgainFolder = ModelSection.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.SendDocumentAgainFolder);
            // The list returned for the outbox is extended in place, so work is done in folder
            // order: outbox, then invalid SOAP message, then send again.
            var workItems = outboxFolder.GetDocumentsList(false);
            workItems.AddRange(invalidSoapMessageFolder.GetDocumentsList(false));
            workItems.AddRange(sendDocumentAgainFolder.GetDocumentsList(false));
            // With no documents, the progress setup is skipped and only the reset at the end runs.
            if (workItems.Any())
            {
                base.ProgressView.DoSetProgressCaption("Proszę czekać trwa wysyłanie ...");
                base.ProgressView.DoSetProgressMaximum(workItems.Count);
                var signedStatus = ModelSection.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType.SignedStatus);
                var outboxStatus = ModelSection.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType.OutboxStatus);
                // The doubled braces survive this Format as a literal {0}, so the template keeps a
                // slot for SafeSetDocumentWorkflowStatus to fill. Only the target status name is
                // inserted now, which gives ..."{0}" na "<signed name>".
                var errMsgTemplate = string.Format("Wystąpił błąd podczas zmiany statusu dokumentu rodzaju e-Deklaracje \"{{0}}\" na \"{0}\"", signedStatus.Name);
                var errMsgTemplate2 = string.Format("Wystąpił błąd podczas zmiany statusu dokumentu rodzaju e-Deklaracje \"{{0}}\" na \"{0}\"", outboxStatus.Name);
                // One request object is shared by every call in the loop, and the meaning of each
                // call depends on its ProcessLock flag.
                var lockRequestTrueLock = SetDocumentProcessLockRequest.Create(true);
                foreach (var workItem in workItems)
                {
                    if (base.ProgressView.IsCanceled())
                    {
                        break;
                    }
                    // The flag was set to false at the end of the previous document, so it must be
                    // set back to true before locking the next one.
                    lockRequestTrueLock.ProcessLock = true;
                    var resultLock = workItem.SetDocumentProcessLock(lockRequestTrueLock);
                    // A document already in outbox status skips both status steps and goes
                    // straight to sending, provided the lock was taken.
                    if (resultLock && outboxStatus.EDeclarationDocumentWorkflowStatusTypeID != workItem.EDeclarationDocumentWorkflowStatusTypeID)
                    {
                        var useTestGate = workItem.UseTestGate;
                        // Only documents that are not yet signed go through the signed status
                        // first, with RemoveRefId set. A document already signed goes straight to
                        // the outbox step.
                        if (signedStatus.EDeclarationDocumentWorkflowStatusTypeID != workItem.EDeclarationDocumentWorkflowStatusTypeID)
                        {
                            var parametersLockTrueOutboxSetWs = new SetDocumentWorkflowStatusRequest()
                                {
                                    ProcessLockRequest = lockRequestTrueLock,
                                    DestinationEDeclarationDocumentWorkflowStatusType = signedStatus,
                                    RemoveRefId = true
                                };
                            // A failed status change leaves resultLock false, so the outbox step
                            // and the send are both skipped for this document.
                            resultLock = workItem.SafeSetDocumentWorkflowStatus(parametersLockTrueOutboxSetWs, errMsgTemplate, base.ProgressView);
                        }
                        if (resultLock)
                        {
                            // A document without its own test-gate choice uses the default from
                            // the user settings.
                            if (!useTestGate.HasValue)
                            {
                                useTestGate = EDeclarationsUserSettings.DefaultInstance.UseTestGate;
                            }
                            var parametersLockTrueSendSetWs = new SetDocumentWorkflowStatusRequest()
                                {
                                    ProcessLockRequest = lockRequestTrueLock,
                                    DestinationEDeclarationDocumentWorkflowStatusType = outboxStatus,
                                    SendStatus = new EDeclarationDocumentSendStatusData()
                                        {
                                            UseTestGate = useTestGate.Value
                                        }
                                };
                            resultLock = workItem.SafeSetDocumentWorkflowStatus(parametersLockTrueSendSetWs, errMsgTemplate2, base.ProgressView);
                        }
                    }
                    // At this point resultLock is true only if the lock was taken and every
                    // required status step succeeded.
                    if (resultLock)
                    {
                        // Reset here so the progress counts the document as failed unless the
                        // final status change below succeeds.
                        resultLock = false;
                        SendDocumentResult sendDocumentResult = null;
                        try
                        {
                            var _useTestGate = workItem.UseTestGate ?? EDeclarationsUserSettings.DefaultInstance.UseTestGate;
                            var parametersSend = new SendDocumentRequest()
                                {
                                    UseTestGate = _useTestGate,
                                    FileContentSignedBinaryDataWithoutBom = workItem.GetFileContentSignedBinaryDataWithoutBom(),
                                    Timeout = null,
                                    SignatureType = workItem.GetSignatureType()
                                };
                            // The call returns its result directly here, and any exception falls
                            // into the catch below, leaving sendDocumentResult null.
                            sendDocumentResult = workItem.SendDocumentAsync(
                                lockRequestTrueLock,
                                parametersSend);
                        }
                        catch (Exception ex)
                        {
                            var errMsg = string.Format("Wystąpił błąd podczas wysyłania e-Deklaracji \"{0}\". Szczegóły: {1}", workItem.FileName, ex.Message);
                            Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errMsg, ex);
                            base.ProgressView.DoSetProgressDescription(errMsg);
                            TaskProgressHelper.AfterErrorSleep();
                        }
                        // From here on the shared request carries false, so the calls below
                        // release the lock instead of taking it.
                        lockRequestTrueLock.ProcessLock = false;
                        // With no result, only the lock is released and the document keeps the
                        // status it had before the send.
                        if (sendDocumentResult == null)
                        {
                            workItem.SetDocumentProcessLock(lockRequestTrueLock);
                        }
                        else
                        {
                            try
                            {
                                // An external status ID with no matching workflow status maps to
                                // UnknownExternalStatusIDStatus, so the status change never gets a
                                // null target from this line.
                                var destinationStatus = ModelSection.GetEDeclarationDocumentWorkflowStatusTypeByExternalStatusID(sendDocumentResult.ExternalStatusID) ?? ModelSection.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType.UnknownExternalStatusIDStatus);
                                // Existing send status data is reused so its other fields are
                                // kept. Only test gate, RefId and external status are overwritten.
                                var sendStatusData = workItem.GetLastSendStatusData();
                                if (sendStatusData == null)
                                {
                                    sendStatusData = new EDeclarationDocumentSendStatusData();
                                }
                                // The test-gate value is taken from the request that was actually
                                // sent, not recomputed.
                                sendStatusData.UseTestGate = sendDocumentResult.Request.UseTestGate;
                                sendStatusData.RefId = sendDocumentResult.RefId;
                                sendStatusData.ExternalStatusID = sendDocumentResult.ExternalStatusID;
                                var parametersResultSendSetWs = new SetDocumentWorkflowStatusRequest()
                                    {
                                        ProcessLockRequest = lockRequestTrueLock,
                                        DestinationEDeclarationDocumentWorkflowStatusType = destinationStatus,
                                        SendStatus = sendStatusData
                                    };
                                resultLock = workItem.SetDocumentWorkflowStatus(parametersResultSendSetWs);
                            }
                            catch (Exception ex)
                            {
                                var errMsg = string.Format("Wystąpił błąd podczas zapisywania informacji po wysyłaniu e-Deklaracji \"{0}\". Szczegóły: {1}", workItem.FileName, ex.Message);
                                Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errMsg, ex);
                                // The status change did not complete, so the lock is released
                                // explicitly to keep the document from staying locked.
                                workItem.SetDocumentProcessLock(lockRequestTrueLock);
                                base.ProgressView.DoSetProgressDescription(errMsg);
                                TaskProgressHelper.AfterErrorSleep();
                            }
                        }
                    }
                    TaskProgressHelper.TemporaryTestSleep();
                    // The success flag passes through to the progress view, so only documents
                    // whose final status change succeeded count as successes.
                    base.ProgressView.DoIncrementProgress(resultLock);
                }
            }
            // This reset runs whether or not there were documents or the loop was cancelled.
            base.ProgressView.DoSetProgressCaption("");
            base.ProgressView.DoSetProgressMaximum(0);
        }

        /// <summary>
        /// Asks the gate for each document still being processed, identified by its RefId. It then
        /// stores the returned external status and the Upo data as the document's new workflow
        /// status, using the same lock, release and error handling as the send phase.
        /// </summary>
        private void DoReceiveTask()
        {
            var duringProcessingFolder = ModelSection.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.DuringProcessingFolder);
            // Collects documents in all folders below during-processing, except the
            // invalid-SOAP-message and send-again folders, which the send phase handles.
            var workItems = duringProcessingFolder.GetTotalChildrenDocumentsList(
                false, 
                EnumEDeclarationDocumentFolder.InvalidSOAPMessageFolder, 
                EnumEDeclarationDocumentFolder.SendDocumentAgainFolder);
            // The null check guards the Any call on the returned list.
            if (workItems != null && workItems.Any())
            {
                base.ProgressView.DoSetProgressCaption("Proszę czekać trwa odbieranie UPO ...");
                base.ProgressView.DoSetProgressMaximum(workItems.Count);
                var lockRequestTrueLock = SetDocumentProcessLockRequest.Create(true);
                foreach (var workItem in workItems)
                {
                    if (base.ProgressView.IsCanceled())
                    {
                        break;
                    }
                    lockRequestTrueLock.ProcessLock = true;
                    var resultAfterLockTrue = workItem.SetDocumentProcessLock(lockRequestTrueLock);
                    if (resultAfterLockTrue)
                    {
                        // Reset so the document counts as failed unless the final status change
                        // succeeds.
                        resultAfterLockTrue = false;
                        // RefId is read before the try so both error messages can include it.
                        var refId = workItem.GetRefId();
                        ReceiveUpoResponseResult receiveUpoResponseResult = null;
                        try
                        {
                            var useTestGate = workItem.UseTestGate ?? EDeclarationsUserSettings.DefaultInstance.UseTestGate;
                            var parametersReceive = new ReceiveUpoResponseRequest()
                                {
                                    UseTestGate = useTestGate,
                                    RefId = refId
                                };
                            receiveUpoResponseResult = workItem.ReceiveUpoResponseAsync(
                                lockRequestTrueLock,
                                parametersReceive);
                        }
                        catch (Exception ex)
                        {
                            // Unlike the send phase, the whole exception, not only its message, is
                            // put into the text shown in the progress description.
                            var errMsg = string.Format("Wystąpił błąd podczas odbierania statusu wysłania e-Deklaracji dla refId \"{0}\". Szczegóły: {1}", refId, ex);
                            Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errMsg, ex);
                            base.ProgressView.DoSetProgressDescription(errMsg);
                            TaskProgressHelper.AfterErrorSleep();
                        }
                        // Switches the shared request to unlock for the calls that follow.
                        lockRequestTrueLock.ProcessLock = false;
                        if (receiveUpoResponseResult == null)
                        {
                            workItem.SetDocumentProcessLock(lockRequestTrueLock);
                        }
                        else
                        {
                            try
                            {
                                // Unmapped external status IDs fall back to
                                // UnknownExternalStatusIDStatus, the same mapping the send phase
                                // uses.
                                var destinationStatus = ModelSection.GetEDeclarationDocumentWorkflowStatusTypeByExternalStatusID(receiveUpoResponseResult.ExternalStatusID) ?? ModelSection.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType.UnknownExternalStatusIDStatus);
                                resultAfterLockTrue = workItem.SetDocumentWorkflowStatus(new SetDocumentWorkflowStatusRequest()
                                    {
                                        ProcessLockRequest = lockRequestTrueLock,
                                        DestinationEDeclarationDocumentWorkflowStatusType = destinationStatus,
                                        UpoReceiveStatus = new EDeclarationDocumentUpoReceiveStatusData()
                                            {
                                                ExternalStatusID = receiveUpoResponseResult.ExternalStatusID,
                                                BinaryData = BaseEDeclarationDocument.GetUpoBinaryData(receiveUpoResponseResult.Upo)
                                            }
                                    });
                            }
                            catch (Exception ex)
                            {
                                // On a failed save, the lock is released explicitly below and the
                                // error is shown and logged.
                                var errMsg = string.Format("Wystąpił błąd podczas zapisywania informacji po odbieraniu statusu wysłania e-Deklaracji dla refId \"{0}\". Szczegóły: {1}", refId, ex);
                                Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errMsg, ex);
                                workItem.SetDocumentProcessLock(lockRequestTrueLock);
                                base.ProgressView.DoSetProgressDescription(errMsg);
                                TaskProgressHelper.AfterErrorSleep();
                            }
                        }
                    }
                    TaskProgressHelper.TemporaryTestSleep();
                    base.ProgressView.DoIncrementProgress(resultAfterLockTrue);
                }
            }
            base.ProgressView.DoSetProgressCaption("");
            base.ProgressView.DoSetProgressMaximum(0);
        }
        
        /// <summary>
        /// Identifies this handler as the gate send-and-receive task kind.
        /// </summary>
        public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
        {
            get
            {
                return EnumSchedulerTaskHandlerKinds.GateSendReceiveTask;
            }
        }

        /// <summary>
        /// Starts the task only when the outbox has documents directly in it or anything sits below
        /// during-processing. For example, 0 in the outbox and 2 waiting gives 0 + 2 &gt; 0, which
        /// is true. The invalid-SOAP-message and send-again folders are not counted here.
        /// </summary>
        protected override bool OnBeforeStartTaskEx()
        {
            var outboxFolder = ModelSection.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.OutboxFolder);
            var waitingFolder = ModelSection.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.DuringProcessingFolder);
            var waitingDocuments = waitingFolder.GetTotalChildrenDocumentsList(false, null);
            var result = outboxFolder.FolderDocumentsList.Count + waitingDocuments.Count > 0;
            return result;
        }

        /// <summary>
        /// Sending runs before receiving, so RefIds stored by this run's sends can be polled in the
        /// same run. The base Run follows both phases.
        /// </summary>
        public override void Run()
        {
            DoSendTask();
            DoReceiveTask();
            base.Run();
        }
    }
}
