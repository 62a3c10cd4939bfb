using System.ComponentModel;

namespace PELSANIA.RALSAVEL.DMS.App.Controls
{
    partial class EDeclarationDocumentsBrowserControl
    {
        private IContainer components = null;

        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFirstEDeclarationsActions;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSecondEDeclarationsActions;

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gridControlDocuments = new DevExpress.XtraGrid.GridControl();
            this.bindingSourceDocuments = new System.Windows.Forms.BindingSource(this.components);
            this.gridViewDocuments = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSelected = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEditForColSelected = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colUseTestGate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsCorrection = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEDeclarationFormCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colYear = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSubject1Name = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSubject1Role = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSubject1TaxID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSubject2Name = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSubject2Role = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSubject2TaxID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPeriodFrom = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemDateEditForColPeriodFrom = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.colPeriodTo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStatusName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifiedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFileName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemHyperLinkEditForColEDeclarationFileName = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.colUpoOrErrorsAction = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemHyperLinkEditForColUpoOrErrorsAction = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDocuments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceDocuments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDocuments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditForColSelected)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEditForColPeriodFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEditForColPeriodFrom.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEditForColEDeclarationFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEditForColUpoOrErrorsAction)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlDocuments
            // 
            this.gridControlDocuments.DataSource = this.bindingSourceDocuments;
            this.gridControlDocuments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlDocuments.Location = new System.Drawing.Point(0, 0);
            this.gridControlDocuments.MainView = this.gridViewDocuments;
            this.gridControlDocuments.Name = "gridControlDocuments";
            this.gridControlDocuments.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEditForColSelected,
            this.repositoryItemDateEditForColPeriodFrom,
            this.repositoryItemHyperLinkEditForColUpoOrErrorsAction,
            this.repositoryItemHyperLinkEditForColEDeclarationFileName});
            this.gridControlDocuments.Size = new System.Drawing.Size(600, 500);
            this.gridControlDocuments.TabIndex = 6;
            this.gridControlDocuments.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDocuments});
            // 
            // bindingSourceDocuments
            // 
            this.bindingSourceDocuments.DataSource = typeof(PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.BaseEDeclarationDocumentsList);
            // 
            // gridViewDocuments
            // 
            this.gridViewDocuments.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewDocuments.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSelected,
            this.colUseTestGate,
            this.colIsCorrection,
            this.colEDeclarationFormCode,
            this.colYear,
            this.colSubject1Name,
            this.colSubject1Role,
            this.colSubject1TaxID,
            this.colSubject2Name,
            this.colSubject2Role,
            this.colSubject2TaxID,
            this.colPeriodFrom,
            this.colPeriodTo,
            this.colStatusName,
            this.colModifiedDate,
            this.colFileName,
            this.colUpoOrErrorsAction});
            this.gridViewDocuments.GridControl = this.gridControlDocuments;
            this.gridViewDocuments.Name = "gridViewDocuments";
            // 
            // colSelected
            // 
            this.colSelected.Caption = "Zaznaczony";
            this.colSelected.ColumnEdit = this.repositoryItemCheckEditForColSelected;
            this.colSelected.FieldName = "Selected";
            this.colSelected.Name = "colSelected";
            this.colSelected.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colSelected.OptionsColumn.AllowSize = false;
            this.colSelected.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colSelected.OptionsColumn.FixedWidth = true;
            this.colSelected.OptionsFilter.AllowFilter = false;
            this.colSelected.Visible = true;
            this.colSelected.VisibleIndex = 0;
            this.colSelected.Width = 38;
            // 
            // repositoryItemCheckEditForColSelected
            // 
            this.repositoryItemCheckEditForColSelected.AutoHeight = false;
            this.repositoryItemCheckEditForColSelected.Name = "repositoryItemCheckEditForColSelected";
            this.repositoryItemCheckEditForColSelected.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            // 
            // colUseTestGate
            // 
            this.colUseTestGate.Caption = "Wysłano na bramkę testową";
            this.colUseTestGate.FieldName = "UseTestGate";
            this.colUseTestGate.Name = "colUseTestGate";
            this.colUseTestGate.OptionsColumn.FixedWidth = true;
            this.colUseTestGate.OptionsColumn.ReadOnly = true;
            this.colUseTestGate.Visible = true;
            this.colUseTestGate.VisibleIndex = 1;
            this.colUseTestGate.Width = 38;
            // 
            // colIsCorrection
            // 
            this.colIsCorrection.Caption = "Korekta";
            this.colIsCorrection.FieldName = "IsCorrection";
            this.colIsCorrection.Name = "colIsCorrection";
            this.colIsCorrection.OptionsColumn.FixedWidth = true;
            this.colIsCorrection.OptionsColumn.ReadOnly = true;
            this.colIsCorrection.Visible = true;
            this.colIsCorrection.VisibleIndex = 2;
            this.colIsCorrection.Width = 38;
            // 
            // colEDeclarationFormCode
            // 
            this.colEDeclarationFormCode.Caption = "Deklaracja";
            this.colEDeclarationFormCode.FieldName = "EDeclarationFormCode";
            this.colEDeclarationFormCode.Name = "colEDeclarationFormCode";
            this.colEDeclarationFormCode.OptionsColumn.ReadOnly = true;
            this.colEDeclarationFormCode.ToolTip = "Kod formularza deklaracji";
            this.colEDeclarationFormCode.Visible = true;
            this.colEDeclarationFormCode.VisibleIndex = 3;
            this.colEDeclarationFormCode.Width = 56;
            // 
            // colYear
            // 
            this.colYear.Caption = "Rok";
            this.colYear.FieldName = "Year";
            this.colYear.Name = "colYear";
            this.colYear.OptionsColumn.ReadOnly = true;
            this.colYear.Visible = true;
            this.colYear.VisibleIndex = 4;
            this.colYear.Width = 56;
            // 
            // colSubject1Name
            // 
            this.colSubject1Name.Caption = "Podmiot 1";
            this.colSubject1Name.FieldName = "Subject1Name";
            this.colSubject1Name.Name = "colSubject1Name";
            this.colSubject1Name.OptionsColumn.ReadOnly = true;
            this.colSubject1Name.ToolTip = "Nazwa podmiotu występującego jako pierwszy na dokumencie";
            this.colSubject1Name.Visible = true;
            this.colSubject1Name.VisibleIndex = 5;
            // 
            // colSubject1Role
            // 
            this.colSubject1Role.Caption = "Rola podmiotu 1";
            this.colSubject1Role.FieldName = "Subject1Role";
            this.colSubject1Role.Name = "colSubject1Role";
            this.colSubject1Role.OptionsColumn.ReadOnly = true;
            this.colSubject1Role.ToolTip = "Rola podmiotu występującego jako pierwszy na dokumencie";
            this.colSubject1Role.Visible = true;
            this.colSubject1Role.VisibleIndex = 6;
            // 
            // colSubject1TaxID
            // 
            this.colSubject1TaxID.Caption = "Identyfikator podatkowy podmiotu 1";
            this.colSubject1TaxID.FieldName = "Subject1TaxID";
            this.colSubject1TaxID.Name = "colSubject1TaxID";
            this.colSubject1TaxID.OptionsColumn.ReadOnly = true;
            this.colSubject1TaxID.ToolTip = "Identyfikator podatkowy podmiotu występującego jako pierwszy na dokumencie";
            this.colSubject1TaxID.Visible = true;
            this.colSubject1TaxID.VisibleIndex = 7;
            // 
            // colSubject2Name
            // 
            this.colSubject2Name.Caption = "Podmiot 2";
            this.colSubject2Name.FieldName = "Subject2Name";
            this.colSubject2Name.Name = "colSubject2Name";
            this.colSubject2Name.OptionsColumn.ReadOnly = true;
            this.colSubject2Name.ToolTip = "Nazwa podmiotu występującego jako drugi na dokumencie";
            this.colSubject2Name.Visible = true;
            this.colSubject2Name.VisibleIndex = 8;
            // 
            // colSubject2Role
            // 
            this.colSubject2Role.Caption = "Rola podmiotu 2";
            this.colSubject2Role.FieldName = "Subject2Role";
            this.colSubject2Role.Name = "colSubject2Role";
            this.colSubject2Role.OptionsColumn.ReadOnly = true;
            this.colSubject2Role.ToolTip = "Rola podmiotu występującego jako drugi na dokumencie";
            this.colSubject2Role.Visible = true;
            this.colSubject2Role.VisibleIndex = 9;
            // 
            // colSubject2TaxID
            // 
            this.colSubject2TaxID.Caption = "Identyfikator podatkowy podmiotu 2";
            this.colSubject2TaxID.FieldName = "Subject2TaxID";
            this.colSubject2TaxID.Name = "colSubject2TaxID";
            this.colSubject2TaxID.OptionsColumn.ReadOnly = true;
            this.colSubject2TaxID.ToolTip = "Identyfikator podatkowy podmiotu występującego jako drugi na dokumencie";
            this.colSubject2TaxID.Visible = true;
            this.colSubject2TaxID.VisibleIndex = 10;
            // 
            // colPeriodFrom
            // 
            this.colPeriodFrom.Caption = "Okres od";
            this.colPeriodFrom.ColumnEdit = this.repositoryItemDateEditForColPeriodFrom;
            this.colPeriodFrom.FieldName = "PeriodFrom";
            this.colPeriodFrom.Name = "colPeriodFrom";
            this.colPeriodFrom.OptionsColumn.ReadOnly = true;
            this.colPeriodFrom.OptionsFilter.AllowAutoFilter = false;
            this.colPeriodFrom.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.Date;
            this.colPeriodFrom.Visible = true;
            this.colPeriodFrom.VisibleIndex = 11;
            // 
            // repositoryItemDateEditForColPeriodFrom
            // 
            this.repositoryItemDateEditForColPeriodFrom.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.repositoryItemDateEditForColPeriodFrom.AutoHeight = false;
            this.repositoryItemDateEditForColPeriodFrom.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEditForColPeriodFrom.Name = "repositoryItemDateEditForColPeriodFrom";
            this.repositoryItemDateEditForColPeriodFrom.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // colPeriodTo
            // 
            this.colPeriodTo.Caption = "Okres do";
            this.colPeriodTo.FieldName = "PeriodTo";
            this.colPeriodTo.Name = "colPeriodTo";
            this.colPeriodTo.OptionsColumn.ReadOnly = true;
            this.colPeriodTo.OptionsFilter.AllowAutoFilter = false;
            this.colPeriodTo.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.Date;
            this.colPeriodTo.Visible = true;
            this.colPeriodTo.VisibleIndex = 12;
            // 
            // colStatusName
            // 
            this.colStatusName.Caption = "Status";
            this.colStatusName.FieldName = "StatusName";
            this.colStatusName.Name = "colStatusName";
            this.colStatusName.OptionsColumn.ReadOnly = true;
            this.colStatusName.Visible = true;
            this.colStatusName.VisibleIndex = 13;
            this.colStatusName.Width = 56;
            // 
            // colModifiedDate
            // 
            this.colModifiedDate.Caption = "Data modyfikacji";
            this.colModifiedDate.DisplayFormat.FormatString = "yyyy-MM-dd HH:mm:ss";
            this.colModifiedDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colModifiedDate.FieldName = "ModifiedDate";
            this.colModifiedDate.Name = "colModifiedDate";
            this.colModifiedDate.OptionsColumn.ReadOnly = true;
            this.colModifiedDate.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.Date;
            this.colModifiedDate.Visible = true;
            this.colModifiedDate.VisibleIndex = 14;
            this.colModifiedDate.Width = 56;
            // 
            // colFileName
            // 
            this.colFileName.Caption = "Nazwa pliku";
            this.colFileName.ColumnEdit = this.repositoryItemHyperLinkEditForColEDeclarationFileName;
            this.colFileName.FieldName = "FileName";
            this.colFileName.Name = "colFileName";
            this.colFileName.OptionsColumn.ReadOnly = true;
            this.colFileName.Visible = true;
            this.colFileName.VisibleIndex = 15;
            this.colFileName.Width = 56;
            // 
            // repositoryItemHyperLinkEditForColEDeclarationFileName
            // 
            this.repositoryItemHyperLinkEditForColEDeclarationFileName.AutoHeight = false;
            this.repositoryItemHyperLinkEditForColEDeclarationFileName.Name = "repositoryItemHyperLinkEditForColEDeclarationFileName";
            // 
            // colUpoOrErrorsAction
            // 
            this.colUpoOrErrorsAction.Caption = "Akcja";
            this.colUpoOrErrorsAction.ColumnEdit = this.repositoryItemHyperLinkEditForColUpoOrErrorsAction;
            this.colUpoOrErrorsAction.FieldName = "UpoOrErrorsAction";
            this.colUpoOrErrorsAction.Name = "colUpoOrErrorsAction";
            this.colUpoOrErrorsAction.OptionsFilter.AllowFilter = false;
            this.colUpoOrErrorsAction.Visible = true;
            this.colUpoOrErrorsAction.VisibleIndex = 16;
            // 
            // repositoryItemHyperLinkEditForColUpoOrErrorsAction
            // 
            this.repositoryItemHyperLinkEditForColUpoOrErrorsAction.AutoHeight = false;
            this.repositoryItemHyperLinkEditForColUpoOrErrorsAction.Name = "repositoryItemHyperLinkEditForColUpoOrErrorsAction";
            // 
            // EDeclarationDocumentsBrowserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControlDocuments);
            this.Name = "EDeclarationDocumentsBrowserControl";
            this.Size = new System.Drawing.Size(600, 500);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDocuments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceDocuments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDocuments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditForColSelected)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEditForColPeriodFrom.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEditForColPeriodFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEditForColEDeclarationFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEditForColUpoOrErrorsAction)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        private DevExpress.XtraGrid.GridControl gridControlDocuments;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDocuments;
        private DevExpress.XtraGrid.Columns.GridColumn colSelected;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditForColSelected;
        private DevExpress.XtraGrid.Columns.GridColumn colUseTestGate;
        private DevExpress.XtraGrid.Columns.GridColumn colIsCorrection;
        private DevExpress.XtraGrid.Columns.GridColumn colEDeclarationFormCode;
        private DevExpress.XtraGrid.Columns.GridColumn colYear;
        private DevExpress.XtraGrid.Columns.GridColumn colSubject1Name;
        private DevExpress.XtraGrid.Columns.GridColumn colSubject1Role;
        private DevExpress.XtraGrid.Columns.GridColumn colSubject1TaxID;
        private DevExpress.XtraGrid.Columns.GridColumn colSubject2Name;
        private DevExpress.XtraGrid.Columns.GridColumn colSubject2Role;
        private DevExpress.XtraGrid.Columns.GridColumn colSubject2TaxID;
        private DevExpress.XtraGrid.Columns.GridColumn colPeriodFrom;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEditForColPeriodFrom;
        private DevExpress.XtraGrid.Columns.GridColumn colPeriodTo;
        private DevExpress.XtraGrid.Columns.GridColumn colStatusName;
        private DevExpress.XtraGrid.Columns.GridColumn colModifiedDate;
        private DevExpress.XtraGrid.Columns.GridColumn colFileName;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEditForColEDeclarationFileName;
        private DevExpress.XtraGrid.Columns.GridColumn colUpoOrErrorsAction;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEditForColUpoOrErrorsAction;
        private System.Windows.Forms.BindingSource bindingSourceDocuments;
    }
}
