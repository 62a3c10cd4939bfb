/*
 * Models one node in a tree of e-declaration document folders. Each node holds the folder's
 * identity, a lazily computed caption of the form "name (count)", its holder and its parent list,
 * and it builds the toolbar and context menus whose handlers act on the folder's documents. Counts
 * and document lists are gathered recursively through ChildrenFoldersList. Caption refreshes walk
 * either down through the children or up through ParentFoldersList.RelatedFolder. Actions that
 * change documents first collect the selected documents, may ask the user through
 * FoldersHolder.ShowMessage when the user settings require confirmation, and then start a task
 * handler or a SignerHelper call with the holder. Caption changes are marshalled to the holder's
 * UI control before PropertyChanged is raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering
{
    /// <summary>
    /// Binary serialization keeps the identity fields and the cached caption. Every field marked
    /// NonSerialized (the holder, the child and document lists, and the two menu caches) is null in
    /// a deserialized copy.
    /// </summary>
    [Serializable]
    public abstract class BaseEDeclarationDocumentFolder : INotifyPropertyChanged
    {
        #region Fields and Properties

        /// <summary>
        /// Fixed at construction. The menu builders switch on it to choose folder-specific items,
        /// GetTotalChildrenDocumentsList matches it against the ignore list, and
        /// GetUpoOrErrorsActionCaption tests it.
        /// </summary>
        private readonly EnumEDeclarationDocumentFolder eDeclarationDocumentFolderID;

        /// <summary>
        /// Nullable and only stored and exposed here; nothing in this class reads it for its own
        /// logic.
        /// </summary>
        private readonly EnumEDeclarationDocumentFolder? parentEDeclarationDocumentFolderID;

        /// <summary>
        /// Raw stored name. DisplayFolderName maps a few of these values to other texts, and
        /// GetFolderCaption builds the caption from that mapped text rather than from this field.
        /// </summary>
        private readonly string folderName;

        /// <summary>
        /// Only the private constructor assigns this field, and the single public constructor
        /// always passes true. Since derived classes can reach only the public constructor, every
        /// instance reports true.
        /// </summary>
        private readonly bool documentsDetailsObservation;

        [NonSerialized]
        protected BaseEDeclarationDocumentFoldersList childFoldersList;

        [NonSerialized]
        protected BaseEDeclarationDocumentsList folderDocumentsList;

        /// <summary>
        /// Cache filled on the first call to GetReadOnlyFirstMenuOperationItems. The view mode and
        /// import option are checked only while the list is built, so their values at that moment
        /// stay in effect for the life of this instance.
        /// </summary>
        [NonSerialized]
        protected ReadOnlyCollection<MenuOperationItem> readOnlyFirstMenuOperationItems;

        /// <summary>
        /// Cache for GetReadOnlySecondMenuOperationItems. The view mode, folder type and runtime
        /// type checks made while building it are frozen in the same way as for the first menu.
        /// </summary>
        [NonSerialized]
        protected ReadOnlyCollection<MenuOperationItem> readOnlySecondMenuOperationItems;

        /// <summary>
        /// Backing field for Caption, where null means "not yet computed". It is serialized, so a
        /// deserialized copy keeps the last caption text instead of recounting on first read.
        /// </summary>
        private string caption;

        /// <summary>
        /// Assigned once in the constructor, which rejects null. Confirmation dialogs, task
        /// handlers, lookups and UI marshalling all go through this holder.
        /// </summary>
        [NonSerialized]
        private BaseEDeclarationDocumentFoldersHolder foldersHolder;

        /// <summary>
        /// The recursive count, collection and refresh methods enumerate this with foreach, so it
        /// must not return null. An empty list is what ends each recursion.
        /// </summary>
        public abstract BaseEDeclarationDocumentFoldersList ChildrenFoldersList { get; }
        /// <summary>
        /// Receives this folder's data rows from EnsureRefreshFolderContent, or null from the
        /// FolderDocumentsList property. Callers use the result directly (Count, Where,
        /// EnsureRefresh, CallListChangedResetHandler), so it must not be null.
        /// </summary>
        internal abstract BaseEDeclarationDocumentsList GetFolderDocumentsList(List<DataRow> folderDataRows);
        
        /// <summary>
        /// In this class it is raised only with the property name "Caption", always through
        /// OnPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public BaseEDeclarationDocumentFoldersHolder FoldersHolder
        {
            get { return foldersHolder; }
            // Private setter: the holder can be assigned only while the object is being
            // constructed.
            private set { foldersHolder = value; }
        }

        /// <summary>
        /// Comes from the holder and may be null; both Caption and SetFolderCaption test for that.
        /// The code treats it as an ISynchronizeInvoke to reach the thread that owns the bound UI
        /// control.
        /// </summary>
        protected ICombinedProgressViewFactoryEx ControlForBindingListChangedEvent
        {
            get { return FoldersHolder.ControlForBindingListChangedEvent; }
        }

        /// <summary>
        /// Null for a root folder. RefreshParentFoldersCaption and SetFolderCaption stop their
        /// upward refresh when it is null.
        /// </summary>
        protected BaseEDeclarationDocumentFoldersList ParentFoldersList { get; set; }

        public BaseEDeclarationDocumentsList FolderDocumentsList
        {
            // Calls the abstract factory with null rows on every access. Whether that returns a
            // kept list or builds a new one is decided by the derived class.
            get { return GetFolderDocumentsList(null); }
        }

        public string Caption
        {
            get
            {
                // The first read recounts the whole subtree through GetFolderCaption. Later reads
                // return the stored text until the setter or a refresh method replaces it.
                if (caption == null)
                {
                    caption = GetFolderCaption(null);
                }

                return caption;
            }
            set
            {
                // The field is written before notifying, so handlers that read Caption see the new
                // text. There is no equality check, so every assignment raises PropertyChanged,
                // even when the text is unchanged.
                caption = value;

                // Assigning the ICombinedProgressViewFactoryEx to an ISynchronizeInvoke variable
                // compiles only because that interface derives from ISynchronizeInvoke.
                ISynchronizeInvoke synchronizeInvoke = ControlForBindingListChangedEvent;
                // Off the control's thread, Invoke blocks until OnPropertyChanged has run on that
                // thread, so bound controls only see the change there. With no control, or when
                // already on its thread, the event is raised directly.
                if (synchronizeInvoke != null && synchronizeInvoke.InvokeRequired)
                {
                    synchronizeInvoke.Invoke(new Action<string>(OnPropertyChanged), new object[] { "Caption" });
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

        public EnumEDeclarationDocumentFolder EDeclarationDocumentFolderID
        {
            get { return eDeclarationDocumentFolderID; }
        }

        public EnumEDeclarationDocumentFolder? ParentEDeclarationDocumentFolderID
        {
            get { return parentEDeclarationDocumentFolderID; }
        }

        public string FolderName
        {
            get { return folderName; }
        }

        public string DisplayFolderName
        {
            get
            {
                // Three stored names, compared case-insensitively with the invariant culture, are
                // replaced by other display texts. Any other name, including null, is returned
                // unchanged.
                var result = FolderName;

                if ("Niezweryfikowane".Equals(result, StringComparison.InvariantCultureIgnoreCase))
                {
                    result = "Błędy weryfikacji";
                }
                else if ("Dokument z takim NIP już złożony".Equals(result, StringComparison.InvariantCultureIgnoreCase))
                {
                    result = "Dokument z takim identyfikatorem podatkowym już złożony";
                }
                else if ("Błąd danych indentyfikacyjnych".Equals(result, StringComparison.InvariantCultureIgnoreCase))
                {
                    result = "Błąd danych identyfikacyjnych";
                }

                return result;
            }
        }

        #endregion

        #region Methods

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local prevents a race in which the last handler
            // unsubscribes between the null test and the call.
            PropertyChangedEventHandler eventHandler = PropertyChanged;
            if (eventHandler != null)
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Recounts this folder's subtree and assigns the caption, raising PropertyChanged. With
        /// true, each ancestor does the same up to the root. Example: for a folder three levels
        /// deep, the folder, its parent and its grandparent are each recounted over their whole
        /// subtree.
        /// </summary>
        internal void RefreshCaption(bool refreshParentFoldersCaption)
        {
            Caption = GetFolderCaption(null);
            if (refreshParentFoldersCaption)
            {
                RefreshParentFoldersCaption();
            }
        }

        public void RefreshParentFoldersCaption()
        {
            // Stops at a root folder (no parent list) or at a parent list with no related folder.
            // Otherwise the parent refreshes itself with true, so the walk continues upward until
            // one of those stops is reached.
            if (ParentFoldersList != null && ParentFoldersList.RelatedFolder != null)
            {
                ParentFoldersList.RelatedFolder.RefreshCaption(true);
            }
        }

        /// <summary>
        /// Walks the subtree top-down, visiting the folder before its children. With true, the
        /// folder's document list has its reset handler called and the caption is not set directly
        /// here. The update is left to whatever reacts to that reset;
        /// FolderDocumentsList_ListChanged handles Reset by calling SetFolderCaption wherever it is
        /// attached to the list. With false, each folder's caption is recounted and assigned
        /// directly.
        /// </summary>
        public void RefreshCaptionWithChildenRecursive(bool callListChangedResetHandler)
        {
            if (callListChangedResetHandler)
            {
                FolderDocumentsList.CallListChangedResetHandler();
            }
            else
            {
                Caption = GetFolderCaption(null);
            }
            
            foreach (BaseEDeclarationDocumentFolder childrenFolder in ChildrenFoldersList)
            {
                childrenFolder.RefreshCaptionWithChildenRecursive(callListChangedResetHandler);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Reached only through the public constructor below. It throws ArgumentNullException when
        /// foldersHolder is null, before any field is assigned. parentFoldersList and the parent id
        /// may both be null for a root folder.
        /// </summary>
        private BaseEDeclarationDocumentFolder(BaseEDeclarationDocumentFoldersHolder foldersHolder
            , BaseEDeclarationDocumentFoldersList parentFoldersList, EnumEDeclarationDocumentFolder eDeclarationDocumentFolderID
            , EnumEDeclarationDocumentFolder? parentEDeclarationDocumentFolderID, string folderName, bool documentsDetailsObservation)
        {
            if (foldersHolder == null)
            {
                throw new ArgumentNullException("Argument foldersHolder jest wymagany.");
            }

            FoldersHolder = foldersHolder;
            ParentFoldersList = parentFoldersList;
            this.eDeclarationDocumentFolderID = eDeclarationDocumentFolderID;
            this.parentEDeclarationDocumentFolderID = parentEDeclarationDocumentFolderID;
            this.folderName = folderName;
            this.documentsDetailsObservation = documentsDetailsObservation;
        }

        /// <summary>
        /// The only constructor visible to derived classes, so documentsDetailsObservation is
        /// always true.
        /// </summary>
        public BaseEDeclarationDocumentFolder(BaseEDeclarationDocumentFoldersHolder foldersHolder
            , BaseEDeclarationDocumentFoldersList parentFoldersList, EnumEDeclarationDocumentFolder eDeclarationDocumentFolderID
            , EnumEDeclarationDocumentFolder? parentEDeclarationDocumentFolderID, string folderName)
            : this(foldersHolder, parentFoldersList, eDeclarationDocumentFolderID, parentEDeclarationDocumentFolderID, folderName, true)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Keeps every document when onlySelected is false, otherwise only those whose Selected
        /// flag is set. The result is a new list, so callers may change it without touching the
        /// folder's own list. The base version never returns null; the null checks in callers
        /// matter only for overrides.
        /// </summary>
        public virtual List<BaseEDeclarationDocument> GetDocumentsList(bool onlySelected)
        {
            var result = FolderDocumentsList
                .Where(document => !onlySelected || document.Selected)
                .ToList();

            return result;
        }

        /// <summary>
        /// An ignored folder id cuts off its entire subtree: children of an ignored folder are not
        /// visited, even when their own ids are not in the array. Example: root A (2 documents) has
        /// children B (3, ignored) and C (1), and B has a child D (4). The result holds A's 2 and
        /// C's 1, which is 3 documents. A null array ignores nothing.
        /// </summary>
        public virtual List<BaseEDeclarationDocument> GetTotalChildrenDocumentsList(bool onlySelected, params EnumEDeclarationDocumentFolder[] toIgnoreEDeclarationDocumentFolderIDs)
        {
            var result = new List<BaseEDeclarationDocument>();

            if (toIgnoreEDeclarationDocumentFolderIDs == null
                || !toIgnoreEDeclarationDocumentFolderIDs.Contains(EDeclarationDocumentFolderID))
            {
                result.AddRange(GetDocumentsList(onlySelected));

                foreach (BaseEDeclarationDocumentFolder childrenEDeclarationFoldersList in ChildrenFoldersList)
                {
                    result.AddRange(childrenEDeclarationFoldersList.GetTotalChildrenDocumentsList(onlySelected, toIgnoreEDeclarationDocumentFolderIDs));
                }
            }

            return result;
        }

        /// <summary>
        /// Counts every document in the folder and its whole subtree, not only the selected ones.
        /// Example: a folder with 3 documents whose children hold 2 and 0, where the first child
        /// has its own child with 1, returns 6. FolderDocumentsList is read through the abstract
        /// getter at every level.
        /// </summary>
        public virtual int GetTotalDocumentsCount()
        {
            var result = 0;

            result += FolderDocumentsList.Count;

            foreach (BaseEDeclarationDocumentFolder eDeclarationFolder in ChildrenFoldersList)
            {
                result += eDeclarationFolder.GetTotalDocumentsCount();
            }

            return result;
        }

        /// <summary>
        /// Returns the selected (or all) documents, or null when confirmation was required and not
        /// given. Passing isSendingConfirmed = true skips the dialog and leaves useTestGate null.
        /// useTestGate is non-null only when the dialog was shown and accepted, and then holds the
        /// gate named in the question.
        /// </summary>
        protected virtual List<BaseEDeclarationDocument> GetConfirmedDocumentsListToSend(bool onlySelected
            , bool isSendingConfirmed, bool signBeforeSending, out bool? useTestGate)
        {
            useTestGate = null;

            var documentsList = GetDocumentsList(onlySelected);

            if (!isSendingConfirmed && !CheckIsSendingConfirmed(documentsList != null ? documentsList.Count : 0, signBeforeSending, out useTestGate))
            {
                documentsList = null;
            }

            return documentsList;
        }

        /// <summary>
        /// Returns true at once, with useTestGate null, when the settings do not require
        /// confirmation. When they do, an empty list returns false without a dialog, so the caller
        /// gets a null list. Otherwise the gate setting is read once, named in the question, and
        /// kept in useTestGate only on Yes; on No it is reset to null and the result is false.
        /// </summary>
        protected virtual bool CheckIsSendingConfirmed(int documentsListCount, bool signBeforeSending, out bool? useTestGate)
        {
            useTestGate = null;

            var result = !EDeclarationsUserSettings.DefaultInstance.SendingConfirmationRequired;

            if (!result && documentsListCount > 0)
            {
                var caption = "Zatwierdzanie przed wysłaniem dokumentów na serwer";

                useTestGate = EDeclarationsUserSettings.DefaultInstance.UseTestGate;

                // A null format argument is written as an empty string, so {0} adds the signing
                // phrase only when signBeforeSending is set. Example: 4 documents, signing, test
                // gate produces the question with the signing phrase, "(4)" and the test-server
                // text.
                var text = string.Format("Czy {0}wysłać dokumenty ({1}) na {2}?"
                    , signBeforeSending ? "podpisać i " : null
                    , documentsListCount
                    , useTestGate.Value ? "serwer testowy (Bramka testowa)" : "serwer produkcyjny Ministerstwa Finansów");

                result = FoldersHolder.ShowMessage(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

                if (!result)
                {
                    useTestGate = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same confirm-or-null pattern as sending. The confirmation flag skips the
        /// dialog, and a refused list, or an empty one when confirmation is required, becomes null.
        /// isSignAction changes only the dialog wording here.
        /// </summary>
        protected virtual List<BaseEDeclarationDocument> GetConfirmedDocumentsListToRemoveSignFrom(bool isSignAction, bool onlySelected, bool isRemovingSignFromConfirmed)
        {
            var documentsList = GetDocumentsList(onlySelected);

            if (!isRemovingSignFromConfirmed && !CheckIsRemovingSignFromConfirmed(isSignAction, documentsList != null ? documentsList.Count : 0))
            {
                documentsList = null;
            }

            return documentsList;
        }

        /// <summary>
        /// Returns true when the setting does not require confirmation. When it does, zero
        /// documents returns false without a dialog; otherwise the result is the user's Yes or No.
        /// </summary>
        protected virtual bool CheckIsRemovingSignFromConfirmed(bool isSignAction, int documentsListCount)
        {
            var result = !EDeclarationsUserSettings.DefaultInstance.RemovingSignFromConfirmationRequired;

            if (!result && documentsListCount > 0)
            {
                var caption = string.Format("Zatwierdzanie przed {0} podpisu podpisanych dokumentów"
                    , isSignAction ? "zmianą" : "usunięciem");

                // Placeholders in order of appearance: {3} is a warning chosen by runtime type,
                // {0} appears twice as a line break, {2} is the verb chosen by isSignAction and
                // {1} is the count. The "is" test also matches subclasses of
                // DataAccessEDeclarationDocumentFolder, so they get the same warning as that
                // class.
                var text = string.Format("{3}{0}{0}Czy {2} podpis podpisanych dokumentów ({1})?"
                    , Environment.NewLine, documentsListCount, isSignAction ? "zmienić" : "usunąć"
                    , this is DataAccessEDeclarationDocumentFolder
                    ? "UWAGA: Informacje o dotychczasowym podpisie dokumentów zostaną oznaczone jako usunięte i przestaną być dostępne z poziomu aplikacji!"
                    : "UWAGA: Informacje o dotychczasowym podpisie dokumentów zostaną trwale usunięte!");

                result = FoldersHolder.ShowMessage(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }

            return result;
        }

        /// <summary>
        /// Uses the same confirm-or-null pattern as the send and remove-signature variants. With
        /// the confirmation flag set, the selected (or all) documents are returned without asking.
        /// </summary>
        protected virtual List<BaseEDeclarationDocument> GetConfirmedDocumentsListToMoveBackToSigned(bool onlySelected
            , bool isMovingBackToSignedConfirmed)
        {
            var documentsList = GetDocumentsList(onlySelected);

            if (!isMovingBackToSignedConfirmed && !CheckIsMovingBackToSignedConfirmed(documentsList != null ? documentsList.Count : 0))
            {
                documentsList = null;
            }

            return documentsList;
        }

        /// <summary>
        /// Like the other checks, it returns true without asking when the setting does not require
        /// confirmation, and false without a dialog when the list is empty.
        /// </summary>
        protected virtual bool CheckIsMovingBackToSignedConfirmed(int documentsListCount)
        {
            var result = !EDeclarationsUserSettings.DefaultInstance.MovingBackToSignedConfirmationRequired;

            if (!result && documentsListCount > 0)
            {
                var caption = "Zatwierdzanie przed przed zmianą statusu wysłanych dokumentów na \"Podpisany\"";

                // {2} is the warning chosen by runtime type, followed by two line breaks from {0},
                // then the question with the count in {1}.
                var text = string.Format("{2}{0}{0}Czy zmienić status wysłanych dokumentów ({1}) na \"Podpisany\"?"
                    , Environment.NewLine, documentsListCount
                    , this is DataAccessEDeclarationDocumentFolder
                    ? "UWAGA: Informacje o statusie wysłania dokumentów (w szczególności UPO) zostaną oznaczone jako usunięte i przestaną być dostępne z poziomu aplikacji!"
                    : "UWAGA: Informacje o statusie wysłania dokumentów (w szczególności UPO) zostaną trwale usunięte!");

                result = FoldersHolder.ShowMessage(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }

            return result;
        }

        /// <summary>
        /// With a context document, the list holds only that document, whether or not it is
        /// selected. Otherwise it holds the selected or all documents. A refused confirmation
        /// returns null.
        /// </summary>
        protected virtual List<BaseEDeclarationDocument> GetConfirmedDocumentsListToDelete(
            BaseEDeclarationDocument contextDocument, bool onlySelected, bool isDeletingConfirmed, bool deletePermanently)
        {
            var documentsList = contextDocument != null
                ? new List<BaseEDeclarationDocument>() { contextDocument }
                : GetDocumentsList(onlySelected);

            if (!isDeletingConfirmed && !CheckIsDeletingConfirmed(documentsList != null ? documentsList.Count : 0, deletePermanently))
            {
                documentsList = null;
            }

            return documentsList;
        }

        /// <summary>
        /// deletePermanently only adds one word to both the caption and the question. As with the
        /// other checks, required confirmation with zero documents returns false without a dialog.
        /// </summary>
        protected virtual bool CheckIsDeletingConfirmed(int documentsListCount, bool deletePermanently)
        {
            var result = !EDeclarationsUserSettings.DefaultInstance.DeletingConfirmationRequired;

            if (!result && documentsListCount > 0)
            {
                var caption = string.Format("Zatwierdzanie przed {0}usunięciem dokumentów"
                    , deletePermanently ? "trwałym " : null);

                var text = string.Format("Czy {0}usunąć dokumenty ({1})?"
                    , deletePermanently ? "trwale " : null, documentsListCount);

                result = FoldersHolder.ShowMessage(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }

            return result;
        }

        /// <summary>
        /// Passing a count skips the recursive GetTotalDocumentsCount. Every call in this class
        /// passes null, so the whole subtree is recounted each time. Example: a folder displayed as
        /// Name with 6 documents in its subtree gives "Name (6)".
        /// </summary>
        protected virtual string GetFolderCaption(int? totalDocumentsCount)
        {
            if (totalDocumentsCount == null)
            {
                totalDocumentsCount = GetTotalDocumentsCount();
            }

            var result = string.Format("{0} ({1})", DisplayFolderName, totalDocumentsCount);
            return result;
        }

        /// <summary>
        /// Off the control's thread, it re-enters itself through Invoke and waits, so the else
        /// branch runs on the control's thread or when there is no control. A parent's count
        /// includes this folder's documents, so the parent list is asked to refresh after this
        /// caption is set.
        /// </summary>
        protected virtual void SetFolderCaption()
        {
            if (ControlForBindingListChangedEvent != null && ControlForBindingListChangedEvent.InvokeRequired)
            {
                ControlForBindingListChangedEvent.Invoke(new Action(SetFolderCaption), null);
            }
            else
            {
                Caption = GetFolderCaption(null);

                if (ParentFoldersList != null)
                {
                    ParentFoldersList.RefreshCaption();
                }
            }
        }

        /// <summary>
        /// Only changes that can alter the count (reset, add, delete) trigger a caption refresh.
        /// Item changes and moves leave the count as it is and are ignored.
        /// </summary>
        protected virtual void FolderDocumentsList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.Reset
                || e.ListChangedType == ListChangedType.ItemAdded
                || e.ListChangedType == ListChangedType.ItemDeleted)
            {
                SetFolderCaption();
            }
        }

        /// <summary>
        /// A null destination does nothing. Each document receives its own request object carrying
        /// the target status and the selection flag; what the change does to the document is left
        /// to its SetDocumentWorkflowStatus.
        /// </summary>
        public virtual void SetDocumentsWorkflowStatus(BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType, bool onlySelected, bool leaveSelectionUnchanged)
        {
            if (destinationEDeclarationDocumentWorkflowStatusType != null)
            {
                var documentsList = GetDocumentsList(onlySelected);

                if (documentsList != null && documentsList.Any())
                {
                    foreach (var document in documentsList)
                    {
                        document.SetDocumentWorkflowStatus(new SetDocumentWorkflowStatusRequest()
                        {
                            DestinationEDeclarationDocumentWorkflowStatusType = destinationEDeclarationDocumentWorkflowStatusType,
                            LeaveSelectionUnchanged = leaveSelectionUnchanged
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Returns the caption for a folder-specific action: one text for the validation-error
        /// folder and another for the correctly processed folder, with visible left true in both
        /// cases. Every other folder gets a generic text and visible set to false.
        /// </summary>
        public string GetUpoOrErrorsActionCaption(out bool visible)
        {
            visible = true;

            string result = null;

            if (EDeclarationDocumentFolderID == EnumEDeclarationDocumentFolder.ValidationErrorFolder)
            {
                result = "Pokaż błędy";
            }
            else if (EDeclarationDocumentFolderID == EnumEDeclarationDocumentFolder.ProcessingCompletedCorrectlyFolder)
            {
                result = "Drukuj UPO";
            }
            else
            {
                visible = false;

                result = "Akcja";
            }

            return result;
        }

        public IEnumerable<MenuDocumentsOperationItem> GetReadOnlyFirstMenuDocumentsOperationItems()
        {
            // Rebuilds the projection on every call from the cached first-menu items.
            return GetMenuDocumentsOperationItems(GetReadOnlyFirstMenuOperationItems());
        }

        public IEnumerable<MenuDocumentsOperationItem> GetReadOnlySecondMenuDocumentsOperationItems()
        {
            return GetMenuDocumentsOperationItems(GetReadOnlySecondMenuOperationItems());
        }

        /// <summary>
        /// Projects each item into a new MenuDocumentsOperationItem, copying the six shown
        /// properties, and wraps the result read-only. The copies are new on every call, while the
        /// source items stay cached. The handlers are delegates bound to this folder, so every copy
        /// acts on the same instance.
        /// </summary>
        private static IEnumerable<MenuDocumentsOperationItem> GetMenuDocumentsOperationItems(IEnumerable<MenuOperationItem> menuOperationItems)
        {
            return menuOperationItems.Select(item => new MenuDocumentsOperationItem
            {
                OperationName = item.OperationName,
                OperationTip = item.OperationTip,
                OperationHandler = item.OperationHandler,
                ImageIndex = item.ImageIndex,
                ItemShortcutKey = item.ItemShortcutKey,
                ItemShortcutSecondKey = item.ItemShortcutSecondKey
            }).ToList().AsReadOnly();
        }

        /// <summary>
        /// Built once per instance and then cached. Later changes to the conditions checked by
        /// GetFirstMenuOperationItems do not appear in the list returned here.
        /// </summary>
        public IEnumerable<MenuOperationItem> GetReadOnlyFirstMenuOperationItems()
        {
            if (readOnlyFirstMenuOperationItems == null)
                readOnlyFirstMenuOperationItems = GetFirstMenuOperationItems().AsReadOnly();
            return readOnlyFirstMenuOperationItems;
        }

        /// <summary>
        /// Cached in the same way. The folder id and runtime type cannot change, but view mode and
        /// settings are read only on the first call.
        /// </summary>
        public IEnumerable<MenuOperationItem> GetReadOnlySecondMenuOperationItems()
        {
            if (readOnlySecondMenuOperationItems == null)
                readOnlySecondMenuOperationItems = GetSecondMenuOperationItems().AsReadOnly();
            return readOnlySecondMenuOperationItems;
        }

        /// <summary>
        /// Returns an empty list in import-preview mode. Otherwise the import item appears only
        /// when the advanced option allows it, and send/receive is always added after it.
        /// </summary>
        protected virtual List<MenuOperationItem> GetFirstMenuOperationItems()
        {
            List<MenuOperationItem> result = new List<MenuOperationItem>();

            if (FoldersHolder.ParentMainState.IsEDeclarationDocumentsDataAccessImportPreviewMainViewMode)
                return result;

            if (AdvancedOption.AllowDataAccessImportDocuments)
            {
                result.Add(new MenuOperationItem()
                {
                    OperationName = "Importuj"
                    ,
                    ImageIndex = 33
                    ,
                    OperationHandler = StartImportDocumentsTask
                    ,
                    ItemShortcutKey = Keys.F7
                }
                );
            }

            result.Add(new MenuOperationItem()
            {
                OperationName = "Wyślij/Odbierz"
                ,
                ImageIndex = 42
                ,
                OperationHandler = StartGateSendReceiveTask
                ,
                ItemShortcutKey = Keys.F9
            }
            );

            return result;
        }

        /// <summary>
        /// The refresh and selection items are always present. File and folder-specific items are
        /// added only when the current main view mode sorts before the import-preview mode, which
        /// relies on the numeric order of EnumMainViewMode values.
        /// </summary>
        protected virtual List<MenuOperationItem> GetSecondMenuOperationItems()
        {
            List<MenuOperationItem> result = new List<MenuOperationItem>();

            #region Refresh

            result.Add(new MenuOperationItem()
            {
                OperationName = "Odśwież wszystko"
                ,
                OperationTip = "Odśwież zawartość wszystkich folderów"
                ,
                ImageIndex = 26
                ,
                OperationHandler = StartEnsureRefreshAllFoldersContentTask
                ,
                ItemShortcutKey = Keys.Control | Keys.F5
            }
                );

            result.Add(new MenuOperationItem()
            {
                OperationName = "Odśwież folder"
                ,
                OperationTip = "Odśwież bieżący folder"
                ,
                ImageIndex = 27
                ,
                OperationHandler = StartEnsureRefreshFolderContentTask
                ,
                ItemShortcutKey = Keys.F5
            }
                );

            #endregion

            #region Select

            result.Add(new MenuOperationItem()
            {
                OperationName = "Zaznacz wszystkie"
                ,
                OperationTip = "Zaznacz wszystkie z bieżącego folderu uwzględniając filtrowanie"
                ,
                ImageIndex = 28
                ,
                OperationHandler = SelectAllDocuments
                ,
                ItemShortcutKey = Keys.Add
            }
                );

            result.Add(new MenuOperationItem()
            {
                OperationName = "Odznacz wszystkie"
                ,
                OperationTip = "Odznacz wszystkie z bieżącego folderu uwzględniając filtrowanie"
                ,
                ImageIndex = 29
                ,
                OperationHandler = DeselectAllDocuments
                ,
                ItemShortcutKey = Keys.Subtract
            }
                );

            #endregion

            #region Files

            // Usunięcie plików nie ma sensu, jeżeli aktywne okno jest oknem podglądu ai_DemDataAccessEDeclarationDocumentsWindow

            if (FoldersHolder.ParentMainState.RestrictedContextInstanceClone.MainViewMode
                < EnumMainViewMode.EDeclarationDocumentsDataAccessImportPreview)
            {
                // The non-permanent delete is offered only for
                // DataAccessEDeclarationDocumentFolder and its subclasses. Permanent delete and
                // save are offered for every folder type.
                if (this is DataAccessEDeclarationDocumentFolder)
                {
                    result.Add(new MenuOperationItem()
                    {
                        OperationName = "Usuń zaznaczone"
                        ,
                        OperationTip = "Usuń zaznaczone z bieżącego folderu"
                        ,
                        ImageIndex = 31
                        ,
                        OperationHandler = StartDeleteSelectedDocumentsTask
                        ,
                        ItemShortcutKey = Keys.Control | Keys.Delete
                    }
                        );
                }

                result.Add(new MenuOperationItem()
                {
                    OperationName = "Trwale usuń zaznaczone"
                    ,
                    OperationTip = "Trwale usuń zaznaczone z bieżącego folderu"
                    ,
                    ImageIndex = 30
                    ,
                    OperationHandler = StartDeletePermanentlySelectedDocumentsTask
                    ,
                    ItemShortcutKey = Keys.Delete
                }
                    );

                result.Add(new MenuOperationItem()
                {
                    OperationName = "Zapisz zaznaczone"
                    ,
                    OperationTip = "Zapisz zaznaczone z bieżącego folderu"
                    ,
                    ImageIndex = 32
                    ,
                    OperationHandler = SaveSelectedDocuments
                    ,
                    ItemShortcutKey = Keys.Control | Keys.E
                }
                    );
            #endregion

            #region FolderOperations

                // The #region markers are preprocessor directives only, so this switch still sits
                // inside the view-mode check. Folder ids not named in any case add nothing beyond
                // the common items. None of the folder-specific items has a shortcut key.
                switch (EDeclarationDocumentFolderID)
                {
                    // The two validation items differ only in the first flag passed to
                    // ValidationTaskHandler.
                    case EnumEDeclarationDocumentFolder.WorkingFolder:
                        {
                            result.Add(new MenuOperationItem()
                            {
                                OperationName = "Weryfikuj zaznaczone"
                                ,
                                OperationTip = "Weryfikuj zaznaczone z bieżącego folderu"
                                ,
                                ImageIndex = 34
                                ,
                                OperationHandler = StartOnlySelectedValidationTask
                            }
                                );

                            result.Add(new MenuOperationItem()
                            {
                                OperationName = "Weryfikuj wszystkie"
                                ,
                                OperationTip = "Weryfikuj wszystkie z bieżącego folderu"
                                ,
                                ImageIndex = 35
                                ,
                                OperationHandler = StartValidationTask
                            }
                                );

                            break;
                        }

                    // Passes true for both ValidationTaskHandler flags, which is the only
                    // combination used for this folder.
                    case EnumEDeclarationDocumentFolder.ValidationErrorFolder:
                        {
                            result.Add(new MenuOperationItem()
                            {
                                OperationName = "Ponownie weryfikuj zaznaczone"
                                ,
                                OperationTip = "Ponownie weryfikuj zaznaczone z bieżącego folderu"
                                ,
                                ImageIndex = 36
                                ,
                                OperationHandler = StartOnlySelectedValidateAgainValidationTask
                            }
                                );

                            break;
                        }

                    // The second item signs and also sends. Sending follows
                    // SignAndSendSelectedDocuments' confirmation and its follow-up send/receive
                    // handler.
                    case EnumEDeclarationDocumentFolder.ToSignFolder:
                        {
                            result.Add(new MenuOperationItem()
                            {
                                OperationName = "Podpisz zaznaczone"
                                ,
                                OperationTip = "Podpisz zaznaczone z bieżącego folderu"
                                ,
                                ImageIndex = 37
                                ,
                                OperationHandler = SignSelectedDocuments
                            }
                                );

                            result.Add(new MenuOperationItem()
                            {
                                OperationName = "Podpisz i wyślij zaznaczone"
                                ,
                                OperationTip = "Podpisz i wyślij zaznaczone z bieżącego folderu"
                                ,
                                ImageIndex = 38
                                ,
                                OperationHandler = SignAndSendSelectedDocuments
                            }
                                );

                            break;
                        }

                    // Remove and change both go through RemoveSignFromEDeclarationDocuments. They
                    // differ only in its isSignAction flag and therefore in the target status and
                    // dialog wording.
                    case EnumEDeclarationDocumentFolder.SignedFolder:
                        {
                            result.Add(new MenuOperationItem()
                            {
                                OperationName = "Usuń podpis zaznaczonych"
                                ,
                                OperationTip = "Usuń podpis zaznaczonych z bieżącego folderu"
                                ,
                                ImageIndex = 39
                                ,
                                OperationHandler = RemoveSignFromSelectedDocuments
                            }
                                );

                            result.Add(new MenuOperationItem()
                            {
                                OperationName = "Zmień podpis zaznaczonych"
                                ,
                                OperationTip = "Zmień podpis zaznaczonych z bieżącego folderu"
                                ,
                                ImageIndex = 40
                                ,
                                OperationHandler = ChangeSignInSelectedDocuments
                            }
                                );

                            result.Add(new MenuOperationItem()
                            {
                                OperationName = "Wyślij zaznaczone"
                                ,
                                OperationTip = "Wyślij zaznaczone z bieżącego folderu"
                                ,
                                ImageIndex = 41
                                ,
                                OperationHandler = SendSelectedDocuments
                            }
                                );

                            break;
                        }

                    // Each folder id in this group offers only the move back to the signed folder,
                    // with the same item text and handler.
                    case EnumEDeclarationDocumentFolder.OutboxFolder:
                    case EnumEDeclarationDocumentFolder.SentFolder:
                    case EnumEDeclarationDocumentFolder.DuringProcessingFolder:
                    case EnumEDeclarationDocumentFolder.ProcessedInFolder:
                    case EnumEDeclarationDocumentFolder.PreProcessedFolder:
                    case EnumEDeclarationDocumentFolder.SignatureVerificationFolder:
                    case EnumEDeclarationDocumentFolder.InvalidCertificateFolder:
                    case EnumEDeclarationDocumentFolder.RevokedCertificateFolder:
                    case EnumEDeclarationDocumentFolder.InvalidSOAPMessageFolder:
                    case EnumEDeclarationDocumentFolder.UnsupportedCertifiedDocumentProviderFolder:
                    case EnumEDeclarationDocumentFolder.WrongPathCertifiedDocumentFolder:
                    case EnumEDeclarationDocumentFolder.UnprocessableFolder:
                    case EnumEDeclarationDocumentFolder.WrongNumberOfElementsFolder:
                    case EnumEDeclarationDocumentFolder.CorrectionWithoutSignatureFolder:
                    case EnumEDeclarationDocumentFolder.TaxIDHasAlreadyFiledDocumentFolder:
                    case EnumEDeclarationDocumentFolder.InconsistencyOfDataInformationFolder:
                    case EnumEDeclarationDocumentFolder.LackOfCertificateAttributesFolder:
                    case EnumEDeclarationDocumentFolder.IdentifyingDataErrorFolder:
                    case EnumEDeclarationDocumentFolder.AttachmentContentInconsistentWithDeclaredListFolder:
                    case EnumEDeclarationDocumentFolder.BinaryAttachmentIsNotAllowedFolder:
                    case EnumEDeclarationDocumentFolder.VatRefPositionRequiredFolder:
                    case EnumEDeclarationDocumentFolder.QualifiedSignatureRequiredFolder:
                    case EnumEDeclarationDocumentFolder.MissingCorrectionReasonOrJustificationFolder:
                    case EnumEDeclarationDocumentFolder.SendDocumentAgainFolder:
                    case EnumEDeclarationDocumentFolder.SendRequestUPOAgainFolder:
                    case EnumEDeclarationDocumentFolder.MissingDocumentFolder:
                    case EnumEDeclarationDocumentFolder.CompletedProcessingErrorFolder:
                    case EnumEDeclarationDocumentFolder.InconsistentWithSchemaFolder:
                    case EnumEDeclarationDocumentFolder.MissingCurrentAttorneyFolder:
                    case EnumEDeclarationDocumentFolder.IncorrectSignatureDocumentFolder:
                    case EnumEDeclarationDocumentFolder.UnknownExternalStatusIDFolder:
                        {
                            result.Add(new MenuOperationItem()
                            {
                                OperationName = "Cofnij zaznaczone do Podpisanych"
                                ,
                                OperationTip = "Cofnij zaznaczone z bieżącego folderu do Podpisanych"
                                ,
                                ImageIndex = 43
                                ,
                                OperationHandler = MoveBackSelectedDocumentsToSignedFolder
                            }
                                );

                            break;
                        }

                    // Offers the same move-back item as the group above, plus UPO printing for the
                    // selected documents.
                    case EnumEDeclarationDocumentFolder.ProcessingCompletedCorrectlyFolder:
                        {
                            result.Add(new MenuOperationItem()
                            {
                                OperationName = "Cofnij zaznaczone do Podpisanych"
                                ,
                                OperationTip = "Cofnij zaznaczone z bieżącego folderu do Podpisanych"
                                ,
                                ImageIndex = 43
                                ,
                                OperationHandler = MoveBackSelectedDocumentsToSignedFolder
                            }
                                );

                            result.Add(new MenuOperationItem()
                            {
                                OperationName = "Drukuj Upo dla zaznaczonych"
                                ,
                                OperationTip = "Drukuj Upo dla zaznaczonych deklaracji"
                                ,
                                ImageIndex = 42
                                ,
                                OperationHandler = PrintSelectedDocumentsUpoReport
                            }
                                );

                            break;
                        }
                }
            }

            #endregion
            return result;
        }

        /// <summary>
        /// Mirrors GetSecondMenuOperationItems but uses images instead of image indexes and
        /// shortcuts. It adds the import and send/receive items at the top outside import preview
        /// and is rebuilt on every call instead of being cached. For the correctly processed folder
        /// it adds only the move-back item, without printing.
        /// </summary>
        protected virtual List<ContextMenuOperationItem> GetContextMenuKindOperationItems()
        {
            var result = new List<ContextMenuOperationItem>();

            if (!FoldersHolder.ParentMainState.IsEDeclarationDocumentsDataAccessImportPreviewMainViewMode)
            {
                if (AdvancedOption.AllowDataAccessImportDocuments)
                {
                    result.Add(new ContextMenuOperationItem()
                    {
                        OperationName = "Importuj",
                        OperationHandler = StartImportDocumentsTask,
                        Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_import,
                    });
                }

                result.Add(new ContextMenuOperationItem()
                {
                    OperationName = "Wyślij/Odbierz",
                    OperationHandler = StartGateSendReceiveTask,
                    Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_wyslij_odbierz_upo,
                });
            }

            #region Refresh

            // Starts a new visual group only when import or send/receive items come before it. In
            // import preview it is the first item and stays Normal.
            result.Add(new ContextMenuOperationItem()
            {
                OperationName = "Odśwież wszystko"
                ,
                OperationTip = "Odśwież zawartość wszystkich folderów"
                ,
                OperationHandler = StartEnsureRefreshAllFoldersContentTask
                ,
                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_odswiez_wszystko
                ,
                ItemType = result.Any() ? ContextMenuOperationItemType.BeginGroup : ContextMenuOperationItemType.Normal
            }
                );

            result.Add(new ContextMenuOperationItem()
            {
                OperationName = "Odśwież folder"
                ,
                OperationTip = "Odśwież bieżący folder"
                ,
                OperationHandler = StartEnsureRefreshFolderContentTask
                ,
                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_odswiez_folder
            }
                );

            #endregion

            #region Select

            result.Add(new ContextMenuOperationItem()
            {
                OperationName = "Zaznacz wszystkie"
                ,
                OperationTip = "Zaznacz wszystkie z bieżącego folderu uwzględniając filtrowanie"
                ,
                OperationHandler = SelectAllDocuments
                ,
                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_zaznacz_wszystko
            }
                );

            result.Add(new ContextMenuOperationItem()
            {
                OperationName = "Odznacz wszystkie"
                ,
                OperationTip = "Odznacz wszystkie z bieżącego folderu uwzględniając filtrowanie"
                ,
                OperationHandler = DeselectAllDocuments
                ,
                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_odznacz_wszystko
            }
                );

            #endregion

            #region Files

            // Usunięcie plików nie ma sensu, jeżeli aktywne okno jest oknem podglądu ai_DemDataAccessEDeclarationDocumentsWindow

            if (FoldersHolder.ParentMainState.RestrictedContextInstanceClone.MainViewMode
                < EnumMainViewMode.EDeclarationDocumentsDataAccessImportPreview)
            {
                if (this is DataAccessEDeclarationDocumentFolder)
                {
                    result.Add(new ContextMenuOperationItem()
                    {
                        OperationName = "Usuń zaznaczone"
                        ,
                        OperationTip = "Usuń zaznaczone z bieżącego folderu"
                        ,
                        OperationHandler = StartDeleteSelectedDocumentsTask
                        ,
                        Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_usun_zaznaczone
                    }
                        );
                }

                result.Add(new ContextMenuOperationItem()
                {
                    OperationName = "Trwale usuń zaznaczone"
                    ,
                    OperationTip = "Trwale usuń zaznaczone z bieżącego folderu"
                    ,
                    OperationHandler = StartDeletePermanentlySelectedDocumentsTask
                    ,
                    Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_trwale_usun_zaznaczone
                }
                    );

                result.Add(new ContextMenuOperationItem()
                {
                    OperationName = "Zapisz zaznaczone"
                    ,
                    OperationTip = "Zapisz zaznaczone z bieżącego folderu"
                    ,
                    OperationHandler = SaveSelectedDocuments
                    ,
                    Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_zapisz_zaznaczone
                }
                    );
            #endregion

            #region FolderOperations

                // Uses the same folder-to-operation mapping as the toolbar menu, except for the
                // last case.
                switch (EDeclarationDocumentFolderID)
                {
                    case EnumEDeclarationDocumentFolder.WorkingFolder:
                        {
                            result.Add(new ContextMenuOperationItem()
                            {
                                OperationName = "Weryfikuj zaznaczone"
                                ,
                                OperationTip = "Weryfikuj zaznaczone z bieżącego folderu"
                                ,
                                OperationHandler = StartOnlySelectedValidationTask
                                ,
                                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_weryfikuj_zaznaczone
                            }
                                );

                            result.Add(new ContextMenuOperationItem()
                            {
                                OperationName = "Weryfikuj wszystkie"
                                ,
                                OperationTip = "Weryfikuj wszystkie z bieżącego folderu"
                                ,
                                OperationHandler = StartValidationTask
                                ,
                                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_weryfikuj_wszystkie
                            }
                                );

                            break;
                        }

                    case EnumEDeclarationDocumentFolder.ValidationErrorFolder:
                        {
                            result.Add(new ContextMenuOperationItem()
                            {
                                OperationName = "Ponownie weryfikuj zaznaczone"
                                ,
                                OperationTip = "Ponownie weryfikuj zaznaczone z bieżącego folderu"
                                ,
                                OperationHandler = StartOnlySelectedValidateAgainValidationTask
                                ,
                                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_ponownie_weryfikuj
                            }
                                );

                            break;
                        }

                    case EnumEDeclarationDocumentFolder.ToSignFolder:
                        {
                            result.Add(new ContextMenuOperationItem()
                            {
                                OperationName = "Podpisz zaznaczone"
                                ,
                                OperationTip = "Podpisz zaznaczone z bieżącego folderu"
                                ,
                                OperationHandler = SignSelectedDocuments
                                ,
                                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_podpisz_zaznaczone
                            }
                                );

                            result.Add(new ContextMenuOperationItem()
                            {
                                OperationName = "Podpisz i wyślij zaznaczone"
                                ,
                                OperationTip = "Podpisz i wyślij zaznaczone z bieżącego folderu"
                                ,
                                OperationHandler = SignAndSendSelectedDocuments
                                ,
                                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_podpisz_wyslij
                            }
                                );

                            break;
                        }

                    case EnumEDeclarationDocumentFolder.SignedFolder:
                        {
                            result.Add(new ContextMenuOperationItem()
                            {
                                OperationName = "Usuń podpis zaznaczonych"
                                ,
                                OperationTip = "Usuń podpis zaznaczonych z bieżącego folderu"
                                ,
                                OperationHandler = RemoveSignFromSelectedDocuments
                                ,
                                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_usun_podpis
                            }
                                );

                            result.Add(new ContextMenuOperationItem()
                            {
                                OperationName = "Zmień podpis zaznaczonych"
                                ,
                                OperationTip = "Zmień podpis zaznaczonych z bieżącego folderu"
                                ,
                                OperationHandler = ChangeSignInSelectedDocuments
                                ,
                                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_zmien_podpis
                            }
                                );

                            result.Add(new ContextMenuOperationItem()
                            {
                                OperationName = "Wyślij zaznaczone"
                                ,
                                OperationTip = "Wyślij zaznaczone z bieżącego folderu"
                                ,
                                OperationHandler = SendSelectedDocuments
                                ,
                                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_wyslij_zaznaczone
                            }
                                );

                            break;
                        }

                    case EnumEDeclarationDocumentFolder.OutboxFolder:
                    case EnumEDeclarationDocumentFolder.SentFolder:
                    case EnumEDeclarationDocumentFolder.DuringProcessingFolder:
                    case EnumEDeclarationDocumentFolder.ProcessedInFolder:
                    case EnumEDeclarationDocumentFolder.PreProcessedFolder:
                    case EnumEDeclarationDocumentFolder.SignatureVerificationFolder:
                    case EnumEDeclarationDocumentFolder.InvalidCertificateFolder:
                    case EnumEDeclarationDocumentFolder.RevokedCertificateFolder:
                    case EnumEDeclarationDocumentFolder.InvalidSOAPMessageFolder:
                    case EnumEDeclarationDocumentFolder.UnsupportedCertifiedDocumentProviderFolder:
                    case EnumEDeclarationDocumentFolder.WrongPathCertifiedDocumentFolder:
                    case EnumEDeclarationDocumentFolder.UnprocessableFolder:
                    case EnumEDeclarationDocumentFolder.WrongNumberOfElementsFolder:
                    case EnumEDeclarationDocumentFolder.CorrectionWithoutSignatureFolder:
                    case EnumEDeclarationDocumentFolder.TaxIDHasAlreadyFiledDocumentFolder:
                    case EnumEDeclarationDocumentFolder.InconsistencyOfDataInformationFolder:
                    case EnumEDeclarationDocumentFolder.LackOfCertificateAttributesFolder:
                    case EnumEDeclarationDocumentFolder.IdentifyingDataErrorFolder:
                    case EnumEDeclarationDocumentFolder.AttachmentContentInconsistentWithDeclaredListFolder:
                    case EnumEDeclarationDocumentFolder.BinaryAttachmentIsNotAllowedFolder:
                    case EnumEDeclarationDocumentFolder.VatRefPositionRequiredFolder:
                    case EnumEDeclarationDocumentFolder.QualifiedSignatureRequiredFolder:
                    case EnumEDeclarationDocumentFolder.MissingCorrectionReasonOrJustificationFolder:
                    case EnumEDeclarationDocumentFolder.SendDocumentAgainFolder:
                    case EnumEDeclarationDocumentFolder.SendRequestUPOAgainFolder:
                    case EnumEDeclarationDocumentFolder.MissingDocumentFolder:
                    case EnumEDeclarationDocumentFolder.CompletedProcessingErrorFolder:
                    case EnumEDeclarationDocumentFolder.InconsistentWithSchemaFolder:
                    case EnumEDeclarationDocumentFolder.MissingCurrentAttorneyFolder:
                    case EnumEDeclarationDocumentFolder.IncorrectSignatureDocumentFolder:
                    case EnumEDeclarationDocumentFolder.UnknownExternalStatusIDFolder:
                        {
                            result.Add(new ContextMenuOperationItem()
                            {
                                OperationName = "Cofnij zaznaczone do Podpisanych"
                                ,
                                OperationTip = "Cofnij zaznaczone z bieżącego folderu do Podpisanych"
                                ,
                                OperationHandler = MoveBackSelectedDocumentsToSignedFolder
                                ,
                                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_cofnij_do_podpisanych
                            }
                                );

                            break;
                        }

                    case EnumEDeclarationDocumentFolder.ProcessingCompletedCorrectlyFolder:
                        {
                            result.Add(new ContextMenuOperationItem()
                            {
                                OperationName = "Cofnij zaznaczone do Podpisanych"
                                ,
                                OperationTip = "Cofnij zaznaczone z bieżącego folderu do Podpisanych"
                                ,
                                OperationHandler = MoveBackSelectedDocumentsToSignedFolder
                                ,
                                Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.Operacja_16x16_cofnij_do_podpisanych
                            }
                                );

                            break;
                        }
                }
            }

            #endregion

            return result;
        }

        /// <summary>
        /// Builds the per-document items first when a document was clicked, then appends the
        /// folder-level items. The per-document handlers cast their sender to
        /// BaseEDeclarationDocument and do nothing otherwise, so the menu host has to invoke them
        /// with the clicked document as sender.
        /// </summary>
        public virtual List<ContextMenuOperationItem> GetContextMenuOperationItems(BaseEDeclarationDocument contextDocument)
        {
            var result = new List<ContextMenuOperationItem>();

            if (contextDocument != null)
            {
                // A check item whose state copies the document's Selected flag when the menu is
                // built. ToggleContextDocumentSelected flips that flag.
                result.Add(new ContextMenuOperationItem()
                {
                    OperationName = "Zaznaczony"
                    ,
                    OperationHandler = ToggleContextDocumentSelected
                    ,
                    ItemType = ContextMenuOperationItemType.Check
                    ,
                    IsChecked = contextDocument.Selected
                }
                );

                result.Add(new ContextMenuOperationItem()
                {
                    OperationName = "Zapisz"
                    ,
                    OperationHandler = SaveContextDocument
                    ,
                    Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.OperacjaKontekstowa_16x16_zapisz
                });

                // The same runtime-type rule as the folder menus: only data-access folders offer a
                // delete that is not permanent.
                if (this is DataAccessEDeclarationDocumentFolder)
                {
                    result.Add(new ContextMenuOperationItem()
                    {
                        OperationName = "Usuń"
                        ,
                        OperationHandler = StartDeleteContextDocumentTask
                        ,
                        Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.OperacjaKontekstowa_16x16_usun
                    }
                        );
                }

                result.Add(new ContextMenuOperationItem()
                {
                    OperationName = "Trwale usuń"
                    ,
                    OperationHandler = StartDeletePermanentlyContextDocumentTask
                    ,
                    Image = PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources.OperacjaKontekstowa_16x16_trwale_usun
                }
                    );
            }

            var contextMenuKindOperationItems = GetContextMenuKindOperationItems();
            if (contextMenuKindOperationItems != null)
            {
                // Flips the BeginGroup bit of the first folder-level item, so a group break
                // separates it from the document items above. Because this is an XOR, it would
                // clear the bit instead if that item already had it set.
                if (result.Any() && contextMenuKindOperationItems.Any())
                {
                    contextMenuKindOperationItems.First().ItemType ^= ContextMenuOperationItemType.BeginGroup;
                }

                result.AddRange(contextMenuKindOperationItems);
            }

            return result;
        }

        /// <summary>
        /// Sends the selected documents without signing. The OutboxStatus lookup only guards the
        /// action: if the holder has no such status, nothing happens. When no dialog ran,
        /// useTestGate comes back null and is read from the settings here. When the dialog ran, the
        /// gate shown to the user is the one passed to the task, even if the setting has changed
        /// since.
        /// </summary>
        protected virtual void SendSelectedDocuments(object sender, EventArgs e)
        {
            var destinationEDeclarationDocumentWorkflowStatusType = FoldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType.OutboxStatus);

            if (destinationEDeclarationDocumentWorkflowStatusType != null)
            {
                bool? useTestGate = null;

                var documentsList = GetConfirmedDocumentsListToSend(true, false, false, out useTestGate);

                if (documentsList != null && documentsList.Any())
                {
                    if (!useTestGate.HasValue)
                    {
                        useTestGate = EDeclarationsUserSettings.DefaultInstance.UseTestGate;
                    }

                    MoveToOutboxTaskHandler.GetNewInstance(FoldersHolder, documentsList, useTestGate.Value).StartTask();
                }
            }
        }

        /// <summary>
        /// Confirms with the signing wording, then signs. The signature-type setting chooses
        /// between the qualified-certificate call and the authorization-data call. Both receive the
        /// outbox status as target, the confirmed gate and a list holding a new send/receive
        /// handler. Unlike SendSelectedDocuments, the gate is passed as is, so it is null when no
        /// dialog was shown.
        /// </summary>
        protected virtual void SignAndSendSelectedDocuments(object sender, EventArgs e)
        {
            var destinationEDeclarationDocumentWorkflowStatusType = FoldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType.OutboxStatus);

            if (destinationEDeclarationDocumentWorkflowStatusType != null)
            {
                bool? useTestGate = null;

                var documentsList = GetConfirmedDocumentsListToSend(true, false, true, out useTestGate);
                if (documentsList != null && documentsList.Any())
                {
                    string fileName;

                    var toDoAfterFinishedTaskHandlerList = new List<ITaskHandler>()
                    {GateSendReceiveTaskHandler.GetNewInstance(FoldersHolder)};

                    if (EDeclarationsUserSettings.DefaultInstance.SignatureType == EnumEDeclarationSignatureType.QualifiedCertificate)
                        SignerHelper.SignEDeclarationDocuments(FoldersHolder, ControlForBindingListChangedEvent, documentsList, destinationEDeclarationDocumentWorkflowStatusType, useTestGate, out fileName, toDoAfterFinishedTaskHandlerList);
                    else
                        SignerHelper.SignEDeclarationDocumentsUsingAuthorizationData(FoldersHolder, ControlForBindingListChangedEvent, documentsList, destinationEDeclarationDocumentWorkflowStatusType, useTestGate, out fileName, toDoAfterFinishedTaskHandlerList);
                }
            }
        }
        /// <summary>
        /// Signs the selected documents with SignedStatus as the target, with no confirmation
        /// dialog and no emptiness check in this method. It passes no gate and no follow-up
        /// handlers, choosing the signing call by the signature-type setting as above.
        /// </summary>
        protected virtual void SignSelectedDocuments(object sender, EventArgs e)
        {
            var destinationEDeclarationDocumentWorkflowStatusType = FoldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType.SignedStatus);

            if (destinationEDeclarationDocumentWorkflowStatusType != null)
            {
                var documentsList = GetDocumentsList(true);

                string fileName;
                if (EDeclarationsUserSettings.DefaultInstance.SignatureType == EnumEDeclarationSignatureType.QualifiedCertificate)
                    SignerHelper.SignEDeclarationDocuments(FoldersHolder, ControlForBindingListChangedEvent, documentsList, destinationEDeclarationDocumentWorkflowStatusType, null, out fileName, null);
                else
                    SignerHelper.SignEDeclarationDocumentsUsingAuthorizationData(FoldersHolder, ControlForBindingListChangedEvent, documentsList, destinationEDeclarationDocumentWorkflowStatusType, null, out fileName, null);
            }
        }

        /// <summary>
        /// Remove and change share one method; this one passes false, which targets ToSignStatus.
        /// </summary>
        protected void RemoveSignFromSelectedDocuments(object sender, EventArgs e)
        {
            RemoveSignFromEDeclarationDocuments(false);
        }

        protected void ChangeSignInSelectedDocuments(object sender, EventArgs e)
        {
            RemoveSignFromEDeclarationDocuments(true);
        }

        /// <summary>
        /// isSignAction true (change signature) targets SignedStatus, and false (remove signature)
        /// targets ToSignStatus. If the holder has no such status, nothing happens and no dialog is
        /// shown.
        /// </summary>
        protected virtual void RemoveSignFromEDeclarationDocuments(bool isSignAction)
        {
            var destinationEDeclarationDocumentWorkflowStatusType = FoldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(isSignAction ? EnumEDeclarationDocumentWorkflowStatusType.SignedStatus : EnumEDeclarationDocumentWorkflowStatusType.ToSignStatus);

            if (destinationEDeclarationDocumentWorkflowStatusType != null)
            {
                var documentsList = GetConfirmedDocumentsListToRemoveSignFrom(isSignAction, true, false);

                if (documentsList != null && documentsList.Any())
                {
                    string fileName;
                    SignerHelper.RemoveSignFromEDeclarationDocuments(FoldersHolder, ControlForBindingListChangedEvent, isSignAction, documentsList, destinationEDeclarationDocumentWorkflowStatusType, out fileName, null);
                }
            }
        }

        /// <summary>
        /// The signed-folder lookup only guards the action, and the confirmed list only decides
        /// whether to start. The task handler is given this folder, not the list.
        /// </summary>
        protected virtual void MoveBackSelectedDocumentsToSignedFolder(object sender, EventArgs e)
        {
            var destinationEDeclarationDocumentFolderWorkflowStatusType = FoldersHolder.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.SignedFolder);

            if (destinationEDeclarationDocumentFolderWorkflowStatusType != null)
            {
                var documentsList = GetConfirmedDocumentsListToMoveBackToSigned(true, false);

                if (documentsList != null && documentsList.Any())
                {
                    MoveBackToSignedTaskHandler.GetNewInstance(FoldersHolder, this).StartTask();
                }
            }
        }

        /// <summary>
        /// Starts printing only when the holder has the correctly processed folder and at least one
        /// document here is selected. The handler is given this folder and true; no confirmation is
        /// asked.
        /// </summary>
        protected virtual void PrintSelectedDocumentsUpoReport(object sender, EventArgs e)
        {
            var eDeclarationDocumentFolder = FoldersHolder.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.ProcessingCompletedCorrectlyFolder);

            if (eDeclarationDocumentFolder != null)
            {
                var documentsList = GetDocumentsList(true);

                if (documentsList != null && documentsList.Any())
                {
                    PrintSelectedEDeclarationUpoTaskHandler.GetNewInstance(FoldersHolder, this, true).StartTask();
                }
            }
        }

        /// <summary>
        /// For a single-folder refresh the base list holds just this folder. Overrides can return
        /// more folders to refresh together.
        /// </summary>
        protected virtual List<BaseEDeclarationDocumentFolder> GetFoldersListForEnsureRefreshFolderContent()
        {
            var result = new List<BaseEDeclarationDocumentFolder>()
            {
                this
            };

            return result;
        }

        /// <summary>
        /// The parameterless refresh starters are also wrapped by the event-handler overloads
        /// further down, so menus and code paths share one entry point.
        /// </summary>
        protected void StartEnsureRefreshAllFoldersContentTask()
        {
            FoldersHolder.StartEnsureRefreshAllTask();
        }

        protected void StartEnsureRefreshFolderContentTask()
        {
            FoldersHolder.StartEnsureRefreshFoldersContentTask(GetFoldersListForEnsureRefreshFolderContent());
        }

        /// <summary>
        /// Refresh path for one folder. The holder picks this folder's rows out of the prefiltered
        /// data keyed by folder id, the abstract factory returns a document list for those rows,
        /// and that list refreshes itself. The caption is recounted only afterwards, so it reflects
        /// the refreshed list. refreshParentFoldersCaption is passed to both the list and
        /// RefreshCaption.
        /// </summary>
        public virtual void EnsureRefreshFolderContent(Dictionary<EnumEDeclarationDocumentFolder, List<DataRow>> prefilteredDataSource, bool refreshCaption, bool refreshParentFoldersCaption)
        {
            var folderDataRows = FoldersHolder.GetFolderDataRows(prefilteredDataSource, EDeclarationDocumentFolderID);

            GetFolderDocumentsList(folderDataRows).EnsureRefresh(prefilteredDataSource, refreshParentFoldersCaption);

            if (refreshCaption)
            {
                RefreshCaption(refreshParentFoldersCaption);
            }
        }

        protected void StartEnsureRefreshAllFoldersContentTask(object sender, EventArgs e)
        {
            StartEnsureRefreshAllFoldersContentTask();
        }

        protected void StartEnsureRefreshFolderContentTask(object sender, EventArgs e)
        {
            StartEnsureRefreshFolderContentTask();
        }

        /// <summary>
        /// Does nothing unless the sender is a document. The flip goes through the Selected
        /// property, so any notification that property raises still fires.
        /// </summary>
        protected virtual void ToggleContextDocumentSelected(object sender, EventArgs e)
        {
            var document = sender as BaseEDeclarationDocument;

            if (document != null)
            {
                document.Selected = !document.Selected;
            }
        }

        /// <summary>
        /// Selection and deselection run as tasks that receive this folder and the target flag,
        /// rather than looping over documents here.
        /// </summary>
        protected virtual void SelectAllDocuments(object sender, EventArgs e)
        {
            SetSelectedEDeclarationDocumentsTaskHandler.GetNewInstance(FoldersHolder, this, true).StartTask();
        }

        protected virtual void DeselectAllDocuments(object sender, EventArgs e)
        {
            SetSelectedEDeclarationDocumentsTaskHandler.GetNewInstance(FoldersHolder, this, false).StartTask();
        }

        /// <summary>
        /// The four delete handlers pair selected or context documents with normal or permanent
        /// deletion; the selected versions pass a null context document.
        /// </summary>
        protected void StartDeleteSelectedDocumentsTask(object sender, EventArgs e)
        {
            StartDeleteSelectedDocumentsTaskEx(null, false);
        }

        protected void StartDeletePermanentlySelectedDocumentsTask(object sender, EventArgs e)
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

        /// <summary>
        /// Does nothing unless the sender is a document, so a context delete never falls back to
        /// the selected documents.
        /// </summary>
        protected virtual void StartDeleteContextDocumentTaskEx(object sender, bool deletePermanently)
        {
            var contextDocument = sender as BaseEDeclarationDocument;

            if (contextDocument != null)
            {
                StartDeleteSelectedDocumentsTaskEx(contextDocument, deletePermanently);
            }
        }

        /// <summary>
        /// A null contextDocument means the selected documents. The confirmed list only decides
        /// whether to start; the task receives the folder, the context document and the permanence
        /// flag.
        /// </summary>
        protected virtual void StartDeleteSelectedDocumentsTaskEx(BaseEDeclarationDocument contextDocument, bool deletePermanently)
        {
            var documentsList = GetConfirmedDocumentsListToDelete(contextDocument, true, false, deletePermanently);

            if (documentsList != null && documentsList.Any())
            {
                DeleteSelectedEDeclarationDocumentsTaskHandler.GetNewInstance(FoldersHolder, this, contextDocument, deletePermanently).StartTask();
            }
        }

        protected virtual void StartImportDocumentsTask(object sender, EventArgs e)
        {
            FileAccessImportDocumentsTaskHandler.GetNewInstance(FoldersHolder).StartTask();
        }

        protected virtual void StartGateSendReceiveTask(object sender, EventArgs e)
        {
            GateSendReceiveTaskHandler.GetNewInstance(FoldersHolder).StartTask();
        }

        /// <summary>
        /// The three validation handlers differ only in the two flags passed to
        /// ValidationTaskHandler: (false, false) here, (true, false) and (true, true) below.
        /// </summary>
        protected virtual void StartValidationTask(object sender, EventArgs e)
        {
            ValidationTaskHandler.GetNewInstance(FoldersHolder, false, false).StartTask();
        }

        protected virtual void StartOnlySelectedValidationTask(object sender, EventArgs e)
        {
            ValidationTaskHandler.GetNewInstance(FoldersHolder, true, false).StartTask();
        }

        protected virtual void StartOnlySelectedValidateAgainValidationTask(object sender, EventArgs e)
        {
            ValidationTaskHandler.GetNewInstance(FoldersHolder, true, true).StartTask();
        }

        /// <summary>
        /// Writes each selected document in turn and stops at the first write that returns null or
        /// an empty string. Example: with five selected documents and an empty result on the third,
        /// the fourth and fifth are not written.
        /// </summary>
        protected virtual void SaveSelectedDocuments(object sender, EventArgs e)
        {
            var documentsList = GetDocumentsList(true);

            if (documentsList != null && documentsList.Any())
            {
                foreach (var documents in documentsList)
                {
                    if (string.IsNullOrEmpty(documents.WriteFileContentBinaryData()))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the document passed as sender, ignoring other selected documents. The
        /// returned string is not checked.
        /// </summary>
        protected virtual void SaveContextDocument(object sender, EventArgs e)
        {
            var document = sender as BaseEDeclarationDocument;

            if (document != null)
            {
                document.WriteFileContentBinaryData();
            }
        }

        #endregion
    }
}
