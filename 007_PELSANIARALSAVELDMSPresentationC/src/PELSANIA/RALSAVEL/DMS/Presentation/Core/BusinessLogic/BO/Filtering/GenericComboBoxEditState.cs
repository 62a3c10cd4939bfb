using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering
{
    /// <summary>
    /// Input state for one filter control. Constructors without items give TextBoxOnly with Items
    /// null, and those with items give ComboBoxOnly. The items list is kept by reference, so later
    /// changes made by the caller show through.
    /// </summary>
    [Serializable]
    public class GenericComboBoxEditState<TValue> : IGenericComboBoxEditState<TValue>
    {
        #region IComboBoxEditState explicit interface members implementation

        ICollection IComboBoxEditState.Items
        {
            get { return Items; }
        }

        object IComboBoxEditState.SelectedItemValue
        {
            get { return SelectedItemValue; }
            // Unboxing needs the exact type. A boxed int set on a long state throws
            // InvalidCastException, and null throws when TValue is a non-nullable value type.
            set { SelectedItemValue = (TValue)value; }
        }

        #endregion IComboBoxEditState explicit interface members implementation

        #region IGenericComboBoxEditState<TValue> implicit interface members implementation

        //
        // Summary:
        //     Gets a value indicating whether this IComboBoxEditState is read only.
        //
        public bool ReadOnly { get; protected set; }

        //
        // Summary:
        //     Gets a type of this IGenericComboBoxEditState.
        //
        public EnumComboBoxEditStateType StateType { get; protected set; }

        //
        // Summary:
        //     Gets the max length of current text box edit item.
        //
        public int? TextMaxLength
        {
            // Unlike the other properties, this can be set after construction;
            // ControlPropertiesStruct fills it this way.
            get;
            set;
        }

        public string ControlName { get; protected set; }
        public string Caption { get; protected set; }
        public string ToolTip { get; protected set; }

        //
        // Summary:
        //     Gets the list of IComboBoxEditItem for this IComboBoxEditState.
        //
        public List<IGenericComboBoxEditItem<TValue>> Items { get; protected set; }

        //
        // Summary:
        //     Gets the value of selected IGenericComboBoxEditItem for this IGenericComboBoxEditState.
        //
        public TValue SelectedItemValue { get; set; }

        #endregion IGenericComboBoxEditState<TValue> implicit interface members implementation

        #region GenericComboBoxEditState methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="controlName">Control name of the input.</param>
        /// <param name="caption">Caption of the input.</param>
        public GenericComboBoxEditState(string controlName, string caption)
            : this(false, controlName, caption, string.Empty)
        {

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="readOnly">Value indicating whether current control is read only</param>
        /// <param name="controlName">Control name of the input.</param>
        /// <param name="caption">Caption of the input.</param>
        /// <param name="toolTip">Tool Tip to use with input.</param>
        public GenericComboBoxEditState(bool readOnly, string controlName, string caption, string toolTip)
            : this(readOnly, EnumComboBoxEditStateType.TextBoxOnly, controlName, caption, toolTip, null)
        {

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="controlName">Control name of the input.</param>
        /// <param name="caption">Caption of the input.</param>
        /// <param name="items">Available <see cref="IGenericComboBoxEditItem{TValue}"/>.</param>
        public GenericComboBoxEditState(string controlName, string caption, List<IGenericComboBoxEditItem<TValue>> items)
            : this(false, controlName, caption, string.Empty, items)
        {

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="readOnly">Value indicating whether current control is read only</param>
        /// <param name="controlName">Control name of the input.</param>
        /// <param name="caption">Caption of the input.</param>
        /// <param name="items">Available <see cref="IGenericComboBoxEditItem{TValue}"/>.</param>
        public GenericComboBoxEditState(bool readOnly, string controlName, string caption, List<IGenericComboBoxEditItem<TValue>> items)
            : this(readOnly, EnumComboBoxEditStateType.ComboBoxOnly, controlName, caption, string.Empty, items)
        {

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="controlName">Control name of the input.</param>
        /// <param name="caption">Caption of the input.</param>
        /// <param name="toolTip">Tool Tip to use with input.</param>
        /// <param name="items">Avaliable <see cref="IGenericComboBoxEditItem{TValue}"/>.</param>
        public GenericComboBoxEditState(string controlName, string caption, string toolTip, List<IGenericComboBoxEditItem<TValue>> items)
            : this(false, controlName, caption, toolTip, items)
        {

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="readOnly">Value indicating whether current control is read only</param>
        /// <param name="controlName">Control name of the input.</param>
        /// <param name="caption">Caption of the input.</param>
        /// <param name="toolTip">Tool Tip to use with input.</param>
        /// <param name="items">Avaliable <see cref="IGenericComboBoxEditItem{TValue}"/>.</param>
        public GenericComboBoxEditState(bool readOnly, string controlName, string caption, string toolTip, List<IGenericComboBoxEditItem<TValue>> items)
            : this(readOnly, EnumComboBoxEditStateType.ComboBoxOnly, controlName, caption, toolTip, items)
        {

        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="readOnly">Value indicating whether current control is read only</param>
        /// <param name="stateType">State type of this GenericComboBoxEditState.</param>
        /// <param name="controlName">Control name of the input.</param>
        /// <param name="caption">Caption of the input.</param>
        /// <param name="toolTip">Tool Tip to use with input.</param>
        /// <param name="items">Available <see cref="IGenericComboBoxEditItem{TValue}"/>.</param>
        protected GenericComboBoxEditState(bool readOnly, EnumComboBoxEditStateType stateType, string controlName, string caption, string toolTip, List<IGenericComboBoxEditItem<TValue>> items)
        {
            ReadOnly = readOnly;
            StateType = stateType;
            ControlName = controlName;
            Caption = caption;
            ToolTip = toolTip;
            Items = items;
        }

        #endregion GenericComboBoxEditState methods

        #region Object methods override

        public override string ToString()
        {
            var result = new StringBuilder();

            result.Append("{");

            result.AppendFormat("ReadOnly: \"{0}\", ", ReadOnly);
            result.AppendFormat("StateType: \"{0}\", ", StateType);
            result.AppendFormat("ControlName: \"{0}\", ", ControlName);
            result.AppendFormat("Caption: \"{0}\", ", Caption);
            result.AppendFormat("ToolTip: \"{0}\", ", ToolTip);
            result.AppendFormat("Items.Count: {0}, ", Items != null ? Items.Count.ToString() : "null");
            // For a value-type TValue this is never null, so a default of 0 prints as 0.
            result.AppendFormat("SelectedItemValue: {0}", SelectedItemValue != null ? SelectedItemValue.ToString() : "null");

            result.Append("}");

            return result.ToString();
        }

        #endregion Object methods override
    }
}
