/*
 * Abstract base for the folder tree of e-declaration documents and the lookups that tie workflow
 * statuses to folders. GetNewInstance builds a DataAccess subclass, or a FileAccess one when the
 * context is in no-server-no-database mode, and the constructor registers the holder with its
 * parent MainState. Subclasses supply the status type list and the root folders. The list is
 * loaded lazily, and two dictionaries are built from it on first use, one keyed by status type ID
 * and one by external status ID. Lookups then chain from external status ID to status type to
 * folder ID to folder, and every step returns null when a value is missing.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering
{
    [Serializable]
    public abstract class BaseEDeclarationDocumentFoldersHolder : BaseModelSection, IEDeclarationDocumentFoldersHolder, Presentation.Core.Helpers.IBaseEDeclarationDocumentFoldersHolder
    {
        /// <summary>
        /// Subclasses build the root folder list here; the parameterless overload passes true,
        /// while the refresh-folder selection passes false because it only needs the folder
        /// structure.
        /// </summary>
        public abstract BaseEDeclarationDocumentFoldersList GetRootFoldersList(Boolean getFoldersDocuments);

        public Presentation.Core.Helpers.MainFormMode FormMode { get; set; }

        /// <summary>
        /// Read through ParentMainState on every access, so it always reflects the parent's current
        /// context rather than a copy held here.
        /// </summary>
        public RestrictedContext RestrictedContextInstanceClone
        {
            get { return ParentMainState.RestrictedContextInstanceClone; }
        }


        /// <summary>
        /// Cache of the subclass-supplied status types; being NonSerialized it is null after
        /// deserialization and is reloaded by the property on next access.
        /// </summary>
        [NonSerialized]
        private List<BaseEDeclarationDocumentWorkflowStatusType> eDeclarationDocumentWorkflowStatusTypesList = null;


        /// <summary>
        /// Built from the list on first access; a duplicate status type ID in the list makes
        /// ToDictionary throw ArgumentException.
        /// </summary>
        [NonSerialized]
        private Dictionary<EnumEDeclarationDocumentWorkflowStatusType, BaseEDeclarationDocumentWorkflowStatusType> eDeclarationDocumentWorkflowStatusTypesByEDeclarationDocumentWorkflowStatusTypeID = null;


        /// <summary>
        /// Holds only status types that have an external status ID; two types sharing the same
        /// external ID make the build throw ArgumentException.
        /// </summary>
        [NonSerialized]
        private Dictionary<Int32, BaseEDeclarationDocumentWorkflowStatusType> eDeclarationDocumentWorkflowStatusTypesByExternalStatusID = null;


        /// <summary>
        /// Created eagerly, but NonSerialized leaves it null after deserialization, which is why
        /// the property recreates it as an empty dictionary. This class only reads it.
        /// </summary>
        [NonSerialized]
        private Dictionary<EnumEDeclarationDocumentFolder, BaseEDeclarationDocumentFolder> eDeclarationDocumentFoldersByEDeclarationDocumentFolderID = new Dictionary<EnumEDeclarationDocumentFolder, BaseEDeclarationDocumentFolder>();


        /// <summary>
        /// Uses InvariantCultureIgnoreCase, so folder names "abc" and "ABC" resolve to the same
        /// entry; no entries are added in this class.
        /// </summary>
        [NonSerialized]
        [Obsolete("TODO: W miarę możliwości usunąć eDeclarationDocumentWorkflowStatusIDTypeByFolderName i zostawić minimalnie mało słowników pomocniczych w BaseEDeclarationDocumentFoldersHolder. UWAGA: To tylko rozwiązanie dla FileAccess (określanie statusu na podstawie folderu) - dla DataAccess logika jest odwrócona.")]
        private Dictionary<String, EnumEDeclarationDocumentWorkflowStatusType> eDeclarationDocumentWorkflowStatusIDTypeByFolderName = new Dictionary<String, EnumEDeclarationDocumentWorkflowStatusType>(StringComparer.InvariantCultureIgnoreCase);


        /// <summary>
        /// Not assigned in this class; GetFoldersListForEnsureRefreshAllFoldersContent uses a local
        /// variable of the same name instead of this field.
        /// </summary>
        [NonSerialized]
        protected BaseEDeclarationDocumentFoldersList rootFoldersList;


        /// <summary>
        /// SetFoldersHolder runs before any subclass constructor body, so MainState receives this
        /// instance before the subclass has finished initializing its own fields.
        /// </summary>
        protected BaseEDeclarationDocumentFoldersHolder(MainState parentMainState)
            : base(parentMainState)
        {
            parentMainState.SetFoldersHolder(this);
        }


        /// <summary>
        /// Lets the subclass-overridable folder selection decide what is refreshed, then returns
        /// whatever the started task reports.
        /// </summary>
        public override Boolean StartEnsureRefreshAllTask()
        {
            return StartEnsureRefreshFoldersContentTask(GetFoldersListForEnsureRefreshAllFoldersContent());
        }


        public virtual Boolean StartEnsureRefreshFoldersContentTask(List<BaseEDeclarationDocumentFolder> foldersList)
        {
            // A new handler is created on each call, for this holder and exactly the folders
            // passed in.
            return RefreshFoldersContentTaskHandler.GetNewInstance(this, foldersList, true).StartTask();
        }


        /// <summary>
        /// The default of null tells GetFolderDataRows that no prefiltered source exists;
        /// subclasses override this to supply rows grouped by folder.
        /// </summary>
        public virtual Dictionary<EnumEDeclarationDocumentFolder, List<DataRow>> GetPrefilteredDataSource()
        {

            return null;
        }

        #region Metody wykorzystywane także w scheduler-ach - trzeba je czytać z session pod kątem cancelingu taska itp.


        /// <summary>
        /// Pobierz DataRow-sy z prefiltrów
        /// </summary>
        public List<DataRow> GetFolderDataRows(Dictionary<EnumEDeclarationDocumentFolder, List<DataRow>> prefilteredDataSource, EnumEDeclarationDocumentFolder eDeclarationDocumentFolderID)
        {
            List<DataRow> result = null;

            // A null source yields null, while a source missing the folder yields a new empty list
            // that is not stored back. Callers can therefore tell "not prefiltered" (null) from
            // "prefiltered but empty" (zero rows).
            if (prefilteredDataSource != null)
            {
                result = prefilteredDataSource.ContainsKey(eDeclarationDocumentFolderID)
                    ? prefilteredDataSource[eDeclarationDocumentFolderID]
                    : new List<DataRow>();
            }

            return result;
        }


        #endregion Metody wykorzystywane także w scheduler-ach - trzeba je czytać z session pod kątem cancelingu taska itp.


        public List<BaseEDeclarationDocumentWorkflowStatusType> EDeclarationDocumentWorkflowStatusTypesList
        {
            get
            {
                // If the subclass returns null, the null check fails again on the next access, so
                // the load is retried until a list comes back.
                if (eDeclarationDocumentWorkflowStatusTypesList == null)
                {
                    eDeclarationDocumentWorkflowStatusTypesList = GetEDeclarationDocumentWorkflowStatusTypesList();
                }

                return eDeclarationDocumentWorkflowStatusTypesList;
            }
        }


        public Dictionary<EnumEDeclarationDocumentWorkflowStatusType, BaseEDeclarationDocumentWorkflowStatusType> EDeclarationDocumentWorkflowStatusTypesByEDeclarationDocumentWorkflowStatusTypeID
        {
            get
            {
                // Going through the list property makes sure the status types are loaded before
                // the dictionary is built from them.
                if (eDeclarationDocumentWorkflowStatusTypesByEDeclarationDocumentWorkflowStatusTypeID == null)
                {
                    eDeclarationDocumentWorkflowStatusTypesByEDeclarationDocumentWorkflowStatusTypeID = EDeclarationDocumentWorkflowStatusTypesList.ToDictionary(eDeclarationDocumentWorkflowStatusType => eDeclarationDocumentWorkflowStatusType.EDeclarationDocumentWorkflowStatusTypeID);
                }

                return eDeclarationDocumentWorkflowStatusTypesByEDeclarationDocumentWorkflowStatusTypeID;
            }
        }


        public Dictionary<Int32, BaseEDeclarationDocumentWorkflowStatusType> EDeclarationDocumentWorkflowStatusTypesByExternalStatusID
        {
            get
            {
                if (eDeclarationDocumentWorkflowStatusTypesByExternalStatusID == null)
                {
                    // Types without an ExternalStatusID are filtered out first, so they can never
                    // be found by external ID.
                    eDeclarationDocumentWorkflowStatusTypesByExternalStatusID = EDeclarationDocumentWorkflowStatusTypesList.Where(eDeclarationDocumentWorkflowStatusType => eDeclarationDocumentWorkflowStatusType.ExternalStatusID.HasValue).ToDictionary(eDeclarationDocumentWorkflowStatusType => eDeclarationDocumentWorkflowStatusType.ExternalStatusID.Value);
                }

                return eDeclarationDocumentWorkflowStatusTypesByExternalStatusID;
            }
        }


        public Dictionary<EnumEDeclarationDocumentFolder, BaseEDeclarationDocumentFolder> EDeclarationDocumentFoldersByEDeclarationDocumentFolderID
        {
            get
            {
                // Covers the deserialized case where the NonSerialized field initializer did not
                // run.
                if (eDeclarationDocumentFoldersByEDeclarationDocumentFolderID == null)
                {
                    eDeclarationDocumentFoldersByEDeclarationDocumentFolderID = new Dictionary<EnumEDeclarationDocumentFolder, BaseEDeclarationDocumentFolder>();
                }

                return eDeclarationDocumentFoldersByEDeclarationDocumentFolderID;
            }
        }


        public Dictionary<String, EnumEDeclarationDocumentWorkflowStatusType> EDeclarationDocumentWorkflowStatusTypeIDByFolderName
        {
            get
            {
                // Returns the live dictionary, so entries added through this property are what
                // GetEDeclarationDocumentWorkflowStatusTypeIDByFolderName finds.
                return eDeclarationDocumentWorkflowStatusIDTypeByFolderName;
            }
        }


        protected abstract void EnsureGetFoldersDocuments();


        /// <summary>
        /// Always asks for folders together with their documents; GetTotalChildrenDocumentsList
        /// depends on this.
        /// </summary>
        public BaseEDeclarationDocumentFoldersList GetRootFoldersList()
        {
            return GetRootFoldersList(true);
        }


        #region Metody pomocnicze


        public List<BaseEDeclarationDocument> GetTotalChildrenDocumentsList(Boolean onlySelected)
        {
            // Flattens the documents of every folder in GetTotalFoldersList of the root list,
            // passing onlySelected to each folder's own filter.
            return GetRootFoldersList().GetTotalFoldersList().SelectMany(folder => folder.GetDocumentsList(onlySelected)).ToList();
        }


        public virtual List<BaseEDeclarationDocumentFolder> GetFoldersListForEnsureRefreshAllFoldersContent()
        {
            // Pobranie rootFoldersList czyli najwyższych folderów takich jak Related, Downloaded, FailedDownload itd. potrzebnych do odświeżenia zawartości zwłaszcza w przypadku jeśli jednym z najwyższych nodeów jest RelatedFolder.
            BaseEDeclarationDocumentFoldersList rootFoldersList = GetRootFoldersList(false);

            // When a RelatedFolder exists it is refreshed alone as a single-item list; otherwise
            // every root folder is refreshed. For a root list of three folders without
            // RelatedFolder, the result holds all three.
            List<BaseEDeclarationDocumentFolder> result =
                (
                    rootFoldersList.RelatedFolder != null
                    ? new List<BaseEDeclarationDocumentFolder>() { rootFoldersList.RelatedFolder }
                    : rootFoldersList.ToList()
                );

            return result;
        }

        /// <summary>
        /// Returns null for a null input and for an external ID that is not in the dictionary,
        /// because TryGetValue leaves result at null on a miss.
        /// </summary>
        public virtual BaseEDeclarationDocumentWorkflowStatusType GetEDeclarationDocumentWorkflowStatusTypeByExternalStatusID(Int32? externalStatusID)
        {
            BaseEDeclarationDocumentWorkflowStatusType result = null;

            if (externalStatusID.HasValue)
            {
                EDeclarationDocumentWorkflowStatusTypesByExternalStatusID.TryGetValue(externalStatusID.Value, out result);
            }

            return result;
        }


        /// <summary>
        /// Chains the external-ID lookup into the folder lookup; a null at either step yields null.
        /// </summary>
        public virtual BaseEDeclarationDocumentFolder GetFolderByExternalStatusID(Int32? externalStatusID)
        {
            BaseEDeclarationDocumentWorkflowStatusType eDeclarationDocumentWorkflowStatusType = GetEDeclarationDocumentWorkflowStatusTypeByExternalStatusID(externalStatusID);

            return GetFolderByEDeclarationDocumentWorkflowStatusType(eDeclarationDocumentWorkflowStatusType);
        }


        public virtual BaseEDeclarationDocumentFolder GetFolderByEDeclarationDocumentWorkflowStatusType(BaseEDeclarationDocumentWorkflowStatusType eDeclarationDocumentWorkflowStatusType)
        {
            // Needs both a status type and a folder ID on it; a status type without a folder gives
            // null rather than a lookup.
            return ((eDeclarationDocumentWorkflowStatusType != null) && eDeclarationDocumentWorkflowStatusType.EDeclarationDocumentFolderID.HasValue ? GetFolderByEDeclarationDocumentFolderID(eDeclarationDocumentWorkflowStatusType.EDeclarationDocumentFolderID) : null);
        }


        /// <summary>
        /// Returns null for a null ID and for any folder ID that has not been added to the folder
        /// dictionary.
        /// </summary>
        public virtual BaseEDeclarationDocumentFolder GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder? eDeclarationDocumentFolderID)
        {
            BaseEDeclarationDocumentFolder result = null;

            if (eDeclarationDocumentFolderID.HasValue)
            {
                EDeclarationDocumentFoldersByEDeclarationDocumentFolderID.TryGetValue(eDeclarationDocumentFolderID.Value, out result);
            }

            return result;
        }


        public virtual BaseEDeclarationDocumentWorkflowStatusType GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType? eDeclarationDocumentWorkflowStatusTypeID)
        {
            BaseEDeclarationDocumentWorkflowStatusType result = null;

            if (eDeclarationDocumentWorkflowStatusTypeID.HasValue)
            {
                EDeclarationDocumentWorkflowStatusTypesByEDeclarationDocumentWorkflowStatusTypeID.TryGetValue(eDeclarationDocumentWorkflowStatusTypeID.Value, out result);
            }

            return result;
        }


        /// <summary>
        /// Returns null when the ID is null, when it is unknown, or when the status type has no
        /// folder assigned.
        /// </summary>
        public virtual EnumEDeclarationDocumentFolder? GetEDeclarationDocumentFolderIDByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType? eDeclarationDocumentWorkflowStatusTypeID)
        {
            EnumEDeclarationDocumentFolder? result = null;

            if (eDeclarationDocumentWorkflowStatusTypeID.HasValue)
            {
                BaseEDeclarationDocumentWorkflowStatusType eDeclarationDocumentWorkflowStatusType = GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(eDeclarationDocumentWorkflowStatusTypeID);

                if (eDeclarationDocumentWorkflowStatusType != null)
                {
                    result = eDeclarationDocumentWorkflowStatusType.EDeclarationDocumentFolderID;
                }
            }

            return result;
        }


        /// <summary>
        /// Composes the status-to-folder-ID and folder-ID-to-folder lookups, so a missing link
        /// anywhere returns null.
        /// </summary>
        public virtual BaseEDeclarationDocumentFolder GetFolderByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType? eDeclarationDocumentWorkflowStatusTypeID)
        {
            return GetFolderByEDeclarationDocumentFolderID(GetEDeclarationDocumentFolderIDByEDeclarationDocumentWorkflowStatusTypeID(eDeclarationDocumentWorkflowStatusTypeID));
        }


        [Obsolete("DataAccess nie powinien wykorzystywać GetEDeclarationDocumentWorkflowStatusTypeIDByFolderName. Zostało to dodane tylko na potrzeby FileAccess. UWAGA: To tylko rozwiązanie dla FileAccess (określanie statusu na podstawie folderu) - dla DataAccess logika jest odwrócona.")]
        public virtual EnumEDeclarationDocumentWorkflowStatusType? GetEDeclarationDocumentWorkflowStatusTypeIDByFolderName(String folderName)
        {
            EnumEDeclarationDocumentWorkflowStatusType eDeclarationDocumentWorkflowStatusType = EnumEDeclarationDocumentWorkflowStatusType.WorkingStatus;

            // TryGetValue always assigns its out variable, so the initial WorkingStatus never
            // reaches the caller; an unknown name yields null, matching ignores case, and a null
            // folderName makes the dictionary throw ArgumentNullException.
            return (EDeclarationDocumentWorkflowStatusTypeIDByFolderName.TryGetValue(folderName, out eDeclarationDocumentWorkflowStatusType) ? eDeclarationDocumentWorkflowStatusType : (EnumEDeclarationDocumentWorkflowStatusType?)null);
        }


        /// <summary>
        /// Called once per instance through the lazy property at first use, and again after
        /// deserialization.
        /// </summary>
        protected abstract List<BaseEDeclarationDocumentWorkflowStatusType> GetEDeclarationDocumentWorkflowStatusTypesList();


        #endregion Metody pomocnicze

        #region GetNewInstance


        public static BaseEDeclarationDocumentFoldersHolder GetNewFileAccessNoMainViewInstance(Presentation.Core.BusinessLogic.BO.Common.IViewsFactory viewsFactoryInstance)
        {
            // Uses the current thread's RestrictedContext and no root working folder path.
            return GetNewFileAccessNoMainViewInstance(viewsFactoryInstance, RestrictedContext.InstanceForThread, null);
        }


        private static BaseEDeclarationDocumentFoldersHolder GetNewFileAccessNoMainViewInstance(Presentation.Core.BusinessLogic.BO.Common.IViewsFactory viewsFactoryInstance, RestrictedContext restrictedContextInstance, String rootWorkingFolderDirectoryPath)
        {

            // Clones the context for file access with Normal startup and no main view, then wraps
            // it in a new MainState; no root folders are loaded.
            return GetNewInstance(MainState.GetNewInstance(restrictedContextInstance.GetFileAccessClone(EnumWindowStartupMode.Normal, EnumMainViewMode.None, rootWorkingFolderDirectoryPath), viewsFactoryInstance));
        }


        public static BaseEDeclarationDocumentFoldersHolder GetNewInstance(MainState parentMainState)
        {
            // Creates the holder without loading root folders or documents.
            return GetNewInstance(parentMainState, false, false);
        }


        public static BaseEDeclarationDocumentFoldersHolder GetNewInstance(MainState parentMainState, Boolean getRootFoldersList)
        {

            // Root folders may be loaded, but never with documents, because this overload always
            // passes false for them.
            return GetNewInstance(parentMainState, getRootFoldersList, false);
        }


        private static BaseEDeclarationDocumentFoldersHolder GetNewInstance(MainState parentMainState, Boolean getRootFoldersList, Boolean getFoldersDocuments)
        {
            // The choice of subclass depends only on IsNoServerNoDatabaseMode of the parent's
            // context: DataAccess when it is false, FileAccess when it is true.
            BaseEDeclarationDocumentFoldersHolder result = (!parentMainState.RestrictedContextInstanceClone.IsNoServerNoDatabaseMode ? new DataAccessEDeclarationDocumentFoldersHolder(parentMainState) as BaseEDeclarationDocumentFoldersHolder : new FileAccessEDeclarationDocumentFoldersHolder(parentMainState));
            // Sets the views factory as the target control for binding-list change events.
            result.ControlForBindingListChangedEvent = parentMainState.ViewsFactoryInstance;

            if (getRootFoldersList)
            {
                // The returned list is discarded; the call is made only for its loading effect.
                result.GetRootFoldersList(getFoldersDocuments);
            }

            return result;
        }


        #endregion GetNewInstance
    }
}
