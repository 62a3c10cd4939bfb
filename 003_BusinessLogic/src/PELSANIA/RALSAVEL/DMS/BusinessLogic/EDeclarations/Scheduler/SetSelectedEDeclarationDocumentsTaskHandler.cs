using System;
using System.Collections.Generic;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler
{
  /// <summary>
  /// Klasa prac tla uruchomionego w tle (<see cref="System.ComponentModel.BackgroundWorker"/>) przez menednera zadan  (<see cref="SchedulerManager"/>).
  /// </summary>
  public class SetSelectedEDeclarationDocumentsTaskHandler : BaseSchedulerTaskHandler<BaseEDeclarationDocumentFoldersHolder>
  {

    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private BaseEDeclarationDocumentFolder _sourceFolder = null;

    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private bool _selected = false;

    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private bool _useFilteredDataFactory = false;

    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private List<BaseEDeclarationDocument> _documentsList = null;

    #region Statyczna metoda fabrykujaca obiekt klasy SetSelectedEDeclarationDocumentsTaskHandler

    /// <summary>
    /// Metoda fabryczna wymagana w przypadku uruchamia watku poprzez SchedulerProcessor.
    /// </summary>
    /// <param name="foldersHolder">Obiekt zawierajacy hasze foldrow dokumentow z podfoldrami.</param>
    /// <param name="sourceFolder">Folder dokumentu e-Deklaracji.</param>
    /// <param name="selected">Flaga typu true/false o zaznaczeniu dokumentu e-Deklaracji.</param>
    /// <returns>Zwraca obiekt wywolania systemowego BackgroundWorker w tle.</returns>
    public static SetSelectedEDeclarationDocumentsTaskHandler GetNewInstance(
      BaseEDeclarationDocumentFoldersHolder foldersHolder, BaseEDeclarationDocumentFolder sourceFolder, bool selected)
    {
      // The constructor rejects a null sourceFolder with ArgumentNullException. The target
      // selection is fixed here for the whole task.
      return new SetSelectedEDeclarationDocumentsTaskHandler(foldersHolder, sourceFolder, selected);
    }

    #endregion

    #region Prywatne wlasciwosci klasy SetSelectedEDeclarationDocumentsTaskHandler

    /// <summary>
    /// Ustawia w obiekcie tla wartosci: sourceFolder, selected.
    /// </summary>
    /// <param name="foldersHolder">Obiekt zawierajacy hasze foldrow dokumentow.</param>
    /// <param name="sourceFolder">Folder dokumentu e-Deklaracji.</param>
    /// <param name="selected">Flaga typu true/false o zaznaczeniu dokumentu e-Deklaracji.</param>
    protected SetSelectedEDeclarationDocumentsTaskHandler(
      BaseEDeclarationDocumentFoldersHolder foldersHolder, BaseEDeclarationDocumentFolder sourceFolder, bool selected)
      : base(foldersHolder)
    {
      if (sourceFolder == null) throw new ArgumentNullException("Argument sourceFolder jest wymagany.");
      this.SourceFolder = sourceFolder;
      this.Selected = selected;

    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci sourceFolder.
    /// </summary>
    protected BaseEDeclarationDocumentFolder SourceFolder
    {
      get { return _sourceFolder; }
      private set { _sourceFolder = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci selected.
    /// </summary>
    protected bool Selected
    {
      get { return _selected; }
      private set { _selected = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci informujacej o uzyciu obiektu FilteredDataFactorY.
    /// </summary>
    protected bool UseFilteredDataFactory
    {
      get { return _useFilteredDataFactory; }
      private set { _useFilteredDataFactory = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci DocumentsList.
    /// </summary>
    private List<BaseEDeclarationDocument> DocumentsList
    {
      get { return _documentsList; }
      set { _documentsList = value; }
    }

    /// <summary>
    /// Metoda zwraca liste dokumentow e-Deklaracji do realizacji zadania.
    /// </summary>
    /// <returns>
    /// Zwraca liste dokumentow e-Deklaracji w zaleznosci od aktywnych filtrow
    /// lub z wybranego do realizacji folderu.
    /// </returns>
    protected virtual List<BaseEDeclarationDocument> GetDocumentsListForTask()
    {
      // The list is built once and cached. OnBeforeStartTaskEx and DoSetSelectedTask therefore
      // work on the same snapshot, and later filter changes are not seen.
      if (this.DocumentsList == null)
      {
        // Sprawdzenie czy aktywna jest fabryka pobierania przefiltrowanych dokumentow.        
        if (ModelSection.ControlForBindingListChangedEvent != null)
        {
          // Moze uzyc zakresu widocznosci dokumentow w oknie.
          IFilteredDataFactory factory = (IFilteredDataFactory)ModelSection.ControlForBindingListChangedEvent;
          // The cast above throws InvalidCastException if the bound control does not implement
          // IFilteredDataFactory.
          List<BaseEDeclarationDocument> filteredDocuments
            = factory.GetFilteredData<BaseEDeclarationDocument>();
          // If the factory returns null, the task falls back to the whole folder and
          // UseFilteredDataFactory stays false. If it returns a list whose documents all already
          // have the target selection, the result is an empty list. That list is not null, so
          // there is no fallback and the task does not start.
          if (filteredDocuments != null)
          {
            // Ignoruje dokumenty, ktore juz maja docelowe zaznaczenie.
            this.DocumentsList = filteredDocuments.Where(
              document => document.Selected != this.Selected).ToList();
            // This flag only changes the caption wording in DoSetSelectedTask.
            this.UseFilteredDataFactory = true;
          }
        }
        // Sprawdzenie czy udalo sie pobrac przefiltrowane dane, 
        // w przeciwnym wypadku - pobranie wszystkich dokumentow.
        if (this.DocumentsList == null)
        {
          // Nie uzyl zakresu widocznosci dokumentow w oknie, wiec uzywa wszystkich.
          this.DocumentsList = this.SourceFolder.GetDocumentsList(false);
        }
      }
      // The folder fallback is not filtered by selection. The loop skips documents that already
      // match instead.
      return this.DocumentsList;
    }

    /// <summary>
    /// Jedynie metoda wykonujaca czynnosci do realizacji zadania.
    /// </summary>
    private void DoSetSelectedTask()
    {
      List<BaseEDeclarationDocument> documentsList = this.GetDocumentsListForTask();
      if (documentsList != null && documentsList.Any())
      {
        // A null argument formats as empty text. For folder "A" the caption reads "...zmiany
        // zaznaczenia widocznych dokumentów z folderu "A"..." when filtered, and "...zaznaczenia
        // dokumentów..." otherwise.
        base.ProgressView.DoSetProgressCaption(String.Format(
          "Proszę czekać trwa zmiana zaznaczenia {1}dokumentów z folderu \"{0}\" ...",
          this.SourceFolder.DisplayFolderName, this.UseFilteredDataFactory ? "widocznych " : null));
        base.ProgressView.DoSetProgressMaximum(documentsList.Count);
        foreach (BaseEDeclarationDocument document in documentsList)
        {
          // Realizuje obsluge przerwania dzialania zadania
          if (base.ProgressView.IsCanceled()) break;
          // Ustalenie zaznaczenia dokumentu.
          if (document.Selected != this.Selected)
          {
            // Documents already at the target value are not assigned, but they still advance the
            // progress below.
            document.Selected = this.Selected;
          }
          TaskProgressHelper.TemporaryTestSleep();
          // Every document counts as a success, since changing a flag has no failure result here.
          base.ProgressView.DoIncrementProgress(true);
        }
      }
      // Wyczysczenie komunikatu postepu wykonania zadania.
      base.ProgressView.DoSetProgressCaption("");
      // The progress view is reset even when the list was empty or the task was canceled.
      base.ProgressView.DoSetProgressMaximum(0);
    }

    #endregion

    #region Publiczne wlasciwosci klasy SetSelectedEDeclarationDocumentsTaskHandler

    /// <summary>
    /// Pobiera rodzaj zadania.
    /// </summary>
    public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
    {
      get { return EnumSchedulerTaskHandlerKinds.None; }
    }

    #endregion

    #region Publiczne metody klasy SetSelectedEDeclarationDocumentsTaskHandler

    /// <summary>
    /// Realizuje konfiguracje zadania przed rozpoczeciem prac.
    /// </summary>
    /// <returns>
    /// Metoda zwraca <b>true</b> gdy lista dokumentow do przetworzenia nie jest pusta.
    /// </returns>
    protected override bool OnBeforeStartTaskEx()
    {
      // The first call here builds and caches the document list that Run will process.
      List<BaseEDeclarationDocument> documentsList = this.GetDocumentsListForTask();
      bool result = documentsList != null && documentsList.Any();

      return result;
    }
    /// <summary>
    /// Metoda do obslugi prac foldera dokumentow e-Deklaracji.
    /// </summary>
    public override void Run()
    {
      // Documents are updated before base.Run is called.
      this.DoSetSelectedTask();

      base.Run();
    }

    #endregion

  }
}
