using System;
using System.Collections.Generic;
using System.ComponentModel;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common
{
  /// <summary>
  /// Klasa bazowa dla listy dokumentów e-deklaracji.
  /// </summary>
  [Serializable]
  public abstract class BaseEDeclarationDocumentsList : BindingList<BaseEDeclarationDocument>
  {
    private BaseEDeclarationDocumentFolder _relatedFolder;
    protected object thisSyncLockObject = new object();

    private bool _detailsObservation;

    /// <summary>
    /// Metoda odczytuje datowe dane szczegółowe wszpytkich dokumentów należacych do danej listy dokumentów.
    /// </summary>
    protected void ReadDetails()
    {
      // Each document is parsed in its own try block. A failing document is logged and skipped,
      // the rest are still parsed, and no exception leaves this method.
      for (int idx = 0; idx < this.Count; idx++)
      {
        try
        {
          this[idx].ParseFileContentEncodedString();
        }
        catch (Exception ex)
        {
          Log.WriteError(ex);
        }
      }
    }

    /// <summary>
    /// Metoda wywołuje event <see cref="BindingList{T}.ListChanged"/> poprzez wywołanie metody <see cref="BindingList{T}.ResetBindings"/>.
    /// </summary>
    public void CallListChangedResetHandler()
    {
      // ISynchronizeInvoke.Invoke is synchronous. The call re-enters this method on the owning
      // thread, and the caller waits until ResetBindings has run there. With no control, or when
      // already on that thread, the reset runs on the current thread.
      ISynchronizeInvoke synInvoker = this.ControlForBindingListChangedEvent;
      if ((synInvoker != null) && (synInvoker.InvokeRequired))
      {
        synInvoker.Invoke(new Action(CallListChangedResetHandler), null);

        return;
      }

      ResetBindings();
    }

#pragma warning disable 1591
    protected BaseEDeclarationDocumentsList(BaseEDeclarationDocumentFolder relatedFolder)
    {
      // A related folder is required because FoldersHolder and ControlForBindingListChangedEvent
      // dereference it on every call.
      if (relatedFolder == null)
        throw new ArgumentNullException("Argument relatedFolder jest wymagany.");

      this.RelatedFolder = relatedFolder;
    }

    protected abstract void DataPortal_Fetch(bool raiseListChangedEvents, List<System.Data.DataRow> folderDataRows, bool callListChangedResetHandler);

#pragma warning restore 1591

    /// <summary>
    /// Kontrolka powiązana z Listą, służąca do asynchronicznego odczytu obiektów listy.
    /// </summary>
    protected PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling.ICombinedProgressViewFactoryEx ControlForBindingListChangedEvent
    {
      get
      {
        // This is null when the holder has no control, and callers then skip marshalling.
        return this.FoldersHolder.ControlForBindingListChangedEvent;
      }
    }
    
    /// <summary>
    /// Representuje folder wszystkich dokumentów E-Deklaracji, powiązany z niniejszą listą dokumentów.
    /// </summary>
    protected BaseEDeclarationDocumentFolder RelatedFolder
    {
      get { return this._relatedFolder; }
      private set { this._relatedFolder = value; }
    }

    /// <summary>
    /// Holder folderów, obejmujący folder powiązany z niniejszą listą dokumentów,.
    /// </summary>
    protected BaseEDeclarationDocumentFoldersHolder FoldersHolder
    {
      get
      {
        return this.RelatedFolder.FoldersHolder;
      }
    }

    /// <summary>
    /// Czy wymagana jest obserwacja szczegółowości dokumenteów wchodzących w skład listy.
    /// </summary>
    public bool DetailsObservation
    {
      get { return this._detailsObservation; }
      protected set { this._detailsObservation = value; }
    }

    /// <summary>
    /// Metoda upewnienia się, że prezentowana lista dokumentów jest aktualna. Metoda rekurencyjnie wywołuje mechanizm odświeżenia
    /// listy dokumenów we wszystkich podrzędnych względem niej listach dokumentów (folderach dokumentów).
    /// </summary>
    /// <param name="callListChangedResetHandler">Czy po zakończeniu operacji ma zostać wywołana taka metoda wewnątrz obiektu BO, która ma zakufałowany
    /// kontrakt wywołania na wątku głównym aplikacji.</param>
    /// <param name="prefilteredDataSource">Źródło do filtrowania. </param>
    public virtual void EnsureRefresh(Dictionary<EnumEDeclarationDocumentFolder, List<System.Data.DataRow>> prefilteredDataSource, bool callListChangedResetHandler)
    {
      // Child folders are refreshed first, each with refreshCaption false and with this call's
      // flag passed on as their refreshParentFoldersCaption. Only then are this folder's own rows
      // fetched, with ListChanged events turned off during the fetch.
      bool externalCallListChangedResetHandlerCall = callListChangedResetHandler;

      foreach (BaseEDeclarationDocumentFolder folder in this.RelatedFolder.ChildrenFoldersList)
      {
        folder.EnsureRefreshFolderContent(prefilteredDataSource, false, externalCallListChangedResetHandlerCall);
      }

      List<System.Data.DataRow> folderDataRows = this.FoldersHolder.GetFolderDataRows(prefilteredDataSource, this.RelatedFolder.EDeclarationDocumentFolderID);
      
      DataPortal_Fetch(false, folderDataRows, callListChangedResetHandler);
    }

    /// <summary>
    /// Metoda dodaje nowy dokument do wszystych wymaganych list.
    /// </summary>
    /// <param name="document">Dokument do dodania.</param>
    public virtual void AddDocument(BaseEDeclarationDocument document)
    {
      // This uses the same marshalling as CallListChangedResetHandler, so Add and its ListChanged
      // event run on the control's thread. The calling thread blocks until they finish.
      ISynchronizeInvoke synInvoker = this.ControlForBindingListChangedEvent;
      if ((synInvoker != null) && (synInvoker.InvokeRequired))
      {
        synInvoker.Invoke(new Action<BaseEDeclarationDocument>(AddDocument), new object[] { document });
        return;
      }

      this.Add(document);
    }
    
    /// <summary>
    /// Metoda usuwa dokument ze wszystkich wymaganych list.
    /// </summary>
    /// <param name="document">Dokument do usunięcia.</param>
    public virtual void RemoveDocument(BaseEDeclarationDocument document)
    {
      // Marshalled like AddDocument. Removing a document that is not in the list simply returns
      // false.
      ISynchronizeInvoke synInvoker = this.ControlForBindingListChangedEvent;
      if ((synInvoker != null) && (synInvoker.InvokeRequired))
      {
        synInvoker.Invoke(new Action<BaseEDeclarationDocument>(RemoveDocument), new object[] { document });
        return;
      }

      this.Remove(document);
    }

    protected override void ClearItems()
    {
      base.ClearItems();
    }

#pragma warning restore 1591
  }
}
