/*
 * Shows the e-declaration documents of one folder in a grid and builds ribbon commands for them.
 * SetFolder binds the folder's document list to the grid, sets the caption and visibility of the
 * action column, and rebuilds the two ribbon groups from the folder's operation items after
 * removing the items it added before. Clicks in the two hyperlink columns print a report, show
 * validation errors or open the document body in a viewer; the body is fetched as formatted XML
 * and, if that throws, can be shown raw instead. When drop is enabled, mouse handlers start a drag
 * once the pointer leaves the system drag rectangle, and the grid accepts dropped DataRow objects.
 * Rows are also handed out through IFilteredDataFactory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.Presentation.Forms;
using PELSANIA.RALSAVEL.DMS.Presentation.Helpers;

using PELSANIA.RALSAVEL.DMS.Presentation.Reports;
using DevExpress.XtraEditors;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Controls {
    public partial class EDeclarationDocumentsBrowserControl : XtraUserControl, IFilteredDataFactory {

        /// <summary>
        /// Folder set by SetFolder; it becomes null when SetFolder is called with null.
        /// </summary>
        private BaseEDeclarationDocumentFolder Folder { get; set; }

        /// <summary>
        /// Items this control created in each ribbon group, kept so ClearMenu removes exactly these
        /// and leaves any other links in the group alone.
        /// </summary>
        private List<BarItem> ribbonFirstMenuAddedItems = new List<BarItem>();
        private List<BarItem> ribbonSecondMenuAddedItems = new List<BarItem>();
        /// <summary>
        /// Ribbon groups supplied by the host; either may be null, and then ClearMenu and FillMenu
        /// skip that group.
        /// </summary>
        private RibbonPageGroup ribbonPageGroupFirstEDeclarationsActions;
        private RibbonPageGroup ribbonPageGroupSecondEDeclarationsActions;

        /// <summary>
        /// Stores current hit info for drag operations
        /// </summary>
        private GridHitInfo downHitInfo;

        /// <summary>
        /// Parameterless constructor for designer use: no ribbon groups and no drag and drop.
        /// </summary>
        public EDeclarationDocumentsBrowserControl()
            : this(null, null, false) {
        }

        /// <summary>
        /// Editor events are hooked after InitializeComponent because the repository items are
        /// created there. Drag and drop handlers are attached only when allowDrop is true;
        /// otherwise the grid keeps its designer settings.
        /// </summary>
        public EDeclarationDocumentsBrowserControl(RibbonPageGroup ribbonPageGroupFirstEDeclarationsActions, RibbonPageGroup ribbonPageGroupSecondEDeclarationsActions, bool allowDrop) {
            this.ribbonPageGroupFirstEDeclarationsActions = ribbonPageGroupFirstEDeclarationsActions;
            this.ribbonPageGroupSecondEDeclarationsActions = ribbonPageGroupSecondEDeclarationsActions;
            InitializeComponent();
            repositoryItemCheckEditForColSelected.EditValueChanging += repositoryItemCheckEditForColSelected_EditValueChanging;
            repositoryItemHyperLinkEditForColUpoOrErrorsAction.Click += repositoryItemHyperLinkEditForColUpoOrErrorsAction_Click;
            repositoryItemHyperLinkEditForColEDeclarationFileName.Click += repositoryItemHyperLinkEditForColEDeclarationFileName_Click;
            if (allowDrop) {
                gridControlDocuments.AllowDrop = allowDrop;
                gridControlDocuments.DragOver += new DragEventHandler(this.gridControlDocuments_DragOver);
                gridControlDocuments.DragDrop += new DragEventHandler(this.gridControlDocuments_DragDrop);

                // Handle GridView events
                gridViewDocuments.MouseDown += new MouseEventHandler(this.gridViewDocuments_MouseDown);
                gridViewDocuments.MouseMove += new MouseEventHandler(this.gridViewDocuments_MouseMove);
            }
        }

        /// <summary>
        /// Both groups are cleared before the new folder is stored, so no items from the previous
        /// folder stay beside the new ones. The action column's visibility comes from the out flag
        /// of GetUpoOrErrorsActionCaption and stays false for a null folder, which also unbinds the
        /// grid. The first group is captioned "Zadania" and the second uses the folder's display
        /// name.
        /// </summary>
        public void SetFolder(BaseEDeclarationDocumentFolder folder) {
            ClearMenu(ribbonPageGroupFirstEDeclarationsActions, ribbonFirstMenuAddedItems);
            ClearMenu(ribbonPageGroupSecondEDeclarationsActions, ribbonSecondMenuAddedItems);
            Folder = folder;
            bool showUpoOrErrorsActionCaption = false;
            if (folder != null) {
                if (folder is FileAccessEDeclarationDocumentFolder) {
                    // For file-access folders the import date column is removed and the field set
                    // to null. After that the null check skips this block, and the column stays
                    // gone for any later folder shown by this control.
                    if (colDataAccessImportDate != null && gridViewDocuments.Columns.Contains(colDataAccessImportDate)) {
                        gridViewDocuments.Columns.Remove(colDataAccessImportDate);
                        colDataAccessImportDate = null;
                    }
                }
                bindingSourceDocuments.DataSource = folder.FolderDocumentsList;
                colUpoOrErrorsAction.Caption = folder.GetUpoOrErrorsActionCaption(out showUpoOrErrorsActionCaption);
                FillMenu(ribbonPageGroupFirstEDeclarationsActions, ribbonFirstMenuAddedItems, "Zadania", folder.GetReadOnlyFirstMenuDocumentsOperationItems());
                FillMenu(ribbonPageGroupSecondEDeclarationsActions, ribbonSecondMenuAddedItems, folder.DisplayFolderName, folder.GetReadOnlySecondMenuDocumentsOperationItems());
            } else {
                bindingSourceDocuments.DataSource = null;
            }
            colUpoOrErrorsAction.Visible = showUpoOrErrorsActionCaption;
        }

        /// <summary>
        /// The group is hidden first and stays hidden unless FillMenu adds at least one item. Each
        /// tracked item is unlinked from the group, removed from the ribbon's item collection and
        /// has its click handler detached, then the list is emptied.
        /// </summary>
        private void ClearMenu(RibbonPageGroup ribbonPageGroupEDeclarationsActions, List<BarItem> ribbonMenuAddedItems) {
            if (ribbonPageGroupEDeclarationsActions != null) {
                ribbonPageGroupEDeclarationsActions.Visible = false;
                if (ribbonMenuAddedItems.Any()) {
                    foreach (var item in ribbonMenuAddedItems) {
                        ribbonPageGroupEDeclarationsActions.ItemLinks.Remove(item);
                        ribbonPageGroupEDeclarationsActions.Ribbon.Items.Remove(item);
                        item.ItemClick -= barButtonItem_ItemClick;
                    }
                    ribbonMenuAddedItems.Clear();
                }
            }
        }

        /// <summary>
        /// Creates one BarButtonItem for each operation item and stores that item in Tag so
        /// barButtonItem_ItemClick can reach its handler. A null ImageIndex becomes -1, and the
        /// large image uses the same index. With a null item list only the caption is set and the
        /// group stays hidden.
        /// </summary>
        private void FillMenu(RibbonPageGroup ribbonPageGroupEDeclarationsActions, List<BarItem> ribbonMenuAddedItems, string menuText, IEnumerable<MenuDocumentsOperationItem> readOnlyMenuDocumentsOperationItems) {
            if (ribbonPageGroupEDeclarationsActions != null) {
                ribbonPageGroupEDeclarationsActions.Text = menuText;
                if (readOnlyMenuDocumentsOperationItems != null) {
                    BarButtonItem barButtonItem;
                    BarShortcut barShortcut;
                    foreach (var menuDocumentsOperationItem in readOnlyMenuDocumentsOperationItems) {
                        barButtonItem = new BarButtonItem { Tag = menuDocumentsOperationItem, Caption = menuDocumentsOperationItem.OperationName, ImageIndex = menuDocumentsOperationItem.ImageIndex ?? -1 };
                        barButtonItem.LargeImageIndex = barButtonItem.ImageIndex;
                        barButtonItem.ItemClick += barButtonItem_ItemClick;
                        barShortcut = UIHelper.GetItemShortcut(menuDocumentsOperationItem);
                        if (barShortcut != null)
                            barButtonItem.ItemShortcut = barShortcut;
                        if (!String.IsNullOrEmpty(menuDocumentsOperationItem.OperationTip))
                            UIHelper.SetBarItemSuperTip(barButtonItem, "{0}", menuDocumentsOperationItem.OperationTip);
                        ribbonPageGroupEDeclarationsActions.Ribbon.Items.Add(barButtonItem);
                        ribbonPageGroupEDeclarationsActions.ItemLinks.Add(barButtonItem);
                        ribbonMenuAddedItems.Add(barButtonItem);
                    }
                }
                // ClearMenu empties the list before each fill, so this shows the group only when
                // this fill added something.
                if (ribbonMenuAddedItems.Any()) {
                    ribbonPageGroupEDeclarationsActions.Visible = true;
                }
            }
        }

        /// <summary>
        /// A drop is accepted as a copy only when the data carries a DataRow; any other data shows
        /// the no-drop effect.
        /// </summary>
        private void gridControlDocuments_DragOver(object sender, DragEventArgs e) {
            e.Effect = e.Data.GetDataPresent(typeof(System.Data.DataRow)) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Moves a dropped row into the grid's DataTable by importing it and then deleting it from
        /// its own table. The drop is ignored when the grid's data source is not a DataTable, when
        /// no row is present, or when the row already belongs to that table.
        /// </summary>
        private void gridControlDocuments_DragDrop(object sender, DragEventArgs e) {
            GridControl gridControl = sender as GridControl;
            DataTable tableSource = gridControl.DataSource as DataTable;
            DataRow droppedRow = e.Data.GetData(typeof(System.Data.DataRow)) as DataRow;
            if ((droppedRow != null) && (tableSource != null) && (droppedRow.Table != tableSource)) {
                tableSource.ImportRow(droppedRow);
                droppedRow.Delete();
            }
        }

        /// <summary>
        /// Records a left-button press on a data row. Any held modifier key cancels it, so Ctrl or
        /// Shift clicks keep normal selection. A negative row handle means no data row was hit.
        /// </summary>
        private void gridViewDocuments_MouseDown(object sender, MouseEventArgs e) {
            downHitInfo = null;
            if (Control.ModifierKeys == Keys.None) {
                GridView view = sender as GridView;
                GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
                if (e.Button == MouseButtons.Left && hitInfo.RowHandle >= 0) {
                    downHitInfo = hitInfo;
                }
            }
        }

        /// <summary>
        /// The drag starts only after the pointer leaves a rectangle of SystemInformation.DragSize
        /// centred on the press point. Example: with a 4×4 drag size and a press at (100,50), the
        /// rectangle covers x 98–101 and y 48–51, so a move to (103,50) starts the drag.
        /// downHitInfo is cleared afterwards, so one press starts at most one drag.
        /// </summary>
        private void gridViewDocuments_MouseMove(object sender, MouseEventArgs e) {
            GridView view = sender as GridView;
            if (e.Button == MouseButtons.Left && downHitInfo != null) {
                Size dragSize = SystemInformation.DragSize;
                Rectangle dragRect = new Rectangle(new Point(downHitInfo.HitPoint.X - dragSize.Width / 2,
                    downHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);
                if (!dragRect.Contains(new Point(e.X, e.Y))) {
                    view.GridControl.DoDragDrop(GetDragData(), DragDropEffects.All);
                    downHitInfo = null;
                }
            }
        }

        /// <summary>
        /// The dragged data is the list the folder returns from GetDocumentsList(true), not the row
        /// under the pointer.
        /// </summary>
        private List<BaseEDeclarationDocument> GetDragData() {
            List<BaseEDeclarationDocument> result = Folder.GetDocumentsList(true);
            return result;
        }

        /// <summary>
        /// Commits any pending in-cell edit, such as the Selected check box, so callers read
        /// current values.
        /// </summary>
        public void CloseEditor() {
            gridViewDocuments.CloseEditor();
        }

        /// <summary>
        /// The editor is closed first so that a just-toggled check box is committed before the
        /// operation runs. The handler receives the ribbon sender and event args; an item with no
        /// handler does nothing.
        /// </summary>
        private void barButtonItem_ItemClick(object sender, ItemClickEventArgs e) {
            gridViewDocuments.CloseEditor();
            BarButtonItem barButtonItem = e.Item as BarButtonItem;
            MenuDocumentsOperationItem menuDocumentsOperationItem = barButtonItem.Tag as MenuDocumentsOperationItem;
            if (menuDocumentsOperationItem.OperationHandler != null)
                menuDocumentsOperationItem.OperationHandler(sender, e);
        }

        /// <summary>
        /// Copies the new check state to the focused row's document while the value is still
        /// changing. A null new value leaves Selected as it was. The focused row is used as the row
        /// being edited.
        /// </summary>
        private void repositoryItemCheckEditForColSelected_EditValueChanging(object sender, ChangingEventArgs e) {
            BaseEDeclarationDocument currentDocument = gridViewDocuments.GetRow(gridViewDocuments.FocusedRowHandle) as BaseEDeclarationDocument;
            if (currentDocument != null && e.NewValue != null)
                currentDocument.Selected = (bool)e.NewValue;
        }

        /// <summary>
        /// Dispatches on the link text shown in the cell. "Drukuj UPO" calls UpoReport.ShowReport,
        /// and "Pokaż błędy" opens the document's last validation error message in a viewer titled
        /// with its file name. Any other text does nothing, and an empty UpoOrErrorsAction returns
        /// before the switch. Exceptions are logged and shown to the user.
        /// </summary>
        private void repositoryItemHyperLinkEditForColUpoOrErrorsAction_Click(object sender, EventArgs e) {
            if (sender is HyperLinkEdit) {
                try {
                    HyperLinkEdit hyperLinkEdit = sender as HyperLinkEdit;
                    BaseEDeclarationDocument currentDocument = bindingSourceDocuments.Current as BaseEDeclarationDocument;
                    if (String.IsNullOrEmpty(currentDocument.UpoOrErrorsAction))
                        return;
                    switch (hyperLinkEdit.Text) {
                        case "Drukuj UPO":
                            UpoReport.ShowReport(currentDocument, true, false, true);
                            break;
                        case "Pokaż błędy":
                            string messageText = currentDocument.GetLastValidationErrorMessage();
                            string ownerText = "Podgląd błędów dokumentu";
                            MessageViewerForm messageViewerForm = new MessageViewerForm(currentDocument.FileName, messageText, false, false);
                            ViewsFactory.Instance.ShowMdiChildFormInContainerForm(messageViewerForm, ownerText, false);
                            break;
                    }
                } catch (Exception ex) {
                    Log.WriteError(ex);
                    string message = "Błąd wykonania akcji dla dokumentu";
                    string details = string.Format("Szczegóły:{0}{1}", Environment.NewLine, ex.Message);
                    LogEx.Instance.ShowMessage(details, message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Opens the body of the current document; the bool result of ViewEDeclarationDocumentBody
        /// is not used here.
        /// </summary>
        private void repositoryItemHyperLinkEditForColEDeclarationFileName_Click(object sender, EventArgs e) {
            if (sender is HyperLinkEdit) {
                ViewEDeclarationDocumentBody(bindingSourceDocuments.Current as BaseEDeclarationDocument);
            }
        }

        /// <summary>
        /// Fetches the body, which may turn formatXml to false, then shows it with the flag as it
        /// ends up. Returns true only when both steps succeed.
        /// </summary>
        private bool ViewEDeclarationDocumentBody(BaseEDeclarationDocument document) {
            bool result = false;
            string documentBody = null;
            bool formatXml = true;
            if (GetEDeclarationDocumentBody(document, out documentBody, ref formatXml))
                result = ViewEDeclarationDocumentBody(document, documentBody, formatXml);
            return result;
        }

        /// <summary>
        /// GetXmlBody returns the formatted body and passes the raw body out. If it throws while
        /// formatXml is true and a raw body was already assigned, the user is asked whether to show
        /// the raw text. Yes sets formatXml to false through ref and returns the raw body. In every
        /// other failure case an error is shown and false is returned with documentBody null.
        /// </summary>
        private bool GetEDeclarationDocumentBody(BaseEDeclarationDocument document, out string documentBody, ref bool formatXml) {
            var result = false;
            documentBody = null;
            string documentBodyOrig = null;

            try {
                documentBody = document.GetXmlBody(formatXml, out documentBodyOrig);
                result = true;
            } catch (Exception ex) {
                Log.WriteError(ex);
                string message = "Błąd pobrania zawartości dokumentu dla akcji podglądu";
                string details = null;
                var messageBodyBuilder = new StringBuilder();
                messageBodyBuilder.AppendFormat("Szczegóły:{0}{1}", Environment.NewLine, ex.Message);
                var canShowUnformatted = formatXml && !String.IsNullOrEmpty(documentBodyOrig);
                if (canShowUnformatted)
                    messageBodyBuilder.AppendFormat("{0}{0}Czy pokazać zawartość dokumentu bez próby formatowania jako XML?", Environment.NewLine);
                details = messageBodyBuilder.ToString();
                if (canShowUnformatted) {
                    if (LogEx.Instance.ShowMessage(details, message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                        formatXml = false;
                        documentBody = documentBodyOrig;
                        result = true;
                    }
                } else {
                    LogEx.Instance.ShowMessage(details, message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return result;
        }

        /// <summary>
        /// Opens the viewer as an MDI child and passes formatXml on to it. Any failure is logged
        /// and shown, and false is returned.
        /// </summary>
        private bool ViewEDeclarationDocumentBody(BaseEDeclarationDocument document, string documentBody, bool formatXml) {
            bool result = false;
            try {
                string ownerText = "Podgląd zawartości dokumentu";
                var messageViewerForm = new MessageViewerForm(document.FileName, documentBody, formatXml, false);
                ViewsFactory.Instance.ShowMdiChildFormInContainerForm(messageViewerForm, ownerText, false);
                result = true;
            } catch (Exception ex) {
                Log.WriteError(ex);
                string message = "Błąd wykonania akcji podglądu zawartości dokumentu";
                string details = string.Format("Szczegóły:{0}{1}", Environment.NewLine, ex.Message);
                LogEx.Instance.ShowMessage(details, message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return result;
        }

        /// <summary>
        /// Explicit interface member that delegates to GetFilteredData on the grid view.
        /// </summary>
        List<TRowBoundItemDataType> IFilteredDataFactory.GetFilteredData<TRowBoundItemDataType>() {
            return gridViewDocuments.GetFilteredData<TRowBoundItemDataType>();
        }

        /// <summary>
        /// Typed shortcut that goes through the interface member with BaseEDeclarationDocument as
        /// the row type.
        /// </summary>
        public List<BaseEDeclarationDocument> GetFilteredData() {
            return ((IFilteredDataFactory)this).GetFilteredData<BaseEDeclarationDocument>();
        }
    }
}
