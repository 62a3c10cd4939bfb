/*
 * Deletes e-Declaration documents as a scheduled task that reports progress, either one context
 * document or the documents of a source folder. GetDocumentsListForTask resolves the list on its
 * first call and caches it, so OnBeforeStartTaskEx and Run work on the same list. Each document is
 * deleted through its own DeleteDocument, permanently or not depending on the flag given at
 * creation. A document is removed from the source folder's document list only when that call
 * returns true. An error on one document is logged and displayed, and the loop continues with the
 * next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler
{
  public class DeleteSelectedEDeclarationDocumentsTaskHandler : BaseSchedulerTaskHandler<BaseEDeclarationDocumentFoldersHolder>
  {
    // Private Fields

    private bool _deletePermanently;
    private BaseEDeclarationDocumentFolder _sourceFolder;
    /// <summary>
    /// When set, only this document is deleted and the folder's own documents are not fetched.
    /// </summary>
    private BaseEDeclarationDocument _contextDocument;
    /// <summary>
    /// Cache filled by GetDocumentsListForTask; null means the list has not been resolved yet.
    /// </summary>
    private List<BaseEDeclarationDocument> _documentsList;

    /// <summary>
    /// Creates a new instance of the DeleteSelectedEDeclarationDocumentsTaskHandler descendant object.
    /// </summary>
    public static DeleteSelectedEDeclarationDocumentsTaskHandler GetNewInstance(
      BaseEDeclarationDocumentFoldersHolder foldersHolder,
      BaseEDeclarationDocumentFolder sourceFolder,
      BaseEDeclarationDocument contextDocument, 
      bool deletePermanently
    )
    {
      return new DeleteSelectedEDeclarationDocumentsTaskHandler(
        foldersHolder, sourceFolder, contextDocument, deletePermanently
      );
    }

    protected DeleteSelectedEDeclarationDocumentsTaskHandler(
      BaseEDeclarationDocumentFoldersHolder foldersHolder,
      BaseEDeclarationDocumentFolder sourceFolder, 
      BaseEDeclarationDocument contextDocument,
      bool deletePermanently
    )
      : base(foldersHolder)
    {
      // The folder is required even when a context document is given, because successful deletions
      // are removed from the folder's document list.
      if (sourceFolder == null) 
      {
        throw new ArgumentNullException("Argument sourceFolder jest wymagany.");
      }

      SourceFolder = sourceFolder;
      ContextDocument = contextDocument;
      DeletePermanently = deletePermanently;
    }

    // Protected Properties

    protected bool DeletePermanently
    {
      get { return _deletePermanently; }
      private set { _deletePermanently = value; }
    }

    protected BaseEDeclarationDocumentFolder SourceFolder
    {
      get { return _sourceFolder; }
      private set { _sourceFolder = value; }
    }

    private BaseEDeclarationDocument ContextDocument
    {
      get { return _contextDocument; }
      set { _contextDocument = value; }
    }

    private List<BaseEDeclarationDocument> DocumentsList 
    {
      get { return _documentsList; }
      set { _documentsList = value; }
    }

    /// <summary>
    /// Gets the list of document items that should be processed under current task.
    /// Can be overridden by the descendant object.
    /// </summary>
    protected virtual List<BaseEDeclarationDocument> GetDocumentsListForTask()
    {
      // Resolved once: a context document gives a one-element list; otherwise the folder's list is
      // fetched with GetDocumentsList(true). An override in a descendant replaces this caching.
      if (DocumentsList == null) 
      {
        DocumentsList = 
          ContextDocument != null ? new List<BaseEDeclarationDocument>{ ContextDocument} : 
            SourceFolder.GetDocumentsList(true);
      }

      return DocumentsList;
    }

    // Private Methods

    private void DoDeleteSelectedEDeclarationDocumentsTask()
    {
      var processedDocumentList = GetDocumentsListForTask();

      if (processedDocumentList != null && processedDocumentList.Any())
      {
        // string.Format renders a null argument as an empty string, so the extra word appears only
        // for permanent deletion.
        this.ProgressView.DoSetProgressCaption(string.
          Format("Proszę czekać trwa {0}usuwanie dokumentów rodzaju e-Deklaracje ...", DeletePermanently ? "trwałe " : null));
        this.ProgressView.DoSetProgressMaximum(processedDocumentList.Count);

        foreach (BaseEDeclarationDocument docItem in processedDocumentList)
        {
          // Checked before each document; on cancel the remaining documents are neither deleted
          // nor counted.
          if (this.ProgressView.IsCanceled())
          {
            break;
          }

          bool operationSuccessState = false;

          string errorInfo = null;

          Exception exceptionToHandle = null;

          try
          {
            // A false return is not treated as an error: nothing is logged or removed from the
            // folder, and the document counts as failed.
            if (docItem.DeleteDocument(DeletePermanently))
            {
              SourceFolder.FolderDocumentsList.RemoveDocument(docItem);

              operationSuccessState = true;
            }
          }
          catch (ApplicationException exc)
          {
            // ApplicationException messages are shown as they are, while other exceptions get a
            // general-exception prefix; this catch must stay above the Exception catch.
            exceptionToHandle = exc;
            errorInfo = string.Format("{0}", exceptionToHandle.Message);
          }
          catch (Exception exc)
          {
            exceptionToHandle = exc;
            errorInfo = string.Format("Wyjątek ogólny: {0}", exceptionToHandle.Message);
          }

          if (exceptionToHandle != null)
          {
            errorInfo = string.Format(
              "Wystąpił błąd podczas usuwanie dokumentu rodzaju e-Deklaracje \"{0}\". Szczegóły: {1}", docItem.FileName, errorInfo);

            // The message is wrapped with the file name, logged with the full exception and shown
            // on the progress view; the loop then goes on.
            Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errorInfo, exceptionToHandle);

            // Display error info:
            this.ProgressView.DoSetProgressDescription(errorInfo);
            TaskProgressHelper.AfterErrorSleep();
          }

          TaskProgressHelper.TemporaryTestSleep();

          // Runs for every attempted document, so the progress count equals the number of
          // documents tried.
          this.ProgressView.DoIncrementProgress(operationSuccessState);
        }
      }

      // Unlike the import task, the caption and maximum are reset even when the list was empty.
      this.ProgressView.DoSetProgressCaption("");
      this.ProgressView.DoSetProgressMaximum(0);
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
      // Triggers the lazy list resolution, so the folder is read before Run starts.
      var processedDocumentList = GetDocumentsListForTask();

      return (processedDocumentList != null && processedDocumentList.Any());
    }

    public override void Run()
    {
      // The deletions finish, or stop on cancellation, before the base class's Run is called.
      DoDeleteSelectedEDeclarationDocumentsTask();

      base.Run();
    }
  }
}
