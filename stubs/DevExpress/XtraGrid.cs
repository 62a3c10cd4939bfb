// Stand-in for DevExpress DevExpress.XtraGrid (+ .Columns, .Views.Base, .Views.Grid, .Views.Grid.ViewInfo) (WinForms-based): only the members PELSANIA.RALSAVEL.DMS uses.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        private BaseView mainView;
        private CurrencyManager dataManager;

        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                if (value != null)
                {
                    value.GridControl = this;
                }
            }
        }

        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();

        protected override void OnBindingContextChanged(EventArgs e)
        {
            HookDataManager();
            base.OnBindingContextChanged(e);
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            HookDataManager();
            base.OnDataSourceChanged(e);
        }

        // A BindingSource given a new list tells its CurrencyManager of the new metadata while the manager still holds the old
        // position; Mono's DataGridView then re-reads its rows and fails on a position past the new list's end. The grid the program
        // was written for takes such a swap with any row focused, so the manager re-reads the list (and brings its position in) first.
        private void HookDataManager()
        {
            if (dataManager != null)
            {
                dataManager.MetaDataChanged -= DataManager_MetaDataChanged;
            }
            dataManager = DataSource == null || BindingContext == null ? null : BindingContext[DataSource, DataMember ?? string.Empty] as CurrencyManager;
            if (dataManager != null)
            {
                dataManager.MetaDataChanged += DataManager_MetaDataChanged;
            }
        }

        private void DataManager_MetaDataChanged(object sender, EventArgs e)
        {
            if (dataManager.Position >= dataManager.Count)
            {
                dataManager.Refresh();
            }
        }
    }

    public class ViewRepositoryCollection : RangeCollection<BaseView>
    {
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum FilterPopupMode { Default, List, Date }

    /// <summary>
    /// AllowGroup is stored but never read, and the same goes for everything in
    /// OptionsColumnFilter. This grid has no grouping or filter UI, unlike the DevExpress GridView.
    /// </summary>
    public class OptionsColumn
    {
        public bool ReadOnly { get; set; }
        public bool FixedWidth { get; set; }
        public bool AllowSize { get; set; } = true;
        public DefaultBoolean AllowGroup { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
    }

    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public FilterPopupMode FilterPopupMode { get; set; }
    }

    public class GridColumn : Component
    {
        private string caption = "";
        private bool visible;

        internal ColumnView View { get; set; }

        public string Name { get; set; }

        public string FieldName { get; set; } = "";

        public string Caption { get { return caption; } set { caption = value; View?.RefreshColumns(); } }

        public bool Visible { get { return visible; } set { visible = value; View?.RefreshColumns(); } }

        public int VisibleIndex { get; set; } = -1;

        public int Width { get; set; } = 75;

        public string ToolTip { get; set; }

        public RepositoryItem ColumnEdit { get; set; }

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
            {
                Add(column);
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        private GridControl gridControl;

        protected bool Initializing { get; private set; }

        public string Name { get; set; }

        public BorderStyles BorderStyle { get; set; }

        public event MouseEventHandler MouseDown;

        public event MouseEventHandler MouseMove;

        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value)
                {
                    return;
                }
                gridControl = value;
                gridControl.MouseDown += (s, e) => MouseDown?.Invoke(this, e);
                gridControl.MouseMove += (s, e) => MouseMove?.Invoke(this, e);
                OnGridControlChanged();
            }
        }

        protected virtual void OnGridControlChanged()
        {
        }

        public void BeginInit()
        {
            Initializing = true;
        }

        public virtual void EndInit()
        {
            Initializing = false;
        }
    }

    public class ColumnView : BaseView
    {
        private IBindingList boundList;
        private PropertyDescriptorCollection boundProperties = PropertyDescriptorCollection.Empty;

        public ColumnView()
        {
            Columns.CollectionChanged += (s, e) =>
            {
                foreach (GridColumn column in Columns)
                {
                    column.View = this;
                }
                RefreshColumns();
            };
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        /// <summary>
        /// Gives -1 both when no grid is attached and when no cell is current. DevExpress reports
        /// GridControl.InvalidRowHandle when no row is focused, and there negative handles other
        /// than that one denote group rows.
        /// </summary>
        public int FocusedRowHandle { get { return GridControl == null ? -1 : GridControl.CurrentCellAddress.Y; } }

        public int DataRowCount { get { return GridControl == null ? 0 : GridControl.RowCount; } }

        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < DataRowCount ? GridControl.Rows[rowHandle].DataBoundItem : null;
        }

        public void CloseEditor()
        {
            GridControl?.EndEdit();
        }

        public override void EndInit()
        {
            base.EndInit();
            RefreshColumns();
        }

        protected override void OnGridControlChanged()
        {
            GridControl.CurrentCellDirtyStateChanged += (s, e) => PostCheckValue(GridControl.CurrentCell);
            GridControl.CellContentClick += (s, e) =>
            {
                DataGridViewCell cell = e.RowIndex < 0 ? null : GridControl[e.ColumnIndex, e.RowIndex];
                PostCheckValue(cell);
                GridColumn column = ColumnAt(cell);
                if (column != null && column.ColumnEdit is RepositoryItemHyperLinkEdit)
                {
                    using (var link = new HyperLinkEdit { Text = Convert.ToString(cell.Value) })
                    {
                        column.ColumnEdit.RaiseClick(link);
                    }
                }
            };
            GridControl.DataSourceChanged += (s, e) => BindList();
            BindList();
            RefreshColumns();
        }

        private void BindList()
        {
            if (boundList != null)
            {
                boundList.ListChanged -= BoundList_ListChanged;
            }
            boundList = GridControl.DataSource as IBindingList;
            if (boundList != null)
            {
                boundList.ListChanged += BoundList_ListChanged;
            }
        }

        private void BoundList_ListChanged(object sender, ListChangedEventArgs e)
        {
            PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(GridControl.DataSource);
            if (!properties.Cast<PropertyDescriptor>().Select(p => p.Name).SequenceEqual(boundProperties.Cast<PropertyDescriptor>().Select(p => p.Name)))
            {
                RefreshColumns();
            }
        }

        private void PostCheckValue(DataGridViewCell cell)
        {
            GridColumn column = ColumnAt(cell);
            if (column != null && column.ColumnEdit is RepositoryItemCheckEdit && !Equals(cell.EditedFormattedValue, cell.FormattedValue))
            {
                column.ColumnEdit.RaiseEditValueChanging(GridControl, new ChangingEventArgs(cell.EditedFormattedValue));
                GridControl.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private static GridColumn ColumnAt(DataGridViewCell cell)
        {
            return cell == null ? null : cell.OwningColumn.Tag as GridColumn;
        }

        private static bool IsCheckColumn(GridColumn column, PropertyDescriptorCollection properties)
        {
            PropertyDescriptor property = properties.Find(column.FieldName, false);
            return column.ColumnEdit is RepositoryItemCheckEdit
                || (column.ColumnEdit == null && property != null && (property.PropertyType == typeof(bool) || property.PropertyType == typeof(bool?)));
        }

        internal void RefreshColumns()
        {
            if (Initializing || GridControl == null)
            {
                return;
            }
            PropertyDescriptorCollection properties = boundProperties = ListBindingHelper.GetListItemProperties(GridControl.DataSource);
            GridControl.Columns.Clear();
            // Only Visible is checked here, and VisibleIndex just orders the columns; a visible
            // column left at -1 is placed first. In DevExpress, a VisibleIndex of -1 hides the
            // column. Changing VisibleIndex alone does not rebuild the columns here.
            foreach (GridColumn column in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                // Only check and hyperlink editors get a matching column type; any other
                // ColumnEdit, such as a combo box, falls back to a plain text box column.
                // DevExpress would show that repository item as the in-place editor.
                DataGridViewColumn gridColumn = IsCheckColumn(column, properties) ? new DataGridViewCheckBoxColumn()
                    : column.ColumnEdit is RepositoryItemHyperLinkEdit ? new DataGridViewLinkColumn()
                    : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                gridColumn.Tag = column;
                gridColumn.Name = column.Name;
                gridColumn.HeaderText = column.Caption;
                gridColumn.DataPropertyName = column.FieldName;
                gridColumn.ReadOnly = column.OptionsColumn.ReadOnly;
                gridColumn.ToolTipText = column.ToolTip;
                gridColumn.DefaultCellStyle.Format = column.DisplayFormat.FormatString;
                gridColumn.AutoSizeMode = column.OptionsColumn.FixedWidth ? DataGridViewAutoSizeColumnMode.None : DataGridViewAutoSizeColumnMode.Fill;
                gridColumn.FillWeight = column.Width;
                gridColumn.Width = column.Width;
                gridColumn.Resizable = column.OptionsColumn.AllowSize ? DataGridViewTriState.True : DataGridViewTriState.False;
                gridColumn.SortMode = column.OptionsColumn.AllowSort == DefaultBoolean.False ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic;
                GridControl.Columns.Add(gridColumn);
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;

    public class GridView : ColumnView
    {
        public GridHitInfo CalcHitInfo(Point pt)
        {
            DataGridView.HitTestInfo hit = GridControl.HitTest(pt.X, pt.Y);
            return new GridHitInfo(pt, hit.Type == DataGridViewHitTestType.Cell || hit.Type == DataGridViewHitTestType.RowHeader ? hit.RowIndex : int.MinValue);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        internal GridHitInfo(Point hitPoint, int rowHandle)
        {
            HitPoint = hitPoint;
            RowHandle = rowHandle;
        }

        public Point HitPoint { get; private set; }

        public int RowHandle { get; private set; }
    }
}
