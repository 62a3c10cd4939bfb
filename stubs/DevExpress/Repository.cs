// Stand-in for DevExpress DevExpress.XtraEditors.Repository (WinForms-based): only the members PELSANIA.RALSAVEL.DMS uses.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool readOnly;

        internal event Action Changed;

        public string Name { get; set; }

        public bool AutoHeight { get; set; } = true;

        public bool ReadOnly { get { return readOnly; } set { readOnly = value; OnChanged(); } }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public BorderStyles BorderStyle { get; set; }

        public event EventHandler Click;

        public event ChangingEventHandler EditValueChanging;

        internal void RaiseClick(object sender)
        {
            Click?.Invoke(sender, EventArgs.Empty);
        }

        internal void RaiseEditValueChanging(object sender, ChangingEventArgs e)
        {
            EditValueChanging?.Invoke(sender, e);
        }

        protected void OnChanged()
        {
            Changed?.Invoke();
        }

        /// <summary>
        /// Empty here, so initialization is not tracked and each setter below raises Changed at
        /// once; the DevExpress item records that it is initializing until EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;

        public RepositoryItemButtonEdit VistaTimeProperties { get; } = new RepositoryItemButtonEdit();
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string caption = "";

        public string Caption { get { return caption; } set { caption = value; OnChanged(); } }

        public StyleIndeterminate NullStyle { get; set; }
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItem
    {
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        private int minimum, maximum = 100, step = 10;

        public int Minimum { get { return minimum; } set { minimum = value; OnChanged(); } }

        public int Maximum { get { return maximum; } set { maximum = value; OnChanged(); } }

        public int Step { get { return step; } set { step = value; OnChanged(); } }
    }

    public class RepositoryItemCollection : RangeCollection<RepositoryItem>
    {
    }
}
