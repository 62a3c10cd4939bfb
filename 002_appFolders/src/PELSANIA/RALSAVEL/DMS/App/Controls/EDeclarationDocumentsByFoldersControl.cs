/*
 * Hosts a folder tree docked on the left beside a document browser, and supplies a dock panel that
 * shows progress. The constructor builds the layout and the browser.
 * InitStep02AfterWindowHandleCreated, called once the window handle exists, binds the tree to the
 * folders holder's root list, collapses two folders and focuses the first child node. After that,
 * each focus change in the tree passes the chosen folder to the browser. When drops are allowed,
 * dropping a list of documents onto a folder sets them to that folder's workflow status, and a
 * static helper runs a configured test action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO;
using DevExpress.XtraTreeList.Nodes;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using DevExpress.XtraTreeList;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using System.Drawing;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Controls;

namespace PELSANIA.RALSAVEL.DMS.App.Controls
{
    /// <summary>
    /// Zawiera dockPanelForTreeListFolders i eDeclarationDocumentsBrowserControl, po którym mogą być instalowane inne panele np. progressViewDockPanel.
    /// </summary>
    public class EDeclarationDocumentsByFoldersControl : DevExpress.XtraEditors.XtraUserControl, ICombinedProgressViewFactoryEx
    {

        /// <summary>
        /// Docked beside the tree and returned by CreateCombinedProgressView; it is closed when the
        /// parent form closes.
        /// </summary>
        private ProgressViewDockPanel progressViewDockPanel;

        private EDeclarationDocumentsBrowserControl eDeclarationDocumentsBrowserControl;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Docking.DockManager dockManager;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelForTreeListFolders;
        private DevExpress.XtraBars.Docking.ControlContainer controlContainerForTreeListFolders;
        private DevExpress.XtraTreeList.TreeList treeListFolders;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListFoldersColumnCaption;
        private DevExpress.XtraEditors.GroupControl mainControlContainer;
        private DevExpress.Utils.ImageCollection imageCollectionForTreeListFolders;
        private DevExpress.XtraEditors.PanelControl mainPanelControl;
        private DevExpress.Utils.ImageCollection imageCollectionForDockManager;


        #region Properties

        /// <summary>
        /// Comes from the constructor argument or, when that is null, is created by
        /// EnsureFoldersHolder. InitStep02 and the drop handler read it, so it must exist before
        /// either of them runs.
        /// </summary>
        internal BaseEDeclarationDocumentFoldersHolder FoldersHolder { get; private set; }

        #endregion

        
        #region Constructors

        /// <summary>
        /// Passes no holder and no ribbon groups, and disables drop; the holder is then created by
        /// EnsureFoldersHolder during the second init step.
        /// </summary>
        public EDeclarationDocumentsByFoldersControl()
            : this(null, null, null, false)
        {
            //
        }

        public EDeclarationDocumentsByFoldersControl(BaseEDeclarationDocumentFoldersHolder foldersHolder,
            DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFirstEDeclarationsActions,
            DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSecondEDeclarationsActions,
            bool allowDrop)
        {
            FoldersHolder = foldersHolder;
            InitStep01BeforeWindowHandleCreated(ribbonPageGroupFirstEDeclarationsActions, ribbonPageGroupSecondEDeclarationsActions, allowDrop);
            //^ Wynika z implementacji DevExpress'a, że komórki tabeli (TreeList) muszą mieć prawidłowe dane, inaczej mogą pojawiać się różne błędy (nawet zamykanie aplikacji). Dotyczy to pierwszego odświeżania zawartości tabeli TreeList: gdy uchwyt kontrolki jeszcze nie istnieje (nie wywołano jeszcze metody Show) lub istnieje, ale kontrolka nie jest jeszcze widoczna.
        }

        #endregion


        #region Init Methods

        /// <summary>
        /// Builds everything that does not need a window handle: the designer layout, the progress
        /// panel registered as a root panel of the dock manager, the optional drop handlers and the
        /// browser control. The browser is only created here; it is placed in the layout in the
        /// second step.
        /// </summary>
        private void InitStep01BeforeWindowHandleCreated(
            DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFirstEDeclarationsActions,
            DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSecondEDeclarationsActions,
            bool allowDrop)
        {
            InitializeComponent();

            progressViewDockPanel = new ProgressViewDockPanel();
            this.dockManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] { this.progressViewDockPanel });
            this.Controls.Add(progressViewDockPanel);
            // Index 0 of the dock manager's image collection is the Recurrence_16x16 image set up
            // in InitializeComponent.
            progressViewDockPanel.ImageIndex = 0;

            // Drop handlers are attached only when allowed, and the same flag is passed on to the
            // browser control.
            if (allowDrop)
            {
                //Drop
                this.treeListFolders.AllowDrop = allowDrop;
                this.treeListFolders.DragOver += this.treeListFolders_DragOver;
                this.treeListFolders.DragDrop += this.treeListFolders_DragDrop;
            }

            this.eDeclarationDocumentsBrowserControl = new EDeclarationDocumentsBrowserControl(
                ribbonPageGroupFirstEDeclarationsActions, ribbonPageGroupSecondEDeclarationsActions,
                allowDrop);
        }

        /// <summary>
        /// Wynika z implementacji DevExpress'a, że komórki tabeli (TreeList) muszą mieć prawidłowe dane, inaczej mogą pojawiać się różne błędy (nawet zamykanie aplikacji).
        /// </summary>
        internal void InitStep02AfterWindowHandleCreated()
        {
            this.Enabled = false;//  <onInitStep02AfterWindowHandleCreated>

            // The holder must exist before its context name is read for the panel caption; with
            // the parameterless constructor it is created here.
            EnsureFoldersHolder();
            this.dockPanelForTreeListFolders.Text = String.Format("e-Deklaracje {0}", this.FoldersHolder.RestrictedContextInstance.ContextAssociatedApplicationName);

            this.FoldersHolder.ControlForBindingListChangedEvent = this;

            // Binding happens here, after the handle exists, as the constructor's note requires;
            // everything is expanded first and the folders listed below are then collapsed one by
            // one.
            this.treeListFolders.DataSource = this.FoldersHolder.GetRootFoldersList();
            this.treeListFolders.ExpandAll();

            // Zwijane

            EnumEDeclarationDocumentFolder[] EDeclarationDocumentFolderIDToCollapseArray = new EnumEDeclarationDocumentFolder[] { 
                EnumEDeclarationDocumentFolder.Processed, 
                EnumEDeclarationDocumentFolder.HandedOverForProcessingInDeclarations
            };
            // Nodes are found by matching the Caption column against the folder's caption, so the
            // first node with that caption is the one collapsed. A folder the holder does not
            // return, or a node without children or already collapsed, is skipped.
            foreach (EnumEDeclarationDocumentFolder enumEDeclarationDocumentFolder in EDeclarationDocumentFolderIDToCollapseArray)
            {
                BaseEDeclarationDocumentFolder baseEDeclarationDocumentFolder = this.FoldersHolder.GetFolderByEDeclarationDocumentFolderID(enumEDeclarationDocumentFolder);
                if (baseEDeclarationDocumentFolder != null)
                {
                    TreeListNode treeListNode = this.treeListFolders.FindNodeByFieldValue(this.treeListFoldersColumnCaption.FieldName, baseEDeclarationDocumentFolder.Caption);
                    if (treeListNode != null && treeListNode.Expanded && treeListNode.HasChildren)
                    {
                        treeListNode.Expanded = false;
                    }
                }
            }

            // Subscribed only after binding and collapsing, so focus changes raised by those steps
            // never reach the browser; the explicit focus on the first child of the first root
            // node then passes that folder to the browser. This indexing expects the root list to
            // hold at least one node with a child.
            this.treeListFolders.FocusedNodeChanged += this.treeListFolders_FocusedNodeChanged;
            this.treeListFolders.SetFocusedNode(this.treeListFolders.Nodes[0].Nodes[0]);

            // The browser, created in the first step, is placed in the main container only now and
            // fills it.
            this.mainControlContainer.Controls.Add(this.eDeclarationDocumentsBrowserControl);
            this.eDeclarationDocumentsBrowserControl.Dock = DockStyle.Fill;

            // The close hook depends on ParentForm being set at this moment; if the control is not
            // yet on a form, this code never closes the progress panel.
            if (this.ParentForm != null)
            {
                this.ParentForm.FormClosing += new FormClosingEventHandler(ParentForm_FormClosing);
            }

            this.Enabled = true;//  <onInitStep02AfterWindowHandleCreated>
        }

        #endregion


        #region EventHandlers

        private void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //Ważne: Bez tego progressViewDockPanel jest gdzieś jako dialog w tle!
            this.progressViewDockPanel.Close();
        }

        #endregion


        #region ICombinedProgressViewFactory Members

        /// <summary>
        /// Returns the one progress panel created in the first init step, so every caller gets the
        /// same instance.
        /// </summary>
        public ICombinedProgressView CreateCombinedProgressView()
        {
            return this.progressViewDockPanel;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Creates a holder from the shared RestrictedContext.Instance only when none was supplied.
        /// The views factory and the panel icon are set on every call, also for a holder passed to
        /// the constructor, and the current holder is returned.
        /// </summary>
        public BaseEDeclarationDocumentFoldersHolder EnsureFoldersHolder()
        {
            if (FoldersHolder == null)
            {
                FoldersHolder = BaseEDeclarationDocumentFoldersHolder.GetNewInstance(
                    PELSANIA.RALSAVEL.DMS.Common.DbHelpers.ViewModel.RestrictedContext.Instance);
            }
            this.FoldersHolder.ViewsFactory = App.Helpers.ViewsFactory.Instance;
            InitDockPanelForTreeListFoldersImageIndex(FoldersHolder.RestrictedContextInstance.IsNoServerNoDatabaseMode);
            return FoldersHolder;
        }

        private void InitDockPanelForTreeListFoldersImageIndex(bool isNoServerNoDatabaseMode)
        {
            // When called off the UI thread, the same method is run again on it through Invoke,
            // which waits for it to finish.
            if (this.InvokeRequired)
            {
                MethodInvoker methodInvoker = () => InitDockPanelForTreeListFoldersImageIndex(isNoServerNoDatabaseMode);
                this.Invoke(methodInvoker);
            }
            else
            {
                if (dockPanelForTreeListFolders != null)
                {
                    // 2: ico_folders_16x16, 1: ico_database_16x16
                    this.dockPanelForTreeListFolders.ImageIndex = isNoServerNoDatabaseMode ? 2 : 1;
                }
            }
        }

        #endregion

        #region Handling TreeListFolders Events

        #region Drag&Drop

        /// <summary>
        /// Marks any dragged data as a move; the drop handler decides whether the data is used.
        /// </summary>
        private void treeListFolders_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        [Obsolete("TODO: Rozważyć usunięcie treeListFolders_DragDrop, bo nie daje gwarancji poprawnego działania, a dla DataAccess nie działa wcale ze względu na pusty słownik EDeclarationDocumentWorkflowStatusTypeIDByFolderName.")]
        private void treeListFolders_DragDrop(object sender, DragEventArgs e)
        {
            // Drop coordinates are in screen space, so they are converted to tree client
            // coordinates before hit testing.
            TreeListHitInfo treeListHitInfo = this.treeListFolders.CalcHitInfo(this.treeListFolders.PointToClient(new Point(e.X, e.Y)));
            TreeListNode treeListNode = treeListHitInfo.Node;
            if (treeListHitInfo.HitInfoType == HitInfoType.Cell || treeListNode != null)
            {
                BaseEDeclarationDocumentFolder baseEDeclarationDocumentFolder = (BaseEDeclarationDocumentFolder)this.treeListFolders.GetDataRecordByNode(treeListNode);
                if (baseEDeclarationDocumentFolder != null)
                {
                    // The target status is looked up from the folder name; if no status type
                    // results, the drop changes nothing.
                    EnumEDeclarationDocumentWorkflowStatusType? enumEDeclarationDocumentWorkflowStatusType = this.FoldersHolder.GetEDeclarationDocumentWorkflowStatusTypeIDByFolderName(
                        baseEDeclarationDocumentFolder.FolderName);
                    BaseEDeclarationDocumentWorkflowStatusType baseEDeclarationDocumentWorkflowStatusType = FoldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(enumEDeclarationDocumentWorkflowStatusType);
                    if (baseEDeclarationDocumentWorkflowStatusType != null)
                    {
                        // Only data stored as List<BaseEDeclarationDocument> is used; another
                        // format or an empty list ends the drop without changes.
                        List<BaseEDeclarationDocument> baseEDeclarationDocumentList = e.Data.GetData(typeof(List<BaseEDeclarationDocument>)) as List<BaseEDeclarationDocument>;
                        if (baseEDeclarationDocumentList != null && baseEDeclarationDocumentList.Any())
                        {
                            foreach (BaseEDeclarationDocument baseEDeclarationDocument in baseEDeclarationDocumentList)
                            {
                                //możliwość ustawienia tego na wielu zaznaczonych dokumentach
                                SetDocumentWorkflowStatusRequest setDocumentWorkflowStatusRequest
                                    = new SetDocumentWorkflowStatusRequest
                                    {
                                        DestinationEDeclarationDocumentWorkflowStatusType = baseEDeclarationDocumentWorkflowStatusType
                                    };
                                // Each document gets its own request and is updated in turn;
                                // nothing here catches exceptions, so a failure stops the loop for
                                // the remaining documents.
                                baseEDeclarationDocument.SetDocumentWorkflowStatus(setDocumentWorkflowStatusRequest);
                            }
                        }
                    }
                }
            }
        }

        private void treeListFolders_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // The "as" cast gives null for a node whose record is not a folder, and that null is
            // passed on to the browser.
            BaseEDeclarationDocumentFolder baseEDeclarationDocumentFolder = this.treeListFolders.GetDataRecordByNode(e.Node) as BaseEDeclarationDocumentFolder;
            this.eDeclarationDocumentsBrowserControl.SetFolder(baseEDeclarationDocumentFolder);
        }

        #endregion

        #endregion

        /// <summary>
        /// Runs the test action named in the launcher's advanced options after a Yes/No question;
        /// an empty name does nothing. The name is matched exactly, with case, against four
        /// actions. An unknown name throws, and that exception, like any other from the actions, is
        /// logged and shown in an error box with its full text.
        /// </summary>
        internal static void DoTestAction(BaseEDeclarationDocumentFoldersHolder foldersHolder)
        {
            try
            {
                string testButtonAction = PELSANIA.RALSAVEL.DMS.Common.Helpers.ApplicationLauncherVeryAdvancedOption.TestButtonAction;

                if (
                    !String.IsNullOrEmpty(testButtonAction)
                    && LogEx.Instance.ShowMessage(
                        String.Format("Czy wykonać testową akcję - \"{0}\"?", testButtonAction),
                        String.Format("{0} - {1}", PELSANIA.RALSAVEL.DMS.Common.Helpers.AssemblyHelper.AssemblyTitle, "barButtonItemTest_ItemClick"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes
                   )
                {
                    if ("RemoveSignFromEDeclarationFiles".Equals(testButtonAction))
                    {
                        BusinessLogic.Tests.TestFilesClass_NET.RemoveSignFromEDeclarationFiles();
                    }
                    else if ("SaveEDeclarationsFromDirectoryToDb".Equals(testButtonAction))
                    {
                        decimal? id = null;
                        BusinessLogic.Tests.TestFilesClass_NET.SaveEDeclarationsFromDirectoryToDb(foldersHolder.RestrictedContextInstance, id, null);
                    }
                    else if ("ShowRootImportAndRootWorkingFolders".Equals(testButtonAction))
                    {
                        BusinessLogic.Tests.TestFilesClass_NET.ShowRootImportAndRootWorkingFolders(foldersHolder.RestrictedContextInstance);
                    }
                    else if ("TestSignEDeclarationFiles".Equals(testButtonAction))
                    {
                        BusinessLogic.Tests.TestFilesClass_NET.TestSignEDeclarationFiles();
                    }
                    else
                    {
                        throw new ArgumentException(String.Format("Unexpected testButtonAction value (\"{0}\").", testButtonAction));
                    }
                }
            }
            catch (Exception ex)
            {
                PELSANIA.RALSAVEL.DMS.Common.Helpers.Log.WriteError(ex);
                LogEx.Instance.ShowMessage(
                    ex.ToString(),
                    String.Format("{0} - {1}", PELSANIA.RALSAVEL.DMS.Common.Helpers.AssemblyHelper.AssemblyTitle, "barButtonItemTest_ItemClick"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The components container owns the dock manager and both image collections; child
        /// controls in Controls are disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The tree's only column binds to the Caption field, which the collapse lookup searches.
        /// The dock manager images are 0 Recurrence, 1 database, 2 folders, matching the indexes
        /// used elsewhere in this class.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EDeclarationDocumentsByFoldersControl));
            this.dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.imageCollectionForDockManager = new DevExpress.Utils.ImageCollection(this.components);
            this.dockPanelForTreeListFolders = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainerForTreeListFolders = new DevExpress.XtraBars.Docking.ControlContainer();
            this.treeListFolders = new DevExpress.XtraTreeList.TreeList();
            this.treeListFoldersColumnCaption = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.imageCollectionForTreeListFolders = new DevExpress.Utils.ImageCollection(this.components);
            this.mainControlContainer = new DevExpress.XtraEditors.GroupControl();
            this.mainPanelControl = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollectionForDockManager)).BeginInit();
            this.dockPanelForTreeListFolders.SuspendLayout();
            this.controlContainerForTreeListFolders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListFolders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollectionForTreeListFolders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainControlContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainPanelControl)).BeginInit();
            this.mainPanelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // dockManager
            // 
            this.dockManager.Form = this;
            this.dockManager.Images = this.imageCollectionForDockManager;
            this.dockManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanelForTreeListFolders});
            this.dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // imageCollectionForDockManager
            // 
            this.imageCollectionForDockManager.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollectionForDockManager.ImageStream")));
            this.imageCollectionForDockManager.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Recurrence_16x16, "Recurrence_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 0);
            this.imageCollectionForDockManager.Images.SetKeyName(0, "Recurrence_16x16");
            this.imageCollectionForDockManager.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.ico_database_16x16, "ico_database_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 1);
            this.imageCollectionForDockManager.Images.SetKeyName(1, "ico_database_16x16");
            this.imageCollectionForDockManager.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.ico_folders_16x16, "ico_folders_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 2);
            this.imageCollectionForDockManager.Images.SetKeyName(2, "ico_folders_16x16");
            // 
            // dockPanelForTreeListFolders
            // 
            this.dockPanelForTreeListFolders.Controls.Add(this.controlContainerForTreeListFolders);
            this.dockPanelForTreeListFolders.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanelForTreeListFolders.FloatSize = new System.Drawing.Size(292, 400);
            this.dockPanelForTreeListFolders.ID = new System.Guid("27db9c17-a802-456f-a5e2-535a3e8a1cd6");
            this.dockPanelForTreeListFolders.Location = new System.Drawing.Point(0, 0);
            this.dockPanelForTreeListFolders.Name = "dockPanelForTreeListFolders";
            this.dockPanelForTreeListFolders.Options.ShowCloseButton = false;
            this.dockPanelForTreeListFolders.OriginalSize = new System.Drawing.Size(292, 200);
            this.dockPanelForTreeListFolders.Size = new System.Drawing.Size(292, 400);
            this.dockPanelForTreeListFolders.Text = "e-Deklaracje";
            // 
            // controlContainerForTreeListFolders
            // 
            this.controlContainerForTreeListFolders.Controls.Add(this.treeListFolders);
            this.controlContainerForTreeListFolders.Location = new System.Drawing.Point(4, 23);
            this.controlContainerForTreeListFolders.Name = "controlContainerForTreeListFolders";
            this.controlContainerForTreeListFolders.Size = new System.Drawing.Size(284, 373);
            this.controlContainerForTreeListFolders.TabIndex = 0;
            // 
            // treeListFolders
            // 
            this.treeListFolders.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.treeListFolders.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListFoldersColumnCaption});
            this.treeListFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListFolders.Location = new System.Drawing.Point(0, 0);
            this.treeListFolders.Name = "treeListFolders";
            this.treeListFolders.OptionsBehavior.UseTabKey = true;
            this.treeListFolders.OptionsMenu.EnableColumnMenu = false;
            this.treeListFolders.OptionsMenu.EnableFooterMenu = false;
            this.treeListFolders.OptionsPrint.PrintPageHeader = false;
            this.treeListFolders.OptionsPrint.UsePrintStyles = true;
            this.treeListFolders.OptionsSelection.InvertSelection = true;
            this.treeListFolders.OptionsView.ShowColumns = false;
            this.treeListFolders.OptionsView.ShowHorzLines = false;
            this.treeListFolders.OptionsView.ShowIndicator = false;
            this.treeListFolders.OptionsView.ShowVertLines = false;
            this.treeListFolders.SelectImageList = this.imageCollectionForTreeListFolders;
            this.treeListFolders.Size = new System.Drawing.Size(284, 373);
            this.treeListFolders.TabIndex = 1;
            // 
            // treeListFoldersColumnCaption
            // 
            this.treeListFoldersColumnCaption.FieldName = "Caption";
            this.treeListFoldersColumnCaption.MinWidth = 49;
            this.treeListFoldersColumnCaption.Name = "treeListFoldersColumnCaption";
            this.treeListFoldersColumnCaption.OptionsColumn.AllowEdit = false;
            this.treeListFoldersColumnCaption.OptionsColumn.AllowMove = false;
            this.treeListFoldersColumnCaption.OptionsColumn.AllowSort = false;
            this.treeListFoldersColumnCaption.OptionsColumn.ReadOnly = true;
            this.treeListFoldersColumnCaption.OptionsColumn.ShowInCustomizationForm = false;
            this.treeListFoldersColumnCaption.Visible = true;
            this.treeListFoldersColumnCaption.VisibleIndex = 0;
            this.treeListFoldersColumnCaption.Width = 92;
            // 
            // imageCollectionForTreeListFolders
            // 
            this.imageCollectionForTreeListFolders.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollectionForTreeListFolders.ImageStream")));
            this.imageCollectionForTreeListFolders.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.ico_folder_16x16, "ico_folder_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 0);
            this.imageCollectionForTreeListFolders.Images.SetKeyName(0, "ico_folder_16x16");
            // 
            // mainControlContainer
            // 
            this.mainControlContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainControlContainer.Location = new System.Drawing.Point(2, 2);
            this.mainControlContainer.Name = "mainControlContainer";
            this.mainControlContainer.ShowCaption = false;
            this.mainControlContainer.Size = new System.Drawing.Size(404, 396);
            this.mainControlContainer.TabIndex = 10;
            // 
            // mainPanelControl
            // 
            this.mainPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.mainPanelControl.Controls.Add(this.mainControlContainer);
            this.mainPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanelControl.Location = new System.Drawing.Point(292, 0);
            this.mainPanelControl.Name = "mainPanelControl";
            this.mainPanelControl.Size = new System.Drawing.Size(408, 400);
            this.mainPanelControl.TabIndex = 12;
            // 
            // EDeclarationDocumentsByFoldersControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanelControl);
            this.Controls.Add(this.dockPanelForTreeListFolders);
            this.Name = "EDeclarationDocumentsByFoldersControl";
            this.Size = new System.Drawing.Size(700, 400);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollectionForDockManager)).EndInit();
            this.dockPanelForTreeListFolders.ResumeLayout(false);
            this.controlContainerForTreeListFolders.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListFolders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollectionForTreeListFolders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainControlContainer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainPanelControl)).EndInit();
            this.mainPanelControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
