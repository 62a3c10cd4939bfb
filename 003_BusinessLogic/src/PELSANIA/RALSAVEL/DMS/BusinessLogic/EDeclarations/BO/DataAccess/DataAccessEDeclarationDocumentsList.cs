using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess
{
  /// <summary>
  /// Klasa listy dokumentów e-deklaracji (elektroniczna pisemność procesowa).
  /// </summary>
  [Serializable]
  public class DataAccessEDeclarationDocumentsList : BaseEDeclarationDocumentsList
  {
    /// <summary>
    /// Tworzy instancję klasy listy dokumentów e-deklaracji uzupełnioną danymi.
    /// </summary>
    /// <param name="folderDataRows">Rekordy z danymi dokumentów będących potomnymi względem reprezentowanego przez
    /// niniejszą listę folderu, bądź null, gdy dane są odczytywane ad-hoc z bazy danych.</param>
    /// <param name="detailsObservation">Czy wymagane jest odczytanie datowych danych szczegółowych dokumentów e-deklaracji należących
    /// do niniejszej listy dokumentów.</param>
    /// <param name="relatedFolder">Nadrzędny folder e-deklaracji.</param>
    /// <returns>Obiekt listy dokumentów e-deklaracji.</returns>
    internal static BaseEDeclarationDocumentsList GetRelatedFolderDocumentsList(BaseEDeclarationDocumentFolder relatedFolder, bool detailsObservation, List<System.Data.DataRow> folderDataRows)
    {
      DataAccessEDeclarationDocumentsList item = new DataAccessEDeclarationDocumentsList(relatedFolder);

      // This is set before the fetch so the flag is in place while the documents are loaded.
      item.DetailsObservation = detailsObservation;

      item.DataPortal_Fetch(false, folderDataRows, true);

      return item;
    }

    /// <summary>
    /// Konstruktor obiektu.
    /// </summary>
    /// <param name="relatedFolder">Powiązany folder dokumentów E-Deklaracji, który bezpośrednio obejmuje daną listę dokumentów.</param>
    public DataAccessEDeclarationDocumentsList(BaseEDeclarationDocumentFolder relatedFolder)
      : base(relatedFolder) { }

    /// <summary>
    /// Metoda odczytująca inforamcje o dokumentach e-deklaracji na podstawie zawartości rekordów źródłowych.
    /// </summary>
    /// <param name="raiseListChangedEvents">Czy wymagane podnoszenie zdarzeń listy.</param>
    /// <param name="folderDataRows">Rekordy z danymi dokumentów będących potomnymi względem reprezentowanego przez
    /// niniejszą listę folderu, bądź null, gdy dane są odczytywane ad-hoc z bazy danych.</param>
    /// <param name="callListChangedResetHandler">Czy po zakończeniu operacji ma zostać wywołana taka metoda wewnątrz obiektu BO, która ma zakufałowany
    /// kontrakt wywołania na wątku głównym aplikacji.</param>
    protected override void DataPortal_Fetch(bool raiseListChangedEvents, List<System.Data.DataRow> folderDataRows, bool callListChangedResetHandler)
    {
      ISynchronizeInvoke synInvoker = this.ControlForBindingListChangedEvent;
      if ((synInvoker != null) && (synInvoker.InvokeRequired))
      {
        // Invoke is synchronous, so the whole fetch runs on the thread that owns the bound control
        // and the caller waits for it. The return keeps the body from running a second time on the
        // calling thread.
        synInvoker.Invoke(new Action<bool, List<System.Data.DataRow>, bool>(DataPortal_Fetch), new object[] { raiseListChangedEvents, folderDataRows, callListChangedResetHandler });
        return;
      }

      // With false, adding documents raises no per-item list events. Afterwards events are
      // switched back on and, if requested, a single reset notification replaces them.
      // GetRelatedFolderDocumentsList uses exactly this path.
      this.RaiseListChangedEvents = raiseListChangedEvents;
      AddDocumentsFromRelatedFolder(this.FoldersHolder, folderDataRows);
      
      if (this.RaiseListChangedEvents == false)
      {
        this.RaiseListChangedEvents = true;

        if (callListChangedResetHandler)
          this.CallListChangedResetHandler();
      }
    }
    
    /// <summary>
    /// Metoda dodająca dokumenty e-deklaracji z danych zawartych w rekordach źródłowych.
    /// </summary>
    /// <param name="foldersHolder">Holder folderów.</param>
    /// <param name="folderDataRows">Rekordy z danymi dokumentów będących potomnymi względem reprezentowanego przez
    /// niniejszą listę folderu, bądź null, gdy dane są odczytywane ad-hoc z bazy danych.</param>
    private void AddDocumentsFromRelatedFolder(BaseEDeclarationDocumentFoldersHolder foldersHolder, List<System.Data.DataRow> folderDataRows)
    {
      // Clearing first makes a repeated fetch replace the contents instead of appending
      // duplicates.
      this.ClearItems();

      // RelatedFolder must be a DataAccessEDeclarationDocumentFolder. Any other type makes the
      // cast yield null, and reading the ID then throws.
      EnumEDeclarationDocumentFolder eDeclarationDocumentFolderID = (this.RelatedFolder as DataAccessEDeclarationDocumentFolder)
        .EDeclarationDocumentFolderID;

      // Only null triggers the database read. An empty list is taken as a folder with no documents
      // and leaves the list empty.
      if (folderDataRows == null)
      {
        //odczytujemy informacje o dokumentach e-deklaracji ad-hoc z bazy danych

        DataTable refFromTable = EDeclarationDocumentDbHelper.GetFolderEDeclarationDocumentsDataTable(
          this.FoldersHolder.ParentMainState.RestrictedContextInstanceClone, false, eDeclarationDocumentFolderID);

        foreach (DataRow row in refFromTable.Rows)
        {
          AddDocumentFromDataRow(foldersHolder, row, false, eDeclarationDocumentFolderID);
        }
      }
      else
      {
        //odczytujemy informacje o dokumentach e-deklaracji ze źródeł wskazanych poprzez parametr

        foreach (DataRow row in folderDataRows)
        {
          AddDocumentFromDataRow(foldersHolder, row, false, eDeclarationDocumentFolderID);
        }
      }
    }
    
    /// <summary>
    /// Metoda tworzy dokument e-deklaracji na podstawie podanego rekordu z danymi oraz dodaje go do wewnętrznej
    /// kolekcji dokumentów.
    /// </summary>
    /// <param name="foldersHolder">Holder folderów.</param>
    /// <param name="dataRow">Źródłowy rekord ze wszystkimi danymi.</param>
    /// <param name="detailsObservation">Czy wymagane jest wczytanie datowych danych szczegółowych dokumentu.</param>
    /// <param name="eDeclarationDocumentFolderID">Identyfikator fizyczny nadrzędnego folderu.</param>
    /// <returns></returns>
    public BaseEDeclarationDocument AddDocumentFromDataRow(BaseEDeclarationDocumentFoldersHolder foldersHolder, System.Data.DataRow dataRow, bool detailsObservation, EnumEDeclarationDocumentFolder eDeclarationDocumentFolderID)
    {
      BaseEDeclarationDocument document = DataAccessEDeclarationDocument.CreateDocumentMarkedAsChild(foldersHolder, dataRow, eDeclarationDocumentFolderID);

      // Rows for which no document is created are skipped. The null is still returned so the
      // caller can tell.
      if (document != null)
      {
        this.AddDocument(document);
      }

      return document;
    }

    /// <summary>
    /// Metoda dodaje nowy dokument do wszystych wymaganych list.
    /// </summary>
    /// <param name="document">Dokument do dodania.</param>
    public override void AddDocument(BaseEDeclarationDocument document)
    {
      ISynchronizeInvoke synInvoker = this.ControlForBindingListChangedEvent;
      if ((synInvoker != null) && (synInvoker.InvokeRequired))
      {
        synInvoker.Invoke(new Action<BaseEDeclarationDocument>(AddDocument), new object[] { document });
        return;
      }


      // The lock is taken after marshalling, on the thread that changes the list. It shares
      // thisSyncLockObject with RemoveDocument and ClearItems, so these changes never interleave.
      lock (thisSyncLockObject)
        base.AddDocument(document);
    }
    
    /// <summary>
    /// Metoda usuwa dokument ze wszystkich wymaganych list.
    /// </summary>
    /// <param name="document">Dokument do usunięcia.</param>
    public override void RemoveDocument(BaseEDeclarationDocument document)
    {
      ISynchronizeInvoke synInvoker = this.ControlForBindingListChangedEvent;
      if ((synInvoker != null) && (synInvoker.InvokeRequired))
      {
        synInvoker.Invoke(new Action<BaseEDeclarationDocument>(RemoveDocument), new object[] { document });
        return;
      }


      lock (thisSyncLockObject)
        base.RemoveDocument(document);
    }

    protected override void ClearItems()
    {
      // This override does no marshalling. Calls from AddDocumentsFromRelatedFolder are already on
      // the right thread because DataPortal_Fetch marshalled first.
      lock(thisSyncLockObject)
        base.ClearItems();
    }
  }
}
