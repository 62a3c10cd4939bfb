// Stand-in for DevExpress DevExpress.XtraBars.Ribbon (WinForms-based): only the members PELSANIA.RALSAVEL.DMS uses.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonControlStyle { Default, Office2007, Office2010 }

    public class RibbonForm : Form
    {
        public RibbonControl Ribbon { get; set; }

        public RibbonStatusBar StatusBar { get; set; }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return (Ribbon != null && Ribbon.ProcessShortcut(keyData)) || base.ProcessCmdKey(ref msg, keyData);
        }
    }

    public class RibbonQuickAccessToolbar
    {
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        /// <summary>
        /// Stored only; this stub never shows a customize menu, while DevExpress adds one to the
        /// quick access toolbar when this is set.
        /// </summary>
        public bool ShowCustomizeItem { get; set; }
    }

    public class ApplicationMenu : Component, ISupportInitialize
    {
        public ApplicationMenu(IContainer container)
        {
            container.Add(this);
            ItemLinks.Changed += (s, e) => Ribbon?.Rebuild();
        }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public string Name { get; set; }

        public RibbonControl Ribbon { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RibbonPageGroup : Component
    {
        private readonly GroupBox box = new GroupBox { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
        private readonly ToolStrip strip = new ToolStrip { Dock = DockStyle.None, GripStyle = ToolStripGripStyle.Hidden, CanOverflow = false, Location = new Point(3, 16) };
        private bool visible = true;

        public RibbonPageGroup()
        {
            box.Controls.Add(strip);
            ItemLinks.Changed += (s, e) => Rebuild();
        }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public string Name { get; set; }

        public string Text { get { return box.Text; } set { box.Text = value; } }

        public bool Visible { get { return visible; } set { visible = value; box.Visible = value; } }

        public RibbonControl Ribbon { get { return Page?.Ribbon; } }

        internal RibbonPage Page { get; set; }

        internal Control View { get { return box; } }

        internal void Rebuild()
        {
            if (Ribbon == null || !Ribbon.Initializing)
            {
                ItemLinks.Bind(strip.Items, Ribbon?.LargeImages as ImageCollection, true);
            }
        }
    }

    public class RibbonPageGroupCollection : RangeCollection<RibbonPageGroup>
    {
        private readonly RibbonPage page;

        internal RibbonPageGroupCollection(RibbonPage page)
        {
            this.page = page;
        }

        /// <summary>
        /// Only insertion rebuilds the page: a removed group's box stays shown until some other
        /// change rebuilds it, whereas DevExpress updates the ribbon on removal as well.
        /// </summary>
        protected override void InsertItem(int index, RibbonPageGroup item)
        {
            item.Page = page;
            base.InsertItem(index, item);
            page.Rebuild();
        }
    }

    public class RibbonPage : Component
    {
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };

        public RibbonPage()
        {
            Groups = new RibbonPageGroupCollection(this);
            View.Controls.Add(panel);
        }

        public RibbonPageGroupCollection Groups { get; }

        public string Name { get; set; }

        public string Text { get { return View.Text; } set { View.Text = value; } }

        internal RibbonControl Ribbon { get; set; }

        internal TabPage View { get; } = new TabPage();

        internal void Rebuild()
        {
            panel.Controls.Clear();
            foreach (RibbonPageGroup group in Groups)
            {
                panel.Controls.Add(group.View);
                group.Rebuild();
            }
        }
    }

    public class RibbonPageCollection : RangeCollection<RibbonPage>
    {
        private readonly RibbonControl ribbon;

        internal RibbonPageCollection(RibbonControl ribbon)
        {
            this.ribbon = ribbon;
        }

        /// <summary>
        /// As with groups, removing a page leaves its tab in place until the next ribbon rebuild;
        /// DevExpress removes it at once.
        /// </summary>
        protected override void InsertItem(int index, RibbonPage item)
        {
            item.Ribbon = ribbon;
            base.InsertItem(index, item);
            ribbon.Rebuild();
        }
    }

    /// <summary>
    /// Built from a ToolStrip header and a TabControl of pages, unlike the DevExpress ribbon, which
    /// paints its own tabs, groups and items.
    /// </summary>
    public class RibbonControl : Control, ISupportInitialize
    {
        private readonly ToolStrip head = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
        private readonly ToolStripDropDownButton applicationButton = new ToolStripDropDownButton();
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        private object applicationMenu, images, largeImages;
        private DefaultBoolean showApplicationButton = DefaultBoolean.Default;
        private Keys pendingKey;

        public RibbonControl()
        {
            Pages = new RibbonPageCollection(this);
            Dock = DockStyle.Top;
            Height = 144;
            head.Items.Add(applicationButton);
            Controls.Add(tabs);
            Controls.Add(head);
            Toolbar.ItemLinks.Changed += (s, e) => Rebuild();
            PageHeaderItemLinks.Changed += (s, e) => Rebuild();
        }

        public BarItem ExpandCollapseItem { get; } = new BarButtonItem();

        public BarItems Items { get; } = new BarItems();

        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();

        public BarItemLinkCollection PageHeaderItemLinks { get; } = new BarItemLinkCollection();

        public RibbonPageCollection Pages { get; }

        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        public object ApplicationButtonDropDownControl { get { return applicationMenu; } set { applicationMenu = value; Rebuild(); } }

        public string ApplicationButtonText { get { return applicationButton.Text; } set { applicationButton.Text = value; } }

        public DefaultBoolean ShowApplicationButton { get { return showApplicationButton; } set { showApplicationButton = value; Rebuild(); } }

        public object Images { get { return images; } set { images = value; Rebuild(); } }

        public object LargeImages { get { return largeImages; } set { largeImages = value; Rebuild(); } }

        public int MaxItemId { get; set; }

        /// <summary>
        /// Stored only and nothing here changes with it, whereas DevExpress paints the ribbon in
        /// the chosen style.
        /// </summary>
        public RibbonControlStyle RibbonStyle { get; set; }

        public bool ShowToolbarCustomizeItem { get; set; }

        public RibbonStatusBar StatusBar { get; set; }

        public RibbonViewInfo ViewInfo
        {
            get
            {
                TabPage page = tabs.SelectedTab;
                if (page == null)
                {
                    return null;
                }
                var panel = new RibbonPanelViewInfo(RectangleToClient(page.RectangleToScreen(page.ClientRectangle)));
                foreach (Control group in page.Controls[0].Controls.Cast<Control>().Where(c => c.Visible))
                {
                    panel.Groups.Add(new RibbonPageGroupViewInfo(RectangleToClient(group.RectangleToScreen(group.ClientRectangle))));
                }
                return new RibbonViewInfo(panel);
            }
        }

        internal bool Initializing { get; private set; }

        public void BeginInit()
        {
            Initializing = true;
        }

        public void EndInit()
        {
            Initializing = false;
            Rebuild();
            StatusBar?.Rebuild();
        }

        internal void Rebuild()
        {
            if (Initializing)
            {
                return;
            }
            var smallImages = images as ImageCollection;
            var menu = applicationMenu as ApplicationMenu;
            // The application button appears only when the drop-down control is an ApplicationMenu
            // and ShowApplicationButton is not False; DevExpress also accepts other drop-downs
            // such as a BackstageViewControl.
            applicationButton.Visible = menu != null && showApplicationButton != DefaultBoolean.False;
            menu?.ItemLinks.Bind(applicationButton.DropDownItems, smallImages, false);
            Toolbar.ItemLinks.Bind(head.Items, smallImages, false);
            PageHeaderItemLinks.Bind(head.Items, smallImages, false, ToolStripItemAlignment.Right);
            int selected = tabs.SelectedIndex;
            tabs.TabPages.Clear();
            foreach (RibbonPage page in Pages)
            {
                tabs.TabPages.Add(page.View);
                page.Rebuild();
            }
            if (selected >= 0 && selected < tabs.TabCount)
            {
                tabs.SelectedIndex = selected;
            }
        }

        internal bool ProcessShortcut(Keys keyData)
        {
            Keys keyCode = keyData & Keys.KeyCode;
            if (!Enabled || keyCode == Keys.ControlKey || keyCode == Keys.ShiftKey || keyCode == Keys.Menu)
            {
                return false;
            }
            IEnumerable<BarItem> links = Toolbar.ItemLinks.Concat(PageHeaderItemLinks).Concat(Pages.SelectMany(p => p.Groups).SelectMany(g => g.ItemLinks));
            if (applicationMenu is ApplicationMenu menu)
            {
                links = links.Concat(menu.ItemLinks);
            }
            List<BarItem> items = Items.Concat(links).Where(i => i.ItemShortcut != null && i.Visibility != BarItemVisibility.Never).Distinct().ToList();
            Keys first = pendingKey;
            pendingKey = Keys.None;
            BarItem hit = first != Keys.None
                ? items.FirstOrDefault(i => i.ItemShortcut.Key == first && i.ItemShortcut.SecondKey == keyData)
                : items.FirstOrDefault(i => i.ItemShortcut.Key == keyData && i.ItemShortcut.SecondKey == Keys.None);
            if (hit != null)
            {
                hit.PerformClick();
                return true;
            }
            if (first == Keys.None && items.Any(i => i.ItemShortcut.Key == keyData))
            {
                pendingKey = keyData;
                return true;
            }
            return false;
        }
    }

    public class RibbonStatusBar : StatusStrip
    {
        private RibbonControl ribbon;

        public RibbonStatusBar()
        {
            ShowItemToolTips = true;
            ItemLinks.Changed += (s, e) => Rebuild();
        }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public RibbonControl Ribbon { get { return ribbon; } set { ribbon = value; Rebuild(); } }

        internal void Rebuild()
        {
            if (ribbon == null || !ribbon.Initializing)
            {
                ItemLinks.Bind(Items, ribbon?.Images as ImageCollection, false);
            }
        }
    }
}

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public class RibbonViewInfo
    {
        internal RibbonViewInfo(RibbonPanelViewInfo panel)
        {
            Panel = panel;
        }

        public RibbonPanelViewInfo Panel { get; }
    }

    public class RibbonPanelViewInfo
    {
        internal RibbonPanelViewInfo(Rectangle bounds)
        {
            Bounds = bounds;
        }

        public Rectangle Bounds { get; }

        public RibbonPageGroupViewInfoCollection Groups { get; } = new RibbonPageGroupViewInfoCollection();
    }

    public class RibbonPageGroupViewInfoCollection : Collection<RibbonPageGroupViewInfo>
    {
    }

    public class RibbonPageGroupViewInfo
    {
        internal RibbonPageGroupViewInfo(Rectangle bounds)
        {
            Bounds = bounds;
        }

        public Rectangle Bounds { get; }
    }
}
