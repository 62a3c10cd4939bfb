using System;
using System.Collections.Generic;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler
{
  /// <summary>
  /// Klasa prac tla uruchomionego w tle (<see cref="System.ComponentModel.BackgroundWorker"/>) przez menednera zadan  (<see cref="SchedulerManager"/>).
  /// </summary>
  public class MoveToOutboxTaskHandler : BaseSchedulerTaskHandler<BaseEDeclarationDocumentFoldersHolder>
  {

    #region Statyczna metoda fabrykujaca obiekt klasy MoveToOutboxTaskHandler
    /// <summary>
    /// Metoda fabryczna wymagana w przypadku uruchamia watku poprzez SchedulerProcessor.
    /// </summary>
    /// <param name="foldersHolder">Obiekt zawierajacy hasze foldrow dokumentow z podfoldrami.</param>
    /// <param name="documentsList">Przefiltrowana kolekcja wybranych dokumentow.</param>
    /// <param name="useTestGate">Flaga typu true/false dla systemu testowego.</param>
    /// <returns>Zwraca obiekt wywolania systemowego BackgroundWorker w tle.</returns>
    public static MoveToOutboxTaskHandler GetNewInstance(BaseEDeclarationDocumentFoldersHolder foldersHolder,
      List<BaseEDeclarationDocument> documentsList, bool useTestGate)
    {
      // The constructor rejects a null documentsList with ArgumentNullException. An empty list is
      // accepted but stops the task in OnBeforeStartTaskEx.
      return new MoveToOutboxTaskHandler(foldersHolder, documentsList, useTestGate);
    }

    #endregion

    #region Prywatne wlasciwosci klasy MoveToOutboxTaskHandler

    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private List<BaseEDeclarationDocument> _documentsList = null;

    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private bool _useTestGate = default(bool);

    /// <summary>
    /// Ustawia w obiekcie tla wartosc documentsList.
    /// </summary>
    /// <param name="foldersHolder">Obiekt zawierajacy hasze foldrow dokumentow.</param>
    /// <param name="documentsList">Przefiltrowana kolekcja wybranych dokumentow.</param>
    /// <param name="useTestGate">Flaga typu true/false dla systemu testowego.</param>
    protected MoveToOutboxTaskHandler(
      BaseEDeclarationDocumentFoldersHolder foldersHolder, List<BaseEDeclarationDocument> documentsList, bool useTestGate)
      : base(foldersHolder)
    {
      if (documentsList == null) throw new ArgumentNullException("Argument documentsList jest wymagany.");
      // The caller's list is kept by reference, so the task sees any later changes the caller
      // makes to it.
      this.DocumentsList = documentsList;
      this.UseTestGate = useTestGate;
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
    /// Pobiera lub ustawia wartosc wlasciwosci UseTestGate.
    /// </summary>
    private bool UseTestGate
    {
      get { return this._useTestGate; }
      set { this._useTestGate = value; }
    }

    /// <summary>
    /// Metoda zwraca liste dokumentow dla zadania do realizacji.
    /// </summary>
    /// <returns>
    /// Zwraca liste dokumentow e-Deklaracji przekazana do zadania.
    /// </returns>
    protected virtual List<BaseEDeclarationDocument> GetDocumentsListForTask()
    {
      // Both OnBeforeStartTaskEx and DoMoveToOutboxTask read the documents through this method. An
      // override therefore controls both the start check and the processed set.
      return this.DocumentsList;
    }
      
    /// <summary>
    /// Jedynie metoda wykonujaca czynnosci do realizacji zadania.
    /// Metoda zmieniajaca status we workflow e-Deklaracji na status wysylki.
    /// </summary>
    private void DoMoveToOutboxTask()
    {
      //Wyszukiwanie we workflow rekord o statusie wysylki e-Deklaracji.
      BaseEDeclarationDocumentWorkflowStatusType eDeclarationDocumentWorkflowStatusType
        = this.ModelSection.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(
        EnumEDeclarationDocumentWorkflowStatusType.OutboxStatus);
      // If the outbox status type is not found, no document changes, but the progress caption and
      // maximum are still reset below.
      if (eDeclarationDocumentWorkflowStatusType != null)
      {
        List<BaseEDeclarationDocument> documentsList = this.GetDocumentsListForTask();
        if (documentsList != null && documentsList.Any())
        {
          base.ProgressView.DoSetProgressCaption(String.Format(
            "Proszę czekać trwa zmiana statusu dokumentów na \"{0}\" ...",
            eDeclarationDocumentWorkflowStatusType.Name));
          // Each document increments progress exactly once, failed or not, so the bar can reach
          // this maximum even with errors.
          base.ProgressView.DoSetProgressMaximum(documentsList.Count);

          //Ustawienie komunikatu na wypadek przerwania.
          string errorMessageFormat = String.Format(  
            "Wystąpił błąd podczas zmiany statusu dokumentu rodzaju e-Deklaracje \"{{0}}\" na \"{0}\"",
            eDeclarationDocumentWorkflowStatusType.Name);          

          //Proces zapisu dla danych dokumentow e-Deklaracji: "blokada dostepu - wolny dostep".
          SetDocumentProcessLockRequest lockRequest = SetDocumentProcessLockRequest.Create(false);
          // One lock request is shared by every document's status request. Cancellation is checked
          // before each document; documents already changed stay changed, and the loop just stops.
          foreach (BaseEDeclarationDocument document in documentsList)
          {
            //Realizuje obsluge przerwania dzialania zadania
            if (base.ProgressView.IsCanceled()) break;

            //Zmiana statusu
            var request = new SetDocumentWorkflowStatusRequest
            {
              ProcessLockRequest = lockRequest,
              DestinationEDeclarationDocumentWorkflowStatusType = eDeclarationDocumentWorkflowStatusType,
              SendStatus = new EDeclarationDocumentSendStatusData {UseTestGate = this.UseTestGate}
            };
            // errorMessageFormat still holds a {0} placeholder because the doubled braces survived
            // the first Format. For a status named X it reads "...dokumentu rodzaju e-Deklaracje
            // "{0}" na "X"", and the call fills in the document part. A failure returns false
            // instead of ending the loop.
            bool result = document.SafeSetDocumentWorkflowStatus(request, errorMessageFormat, base.ProgressView);
            
            TaskProgressHelper.TemporaryTestSleep();
            base.ProgressView.DoIncrementProgress(result);
          }
        }
      }
      // Wyczysczenie komunikatu postepu wykonania zadania.
      base.ProgressView.DoSetProgressCaption("");
      // This reset runs after completion, cancellation or a missing status type, leaving the
      // progress view empty for the next task.
      base.ProgressView.DoSetProgressMaximum(0);
    }

    #endregion

    #region Publiczne wlasciwosci klasy MoveToOutboxTaskHandler

    /// <summary>
    /// Metoda zwracajaca rodzaj zadania.
    /// </summary>
    public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
    {
      get { return EnumSchedulerTaskHandlerKinds.None; }
    }

    #endregion

    #region Publiczne metody klasy MoveToOutboxTaskHandler

    /// <summary>
    /// Realizuje konfiguracje zadania przed rozpoczeciem prac.
    /// </summary>
    /// <returns>
    ///  true -> gdy lista czynnosci do wykonania jest pelna;
    ///  false -> przerwanie wykonania zadania.
    /// </returns>
    protected override bool OnBeforeStartTaskEx()
    {
      List<BaseEDeclarationDocument> documentsList = this.GetDocumentsListForTask();
      // An empty or null list returns false, so Run is never reached for nothing to do.
      bool result = documentsList != null && documentsList.Any();

      return result;
    }

    /// <summary>
    /// Metoda do zmiany statusu we workflow dokumentow e-Deklaracji na status wysylki.
    /// </summary>
    public override void Run()
    {
      // The status change finishes before base.Run is called, so base.Run runs only after the loop
      // ends.
      this.DoMoveToOutboxTask();

      base.Run();
    }

    #endregion

  }
}
