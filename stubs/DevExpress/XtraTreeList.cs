// Stand-in for DevExpress DevExpress.XtraTreeList (+ .Nodes, .Columns) (WinForms-based): only the members PELSANIA.RALSAVEL.DMS uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum HitInfoType { None, Cell }

    public class TreeListHitInfo
    {
        internal TreeListHitInfo(TreeListNode node, HitInfoType hitInfoType)
        {
            Node = node;
            HitInfoType = hitInfoType;
        }

        public TreeListNode Node { get; private set; }

        public HitInfoType HitInfoType { get; private set; }
    }

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        internal FocusedNodeChangedEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; private set; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class VirtualTreeGetCellValueInfo
    {
        internal VirtualTreeGetCellValueInfo(object node, TreeListColumn column)
        {
            Node = node;
            Column = column;
        }

        public object Node { get; private set; }

        public TreeListColumn Column { get; private set; }

        public object CellData { get; set; }
    }

    public class VirtualTreeGetChildNodesInfo
    {
        internal VirtualTreeGetChildNodesInfo(object node)
        {
            Node = node;
        }

        public object Node { get; private set; }

        public IList Children { get; set; }
    }

    /// <summary>
    /// Has no members, and nothing here ever calls VirtualTreeSetCellValue, so edits are never
    /// passed back to the data. In DevExpress this info carries the node, the column and the new
    /// cell value.
    /// </summary>
    public class VirtualTreeSetCellValueInfo
    {
    }

    public class TreeListOptionsBehavior
    {
        public bool UseTabKey { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
    }

    public class TreeListOptionsPrint
    {
        public bool PrintPageHeader { get; set; } = true;
        public bool UsePrintStyles { get; set; }
    }

    public class TreeListOptionsSelection
    {
        public bool InvertSelection { get; set; }
    }

    /// <summary>
    /// These flags are stored but nothing reads them, and the TreeView draws no column headers,
    /// grid lines or indicator either way; in DevExpress they show or hide those parts of the
    /// TreeList.
    /// </summary>
    public class TreeListOptionsView
    {
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
    }

    public class TreeList : TreeView, ISupportInitialize
    {
        public interface IVirtualTreeListData
        {
            void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info);

            void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info);

            void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info);
        }

        private object dataSource;
        private object selectImageList;
        private readonly List<IBindingList> boundLists = new List<IBindingList>();

        public TreeList()
        {
            HideSelection = false;
        }

        public new BorderStyles BorderStyle { get; set; }

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();

        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();

        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();

        public TreeListOptionsPrint OptionsPrint { get; } = new TreeListOptionsPrint();

        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();

        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();

        public object SelectImageList
        {
            get { return selectImageList; }
            set
            {
                selectImageList = value;
                ImageList = value is ImageCollection ? ((ImageCollection)value).ImageList : value as ImageList;
            }
        }

        public new TreeListNodes Nodes { get { return new TreeListNodes(base.Nodes); } }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public object DataSource { get { return dataSource; } set { dataSource = value; LoadNodes(); } }

        public TreeListNode FocusedNode { get { return SelectedNode as TreeListNode; } set { SelectedNode = value; } }

        public new void ExpandAll()
        {
            BeginUpdate();
            foreach (TreeNode node in base.Nodes)
            {
                node.ExpandAll();
            }
            EndUpdate();
        }

        public void SetFocusedNode(TreeListNode node)
        {
            FocusedNode = node;
        }

        public object GetDataRecordByNode(TreeListNode node)
        {
            return node == null ? null : node.Data;
        }

        public TreeListNode FindNodeByFieldValue(string fieldName, object cellValue)
        {
            TreeListColumn column = Columns.FirstOrDefault(c => c.FieldName == fieldName);
            return column == null ? null : AllNodes(base.Nodes).FirstOrDefault(n => Equals(GetCellValue(n, column), cellValue));
        }

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            TreeViewHitTestInfo hit = HitTest(pt);
            // Only a label or image hit counts as Cell; clicks on the expand button, the indent or
            // empty space all give None. DevExpress reports distinct types for these, such as
            // Button for the expand button.
            bool onCell = hit.Node != null && (hit.Location == TreeViewHitTestLocations.Label || hit.Location == TreeViewHitTestLocations.Image);
            return new TreeListHitInfo(hit.Node as TreeListNode, onCell ? HitInfoType.Cell : HitInfoType.None);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(e.Node as TreeListNode));
        }

        private void LoadNodes()
        {
            object focused = FocusedNode == null ? null : FocusedNode.Data;
            foreach (IBindingList list in boundLists)
            {
                list.ListChanged -= List_ListChanged;
            }
            boundLists.Clear();
            BeginUpdate();
            base.Nodes.Clear();
            AddNodes(base.Nodes, dataSource as IList);
            EndUpdate();
            if (focused != null)
            {
                FocusedNode = AllNodes(base.Nodes).FirstOrDefault(n => n.Data == focused);
            }
        }

        private void AddNodes(TreeNodeCollection target, IList items)
        {
            if (items == null)
            {
                return;
            }
            if (items is IBindingList)
            {
                ((IBindingList)items).ListChanged += List_ListChanged;
                boundLists.Add((IBindingList)items);
            }
            IVirtualTreeListData virtualData = items as IVirtualTreeListData ?? dataSource as IVirtualTreeListData;
            foreach (object item in items)
            {
                var node = new TreeListNode(item, virtualData);
                node.Text = GetNodeText(node);
                target.Add(node);
                if (virtualData != null)
                {
                    var info = new VirtualTreeGetChildNodesInfo(item);
                    virtualData.VirtualTreeGetChildNodes(info);
                    AddNodes(node.Nodes.TreeNodes, info.Children);
                }
            }
        }

        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ListChangedEventHandler(List_ListChanged), sender, e);
                return;
            }
            if (e.ListChangedType != ListChangedType.ItemChanged)
            {
                LoadNodes();
                return;
            }
            object item = ((IList)sender)[e.NewIndex];
            foreach (TreeListNode node in AllNodes(base.Nodes).Where(n => n.Data == item))
            {
                node.Text = GetNodeText(node);
            }
        }

        private string GetNodeText(TreeListNode node)
        {
            // A node shows only the visible column with the lowest VisibleIndex, and falls back to
            // the item's ToString when no column is visible. The DevExpress TreeList shows one
            // cell for each visible column.
            TreeListColumn column = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).FirstOrDefault();
            object value = column == null ? node.Data : GetCellValue(node, column);
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// Cell values come only from IVirtualTreeListData; for a plain bound list this gives null,
        /// where DevExpress would read the FieldName property of the record. As a result,
        /// FindNodeByFieldValue finds nothing outside virtual mode, and such nodes show empty text
        /// whenever a visible column exists.
        /// </summary>
        private static object GetCellValue(TreeListNode node, TreeListColumn column)
        {
            if (node.VirtualData == null)
            {
                return null;
            }
            var info = new VirtualTreeGetCellValueInfo(node.Data, column);
            node.VirtualData.VirtualTreeGetCellValue(info);
            return info.CellData;
        }

        private static IEnumerable<TreeListNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                yield return node;
                foreach (TreeListNode child in AllNodes(node.Nodes.TreeNodes))
                {
                    yield return child;
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode : TreeNode
    {
        internal TreeListNode(object data, TreeList.IVirtualTreeListData virtualData)
        {
            Data = data;
            VirtualData = virtualData;
        }

        internal object Data { get; private set; }

        internal TreeList.IVirtualTreeListData VirtualData { get; private set; }

        public bool Expanded
        {
            get { return IsExpanded; }
            set
            {
                if (value)
                {
                    Expand();
                }
                else
                {
                    Collapse();
                }
            }
        }

        public bool HasChildren { get { return base.Nodes.Count > 0; } }

        public new TreeListNodes Nodes { get { return new TreeListNodes(base.Nodes); } }
    }

    public class TreeListNodes
    {
        internal TreeListNodes(TreeNodeCollection treeNodes)
        {
            TreeNodes = treeNodes;
        }

        internal TreeNodeCollection TreeNodes { get; private set; }

        public TreeListNode this[int index] { get { return (TreeListNode)TreeNodes[index]; } }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
    }

    public class TreeListColumn
    {
        public string Name { get; set; }

        public string FieldName { get; set; } = "";

        public string Caption { get; set; } = "";

        public bool Visible { get; set; }

        public int VisibleIndex { get; set; } = -1;

        public int Width { get; set; } = 50;

        public int MinWidth { get; set; }

        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
    }

    public class TreeListColumnCollection : RangeCollection<TreeListColumn>
    {
    }
}
