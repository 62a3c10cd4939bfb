/*
 * Imports e-Declaration documents from a file-backed folder holder into the database as a
 * scheduled task that reports progress. The caller can supply the list of source documents when
 * creating the handler. If no list is supplied, OnBeforeStartTaskEx builds it from the source
 * folder holder, so that method must run before Run; with a null or empty list Run imports
 * nothing. Run writes one import-status entry, then saves each document through
 * DataAccessEDeclarationDocument.SaveImportedDocument. All documents share one status id, one
 * signer and one lock request, and each counts as succeeded or failed on the progress view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler
{
  /// <summary>
  /// The folder holder passed to the base class is separate from SourceFoldersHolder, which is only
  /// read for documents to import and for the working folder path stored in the status record.
  /// </summary>
  public class DataAccessImportDocumentsTaskHandler : BaseSchedulerTaskHandler<BaseEDeclarationDocumentFoldersHolder>
  {
    // Private Fields

    private FileAccessEDeclarationDocumentFoldersHolder _sourceFoldersHolder;
    /// <summary>
    /// Holds the caller's list by reference when one is given; otherwise it stays null until
    /// OnBeforeStartTaskEx fills it.
    /// </summary>
    private List<BaseEDeclarationDocument> _sourceTotalDocumentsList;

    /// <summary>
    /// Creates a new instance of the DataAccessImportDocumentsTaskHandler descendant object.
    /// </summary>
    public static DataAccessImportDocumentsTaskHandler GetNewInstance(
      BaseEDeclarationDocumentFoldersHolder foldersHolder,
      FileAccessEDeclarationDocumentFoldersHolder sourceFoldersHolder,
      List<BaseEDeclarationDocument> sourceTotalDocumentsList
    )
    {
      return new DataAccessImportDocumentsTaskHandler(
        foldersHolder, sourceFoldersHolder, sourceTotalDocumentsList
      );
    }

    /// <summary>
    /// Creates a new instance of the DataAccessImportDocumentsTaskHandler descendant object.
    /// </summary>
    /// <param name="sourceTotalDocumentsList">
    /// Can be "null" or a list of references to source documents that are to be imported to database. 
    /// If "null" - documents will be imported from "sourceFoldersHolder".
    /// </param>
    private DataAccessImportDocumentsTaskHandler(
      BaseEDeclarationDocumentFoldersHolder foldersHolder,
      FileAccessEDeclarationDocumentFoldersHolder sourceFoldersHolder,
      List<BaseEDeclarationDocument> sourceTotalDocumentsList
    )
      : base(foldersHolder)
    {
      // Only the source holder is required; the document list may be null because
      // OnBeforeStartTaskEx can build it later from this holder.
      if (sourceFoldersHolder == null)
      {
        throw new ArgumentNullException("Argument sourceFoldersHolder jest wymagany.");
      }

      SourceFoldersHolder = sourceFoldersHolder;
      SourceTotalDocumentsList = sourceTotalDocumentsList;
    }

    // Protected Properties

    protected FileAccessEDeclarationDocumentFoldersHolder SourceFoldersHolder
    {
      get { return _sourceFoldersHolder; }
      private set { _sourceFoldersHolder = value; }
    }

    protected List<BaseEDeclarationDocument> SourceTotalDocumentsList
    {
      get { return _sourceTotalDocumentsList; }
      private set { _sourceTotalDocumentsList = value; }
    }

    // Private Methods

    private void DoDataAccessImportDocumentsTask()
    {
      // A null or empty list skips the whole block, so no status record is written and the
      // progress caption and maximum are left as they were.
      if (SourceTotalDocumentsList != null && SourceTotalDocumentsList.Any())
      {
        this.ProgressView.DoSetProgressCaption("Proszę czekać trwa importowanie e-Deklaracji do bazy danych ...");
        // One progress step per document; for example, 12 documents give a maximum of 12 and
        // twelve increments when nothing is canceled.
        this.ProgressView.DoSetProgressMaximum(SourceTotalDocumentsList.Count);

        // Inserts a new EDeclarationDocumentsImportStatus record and all needed EDeclarationDocumentFilesImportStatus records.
        int? eDeclarationDocumentsImportStatusRecordId = EDeclarationDocumentDbHelper.InsertEDeclarationDocumentsImportStatusHistory(
          this.ModelSection.ParentMainState.RestrictedContextInstanceClone, Environment.MachineName, 
          Environment.UserName, Environment.UserDomainName, SourceFoldersHolder.ParentMainState.RestrictedContextInstanceClone.FullRootWorkingFolderDirectoryPath);

        // Created once and passed to every save call, so all documents in this run share the same
        // lock request.
        var setDocumentProcessLockRequest = SetDocumentProcessLockRequest.Create(true);

        // A signer built with a null certificate holder, reused for every document in the loop.
        var xadesSigner = new XadesSigner((CertificateHolder)null);

        foreach (BaseEDeclarationDocument docItem in SourceTotalDocumentsList)
        {
          // Cancellation is checked only before each document, so a save in progress completes;
          // canceling after 3 of 10 leaves 3 increments and skips the other 7.
          if (this.ProgressView.IsCanceled())
          {
            break;
          }

          DataAccessEDeclarationDocument dataAccessEDeclarationDocument;

          bool operationSuccessState = false;

          try
          {
            // Saves imported base document - the document before parsing.
            // It will be the parent (or master) for created and saved parsed documents.

            dataAccessEDeclarationDocument = DataAccessEDeclarationDocument.SaveImportedDocument(ModelSection, docItem as FileAccessEDeclarationDocument,
              eDeclarationDocumentsImportStatusRecordId, xadesSigner, this.ProgressView, setDocumentProcessLockRequest);

            // A null result counts as a failure without any message; only an exception produces
            // logged and displayed error text.
            operationSuccessState = (dataAccessEDeclarationDocument != null);
          }
          catch (Exception exc)
          {
            string errorInfo = string.Format(
              "Wystąpił błąd podczas importowania dokumentu rodzaju e-Deklaracje \"{0}\". Szczegóły: {1}", 
              docItem.FileName, exc.Message);

            // The error goes to the log with the full exception and to the progress view, then the
            // loop continues with the next document instead of ending the import.
            Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errorInfo, exc);

            // Display error info:
            this.ProgressView.DoSetProgressDescription(errorInfo);
            TaskProgressHelper.AfterErrorSleep();
          }

          TaskProgressHelper.TemporaryTestSleep();

          // Runs for every attempted document, successful or not, so the progress count matches
          // the number of documents tried.
          this.ProgressView.DoIncrementProgress(operationSuccessState);
        }

        // The caption and maximum are reset only when the list had documents.
        this.ProgressView.DoSetProgressCaption("");
        this.ProgressView.DoSetProgressMaximum(0);
      }
    }

    // BaseSchedulerTaskHandler<BaseEDeclarationDocumentFoldersHolder> Members

    public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
    {
      get
      {
        // Reports no specific task kind.
        return EnumSchedulerTaskHandlerKinds.None;
      }
    }

    // IPrimaryTaskHandler Implementation

    protected override bool OnBeforeStartTaskEx()
    {
      // Create document list to import, if not created yet:
      if (SourceTotalDocumentsList == null)
      {
        // Built from the source holder only when no list was supplied, so a caller's list is never
        // replaced.
        SourceTotalDocumentsList = SourceFoldersHolder.GetTotalChildrenDocumentsList(true);
      }

      // Returns false when there is nothing to import, whether the list came from the caller or
      // from the folder holder.
      return (SourceTotalDocumentsList != null && SourceTotalDocumentsList.Any());
    }

    public override void Run()
    {
      // The import finishes, or stops on cancellation, before the base class's Run is called.
      DoDataAccessImportDocumentsTask();
            
      base.Run();
    }
  }
}
