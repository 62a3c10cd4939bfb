/*
 * Reloads the content of a given set of e-Declaration folders and refreshes their captions, as a
 * scheduled task that reports progress. Before the loop, it asks the model section's binding
 * control to close any open editor, and a failure there is only logged. When
 * UsePrefilteredDataSource is true, one prefiltered data source is fetched from the model section
 * while the first folder is processed and is then shared by all later folders. Otherwise each
 * folder refreshes with a null source. A failure on one folder is logged and displayed without
 * stopping the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler
{
  /// <summary>
  /// Fills/refreshes folders content from database.
  /// </summary>
  public class RefreshFoldersContentTaskHandler : BaseSchedulerTaskHandler<BaseEDeclarationDocumentFoldersHolder>
  {
    // Private Fields

    private List<BaseEDeclarationDocumentFolder> _foldersList;
    /// <summary>
    /// Chooses whether folders refresh from ModelSection.GetPrefilteredDataSource() or with a null
    /// source.
    /// </summary>
    private bool _usePrefilteredDataSource;

    /// <summary>
    /// Creates a new instance of the RefreshFoldersContentTaskHandler descendant object.
    /// </summary>
    public static RefreshFoldersContentTaskHandler GetNewInstance(BaseEDeclarationDocumentFoldersHolder foldersHolder,
      List<BaseEDeclarationDocumentFolder> foldersList, bool usePrefilteredDataSource)
    {
      // The null check lives in the factory; OnBeforeStartTaskEx and the task body also treat a
      // null or empty list as nothing to do.
      if (foldersList == null)
      {
        throw new ArgumentNullException("Argument foldersList jest wymagany.");
      }

      return new RefreshFoldersContentTaskHandler(foldersHolder, foldersList, usePrefilteredDataSource);
    }

    protected RefreshFoldersContentTaskHandler(BaseEDeclarationDocumentFoldersHolder foldersHolder,
      List<BaseEDeclarationDocumentFolder> foldersList, bool usePrefilteredDataSource)
      : base(foldersHolder)
    {
      FoldersList = foldersList;
      UsePrefilteredDataSource = usePrefilteredDataSource;
    }

    // Protected Properties

    protected bool UsePrefilteredDataSource
    {
      get { return _usePrefilteredDataSource; }
      private set { _usePrefilteredDataSource = value; }
    }

    protected List<BaseEDeclarationDocumentFolder> FoldersList
    {
      get { return _foldersList; }
      private set { _foldersList = value; }
    }

    // Private Methods

    private void DoEnsureRefreshFoldersContentTask()
    {
      if (FoldersList != null && FoldersList.Any())
      {
        this.ProgressView.DoSetProgressCaption("Proszę czekać trwa odświeżanie zawartości folderów dokumentów rodzaju e-Deklaracje ...");
        // One progress step per folder, not per document.
        this.ProgressView.DoSetProgressMaximum(FoldersList.Count);

        // The cast to ICanCloseEditor and the call share one try, so both a control without that
        // interface and a failing close are logged and the refresh goes ahead.
        try
        {
          // Closes any opened editor, to not to throw an exception in current context:
          ((ICanCloseEditor)ModelSection.ControlForBindingListChangedEvent).CloseEditor();
        }
        catch (Exception exc)
        {
          string errorInfo = string.Format("Wystąpił błąd podczas próby zamknięcia edytora bieżącego wiersza przed odświeżeniem zawartości listy. Szczegóły: {0}", exc);

          Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errorInfo, exc);
        }

        // Filled lazily inside the loop and kept for all later folders; stays null when
        // UsePrefilteredDataSource is false.
        Dictionary<EnumEDeclarationDocumentFolder, List<System.Data.DataRow>> prefilteredDataSource = null;

        foreach (BaseEDeclarationDocumentFolder folderItem in FoldersList)
        {
          if (this.ProgressView.IsCanceled())
          {
            break;
          }

          bool operationSuccessState = false;

          string errorInfo = null;

          Exception exceptionToHandle = null;

          try
          {
            // If the fetch throws, the variable stays null and the next folder tries again; for
            // example, a failure on folder 1 of 3 marks it failed and folder 2 repeats the fetch.
            if (UsePrefilteredDataSource && prefilteredDataSource == null)
            {
              prefilteredDataSource = ModelSection.GetPrefilteredDataSource();
            }

            folderItem.EnsureRefreshFolderContent(prefilteredDataSource, false, false);

            // Captions are recomputed for the folder and its children only after that folder's
            // content was refreshed.
            folderItem.RefreshCaptionWithChildenRecursive(true);

            operationSuccessState = true;
          }
          catch (ApplicationException exc)
          {
            // ApplicationException messages are used as they are, while other exceptions get a
            // general-exception prefix.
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
              "Wystąpił błąd podczas odświeżania zawartości folderów dokumentów rodzaju e-Deklaracje. Szczegóły: {0}", errorInfo);

            // Logged with the full exception and shown on the progress view; the loop then moves
            // on to the next folder.
            Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errorInfo, exceptionToHandle);

            // Display error info:
            this.ProgressView.DoSetProgressDescription(errorInfo);
            TaskProgressHelper.AfterErrorSleep();
          }

          TaskProgressHelper.TemporaryTestSleep();

          // Runs for every attempted folder, successful or not.
          this.ProgressView.DoIncrementProgress(operationSuccessState);
        }
      }

      // Reset even when the list was empty.
      this.ProgressView.DoSetProgressCaption("");
      this.ProgressView.DoSetProgressMaximum(0);
    }

    // BaseSchedulerTaskHandler<BaseEDeclarationDocumentFoldersHolder> Members

    public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
    {
      get
      {
        // Unlike the import and delete handlers above, this handler reports a specific task kind.
        return EnumSchedulerTaskHandlerKinds.RefreshFoldersContentTask;
      }
    }

    // IPrimaryTaskHandler Implementation

    protected override bool OnBeforeStartTaskEx()
    {
      // No list is built here; the folders come only from the factory arguments.
      return (FoldersList != null && FoldersList.Any());
    }

    public override void Run()
    {
      // The refresh finishes, or stops on cancellation, before the base class's Run is called.
      DoEnsureRefreshFoldersContentTask();

      base.Run();
    }
  }
}
