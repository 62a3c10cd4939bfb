/*
 * Scheduler task that moves every document of a source folder back to the Signed workflow status.
 * The document list is loaded from SourceFolder on first use and cached, so OnBeforeStartTaskEx
 * and Run work on the same list. OnBeforeStartTaskEx returns true only when that list has
 * documents. Run changes each document's status before calling the base Run, reporting through the
 * base ProgressView and resetting the caption and maximum at the end.
 */
using System.Collections.Generic;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.Common;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler
{
  public class MoveBackToSignedTaskHandler : BaseSchedulerTaskHandler<BaseEDeclarationDocumentFoldersHolder>
  {
    public static MoveBackToSignedTaskHandler GetNewInstance(BaseEDeclarationDocumentFoldersHolder foldersHolder, BaseEDeclarationDocumentFolder sourceFolder)
    {
      return new MoveBackToSignedTaskHandler(foldersHolder, sourceFolder);
    }

    protected MoveBackToSignedTaskHandler(BaseEDeclarationDocumentFoldersHolder foldersHolder, BaseEDeclarationDocumentFolder sourceFolder) : base(foldersHolder)
    {
      // A source folder is required at construction so GetDocumentsListForTask can use it without
      // a null check.
      if (sourceFolder == null) throw new System.ArgumentNullException("Argument sourceFolder jest wymagany.");

      this.SourceFolder = sourceFolder;
    }

    /// <summary>
    /// The first call loads the list with GetDocumentsList(true) and caches it; later calls return
    /// the cache. A null result is not cached, so the load is retried on the next call.
    /// </summary>
    protected virtual List<BaseEDeclarationDocument> GetDocumentsListForTask()
    {
      if (DocumentsList == null)
      {
        this.DocumentsList = this.SourceFolder.GetDocumentsList(true);
      }

      return this.DocumentsList;
    }

    private void DoMoveBackToSignedTask()
    {
      // for readability
      EnumEDeclarationDocumentWorkflowStatusType documentWorkflowStatusType = EnumEDeclarationDocumentWorkflowStatusType.SignedStatus;

      // Algorytm -- 13. Cofnięcie do "Podpisany"
      var destinationEDeclarationDocumentWorkflowStatusType = ModelSection.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(documentWorkflowStatusType);

      if (destinationEDeclarationDocumentWorkflowStatusType != null)
      {
        var documentsList = GetDocumentsListForTask();

        if (documentsList != null && documentsList.Any())
        {
          base.ProgressView.DoSetProgressCaption("Proszę czekać trwa zmiana statusu dokumentów na \"Podpisany\" ...");

          base.ProgressView.DoSetProgressMaximum(documentsList.Count);

          // The doubled braces keep {0} as a placeholder for a later per-document format; for a
          // status named "X" the result ends in "\"{0}\" na \"X\"".
          string errorMsgFormat = string.Format("Wystąpił błąd podczas zmiany statusu dokumentu rodzaju e-Deklaracje \"{{0}}\" na \"{0}\"", destinationEDeclarationDocumentWorkflowStatusType.Name);
          // One lock request is shared by the requests for all documents.
          var processLock = SetDocumentProcessLockRequest.Create(false);

          foreach (var eDeclarationDocument in documentsList)
          {
            // Cancelling stops before the next document; documents already processed keep their
            // new status.
            if (base.ProgressView.IsCanceled()) break;

            var isSucceeded = false;
            // Each request also sets RemoveRefId to true as part of the move back.
            var request = new SetDocumentWorkflowStatusRequest
            {
              ProcessLockRequest = processLock,
              DestinationEDeclarationDocumentWorkflowStatusType = destinationEDeclarationDocumentWorkflowStatusType,
              RemoveRefId = true
            };

            // SafeSetDocumentWorkflowStatus receives the error format and the progress view and
            // returns the success flag that drives the progress increment.
            isSucceeded = eDeclarationDocument.SafeSetDocumentWorkflowStatus(request, errorMsgFormat, base.ProgressView);

            TaskProgressHelper.TemporaryTestSleep();

            base.ProgressView.DoIncrementProgress(isSucceeded);
          }
        }
      }

      // The caption and maximum are cleared even when nothing was processed.
      base.ProgressView.DoSetProgressCaption("");
      base.ProgressView.DoSetProgressMaximum(0);
    }

    protected BaseEDeclarationDocumentFolder SourceFolder { get; private set; }
    private List<BaseEDeclarationDocument> DocumentsList { get; set; }

    #region BaseSchedulerTaskHandler Override for public use

    public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
    {
      get { return EnumSchedulerTaskHandlerKinds.None; }
    }

    protected override bool OnBeforeStartTaskEx()
    {
      var documentsList = GetDocumentsListForTask();
      var result = documentsList != null && documentsList.Any();

      return result;
    }

    /// <summary>
    /// The status change runs to completion before base.Run is called.
    /// </summary>
    public override void Run()
    {
      this.DoMoveBackToSignedTask();
      base.Run();
    }

    #endregion BaseSchedulerTaskHandler Override for public use
  }
}
