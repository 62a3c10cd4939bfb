namespace PELSANIA.RALSAVEL.DMS.Presentation.Controls
{
    partial class EDeclarationDocumentsByFoldersControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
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
            this.imageCollectionForDockManager.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Recurrence_16x16, "Recurrence_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 0);
            this.imageCollectionForDockManager.Images.SetKeyName(0, "Recurrence_16x16");
            this.imageCollectionForDockManager.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.ico_database_16x16, "ico_database_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 1);
            this.imageCollectionForDockManager.Images.SetKeyName(1, "ico_database_16x16");
            this.imageCollectionForDockManager.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.ico_folders_16x16, "ico_folders_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 2);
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
            this.imageCollectionForTreeListFolders.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.ico_folder_16x16, "ico_folder_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 0);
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

        private DevExpress.XtraBars.Docking.DockManager dockManager;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelForTreeListFolders;
        private DevExpress.XtraBars.Docking.ControlContainer controlContainerForTreeListFolders;
        private DevExpress.XtraTreeList.TreeList treeListFolders;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListFoldersColumnCaption;
        private DevExpress.XtraEditors.GroupControl mainControlContainer;
        private DevExpress.Utils.ImageCollection imageCollectionForTreeListFolders;
        private DevExpress.XtraEditors.PanelControl mainPanelControl;
        private DevExpress.Utils.ImageCollection imageCollectionForDockManager;
    }
}
