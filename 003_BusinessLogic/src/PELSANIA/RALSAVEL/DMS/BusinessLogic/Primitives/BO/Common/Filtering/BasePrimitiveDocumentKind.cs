using PELSANIA.RALSAVEL.DMS.BusinessLogic.API;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Configuration;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Scheduler;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering
{
    [Serializable()]
    public abstract class BasePrimitiveDocumentKind : INotifyPropertyChanged
    {
        #region OnPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        private readonly EnumPrimitiveDocumentKind primitiveDocumentKindID;
        private readonly EnumPrimitiveDocumentKind? parentPrimitiveDocumentKindID;
        private readonly string kindName;
        private readonly string codeName;
        private readonly bool documentsDetailsObservation;

        [NonSerialized()]
        protected BasePrimitiveDocumentKindsList childKindsList = null;

        [NonSerialized()]
        protected BasePrimitiveDocumentsList kindDocumentsList = null;

        [NonSerialized()]
        protected ReadOnlyCollection<MenuOperationItem> readOnlyFirstMenuOperationItems = null;

        [NonSerialized()]
        protected ReadOnlyCollection<MenuOperationItem> readOnlySecondMenuOperationItems = null;

        private string caption = null;

        [NonSerialized()]
        private BasePrimitiveFilter primitiveFilter = null;

        private BasePrimitiveDocumentKindsList parentKindsList = null;

        #region StaticHandlers

        internal void RefreshCaption(bool refreshParentFoldersCaption)
        {
            Caption = GetKindCaption(null);

            if (refreshParentFoldersCaption)
            {
                RefreshParentFoldersCaption();
            }
        }

        public void RefreshParentFoldersCaption()
        {
            if (ParentKindsList != null && ParentKindsList.RelatedPrimitiveDocumentKind != null)
            {
                ParentKindsList.RelatedPrimitiveDocumentKind.RefreshCaption(true);
            }
        }

        public void RefreshCaptionWithChildenRecursive(bool callListChangedResetHandler)
        {
            if (callListChangedResetHandler)
            {
                KindDocumentsList.CallListChangedResetHandler();
            }
            else
            {
                Caption = GetKindCaption(null);
            }

            foreach (BasePrimitiveDocumentKind childKind in ChildrenKindsList)
            {
                childKind.RefreshCaptionWithChildenRecursive(callListChangedResetHandler);
            }
        }

        public BasePrimitiveFilter PrimitiveFilter
        {
            get { return primitiveFilter; }
            private set { primitiveFilter = value; }
        }

        protected ICombinedProgressViewFactoryEx ControlForBindingListChangedEvent
        {
            get { return PrimitiveFilter.ControlForBindingListChangedEvent; }
        }

        #endregion

        #region DynamicHandlers

        protected BasePrimitiveDocumentKindsList ParentKindsList
        {
            get => parentKindsList;
            set => parentKindsList = value;
        }

        public abstract BasePrimitiveDocumentKindsList ChildrenKindsList { get; }

        public bool UseTotalChildrenDocumentsList
        {
            get
            {
                return PrimitivesUserSettings.DefaultInstance.BrowseTotalChildrenDokumentsInParentKinds && ChildrenKindsList.Any();
            }
        }

        public BindingList<BasePrimitiveDocument> GetKindDocumentsListForBinding()
        {
            return UseTotalChildrenDocumentsList ? GetTotalChildrenDocumentsList(false, null) : KindDocumentsList;
        }

        public BasePrimitiveDocumentsList KindDocumentsList
        {
            get { return GetKindDocumentsList(null); }
        }

        public string Caption
        {
            get
            {
                if (caption is null)
                {
                    caption = GetKindCaption(null);
                }

                return caption;
            }
            set
            {
                caption = value;

                var controlForBindingListChangedEvent = ControlForBindingListChangedEvent;
                if (controlForBindingListChangedEvent != null && controlForBindingListChangedEvent.InvokeRequired)
                {
                    controlForBindingListChangedEvent.Invoke(new Action<String>(this.OnPropertyChanged), new object[] { "Caption" });
                }
                else
                {
                    OnPropertyChanged("Caption");
                }
            }
        }

        public bool DocumentsDetailsObservation
        {
            get { return documentsDetailsObservation; }
        }

        public EnumPrimitiveDocumentKind PrimitiveDocumentKindID
        {
            get { return primitiveDocumentKindID; }
        }

        public EnumPrimitiveDocumentKind? ParentPrimitiveDocumentKindID
        {
            get { return parentPrimitiveDocumentKindID; }
        }

        public string KindName
        {
            get { return kindName; }
        }

        public string CodeName
        {
            get { return codeName; }
        }

        public string DisplayKindName
        {
            get
            {
                return KindName;
            }
        }

        private BasePrimitiveDocumentKind(BasePrimitiveFilter primitiveFilter, BasePrimitiveDocumentKindsList parentKindsList,
                                          EnumPrimitiveDocumentKind primitiveDocumentKindID,
                                          EnumPrimitiveDocumentKind? parentPrimitiveDocumentKindID,
                                          string kindName, string codeName, bool documentsDetailsObservation)
        {
            if (primitiveFilter is null)
                throw new ArgumentNullException("Argument primitiveFilter jest wymagany.");

            PrimitiveFilter = primitiveFilter;
            ParentKindsList = parentKindsList;
            this.primitiveDocumentKindID = primitiveDocumentKindID;
            this.parentPrimitiveDocumentKindID = parentPrimitiveDocumentKindID;
            this.kindName = kindName;
            this.codeName = codeName;
            this.documentsDetailsObservation = documentsDetailsObservation;
        }

        public BasePrimitiveDocumentKind(BasePrimitiveFilter primitiveFilter, BasePrimitiveDocumentKindsList parentKindsList,
                                         EnumPrimitiveDocumentKind primitiveDocumentKindID,
                                         EnumPrimitiveDocumentKind? parentPrimitiveDocumentKindID,
                                         string kindName, string codeName)
            : this(primitiveFilter, parentKindsList, primitiveDocumentKindID,
                   parentPrimitiveDocumentKindID, kindName, codeName, true)
        { }

        public virtual List<BasePrimitiveDocument> GetDocumentsList(bool onlySelected)
        {
            return (onlySelected ? KindDocumentsList.Where(_ => _.Selected) : KindDocumentsList).ToList();
        }

        public virtual BindingList<BasePrimitiveDocument> GetTotalChildrenDocumentsList(
                                                               bool onlySelected,
                                                               EnumPrimitiveDocumentKind[] toIgnorePrimitiveDocumentKindIDs)
        {
            BindingList<BasePrimitiveDocument> result = new BindingList<BasePrimitiveDocument>();

            if (toIgnorePrimitiveDocumentKindIDs is null ||
                !toIgnorePrimitiveDocumentKindIDs.Contains(PrimitiveDocumentKindID))
            {
                result.RaiseListChangedEvents = false;

                foreach (BasePrimitiveDocument document in GetDocumentsList(onlySelected))
                {
                    result.Add(document);
                }

                foreach (BasePrimitiveDocumentKind kind in ChildrenKindsList)
                {
                    foreach (BasePrimitiveDocument document in kind.GetTotalChildrenDocumentsList(onlySelected, toIgnorePrimitiveDocumentKindIDs))
                    {
                        result.Add(document);
                    }
                }

                result.RaiseListChangedEvents = true;
            }

            return result;
        }

        public virtual int GetTotalDocumentsCount()
        {
            int totalDocumentsCount = 0;

            totalDocumentsCount += KindDocumentsList.Count;

            foreach (BasePrimitiveDocumentKind currentKind in ChildrenKindsList)
            {
                totalDocumentsCount += currentKind.GetTotalDocumentsCount();
            }

            return totalDocumentsCount;
        }

        protected virtual List<BasePrimitiveDocument> GetConfirmedDocumentsListToDelete(
                                               BasePrimitiveDocument contextDocument, bool onlySelected,
                                               bool isDeletingConfirmed, bool deletePermanently)
        {
            List<BasePrimitiveDocument> result = contextDocument != null ? 
                                                 new List<BasePrimitiveDocument>() { contextDocument } :
                                                 PrimitiveFilter.GetCurrentDocumentsListForTask(this, onlySelected);

            if (!isDeletingConfirmed && !CheckIsDeletingConfirmed(result, deletePermanently))
            {
                result = null;
            }

            return result;
        }

        virtual protected bool CheckIsDeletingConfirmed(List<BasePrimitiveDocument> documentsList,
                                                        bool deletePermanently)
        {
            int documentsListCount = documentsList is null ? 0 : documentsList.Count;

            bool result = !PrimitivesUserSettings.DefaultInstance.DeletingConfirmationRequired;
            if (!result && documentsListCount > 0)
            {
                string message = null;

                {
                    bool showAttendMessage = documentsList.Any(document => document.ContextObjectEFactureAggregation == true);
                    if (showAttendMessage)
                    {
                        message = $"{"Wśród zaznaczonych dokumentów istnieje co najmniej jeden dokument powiązany jako faktura elektroniczna z co najmniej z jednym obiektem kontekstu."}{Environment.NewLine}{"Faktury elektroniczne powinny być przechowywane i archiwizowane w sposób bezpieczny."}";
                    }
                }

                {
                    RestrictedContext contextClone = PrimitiveFilter.ParentMainState.RestrictedContextInstanceClone;
                    bool contextExists = contextClone != null && contextClone.ContextObjectFilter != null &&
                                         contextClone.ContextObjectFilter.IsAnyBasicPropertyDefined();
                    if (contextExists)
                    {
                        if (documentsList.Any(document => document.ContextObjectsCount > 1 == true))
                        {
                            message = $"{message}{(string.IsNullOrEmpty(message) ? null : Environment.NewLine)}{"Wśród zaznaczonych dokumentów istnieje co najmniej jeden dokument powiązany z innymi obiektami."}";
                        }
                    }
                    else
                    {
                        if (documentsList.Any(document => document.ContextObjectsCount > 0 == true))
                        {
                            message = $"{message}{(string.IsNullOrEmpty(message) ? null : Environment.NewLine)}{"Wśród zaznaczonych dokumentów istnieje co najmniej jeden dokument powiązany co najmniej z jednym obiektem."}";
                        }
                    }
                }

                if (!string.IsNullOrEmpty(message))
                {
                    message = $"{message}{Environment.NewLine}{(deletePermanently ? "Trwałe usunięcie dokumentów nieodwracalnie usunie również wszystkie powiązania ze wszystkimi obiektami." : "Usunięcie dokumentów spowoduje, że żadne ich powiązania z obiektami nie będą uwzględniane (w szczególności nie będą widoczne w żadnej z list niezależnie od obiektu).")}";
                }

                string separator = string.IsNullOrEmpty(message) ? null : Environment.NewLine;
                message = $"{$"Zatwierdzanie przed {(deletePermanently ? "nieodwracalnym " : null)}usunięciem dokumentów"}{separator}{separator}{message}{Environment.NewLine}{Environment.NewLine}{$"Czy chcesz usunąć dokumenty ({documentsListCount})?"}";
                string caption = "Pytanie";

                result = PrimitiveFilter.ShowMessage(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }

            return result;
        }

        protected virtual string GetKindCaption(int? totalDocumentsCount)
        {
            if (totalDocumentsCount is null)
            {
                totalDocumentsCount = GetTotalDocumentsCount();
            }

            return $"{DisplayKindName} ({totalDocumentsCount})";
        }

        protected virtual void SetKindCaption()
        {
            var controlForBindingListChangedEvent = ControlForBindingListChangedEvent;
            if (controlForBindingListChangedEvent != null && controlForBindingListChangedEvent.InvokeRequired)
            {
                controlForBindingListChangedEvent.Invoke(new Action(this.SetKindCaption), null);
            }
            else
            {
                Caption = GetKindCaption(null);

                if (ParentKindsList != null)
                {
                    ParentKindsList.RefreshCaption();
                }
            }
        }

        protected virtual void KindDocumentsList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.Reset ||
                e.ListChangedType == ListChangedType.ItemAdded ||
                e.ListChangedType == ListChangedType.ItemDeleted)
            {
                SetKindCaption();
            }
        }

        public IEnumerable<MenuOperationItem> GetReadOnlyFirstMenuOperationItems()
        {
            if (readOnlyFirstMenuOperationItems is null)
            {
                readOnlyFirstMenuOperationItems = GetFirstMenuOperationItems().AsReadOnly();
            }

            return readOnlyFirstMenuOperationItems;
        }

        public IEnumerable<MenuOperationItem> GetReadOnlySecondMenuOperationItems()
        {
            if (readOnlySecondMenuOperationItems is null)
            {
                readOnlySecondMenuOperationItems = GetSecondMenuOperationItems().AsReadOnly();
            }

            return readOnlySecondMenuOperationItems;
        }

        protected virtual List<MenuOperationItem> GetFirstMenuOperationItems()
        {
            List<MenuOperationItem> result = new List<MenuOperationItem>();

            return result;
        }

        protected virtual List<MenuOperationItem> GetSecondMenuOperationItems()
        {
            List<MenuOperationItem> result = new List<MenuOperationItem>();

            result.AddRange(
                new MenuOperationItem[]
                {
                    new MenuOperationItem
                    {
                        OperationName = "Zaznacz wszystkie",
                        OperationTip = "Zaznacz wszystkie z bieżącego rodzaju uwzględniając filtrowanie",
                        ImageIndex = 28,
                        OperationHandler = this.SelectAllDocuments,
                        ItemShortcutKey = Keys.Add // NumPad Plus
                    },
                    new MenuOperationItem
                    {
                        OperationName = "Odznacz wszystkie",
                        OperationTip = "Odznacz wszystkie z bieżącego rodzaju uwzględniając filtrowanie",
                        ImageIndex = 29,
                        OperationHandler = this.DeselectAllDocuments,
                        ItemShortcutKey = Keys.Subtract // NumPad Subtract
                    },
                    new MenuOperationItem
                    {
                        OperationName = "Zapisz zaznaczone",
                        OperationTip = "Zapisz zaznaczone z bieżącego rodzaju",
                        ImageIndex = 32,
                        OperationHandler = this.SaveSelectedDocuments,
                        ItemShortcutKey = Keys.E | Keys.Control
                    }
                });

            if (this is DataAccessPrimitiveDocumentKind)
            {
                result.Add(
                    new MenuOperationItem
                    {
                        OperationName = "Usuń zaznaczone",
                        OperationTip = "Usuń zaznaczone z bieżącego rodzaju",
                        ImageIndex = 31,
                        OperationHandler = this.StartDeleteSelectedDocumentsTask,
                        ItemShortcutKey = Keys.Delete | Keys.Control
                    });
            }

            result.Add(
                new MenuOperationItem
                {
                    OperationName = "Trwale usuń zaznaczone",
                    OperationTip = "Trwale usuń zaznaczone z bieżącego rodzaju",
                    ImageIndex = 30,
                    OperationHandler = this.StartDeletePermanentlySelectedDocumentsTask,
                    ItemShortcutKey = Keys.Delete
                });

            result.Add(
                new MenuOperationItem
                {
                    OperationName = "Odśwież wszystko",
                    OperationTip = "Odśwież zawartość wszystkich rodzajów",
                    ImageIndex = 26,
                    OperationHandler = this.StartEnsureRefreshAllKindsContentTask,
                    ItemShortcutKey = Keys.F5 | Keys.Control
                });

            result.Add(
                new MenuOperationItem
                {
                    OperationName = "Odśwież rodzaj",
                    OperationTip = "Odśwież bieżący rodzaj",
                    ImageIndex = 27,
                    OperationHandler = this.StartEnsureRefreshKindContentTask,
                    ItemShortcutKey = Keys.F5
                });

            {
                RestrictedContext contextClone = PrimitiveFilter.ParentMainState.RestrictedContextInstanceClone;
                bool restrictedContextDefined = true;
                if (contextClone != null && contextClone.ContextObjectFilter != null)
                {
                    PrimitiveDocumentContextObjectFilter contextObjectFilter = contextClone.ContextObjectFilter;

                    if (contextObjectFilter.IsAnyBasicPropertyDefined() &&
                        !contextObjectFilter.AreAllBasicPropertiesDefined() &&
                        !contextObjectFilter.AreFirmOnlyPropertiesDefined())
                    {
                        restrictedContextDefined = false;
                    }
                }
                else
                {
                    restrictedContextDefined = false;
                }

                if (restrictedContextDefined)
                {
                    EnumPrimitiveDocumentKind? primitiveDocumentKindIDIfAllDocumentsKind =
                        PrimitivesAPI_NET.GetNewDocumentsPrimitiveDocumentKindID(contextClone, null);

                    if (primitiveDocumentKindIDIfAllDocumentsKind is null)
                    {
                        switch (PrimitiveDocumentKindID)
                        {
                            case EnumPrimitiveDocumentKind.Primitive:
                            case EnumPrimitiveDocumentKind.Trade:
                            case EnumPrimitiveDocumentKind.Service:
                                {
                                    restrictedContextDefined = false;
                                }
                                break;
                            case EnumPrimitiveDocumentKind.EDeclaration:
                                break;
                            default:
                                break;
                        }
                    }

                    if (restrictedContextDefined)
                    {
                        result.Insert(0,
                            new MenuOperationItem
                            {
                                OperationName = "Dodaj",
                                OperationTip = "Dodaj nowy dokument",
                                ImageIndex = 44,
                                OperationHandler = this.AddNewDocument,
                                ItemShortcutKey = Keys.Insert
                            });
                    }
                }
            }

            return result;
        }

        protected virtual List<ContextMenuOperationItem> GetContextMenuKindOperationItems()
        {
            List<ContextMenuOperationItem> result =
                new List<ContextMenuOperationItem>()
                {
                    new ContextMenuOperationItem()
                    {
                        OperationName = "Zaznacz wszystkie",
                        OperationTip = "Zaznacz wszystkie z bieżącego rodzaju uwzględniając filtrowanie",
                        OperationHandler = SelectAllDocuments,
                        Image = Presentation.Core.Properties.Resources.Operacja_16x16_zaznacz_wszystko
                    },
                    new ContextMenuOperationItem()
                    {
                        OperationName = "Odznacz wszystkie",
                        OperationTip = "Odznacz wszystkie z bieżącego rodzaju uwzględniając filtrowanie",
                        OperationHandler = DeselectAllDocuments,
                        Image = Presentation.Core.Properties.Resources.Operacja_16x16_odznacz_wszystko
                    },
                    new ContextMenuOperationItem()
                    {
                        OperationName = "Zapisz zaznaczone",
                        OperationTip = "Zapisz zaznaczone z bieżącego rodzaju",
                        OperationHandler = SaveSelectedDocuments,
                        Image = Presentation.Core.Properties.Resources.Operacja_16x16_zapisz_zaznaczone
                    }
                };

            if (this is DataAccessPrimitiveDocumentKind)
            {
                result.Add(
                        new ContextMenuOperationItem()
                        {
                            OperationName = "Usuń zaznaczone",
                            OperationTip = "Usuń zaznaczone z bieżącego rodzaju",
                            OperationHandler = StartDeleteSelectedDocumentsTask,
                            Image = Presentation.Core.Properties.Resources.Operacja_16x16_usun_zaznaczone
                        });
            }

            result.Add(
                new ContextMenuOperationItem()
                {
                    OperationName = "Trwale usuń zaznaczone",
                    OperationTip = "Trwale usuń zaznaczone z bieżącego rodzaju",
                    OperationHandler = StartDeletePermanentlySelectedDocumentsTask,
                    Image = Presentation.Core.Properties.Resources.Operacja_16x16_trwale_usun_zaznaczone
                });

            result.Add(
                new ContextMenuOperationItem()
                {
                    OperationName = "Odśwież wszystko",
                    OperationTip = "Odśwież zawartość wszystkich rodzajów",
                    OperationHandler = StartEnsureRefreshAllKindsContentTask,
                    Image = Presentation.Core.Properties.Resources.Operacja_16x16_odswiez_wszystko
                });

            result.Add(
                new ContextMenuOperationItem()
                {
                    OperationName = "Odśwież rodzaj",
                    OperationTip = "Odśwież bieżący rodzaj",
                    OperationHandler = StartEnsureRefreshKindContentTask,
                    Image = Presentation.Core.Properties.Resources.Operacja_16x16_odswiez_folder
                });

            {
                RestrictedContext contextClone = PrimitiveFilter.ParentMainState.RestrictedContextInstanceClone;
                bool restrictedContextDefined = true;
                if (contextClone != null && contextClone.ContextObjectFilter != null)
                {
                    PrimitiveDocumentContextObjectFilter contextObjectFilter = contextClone.ContextObjectFilter;

                    if (contextObjectFilter.IsAnyBasicPropertyDefined() &&
                        !contextObjectFilter.AreAllBasicPropertiesDefined() &&
                        !contextObjectFilter.AreFirmOnlyPropertiesDefined())
                    {
                        restrictedContextDefined = false;
                    }
                }
                else
                {
                    restrictedContextDefined = false;
                }

                if (restrictedContextDefined)
                {
                    EnumPrimitiveDocumentKind? primitiveDocumentKindIDIfAllDocumentsKind =
                        PrimitivesAPI_NET.GetNewDocumentsPrimitiveDocumentKindID(contextClone, null);

                    if (primitiveDocumentKindIDIfAllDocumentsKind is null)
                    {
                        switch (PrimitiveDocumentKindID)
                        {
                            case EnumPrimitiveDocumentKind.Primitive:
                            case EnumPrimitiveDocumentKind.Trade:
                            case EnumPrimitiveDocumentKind.Service:
                                {
                                    restrictedContextDefined = false;
                                }
                                break;
                            case EnumPrimitiveDocumentKind.EDeclaration:
                                break;
                            default:
                                break;
                        }
                    }

                    if (restrictedContextDefined)
                    {
                        result.Insert(0,
                            new ContextMenuOperationItem()
                            {
                                OperationName = "Dodaj",
                                OperationTip = "Dodaj nowy dokument",
                                OperationHandler = AddNewDocument,
                                Image = Presentation.Core.Properties.Resources.Operacja_16x16_dodaj_dokument
                            });
                    }
                }
            }

            return result;
        }

        virtual public List<ContextMenuOperationItem> GetContextMenuOperationItems(BasePrimitiveDocument contextDocument)
        {
            List<ContextMenuOperationItem> result = new List<ContextMenuOperationItem>();

            if (contextDocument != null)
            {
                result.Add(new ContextMenuOperationItem()
                {
                    OperationName = "Zaznaczony",
                    OperationHandler = ToggleContextDocumentSelected,
                    ItemType = ContextMenuOperationItemType.Check,
                    IsChecked = contextDocument.Selected
                });

                result.Add(new ContextMenuOperationItem()
                {
                    OperationName = "Zapisz",
                    OperationHandler = SaveContextDocument,
                    Image = Presentation.Core.Properties.Resources.OperacjaKontekstowa_16x16_zapisz
                });

                if (this is DataAccessPrimitiveDocumentKind)
                {
                    result.Add(new ContextMenuOperationItem()
                    {
                        OperationName = "Usuń",
                        OperationHandler = StartDeleteContextDocumentTask,
                        Image = Presentation.Core.Properties.Resources.OperacjaKontekstowa_16x16_usun
                    });
                }

                result.Add(new ContextMenuOperationItem()
                {
                    OperationName = "Trwale usuń",
                    OperationHandler = StartDeletePermanentlyContextDocumentTask,
                    Image = Presentation.Core.Properties.Resources.OperacjaKontekstowa_16x16_trwale_usun
                });

            }
            List<ContextMenuOperationItem> contextMenuKindOperationItems = GetContextMenuKindOperationItems();
            if (contextMenuKindOperationItems != null)
            {
                if (result.Any() && contextMenuKindOperationItems.Any())
                {
                    contextMenuKindOperationItems.First().ItemType ^= ContextMenuOperationItemType.BeginGroup;
                }
                result.AddRange(contextMenuKindOperationItems);
            }

            return result;
        }

        #endregion DynamicHandlers

        virtual protected List<BasePrimitiveDocumentKind> GetKindsListForEnsureRefreshKindContent()
        {
            return new List<BasePrimitiveDocumentKind>() { this };
        }

        protected void StartEnsureRefreshAllKindsContentTask()
        {
            PrimitiveFilter.StartEnsureRefreshAllTask();
        }

        public void StartEnsureRefreshKindContentTask()
        {
            PrimitiveFilter.StartEnsureRefreshKindsContentTask(GetKindsListForEnsureRefreshKindContent());
        }

        virtual public void EnsureRefreshKindContent(
                        Dictionary<EnumPrimitiveDocumentKind, List<DataRow>> prefilteredDataSource, bool refreshCaption, bool refreshParentFoldersCaption)
        {
            List<DataRow> dataRows = PrimitiveFilter.GetKindDataRows(prefilteredDataSource, PrimitiveDocumentKindID);

            bool evaluateEvenIfDataSourceIDsIsNull = refreshParentFoldersCaption;
            GetKindDocumentsList(dataRows)
                .EnsureRefresh(prefilteredDataSource, evaluateEvenIfDataSourceIDsIsNull);

            if (refreshCaption)
            {
                RefreshCaption(refreshParentFoldersCaption);
            }
        }

        internal abstract BasePrimitiveDocumentsList GetKindDocumentsList(List<DataRow> kindDataRows);

        #region MenuOperationHandlers

        protected void StartEnsureRefreshAllKindsContentTask(object sender, EventArgs e)
        {
            StartEnsureRefreshAllKindsContentTask();
        }

        protected void StartEnsureRefreshKindContentTask(object sender, EventArgs e)
        {
            StartEnsureRefreshKindContentTask();
        }

        protected virtual void ToggleContextDocumentSelected(object sender, EventArgs e)
        {
            BasePrimitiveDocument document = sender as BasePrimitiveDocument;
            if (document != null)
            {
                document.Selected = !document.Selected;
            }
        }

        protected virtual void SelectAllDocuments(Object sender, EventArgs e)
        {
            SetSelectedPrimitiveDocumentsTaskHandler selectDocumentsTask =
                                                     SetSelectedPrimitiveDocumentsTaskHandler.GetNewInstance(PrimitiveFilter, this, true);

            selectDocumentsTask.StartTask();
        }

        protected virtual void DeselectAllDocuments(Object sender, EventArgs e)
        {
            SetSelectedPrimitiveDocumentsTaskHandler deselectDocumentsTask =
                                                     SetSelectedPrimitiveDocumentsTaskHandler.GetNewInstance(PrimitiveFilter, this, false);

            deselectDocumentsTask.StartTask();
        }

        protected void StartDeleteSelectedDocumentsTask(Object sender, EventArgs e)
        {
            StartDeleteSelectedDocumentsTaskEx(null, false);
        }

        protected void StartDeletePermanentlySelectedDocumentsTask(Object sender, EventArgs e)
        {
            StartDeleteSelectedDocumentsTaskEx(null, true);
        }

        protected void StartDeleteContextDocumentTask(object sender, EventArgs e)
        {
            StartDeleteContextDocumentTaskEx(sender, false);
        }

        protected void StartDeletePermanentlyContextDocumentTask(object sender, EventArgs e)
        {
            StartDeleteContextDocumentTaskEx(sender, true);
        }

        virtual protected void StartDeleteContextDocumentTaskEx(Object sender, bool deletePermanently)
        {
            BasePrimitiveDocument document = sender as BasePrimitiveDocument;
            if (document != null)
            {
                StartDeleteSelectedDocumentsTaskEx(document, deletePermanently);
            }
        }

        virtual protected void StartDeleteSelectedDocumentsTaskEx(
                                                    BasePrimitiveDocument contextDocument,
                                                    bool deletePermanently)
        {
            List<BasePrimitiveDocument> documents = GetConfirmedDocumentsListToDelete(contextDocument,
                                                                                      true, false, deletePermanently);
            if (documents != null && documents.Any())
            {
                DeleteSelectedPrimitiveDocumentsTaskHandler deleteDocumentsTask =
                                                            DeleteSelectedPrimitiveDocumentsTaskHandler.GetNewInstance(
                                                                                                        PrimitiveFilter,
                                                                                                        this,
                                                                                                        contextDocument,
                                                                                                        deletePermanently);

                deleteDocumentsTask.StartTask();
            }
        }

        virtual protected void SaveSelectedDocuments(object sender, EventArgs e)
        {
            List<BasePrimitiveDocument> documents = PrimitiveFilter.GetCurrentDocumentsListForTask(this, true);
            if (documents != null && documents.Any())
            {
                foreach (BasePrimitiveDocument document in documents)
                {
                    if (string.IsNullOrEmpty(document.WriteFileContentBinaryData()))
                        break;
                }
            }
        }

        virtual protected void SaveContextDocument(Object sender, EventArgs e)
        {
            BasePrimitiveDocument document = sender as BasePrimitiveDocument;
            if (document != null)
            {
                document.WriteFileContentBinaryData();
            }
        }
        #endregion MenuOperationHandlers

        virtual protected void AddNewDocument(object sender, EventArgs e)
        {
            long newDocumentID = PrimitivesAPI_NET.AddNewDocument(PrimitiveFilter, this.primitiveDocumentKindID);
        }

    }
}
