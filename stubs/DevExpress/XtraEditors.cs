// Stand-in for DevExpress DevExpress.XtraEditors and DevExpress.XtraEditors.Controls (WinForms-based): only the members PELSANIA.RALSAVEL.DMS uses.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Only Appearance.BackColor is applied, and only once when the form loads; the DevExpress
    /// XtraForm paints itself with its skin and appearance settings.
    /// </summary>
    public class XtraForm : Form
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        protected override void OnLoad(EventArgs e)
        {
            if (Appearance.Options.UseBackColor)
            {
                BackColor = Appearance.BackColor;
            }
            base.OnLoad(e);
        }
    }

    public class XtraUserControl : UserControl
    {
    }

    /// <summary>
    /// Show passes straight through to the standard WinForms MessageBox, so the dialog is the plain
    /// system one rather than the skinned dialog that DevExpress XtraMessageBox draws.
    /// </summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        /// <summary>
        /// BorderStyle is stored but never applied to the underlying Panel, so NoBorder changes
        /// nothing on screen; in DevExpress, PanelControl.BorderStyle set to NoBorder removes the
        /// panel's border.
        /// </summary>
        public new BorderStyles BorderStyle { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        private string caption = "";
        private bool showCaption = true;

        public bool ShowCaption { get { return showCaption; } set { showCaption = value; base.Text = value ? caption : ""; } }

        public override string Text { get { return caption; } set { caption = value ?? ""; base.Text = showCaption ? caption : ""; } }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class SimpleButton : Button
    {
    }

    public class LabelControl : Label
    {
    }

    public class HyperLinkEdit : LinkLabel
    {
    }

    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties.Changed += () => ReadOnly = Properties.ReadOnly;
        }

        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();

        /// <summary>
        /// EditValue is backed by Text, so it always reads back a string, or an empty string after
        /// null is assigned: assigning 5 reads back "5". DevExpress TextEdit.EditValue keeps the
        /// object that was assigned.
        /// </summary>
        public object EditValue { get { return Text; } set { Text = value == null ? null : value.ToString(); } }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
        }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties.Changed += () => Text = Properties.Caption;
        }

        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Properties.Items.CollectionChanged += (s, e) =>
            {
                base.Items.Clear();
                base.Items.AddRange(Properties.Items.ToArray());
            };
        }

        public RepositoryItemComboBox Properties { get; } = new RepositoryItemComboBox();
    }

    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl()
        {
            Properties.Changed += () =>
            {
                Minimum = Properties.Minimum;
                Maximum = Properties.Maximum;
                Step = Properties.Step;
            };
        }

        public RepositoryItemProgressBar Properties { get; } = new RepositoryItemProgressBar();

        public int Position { get { return Value; } set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); } }
    }

    public class RadioGroup : Panel
    {
        private object editValue;

        public RadioGroup()
        {
            Properties.Items.CollectionChanged += (s, e) => CreateButtons();
        }

        public RepositoryItemRadioGroup Properties { get; } = new RepositoryItemRadioGroup();

        public object EditValue
        {
            get { return editValue; }
            set
            {
                editValue = value;
                foreach (RadioButton button in Controls)
                {
                    button.Checked = Equals(((RadioGroupItem)button.Tag).Value, value);
                }
            }
        }

        private void CreateButtons()
        {
            Controls.Clear();
            foreach (RadioGroupItem item in Properties.Items)
            {
                var button = new RadioButton { Text = item.Description, Tag = item, Checked = Equals(item.Value, editValue) };
                button.CheckedChanged += (s, e) =>
                {
                    if (button.Checked)
                    {
                        editValue = item.Value;
                    }
                };
                Controls.Add(button);
            }
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int count = Controls.Count;
            for (int i = 0; i < count; i++)
            {
                Controls[i].SetBounds(4, i * Height / count, Width - 8, Height / count);
            }
        }
    }

    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        public CheckedListBoxControl()
        {
            CheckOnClick = true;
            ItemCheck += (s, e) => ((CheckedListBoxItem)base.Items[e.Index]).State = e.NewValue;
            Items.CollectionChanged += (s, e) =>
            {
                base.Items.Clear();
                foreach (CheckedListBoxItem item in Items)
                {
                    item.Owner = this;
                    base.Items.Add(item, item.State);
                }
            };
        }

        public new CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();

        internal void UpdateCheckState(CheckedListBoxItem item)
        {
            int index = base.Items.IndexOf(item);
            if (index >= 0)
            {
                SetItemCheckState(index, item.State);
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

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder }

    public enum ButtonPredefines { Glyph, Combo }

    public enum StyleIndeterminate { Grayed, Unchecked, Inactive }

    /// <summary>
    /// Carries only NewValue: there is no OldValue and no Cancel, so a handler cannot veto the
    /// change. DevExpress ChangingEventArgs is cancelable and also exposes the old value.
    /// </summary>
    public class ChangingEventArgs : EventArgs
    {
        public ChangingEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; private set; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Glyph)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; private set; }
    }

    public class EditorButtonCollection : RangeCollection<EditorButton>
    {
    }

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; private set; }

        public string Description { get; private set; }
    }

    public class RadioGroupItemCollection : ObservableCollection<RadioGroupItem>
    {
        public void AddRange(RadioGroupItem[] items)
        {
            foreach (RadioGroupItem item in items)
            {
                Add(item);
            }
        }
    }

    public class ComboBoxItemCollection : ObservableCollection<object>
    {
    }

    public class CheckedListBoxItem
    {
        public CheckedListBoxItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        internal CheckedListBoxControl Owner { get; set; }

        internal CheckState State { get; set; }

        public object Value { get; private set; }

        public string Description { get; private set; }

        public CheckState CheckState
        {
            get { return State; }
            set
            {
                State = value;
                Owner?.UpdateCheckState(this);
            }
        }

        public override string ToString()
        {
            return Description;
        }
    }

    public class CheckedListBoxItemCollection : ObservableCollection<CheckedListBoxItem>
    {
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace DevExpress.XtraEditors.Registrator
{
    internal static class NamespacePlaceholder
    {
    }
}
