// Stand-in for DevExpress DevExpress.XtraBars (WinForms-based): only the members PELSANIA.RALSAVEL.DMS uses.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never }

    public enum BarItemLinkAlignment { Default, Left, Right }

    public enum BarStaticItemSize { None, Content, Spring }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public class BarShortcut
    {
        public BarShortcut(Keys key) : this(key, Keys.None)
        {
        }

        public BarShortcut(Keys key, Keys secondKey)
        {
            Key = key;
            SecondKey = secondKey;
        }

        public Keys Key { get; }

        public Keys SecondKey { get; }

        /// <summary>
        /// Stored only; neither ToString nor any view uses it, while DevExpress shows this text
        /// instead of the key names.
        /// </summary>
        public string DisplayString { get; set; }

        public override string ToString()
        {
            var converter = new KeysConverter();
            string text = converter.ConvertToString(Key);
            return SecondKey == Keys.None ? text : text + ", " + converter.ConvertToString(SecondKey);
        }
    }

    public class BarItemAppearance
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
    }

    internal sealed class LinkView
    {
        internal BarItem Item;
        internal BarItemLinkCollection Links;
        internal ImageCollection Images;
        internal bool Large;
    }

    public class BarItem : Component
    {
        private readonly List<ToolStripItem> views = new List<ToolStripItem>();
        private string caption;
        private int imageIndex = -1, largeImageIndex = -1;
        private BarItemVisibility visibility;
        private SuperToolTip superTip;

        public BarItem()
        {
            ItemAppearance.Normal.Changed += (s, e) => Refresh();
        }

        public event ItemClickEventHandler ItemClick;

        public string Caption { get { return caption; } set { caption = value; Refresh(); } }

        public int ImageIndex { get { return imageIndex; } set { imageIndex = value; Refresh(); } }

        public int LargeImageIndex { get { return largeImageIndex; } set { largeImageIndex = value; Refresh(); } }

        public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; Refresh(); } }

        public SuperToolTip SuperTip { get { return superTip; } set { superTip = value; Refresh(); } }

        public BarItemAppearance ItemAppearance { get; } = new BarItemAppearance();

        public BarShortcut ItemShortcut { get; set; }

        public BarItemLinkAlignment Alignment { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public object Tag { get; set; }

        internal void PerformClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }

        internal ToolStripItem NewView(BarItemLinkCollection links, ImageCollection images, bool large, ToolStripItemAlignment alignment)
        {
            ToolStripItem view = CreateView();
            view.Tag = new LinkView { Item = this, Links = links, Images = images, Large = large };
            view.Alignment = alignment;
            if (large)
            {
                view.TextImageRelation = TextImageRelation.ImageAboveText;
                view.ImageScaling = ToolStripItemImageScaling.None;
            }
            view.Click += (s, e) => PerformClick();
            views.Add(view);
            UpdateView(view);
            return view;
        }

        internal void DropView(ToolStripItem view)
        {
            views.Remove(view);
            view.Dispose();
        }

        protected virtual ToolStripItem CreateView()
        {
            return new ToolStripButton();
        }

        protected virtual void UpdateView(ToolStripItem view)
        {
            var link = (LinkView)view.Tag;
            view.Text = Caption;
            view.Visible = Visibility != BarItemVisibility.Never;
            view.Image = link.Images?.GetImage(link.Large ? LargeImageIndex : ImageIndex);
            // The SuperToolTip becomes a plain tooltip of its item texts joined by new lines;
            // DevExpress shows it as a formatted multi-part tooltip window.
            view.ToolTipText = SuperTip?.ToString();
            // Only ForeColor reaches the view; BackColor and Font are kept but never shown, while
            // DevExpress applies them when the matching Options flag is set.
            Color foreColor = ItemAppearance.Normal.ForeColor;
            if (foreColor.IsEmpty)
            {
                view.ResetForeColor();
            }
            else
            {
                view.ForeColor = foreColor;
            }
            if (Alignment == BarItemLinkAlignment.Right)
            {
                view.Alignment = ToolStripItemAlignment.Right;
            }
        }

        private void Refresh()
        {
            foreach (ToolStripItem view in views)
            {
                UpdateView(view);
            }
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    public class BarStaticItem : BarItem
    {
        public StringAlignment TextAlignment { get; set; }

        public BarStaticItemSize AutoSize { get; set; }

        protected override ToolStripItem CreateView()
        {
            return new ToolStripStatusLabel();
        }

        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            var label = (ToolStripStatusLabel)view;
            label.Spring = AutoSize == BarStaticItemSize.Spring;
            label.TextAlign = TextAlignment == StringAlignment.Near ? ContentAlignment.MiddleLeft : TextAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter;
            label.ImageAlign = label.TextAlign;
        }
    }

    public class BarItems : RangeCollection<BarItem>
    {
    }

    /// <summary>
    /// Holds the BarItem objects themselves; DevExpress wraps each added item in a BarItemLink
    /// carrying per-link settings such as BeginGroup.
    /// </summary>
    public class BarItemLinkCollection : Collection<BarItem>
    {
        internal event EventHandler Changed;

        protected override void InsertItem(int index, BarItem item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        internal void Bind(ToolStripItemCollection target, ImageCollection images, bool large, ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            foreach (ToolStripItem view in target.Cast<ToolStripItem>().Where(v => (v.Tag as LinkView)?.Links == this).ToList())
            {
                target.Remove(view);
                ((LinkView)view.Tag).Item.DropView(view);
            }
            foreach (BarItem item in this)
            {
                target.Add(item.NewView(this, images, large, alignment));
            }
        }
    }
}

namespace DevExpress.XtraBars.Localization
{
    internal static class NamespacePlaceholder
    {
    }
}
