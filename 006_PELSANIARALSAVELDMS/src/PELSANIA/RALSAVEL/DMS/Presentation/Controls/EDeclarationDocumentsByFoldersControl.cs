/*
 * Shows a docked tree of e-declaration folders on the left and, in the main area, a browser
 * control that lists the documents of the focused folder. Setup runs in two steps. The constructor
 * builds the designer layout, adds a progress dock panel and creates the browser.
 * InitStep02AfterWindowHandleCreated then obtains the folders holder, binds the tree to its root
 * folders, collapses two folders, wires focus changes to the browser's SetFolder and hosts the
 * browser. Filtered-data requests and editor closing are forwarded to the browser, and the
 * scheduler timer flag lives on the shared ViewsFactory instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.Presentation.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Tests;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using PresentationGlobalResources = PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Controls
{
    /// <summary>
    /// Kontrolka zawierająca listę folderów e-deklaracji.
    /// </summary>
    public partial class EDeclarationDocumentsByFoldersControl : DevExpress.XtraEditors.XtraUserControl,
        ICombinedProgressViewFactoryEx, IHasSchedulerTasksTimerEnabled, ICanCloseEditor
    {
        /// <summary>
        /// Created in step one and returned by CreateCombinedProgressView on every call, so all
        /// progress views of this control share this one panel.
        /// </summary>
        private ProgressViewDockPanel progressViewDockPanel;
        /// <summary>
        /// Created in step one but only added to mainControlContainer in step two; it receives the
        /// focused folder through SetFolder.
        /// </summary>
        private EDeclarationDocumentsBrowserControl eDeclarationDocumentsBrowserControl;

        /// <summary>
        /// Folder e-deklaracji.
        /// </summary>
        internal BaseEDeclarationDocumentFoldersHolder FoldersHolder { get; private set; }

        /// <summary>
        /// Fabryka widoków.
        /// </summary>
        public IViewsFactory ViewsFactoryInstance
        {
            // Returns the process-wide singleton, not a per-control factory.
            get { return ViewsFactory.Instance; }
        }

        /// <summary>
        /// Tryb pracy formatki.
        /// </summary>
        public MainFormMode FormMode { get; private set; }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public EDeclarationDocumentsByFoldersControl()
            :this(MainFormMode.NonRestricted, null, null, null, false)
        { }

        /// <summary>
        /// Lets the body of InitStep02AfterWindowHandleCreated run once. It is cleared before any
        /// other work, so a second call does nothing even if the first call threw partway through.
        /// </summary>
        private bool isBeforeInitStep02AfterWindowHandleCreated = true;
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="formMode">Tryb pracy formatki.</param>
        /// <param name="foldersHolder">Folder e-deklaracji.</param>
        /// <param name="ribbonPageGroupFirstEDeclarationsActions">Pierwsza grupa akcji dla e-deklaracji na wstążce.</param>
        /// <param name="ribbonPageGroupSecondEDeclarationsActions">Druga grupa akcji dla e-deklaracji na wstążce.</param>
        /// <param name="allowDrop">Czy upuszczanie dokumentów na dostępne foldery jest dopuszczalne.</param>
        public EDeclarationDocumentsByFoldersControl(MainFormMode formMode
            , BaseEDeclarationDocumentFoldersHolder foldersHolder
            , RibbonPageGroup ribbonPageGroupFirstEDeclarationsActions
            , RibbonPageGroup ribbonPageGroupSecondEDeclarationsActions
            , bool allowDrop)
        {
            // FormMode is stored first because EnsureFoldersHolder copies it onto the holder every
            // time it runs.
            this.FormMode = formMode;
            this.FoldersHolder = foldersHolder;
            // In WapRepo mode the first ribbon group is replaced by null before being passed on,
            // so the browser gets only the second group.
            InitStep01BeforeWindowHandleCreated(formMode == MainFormMode.WapRepo ? null : ribbonPageGroupFirstEDeclarationsActions
                , ribbonPageGroupSecondEDeclarationsActions, allowDrop);
        }

        
        /// <summary>
        /// Runs from the constructor, before a window handle exists, and does not touch the folders
        /// holder. InitializeComponent must come first because the lines below use dockManager and
        /// treeListFolders created there.
        /// </summary>
        private void InitStep01BeforeWindowHandleCreated(RibbonPageGroup ribbonPageGroupFirstEDeclarationsActions
            , RibbonPageGroup ribbonPageGroupSecondEDeclarationsActions
            , bool allowDrop)
        {
            InitializeComponent();

            progressViewDockPanel = new ProgressViewDockPanel();
            // The progress panel is registered as a dock root panel and also added to Controls.
            // ImageIndex 0 selects the first image of the dock manager's image collection
            // (Recurrence_16x16).
            this.dockManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] { progressViewDockPanel });
            Controls.Add(progressViewDockPanel);
            progressViewDockPanel.ImageIndex = 0;

            // Drop support is enabled and its handlers attached only when allowDrop is true; the
            // same flag is also passed to the browser control.
            if (allowDrop)
            {
                this.treeListFolders.AllowDrop = allowDrop;
                this.treeListFolders.DragOver += treeListFolders_DragOver;
                this.treeListFolders.DragDrop += treeListFolders_DragDrop;
            }

            eDeclarationDocumentsBrowserControl = new EDeclarationDocumentsBrowserControl(ribbonPageGroupFirstEDeclarationsActions
                , ribbonPageGroupSecondEDeclarationsActions, allowDrop);
        }

        /// <summary>
        /// Must be called after the window handle exists. The control is disabled for the whole
        /// body, so the user cannot interact with the tree while it is being bound.
        /// </summary>
        internal void InitStep02AfterWindowHandleCreated()
        {
            if (isBeforeInitStep02AfterWindowHandleCreated)
            {
                isBeforeInitStep02AfterWindowHandleCreated = false;
                
                this.Enabled = false;

                // Creates the holder if the constructor received null, as the parameterless
                // constructor does; the next line already relies on it.
                EnsureFoldersHolder();
                
                this.dockPanelForTreeListFolders.Text = string.Format("e-Deklaracje {0}"
                    , FoldersHolder.RestrictedContextInstanceClone.WFProgramPK.WFProgramName);

                FoldersHolder.ControlForBindingListChangedEvent = this;

                // The tree is bound and fully expanded first, so the loop below only has to
                // collapse the chosen folders.
                this.treeListFolders.DataSource = FoldersHolder.GetRootFoldersList();
                this.treeListFolders.ExpandAll();

                EnumEDeclarationDocumentFolder[] foldersToCollapse =
                {
                    EnumEDeclarationDocumentFolder.EDeclarationPodpisujBrakUpowaznien
                    , EnumEDeclarationDocumentFolder.OczekujePodpisuAleBrakUprawnien
                };
                foreach (EnumEDeclarationDocumentFolder eDeclarationDocumentFolder in foldersToCollapse)
                {
                    // A folder missing from the holder comes back as null and is skipped.
                    BaseEDeclarationDocumentFolder folderToCollapse = FoldersHolder.GetFolderByEDeclarationDocumentFolderID(eDeclarationDocumentFolder);
                    if (folderToCollapse != null)
                    {
                        // The tree node is located by matching the Caption column against the
                        // folder's Caption, so the lookup depends on captions, not on folder IDs.
                        TreeListNode treeListNodeFolderToCollapse = this.treeListFolders.FindNodeByFieldValue(this.treeListFoldersColumnCaption.FieldName, folderToCollapse.Caption);
                        // Only nodes that are expanded and have children are collapsed.
                        if ((treeListNodeFolderToCollapse != null) && (treeListNodeFolderToCollapse.Expanded) && (treeListNodeFolderToCollapse.HasChildren))
                        {
                            treeListNodeFolderToCollapse.Expanded = false;
                        }
                    }
                }

                // The handler is attached before the first focus is set, so focusing the first
                // child of the first root immediately passes that folder to the browser. This
                // assumes the first root has at least one child.
                this.treeListFolders.FocusedNodeChanged += treeListFolders_FocusedNodeChanged;
                this.treeListFolders.SetFocusedNode(this.treeListFolders.Nodes[0].Nodes[0]);

                this.mainControlContainer.Controls.Add(this.eDeclarationDocumentsBrowserControl);
                this.eDeclarationDocumentsBrowserControl.Dock = DockStyle.Fill;

                // FormClosing is subscribed only if the parent form is already known at this
                // point.
                if (this.ParentForm != null)
                {
                    this.ParentForm.FormClosing += ParentForm_FormClosing;
                }

                this.Enabled = true;
            }
        }

        /// <summary>
        /// Closes the progress panel so that controls belonging to unfinished tasks are shut down
        /// together with the form.
        /// </summary>
        private void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //// Niektóre zadania mogą jeszcze nie być zakończone - wymuszamy zamknięcie dostępnych w "progressViewDockPanel" kontrolek.
            this.progressViewDockPanel.Close();
        }

        /// <summary>
        /// Utwórz kontrolkę przeznaczoną do wyświetlania postępów w pracy.
        /// </summary>
        /// <returns>Kontrolka przeznaczona do wyświetlania postępów w pracy.</returns>
        public ICombinedProgressView CreateCombinedProgressView()
        {
            return progressViewDockPanel;
        }

        /// <summary>
        /// Upewnia się, że dostępny jest folder e-deklaracji.
        /// </summary>
        /// <returns>Folder e-deklaracji.</returns>
        public BaseEDeclarationDocumentFoldersHolder EnsureFoldersHolder()
        {
            // The holder is created lazily through a new MainState built from the thread's
            // RestrictedContext and the shared views factory. The two lines after the if run on
            // every call, so FormMode and the panel icon are refreshed even when the holder
            // already exists.
            if (this.FoldersHolder == null)
            {
                this.FoldersHolder = MainState.GetNewInstance(RestrictedContext.InstanceForThread,
                    ViewsFactory.Instance).EnsureFoldersHolder(this);
            }
            this.FoldersHolder.FormMode = FormMode;
            this.InitDockPanelForTreeListFoldersImageIndex(this.FoldersHolder.RestrictedContextInstanceClone.IsNoServerNoDatabaseMode);
            return this.FoldersHolder;
        }

        /// <summary>
        /// Zainicjuj ikonę w panelu z kontrolką <see cref="treeListFolders"/>.
        /// </summary>
        /// <param name="isNoServerNoDatabaseMode">Czy program działa w trybie pracy offline na danych niezaszyfrowanych.</param>
        private void InitDockPanelForTreeListFoldersImageIndex(bool isNoServerNoDatabaseMode)
        {
            // When called from a non-UI thread, the call is re-run synchronously on the UI thread
            // through Invoke.
            if (InvokeRequired)
            {
                // Executes the given delegate on the thread that owns this Control's underlying window handle.
                MethodInvoker methodInvoker = () => this.InitDockPanelForTreeListFoldersImageIndex(isNoServerNoDatabaseMode);
                this.Invoke(methodInvoker);
            }
            else
            {
                    if (this.dockPanelForTreeListFolders != null)
                    {
                        // Example: offline mode on unencrypted data selects index 2
                        // (ico_folders_16x16); any other mode selects index 1 (ico_database_16x16)
                        // from the dock manager's image collection.
                        this.dockPanelForTreeListFolders.ImageIndex = (isNoServerNoDatabaseMode) ? 2 : 1;
                    }
            }
        }

        private void treeListFolders_DragOver(object sender, DragEventArgs e)
        {
            // Always reports Move, whatever is being dragged; whether the data is usable is only
            // checked on drop.
            e.Effect = DragDropEffects.Move;
        }

        [Obsolete("TODO: Rozważyć usunięcie treeListFolders_DragDrop, bo nie daje gwarancji poprawnego działania, a dla DataAccess nie działa wcale ze względu na pusty słownik EDeclarationDocumentWorkflowStatusTypeIDByFolderName.")]
        private void treeListFolders_DragDrop(object sender, DragEventArgs e)
        {
            // Drop coordinates come in screen space and are converted to tree-client coordinates
            // before the hit test.
            TreeListHitInfo hittedInfo = treeListFolders.CalcHitInfo(treeListFolders.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            TreeListNode hitNode = hittedInfo.Node;
            if ((hittedInfo.HitInfoType == HitInfoType.Cell) || (hitNode != null))
            {
                BaseEDeclarationDocumentFolder baseEDeclarationDocumentFolder = 
                    this.treeListFolders.GetDataRecordByNode(hitNode) as BaseEDeclarationDocumentFolder;
                if (baseEDeclarationDocumentFolder != null)
                {
                    // The target folder's name is mapped to a nullable workflow status ID, and
                    // that ID to a status type object; if no status type is found, the drop does
                    // nothing.
                    EnumEDeclarationDocumentWorkflowStatusType? eDeclarationDocumentWorkflowStatusTypeID
                        = this.FoldersHolder.GetEDeclarationDocumentWorkflowStatusTypeIDByFolderName(
                            baseEDeclarationDocumentFolder.FolderName);

                    BaseEDeclarationDocumentWorkflowStatusType eDeclarationDocumentWorkflowStatusType
                        = FoldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(
                        eDeclarationDocumentWorkflowStatusTypeID);

                    if (eDeclarationDocumentWorkflowStatusType != null)
                    {
                        // Only data stored as a List of BaseEDeclarationDocument is accepted; any
                        // other format, or an empty list, leaves all documents unchanged.
                        List<BaseEDeclarationDocument> eDeclarationsFromDrag =
                            e.Data.GetData(typeof(List<BaseEDeclarationDocument>)) as List<BaseEDeclarationDocument>;
                        if ((eDeclarationsFromDrag != null) && eDeclarationsFromDrag.Any())
                        {
                            foreach (BaseEDeclarationDocument eDeclarationDocument in eDeclarationsFromDrag)
                            {
                                // Each dragged document is moved separately by a request carrying
                                // the destination status type.
                                eDeclarationDocument.SetDocumentWorkflowStatus(
                                    new SetDocumentWorkflowStatusRequest { DestinationEDeclarationDocumentWorkflowStatusType = eDeclarationDocumentWorkflowStatusType });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If the focused node's record is not a folder, the as-cast yields null and that null is
        /// passed to SetFolder.
        /// </summary>
        private void treeListFolders_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            BaseEDeclarationDocumentFolder eDeclarationDocumentsFolder =
                this.treeListFolders.GetDataRecordByNode(e.Node) as BaseEDeclarationDocumentFolder;
            this.eDeclarationDocumentsBrowserControl.SetFolder(eDeclarationDocumentsFolder);
        }

        /// <summary>
        /// Reads the configured test action name. A null or empty name does nothing; otherwise the
        /// user must confirm with Yes. The name is matched exactly, an unknown name throws
        /// ArgumentException, and that exception, like any other, is logged and its full text
        /// shown.
        /// </summary>
        internal void DoTestAction(BaseEDeclarationDocumentFoldersHolder foldersHolder)
        {
            try
            {
                string testButtonAction = ApplicationLauncherVeryAdvancedOption.TestEDeclarationsButtonAction;
                
                if (!string.IsNullOrEmpty(testButtonAction)
                    && (LogEx.Instance.ShowMessage(string.Format("Czy wykonać testową akcję - \"{0}\"?", testButtonAction)
                            , "barButtonItemTest_ItemClick", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
                {
                    if ("RemoveSignFromEDeclarationFiles".Equals(testButtonAction))
                    {
                        TestFilesClass_NET.RemoveSignFromEDeclarationFiles();
                    }
                    else if ("SaveEDeclarationsFromDirectoryToDb".Equals(testButtonAction))
                    {
                        TestFilesClass_NET.SaveEDeclarationsFromDirectoryToDb(foldersHolder.RestrictedContextInstanceClone,
                            null, null);
                    }
                    else if ("ShowRootImportAndRootWorkingFolders".Equals(testButtonAction))
                    {
                        TestFilesClass_NET.ShowRootImportAndRootWorkingFolders(foldersHolder.RestrictedContextInstanceClone);
                    }
                    else if ("TestSignEDeclarationFiles".Equals(testButtonAction))
                    {
                        TestFilesClass_NET.TestSignEDeclarationFiles();
                    }
                    else if ("TestShowLastUpoReport".Equals(testButtonAction))
                    {
                        // A fixed document ID is used both to fetch the file from the database and
                        // to show its last UPO report, without downloading all large files.
                        const long eDeclarationDocumentID = 1610;
                        if (eDeclarationDocumentID > -1)
                        {
                            const bool downloadAllBigFiles = false;
                            TestFilesClass_NET.GetFileFromDb(RestrictedContext.InstanceForThread, downloadAllBigFiles
                                , eDeclarationDocumentID);
                            EDeclarationsHelper.Instance.ShowLastUpoReport(eDeclarationDocumentID);
                        }
                    }
                    else
                    {
                        throw new ArgumentException(string.Format("Unexpected testButtonAction value (\"{0}\")."
                            , testButtonAction));
                    }
                }
            }
            catch (Exception exc)
            {
                Log.WriteError(exc);
                LogEx.Instance.ShowMessage(exc.ToString(), "barButtonItemTest_ItemClick", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        #region ICombinedProgressViewFactoryEx Members

        /// <summary>
        /// Forwards the request to the browser control through its IFilteredDataFactory
        /// implementation and returns null when there is no browser.
        /// </summary>
        List<TRowBoundItemDataType> IFilteredDataFactory.GetFilteredData<TRowBoundItemDataType>()
        {
            //// Z interfejsu IFilteredDataFactory.
            List<TRowBoundItemDataType> returnedValue =
                (this.eDeclarationDocumentsBrowserControl != null) && (this.eDeclarationDocumentsBrowserControl != null)
                ? ((IFilteredDataFactory) this.eDeclarationDocumentsBrowserControl).GetFilteredData<TRowBoundItemDataType>()
                : null;
            return returnedValue;
        }

        /// <summary>
        /// Pobierz dane pasujące do przekazanych danych filtrów.
        /// </summary>
        /// <returns>Pobranie dane pasujące do filtrów.</returns>
        public List<BaseEDeclarationDocument> GetFilteredData()
        {
            // Typed entry point that calls the explicit interface method with
            // BaseEDeclarationDocument.
            return ((IFilteredDataFactory)this).GetFilteredData<BaseEDeclarationDocument>();
        }

        /// <summary>
        /// This control has no pager, so both pager members return null.
        /// </summary>
        public ILayoutPagerControl LayoutPagerControl { get { return null; } }

        public ILayoutPagerStateManager LayoutPagerStateManager { get { return null; } }

        /// <summary>
        /// Sends the currently focused folder to the browser again, just as a focus change would,
        /// without changing focus.
        /// </summary>
        public void EnsureHandleFocusedRowChanged()
        {
            this.eDeclarationDocumentsBrowserControl.SetFolder(this.treeListFolders.GetDataRecordByNode(this.treeListFolders.FocusedNode) as BaseEDeclarationDocumentFolder);
        }

        /// <summary>
        /// Invoke is synchronous, so the task thread waits until the grid editor has been closed on
        /// the control's thread.
        /// </summary>
        public void CloseEditor()
        {
            // Wywoływane z wątku zadania: edytor siatki zamykany jest w wątku kontrolki.
            Invoke(new Action(this.eDeclarationDocumentsBrowserControl.CloseEditor));
        }

        /// <summary>
        /// Reads and writes the shared ViewsFactory flag, so setting it affects every user of that
        /// instance, not only this control.
        /// </summary>
        public bool SchedulerTasksTimerEnabled
        {
            get { return ViewsFactory.Instance.SchedulerTasksTimerEnabled; }
            set { ViewsFactory.Instance.SchedulerTasksTimerEnabled = value; }
        }

        #endregion
    }
}
