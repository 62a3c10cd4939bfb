/*
 * Shows the documents of one e-declaration folder in a DevExpress grid, rebuilds two ribbon groups
 * with that folder's operations, and opens a UPO report, an error list or a document body from the
 * grid's hyperlink cells. SetFolder is the entry point: it removes the ribbon buttons added for
 * the previous folder, rebinds the grid to the new folder's document list and adds one button per
 * operation item. Each button keeps its operation item in Tag, so a single click handler can
 * dispatch to it. Ticking the checkbox writes Selected straight onto the focused document. When
 * drag-and-drop is enabled, dragging starts with the list of selected documents, and viewing a
 * body first fetches it and then opens a viewer; each of those two steps shows its own error
 * message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.App.Controls
{
    public partial class EDeclarationDocumentsBrowserControl : XtraUserControl
    {
        /// <summary>
        /// Folder last passed to SetFolder, or null. GetDragData reads its document list, so a drag
        /// is only meaningful after a non-null folder has been set.
        /// </summary>
        private BaseEDeclarationDocumentFolder Folder { get; set; }

        /// <summary>
        /// With no ribbon groups and no drag-and-drop, ClearMenu and FillMenu skip both groups
        /// because of their null checks.
        /// </summary>
        public EDeclarationDocumentsBrowserControl()
            : this(null, null, false)
        { }

        /// <summary>
        /// Buttons this control has put into each ribbon group, so that ClearMenu removes only
        /// these and leaves the group's other items alone.
        /// </summary>
        private List<BarItem> ribbonFirstMenuAddedItems = new List<BarItem>();
        private List<BarItem> ribbonSecondMenuAddedItems = new List<BarItem>();
        public EDeclarationDocumentsBrowserControl(RibbonPageGroup ribbonPageGroupFirstEDeclarationsActions, RibbonPageGroup ribbonPageGroupSecondEDeclarationsActions
            , bool allowDrop)
        {
            // InitializeComponent does not assign the two ribbon group fields, so these lines are
            // their only assignments; either may be null.
            this.ribbonPageGroupFirstEDeclarationsActions = ribbonPageGroupFirstEDeclarationsActions;
            this.ribbonPageGroupSecondEDeclarationsActions = ribbonPageGroupSecondEDeclarationsActions;

            // Must run before the subscriptions below, because the repository items and the grid
            // are created inside it.
            InitializeComponent();
            //event handlers
            repositoryItemCheckEditForColSelected.EditValueChanging += new ChangingEventHandler(repositoryItemCheckEditForColSelected_EditValueChanging);
            repositoryItemHyperLinkEditForColUpoOrErrorsAction.Click += new EventHandler(repositoryItemHyperLinkEditForColUpoOrErrorsAction_Click);
            repositoryItemHyperLinkEditForColEDeclarationFileName.Click += new EventHandler(repositoryItemHyperLinkEditForColEDeclarationFileName_Click);
            // Drag handlers are attached only when allowDrop is true; otherwise downHitInfo is
            // never set and no drag can start.
            if (allowDrop)
            {
                gridControlDocuments.AllowDrop = allowDrop;
                gridControlDocuments.DragOver += new DragEventHandler(gridControlDocuments_DragOver);
                gridControlDocuments.DragDrop += new DragEventHandler(gridControlDocuments_DragDrop);
                gridViewDocuments.MouseDown += new MouseEventHandler(gridViewDocuments_MouseDown);
                gridViewDocuments.MouseMove += new MouseEventHandler(gridViewDocuments_MouseMove);
            }
        }

        /// <summary>
        /// Menus are cleared before anything else, so passing null leaves both groups hidden and
        /// empty. showUpoOrErrorsAction stays false for a null folder, which hides the action
        /// column.
        /// </summary>
        public void SetFolder(BaseEDeclarationDocumentFolder folder)
        {
            ClearMenu(ribbonPageGroupFirstEDeclarationsActions, ribbonFirstMenuAddedItems);
            ClearMenu(ribbonPageGroupSecondEDeclarationsActions, ribbonSecondMenuAddedItems);

            this.Folder = folder;
            bool showUpoOrErrorsAction = false;
            if (folder != null)
            {
                bindingSourceDocuments.DataSource = folder.FolderDocumentsList;
                // The folder returns the column caption and sets the ref flag that decides below
                // whether the column is shown.
                colUpoOrErrorsAction.Caption = folder.GetUpoOrErrorsActionCaption(ref showUpoOrErrorsAction);
                FillMenu(ribbonPageGroupFirstEDeclarationsActions, ribbonFirstMenuAddedItems, "Zadania"
                    , folder.GetReadOnlyFirstMenuDocumentsOperationItems());
                FillMenu(ribbonPageGroupSecondEDeclarationsActions, ribbonSecondMenuAddedItems, folder.DisplayFolderName
                    , folder.GetReadOnlySecondMenuDocumentsOperationItems());
            }
            else
            {
                bindingSourceDocuments.DataSource = null;
            }
            colUpoOrErrorsAction.Visible = showUpoOrErrorsAction;
        }

        /// <summary>
        /// Hides the group, then removes each added button from the group's links and from the
        /// ribbon's item collection and detaches its click handler. Without this, repeated
        /// SetFolder calls would pile up buttons and handlers. A null group makes this a no-op.
        /// </summary>
        private void ClearMenu(RibbonPageGroup ribbonPageGroupEDeclarationsActions, List<BarItem> ribbonMenuAddedItems)
        {
            if (ribbonPageGroupEDeclarationsActions != null)
            {
                //... clear menu
                ribbonPageGroupEDeclarationsActions.Visible = false;
                if (ribbonMenuAddedItems.Any())
                {
                    foreach (BarItem item in ribbonMenuAddedItems)
                    {
                        ribbonPageGroupEDeclarationsActions.ItemLinks.Remove(item);
                        ribbonPageGroupEDeclarationsActions.Ribbon.Items.Remove(item);
                        // Removing a new delegate works because delegates for the same method and
                        // target compare equal, so the earlier subscription is found.
                        item.ItemClick -= new ItemClickEventHandler(barButtonItem_ItemClick);
                    }
                    ribbonMenuAddedItems.Clear();
                }
            }
        }

        /// <summary>
        /// Sets the group caption, adds one button per operation item, and shows the group only if
        /// the added list is non-empty. A folder with no items therefore leaves the group hidden,
        /// as ClearMenu left it.
        /// </summary>
        private void FillMenu(RibbonPageGroup ribbonPageGroupEDeclarationsActions, List<BarItem> ribbonMenuAddedItems, string menuText
            , IEnumerable<MenuDocumentsOperationItem> readOnlyMenuDocumentsOperationItems)
        {
            if (ribbonPageGroupEDeclarationsActions != null)
            {
                //... assign menu text
                ribbonPageGroupEDeclarationsActions.Text = menuText;

                //... add items to menu
                if (readOnlyMenuDocumentsOperationItems != null)
                {
                    BarButtonItem barButtonItem;
                    BarShortcut barShortcut;
                    foreach (MenuDocumentsOperationItem item in readOnlyMenuDocumentsOperationItems)
                    {
                        //create new menu item
                        barButtonItem = new BarButtonItem() { Tag = item, Caption = item.OperationName, ImageIndex = item.ImageIndex ?? -1 };
                        barButtonItem.LargeImageIndex = barButtonItem.ImageIndex;
                        barButtonItem.ItemClick += new ItemClickEventHandler(barButtonItem_ItemClick);

                        // The shortcut is optional; when the helper returns null the button simply
                        // has none.
                        barShortcut = UIHelper.GetItemShortcut(item);
                        if (barShortcut != null)
                        {
                            barButtonItem.ItemShortcut = barShortcut;
                        }

                        //add to ribbon menus list
                        ribbonPageGroupEDeclarationsActions.Ribbon.Items.Add(barButtonItem);
                        ribbonPageGroupEDeclarationsActions.ItemLinks.Add(barButtonItem);
                        ribbonMenuAddedItems.Add(barButtonItem);
                    }
                }

                if (ribbonMenuAddedItems.Any())
                {
                    ribbonPageGroupEDeclarationsActions.Visible = true;
                }
            }
        }

        /// <summary>
        /// Accepts the drop only when the data contains a DataRow, and shows Move in that case.
        /// </summary>
        private void gridControlDocuments_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DataRow)))
                e.Effect = DragDropEffects.Move;
            else
                e.Effect = DragDropEffects.None;
        }
        /// <summary>
        /// Copies the dragged row into the grid's DataTable and deletes it from its source table.
        /// Nothing happens when either is not found or when the row already belongs to that table.
        /// </summary>
        private void gridControlDocuments_DragDrop(object sender, DragEventArgs e)
        {
            GridControl grid = sender as GridControl;

            DataTable table = grid.DataSource as DataTable;
            DataRow row = e.Data.GetData(typeof(DataRow)) as DataRow;

            if (row != null && table != null && row.Table != table)
            {
                table.ImportRow(row);
                row.Delete();
            }
        }

        /// <summary>
        /// Hit info recorded on a left press over a data row. MouseMove compares the pointer
        /// against it to decide when a drag begins, and clears it afterwards.
        /// </summary>
        private GridHitInfo downHitInfo = null;
        private void gridViewDocuments_MouseDown(object sender, MouseEventArgs e)
        {
            downHitInfo = null;
            // Presses with a modifier key held never start a drag.
            if (Control.ModifierKeys != Keys.None)
                return;

            GridView view = sender as GridView;
            GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
            // RowHandle >= 0 keeps only real data rows; presses on headers, empty space or group
            // rows have negative handles and are ignored.
            if (e.Button == MouseButtons.Left && hitInfo.RowHandle >= 0)
            {
                downHitInfo = hitInfo;
            }
        }

        private void gridViewDocuments_MouseMove(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.Button == MouseButtons.Left && downHitInfo != null)
            {
                // The drag starts once the pointer leaves a box of SystemInformation.DragSize
                // centred on the press point. Example: size 4x4, press at (100,50) gives a box at
                // (98,48) whose X covers 98..101, so a move to (103,50) starts the drag.
                Size dragSize = SystemInformation.DragSize;
                Rectangle dragRect = new Rectangle(new Point(downHitInfo.HitPoint.X - dragSize.Width / 2,
                    downHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);

                if (!dragRect.Contains(new Point(e.X, e.Y)))
                {
                    view.GridControl.DoDragDrop(GetDragData(), DragDropEffects.All);
                    // Cleared after DoDragDrop returns so later moves with the button still held
                    // do not start a second drag.
                    downHitInfo = null;
                }
            }
        }

        /// <summary>
        /// Picks documents by their Selected flag rather than by grid focus, in the order of the
        /// folder's list. The result is empty when nothing is ticked.
        /// </summary>
        private List<BaseEDeclarationDocument> GetDragData()
        {
            List<BaseEDeclarationDocument> result = new List<BaseEDeclarationDocument>();
            foreach (BaseEDeclarationDocument item in Folder.FolderDocumentsList)
            {
                if (item.Selected)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        private void barButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Commits any open cell editor, such as a checkbox, so the operation sees current
            // values.
            gridViewDocuments.CloseEditor();

            BarButtonItem barButtonItem = e.Item as BarButtonItem;
            MenuDocumentsOperationItem menuDocumentsOperationItem = barButtonItem.Tag as MenuDocumentsOperationItem;

            if (menuDocumentsOperationItem.OperationHandler != null)
            {
                // Items without a handler produce buttons that do nothing when clicked.
                menuDocumentsOperationItem.OperationHandler(sender, e);
            }
        }

        /// <summary>
        /// Copies the new checkbox value to the focused document while it changes, without waiting
        /// for the grid to post it. A null new value leaves the flag unchanged.
        /// </summary>
        private void repositoryItemCheckEditForColSelected_EditValueChanging(object sender, ChangingEventArgs e)
        {
            BaseEDeclarationDocument baseEDeclarationDocument = gridViewDocuments.GetRow(gridViewDocuments.FocusedRowHandle) as BaseEDeclarationDocument;
            if (baseEDeclarationDocument != null && e.NewValue != null)
            {
                baseEDeclarationDocument.Selected = (bool)e.NewValue;
            }
        }

        private void repositoryItemHyperLinkEditForColUpoOrErrorsAction_Click(object sender, EventArgs e)
        {
            if (sender is DevExpress.XtraEditors.HyperLinkEdit)
            {
                try
                {
                    DevExpress.XtraEditors.HyperLinkEdit hyperLinkEdit = sender as DevExpress.XtraEditors.HyperLinkEdit;
                    BaseEDeclarationDocument baseEDeclarationDocument = bindingSourceDocuments.Current as BaseEDeclarationDocument;
                    // Documents with empty action text have no action, so the click is ignored.
                    if (String.IsNullOrEmpty(baseEDeclarationDocument.UpoOrErrorsAction))
                        return;

                    // The action is chosen by the link's displayed text; any other text does
                    // nothing.
                    switch (hyperLinkEdit.Text)
                    {
                        case "Drukuj UPO":
                            Reports.UpoReport.ShowReport(baseEDeclarationDocument);
                            break;

                        case "Pokaż błędy":
                            {
                                var f = new Forms.MessageViewerForm(String.Format("Podgląd błędów dokumentu \"{0}\"", baseEDeclarationDocument.FileName)
                                    , baseEDeclarationDocument.GetLastValidationErrorMessage(), false);
                                f.Show();
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged, then shown to the user with the exception message.
                    Log.WriteError(ex);
                    string caption = "Błąd wykonania akcji dla dokumentu";
                    caption = String.Format("{0} - {1}", AssemblyHelper.AssemblyTitle, caption);
                    string text = String.Format("Szczegóły:{0}{1}", Environment.NewLine, ex.Message);
                    LogEx.Instance.ShowMessage(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void repositoryItemHyperLinkEditForColEDeclarationFileName_Click(object sender, EventArgs e)
        {
            if (sender is DevExpress.XtraEditors.HyperLinkEdit)
            {
                ViewEDeclarationDocumentBody(bindingSourceDocuments.Current as BaseEDeclarationDocument);
            }
        }

        /// <summary>
        /// Returns true only when the body was obtained and the viewer opened.
        /// </summary>
        private bool ViewEDeclarationDocumentBody(BaseEDeclarationDocument document)
        {
            bool result = false;
            string DocumentBody = null;
            // Starts by requesting formatted XML; the fetch step may switch this to false when the
            // user accepts unformatted content.
            bool formatXml = true;

            if (GetEDeclarationDocumentBody(document, out DocumentBody, ref formatXml))
            {
                result = ViewEDeclarationDocumentBody(document, DocumentBody, formatXml);
            }

            return result;
        }

        /// <summary>
        /// GetXmlBody also returns the unformatted text through xmlDocumentBody. If the call then
        /// throws, that text can be offered instead. Returns true on success or when the user
        /// accepts the offer.
        /// </summary>
        private bool GetEDeclarationDocumentBody(BaseEDeclarationDocument document, out string documentBody, ref bool formatXml)
        {
            bool result = false;
            documentBody = null;
            string xmlDocumentBody = null;
            try
            {
                documentBody = document.GetXmlBody(formatXml, ref xmlDocumentBody);
                result = true;
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);

                string caption = "Błąd pobrania zawartości dokumentu dla akcji podglądu";
                caption = String.Format("{0} - {1}", AssemblyHelper.AssemblyTitle, caption);
                string text = null;
                System.Text.StringBuilder textBuilder = new System.Text.StringBuilder();
                textBuilder.AppendFormat("Szczegóły:{0}{1}", Environment.NewLine, ex.Message);
                bool askForUsingNotFormatedXmlContent = false;
                // The offer is made only when formatting was requested and some unformatted text
                // exists; otherwise a plain error message is shown and the result stays false.
                askForUsingNotFormatedXmlContent = formatXml && !String.IsNullOrEmpty(xmlDocumentBody);
                if (askForUsingNotFormatedXmlContent)
                {
                    textBuilder.AppendFormat("{0}{0}Czy pokazać zawartość dokumentu bez próby formatowania jako XML?", Environment.NewLine);
                }

                text = textBuilder.ToString();

                if (askForUsingNotFormatedXmlContent)
                {
                    if (LogEx.Instance.ShowMessage(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The flag is changed through ref so the caller opens the viewer without
                        // formatting.
                        formatXml = false;
                        documentBody = xmlDocumentBody;
                        result = true;
                    }
                }
                else
                {
                    LogEx.Instance.ShowMessage(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return result;
        }

        /// <summary>
        /// Opens a non-modal viewer titled with the file name, passing formatXml through. A failure
        /// is logged, shown, and returns false.
        /// </summary>
        private bool ViewEDeclarationDocumentBody(BaseEDeclarationDocument document, string documentBody, bool formatXml)
        {
            bool result = false;

            try
            {
                var f = new Forms.MessageViewerForm(String.Format("Podgląd zawartości dokumentu \"{0}\"", document.FileName), documentBody, formatXml);
                f.Show();
                result = true;
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                string caption = "Błąd wykonania akcji podglądu zawartości dokumentu";
                caption = String.Format("{0} - {1}", AssemblyHelper.AssemblyTitle, caption);
                string text = String.Format("Szczegóły:{0}{1}", Environment.NewLine, ex.Message);
                LogEx.Instance.ShowMessage(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return result;
        }
    }
}
