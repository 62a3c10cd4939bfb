/*
 * Holds the per-session state shared by model sections: the views factory, a copy of the
 * restricted context, dictionaries and permissions. It also holds the e-declaration folders holder
 * and the primitive filter. The constructor builds the dictionaries and permissions holders at
 * once. The folders holder and primitive filter are created on demand by the Ensure methods and
 * may be set only once, through the internal setters. Each Ensure call also links the section to a
 * UI control and its layout pager state manager. All fields are NonSerialized, so a serialized
 * MainState keeps none of this state.
 */
using System;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Common
{
    /// <summary>
    /// Created only through GetNewInstance; the private constructor rejects a null context or a
    /// null views factory.
    /// </summary>
    [Serializable]
    public class MainState : IMainState
    {
        /// <summary>
        /// Główna zmienna w MainState, tylko używana w instancjach.
        /// </summary>
        [NonSerialized]
        private IViewsFactory viewsFactoryInstance;

        /// <summary>
        /// Set from restrictedContextInstance.Clone() in the constructor. Every later database or
        /// message call in this class uses this value, not the caller's context object.
        /// </summary>
        [NonSerialized]
        private RestrictedContext restrictedContextInstanceClone;

        [NonSerialized]
        private BaseDictionariesHolder dictionariesHolder;

        [NonSerialized]
        private BasePermissionsDependenciesHolder permissionsDependenciesHolder;
        /// <summary>
        /// Tylko używane w instancjach.
        /// </summary>
        [NonSerialized]
        private BaseEDeclarationDocumentFoldersHolder foldersHolder;

        [NonSerialized]
        private BasePrimitiveFilter primitiveFilter;

        /// <summary>
        /// Główna zmienna w MainState, tylko używana w instancjach.
        /// </summary>
        public IViewsFactory ViewsFactoryInstance
        {
            get
            {
                return this.viewsFactoryInstance;
            }
            private set
            {
                this.viewsFactoryInstance = value;
            }
        }


        public RestrictedContext RestrictedContextInstanceClone
        {
            get
            {
                return this.restrictedContextInstanceClone;
            }
            private set
            {
                this.restrictedContextInstanceClone = value;
            }
        }

        public BaseDictionariesHolder DictionariesHolder
        {
            get
            {
                return this.dictionariesHolder;
            }
            private set
            {
                this.dictionariesHolder = value;
            }
        }

        IDictionariesHolder IMainState.DictionariesHolder
        {
            get
            {
                return this.DictionariesHolder;
            }
        }

        public BasePermissionsDependenciesHolder PermissionsDependenciesHolder
        {
            get
            {
                return this.permissionsDependenciesHolder;
            }
            private set
            {
                this.permissionsDependenciesHolder = value; 
            }
        }

        IPermissionsDependenciesHolder IMainState.PermissionsDependenciesHolder
        {
            get
            {
                return this.PermissionsDependenciesHolder;
            }
        }

        IEDeclarationDocumentFoldersHolder IMainState.FoldersHolder
        {
            get
            {
                return this.FoldersHolder;
            }
        }

        IPrimitiveFilter IMainState.PrimitiveFilter
        {
            get
            {
                return this.PrimitiveFilter;
            }
        }

        public BaseEDeclarationDocumentFoldersHolder FoldersHolder
        {
            get
            {
                return this.foldersHolder;
            }
        }

        /// <summary>
        /// Write-once: a null argument throws ArgumentNullException, and a second assignment throws
        /// ApplicationException.
        /// </summary>
        internal void SetFoldersHolder(BaseEDeclarationDocumentFoldersHolder foldersHolderToSet)
        {
            if (foldersHolderToSet == null)
            {
                throw new ArgumentNullException("Do ustawienia wartości this.foldersHolder jest wymagana wartość (foldersHolderToSet różne od null).");
            }
            if (foldersHolder != null)
            {
                throw new ApplicationException("Nadpisanie wartości this.foldersHolder nie jest dozwolone.");
            }
            this.foldersHolder = foldersHolderToSet;
        }

        public BasePrimitiveFilter PrimitiveFilter
        {
            get
            {
                return this.primitiveFilter;
            }
        }

        /// <summary>
        /// Write-once, with the same rules as SetFoldersHolder.
        /// </summary>
        internal void SetPrimitiveFilter(BasePrimitiveFilter primitiveFilterToSet)
        {
            if (primitiveFilterToSet == null)
            {
                throw new ArgumentNullException("Do ustawienia wartości this.primitiveFilter jest wymagana wartość (primitiveFilterToSet różne od null).");
            }
            if (primitiveFilter != null)
            {
                throw new ApplicationException("Nadpisanie wartości this.primitiveFilter nie jest dozwolone.");
            }
            this.primitiveFilter = primitiveFilterToSet;
        }

        /// <summary>
        /// The context is cloned before the holders are created, so both holders are built from the
        /// stored clone, not from the caller's instance.
        /// </summary>
        private MainState(RestrictedContext restrictedContextInstance, IViewsFactory viewsFactoryInstance)
        {
            if (restrictedContextInstance == null)
            {
                throw new ArgumentNullException("Argument restrictedContextInstance jest wymagany.");
            }

            if (viewsFactoryInstance == null)
            {
                throw new ArgumentNullException("Argument viewsFactoryInstance jest wymagany.");
            }

            ViewsFactoryInstance = viewsFactoryInstance;

            this.RestrictedContextInstanceClone = restrictedContextInstance.Clone();

            this.DictionariesHolder = BaseDictionariesHolder.GetNewInstance(this.RestrictedContextInstanceClone, this.ViewsFactoryInstance);
            this.PermissionsDependenciesHolder = BasePermissionsDependenciesHolder.GetNewInstance(this.RestrictedContextInstanceClone);
        }

        public static MainState GetNewInstance(RestrictedContext restrictedContextInstance, IViewsFactory viewsFactoryInstance)
        {
            MainState mainStateInstance = new MainState(restrictedContextInstance, viewsFactoryInstance);
            return mainStateInstance;
        } 


        /// <summary>
        /// Obsługa IBindingList::ListChanged (odświeżanie GUI gdy zmienił się stan obiektu.)
        /// </summary>        
        private ILayoutPagerStateManager EnsureLayoutPagerStateManager(ICombinedProgressViewFactoryEx controlForBindingListChangedEvent, IModelSection parentModelSection, out ILayoutPagerControl layoutPagerControl)
        {
            layoutPagerControl = null;

            if (parentModelSection != null)
            {
                parentModelSection.ControlForBindingListChangedEvent = controlForBindingListChangedEvent;
            }

            ILayoutPagerStateManager result = null;

            if (controlForBindingListChangedEvent != null && controlForBindingListChangedEvent.LayoutPagerControl != null)
            {
                layoutPagerControl = controlForBindingListChangedEvent.LayoutPagerControl;

                if (layoutPagerControl.LayoutPagerStateManager == null)
                {
                    result = controlForBindingListChangedEvent.ViewsFactoryInstance.CreateLayoutPagerStateManager();
                }
                else
                {
                    result = layoutPagerControl.LayoutPagerStateManager;
                }

                result.ParentModelSection = parentModelSection;
            }

            return result;
        }

        /// <summary>
        /// //można przekazać null.
        /// </summary>
        public BaseEDeclarationDocumentFoldersHolder EnsureFoldersHolder(ICombinedProgressViewFactoryEx controlForBindingListChangedEvent)
        {
            // Only the creation call is made here; the holder is then read back through
            // FoldersHolder for the pager setup and the return value.
            if (this.FoldersHolder == null)
            {
                BaseEDeclarationDocumentFoldersHolder.GetNewInstance(this);
            }


            ILayoutPagerControl layoutPagerControl;
            ILayoutPagerStateManager layoutPagerStateManager = this.EnsureLayoutPagerStateManager(controlForBindingListChangedEvent, this.FoldersHolder, out layoutPagerControl);

            // Receives the manager and pager control found above, which may both be null when no
            // UI control was passed.
            EDeclarationDocumentsFilterSelectorState.FilteringHelper.EnsureLayoutPagerStateManager(layoutPagerStateManager, layoutPagerControl);

            return this.FoldersHolder;
        }

        /// <summary>
        /// True when a filter already exists, or when BasePrimitiveFilter.CanCreateNewInstance
        /// accepts the stored context copy.
        /// </summary>
        public bool CanEnsurePrimitiveFilter()
        {
            return (this.PrimitiveFilter != null) || BasePrimitiveFilter.CanCreateNewInstance(RestrictedContextInstanceClone);
        }

        public bool IsEDeclarationDocumentsDataAccessImportPreviewMainViewMode
        {
            get
            {
                // Bitwise test on a flags value. It is true whenever the mode includes the
                // import-preview flag, even when other mode flags are set as well.
                return (RestrictedContextInstanceClone.MainViewMode & EnumMainViewMode.EDeclarationDocumentsDataAccessImportPreview) == EnumMainViewMode.EDeclarationDocumentsDataAccessImportPreview;
            }
        }

        /// <summary>
        /// Można przekazać null.
        /// </summary>
        public BasePrimitiveFilter EnsurePrimitiveFilter(ICombinedProgressViewFactoryEx controlForBindingListChangedEvent)
        {
                // Only the creation call is made here; the result is read back through
                // PrimitiveFilter.
                if (this.PrimitiveFilter == null)
                {
                    BasePrimitiveFilter.GetNewInstance(this);
                }


                ILayoutPagerControl layoutPagerControl;
                // Called for its effect of attaching the control and the pager state manager to
                // the primitive filter section.
                ILayoutPagerStateManager layoutPagerStateManager = this.EnsureLayoutPagerStateManager(controlForBindingListChangedEvent, this.PrimitiveFilter, out layoutPagerControl);

                return this.PrimitiveFilter;
        }

        public BaseUser GetDatabaseContextUser()
        {
            // Looks the user up by the database-context user key of the stored context copy,
            // through the permissions holder built in the constructor.
            BaseUser result = this.PermissionsDependenciesHolder.GetUserByUserPrimaryKey(this.RestrictedContextInstanceClone.DatabaseContextUserPK);

            return result;
        }

        public System.Windows.Forms.DialogResult ShowMessage(string messageText, string messageCaption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon)
        {
            // Always passes the stored context copy, so callers need no restricted context to show
            // a message.
            return this.ViewsFactoryInstance.ShowMessage(this.RestrictedContextInstanceClone, messageText, messageCaption, buttons, icon);

        }
    }
}
