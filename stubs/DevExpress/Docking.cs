// Stand-in for DevExpress DevExpress.XtraBars.Docking (WinForms-based): only the members PELSANIA.RALSAVEL.DMS uses.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }

    public class DockManager : Component, ISupportInitialize
    {
        public DockManager(IContainer container)
        {
            container.Add(this);
            RootPanels = new DockPanelCollection(this);
        }

        public DockPanelCollection RootPanels { get; }

        public ContainerControl Form { get; set; }

        public object Images { get; set; }

        public StringCollection TopZIndexControls { get; } = new StringCollection();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class DockPanelCollection : RangeCollection<DockPanel>
    {
        private readonly DockManager manager;

        internal DockPanelCollection(DockManager manager)
        {
            this.manager = manager;
        }

        protected override void InsertItem(int index, DockPanel item)
        {
            item.Manager = manager;
            base.InsertItem(index, item);
        }
    }

    public class DockPanelOptions
    {
        private readonly ToolStripItem closeButton;

        internal DockPanelOptions(ToolStripItem closeButton)
        {
            this.closeButton = closeButton;
        }

        public bool ShowCloseButton { get { return closeButton.Available; } set { closeButton.Available = value; } }
    }

    public class ControlContainer : Panel
    {
    }

    public class DockPanel : Panel
    {
        private readonly ToolStrip captionBar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, CanOverflow = false };
        private readonly ToolStripLabel captionLabel = new ToolStripLabel();
        private Splitter splitter;
        private DockingStyle dock = DockingStyle.Float;
        private int imageIndex = -1;
        private DockManager manager;

        public DockPanel()
        {
            var closeButton = new ToolStripButton("\u00d7") { Alignment = ToolStripItemAlignment.Right };
            closeButton.Click += (s, e) => Close();
            captionBar.Items.AddRange(new ToolStripItem[] { captionLabel, closeButton });
            Options = new DockPanelOptions(closeButton);
            Controls.Add(captionBar);
        }

        public new DockingStyle Dock
        {
            get { return dock; }
            set
            {
                dock = value;
                // Float only clears WinForms docking, so the panel stays inside its parent, while
                // DevExpress moves a floating panel into its own float window; other styles map by
                // name, e.g. Left to DockStyle.Left.
                base.Dock = value == DockingStyle.Float ? DockStyle.None : (DockStyle)Enum.Parse(typeof(DockStyle), value.ToString());
                EnsureSplitter();
            }
        }

        public override string Text { get { return base.Text; } set { base.Text = value; captionLabel.Text = value; } }

        public int ImageIndex
        {
            get { return imageIndex; }
            set
            {
                imageIndex = value;
                captionLabel.Image = (Manager?.Images as ImageCollection)?.GetImage(value);
            }
        }

        public DockPanelOptions Options { get; }

        /// <summary>
        /// Only stored here; DevExpress uses it as the size of the panel's float window.
        /// </summary>
        public Size FloatSize { get; set; }

        public Size OriginalSize { get; set; }

        public Guid ID { get; set; }

        internal DockManager Manager { get { return manager; } set { manager = value; ImageIndex = imageIndex; } }

        public void Close()
        {
            Hide();
            splitter?.Hide();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is ControlContainer)
            {
                e.Control.Dock = DockStyle.Fill;
                e.Control.BringToFront();
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            EnsureSplitter();
        }

        private void EnsureSplitter()
        {
            DockStyle side = base.Dock;
            if (Parent == null || side == DockStyle.None || side == DockStyle.Fill)
            {
                return;
            }
            splitter = splitter ?? new Splitter();
            splitter.Dock = side;
            if (splitter.Parent != Parent)
            {
                Parent.Controls.Add(splitter);
            }
            Parent.Controls.SetChildIndex(splitter, Parent.Controls.GetChildIndex(this));
        }
    }
}
