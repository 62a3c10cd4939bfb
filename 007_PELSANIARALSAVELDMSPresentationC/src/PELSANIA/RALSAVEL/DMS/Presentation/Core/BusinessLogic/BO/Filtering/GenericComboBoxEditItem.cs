using System;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering
{
    /// <summary>
    /// Value and text pair for a combo box. Object Equals and GetHashCode are not overridden, so
    /// two items with equal values are still distinct list entries. IEquatable compares against a
    /// bare value, not against another item.
    /// </summary>
    [Serializable]
    public class GenericComboBoxEditItem<TValue> : IGenericComboBoxEditItem<TValue>, IComboBoxEditItem, IEquatable<TValue>
    {
        #region IComboBoxEditItem explicit interface members implementation

        object IComboBoxEditItem.Value
        {
            get { return Value; }
        }

        #endregion IComboBoxEditItem explicit interface members implementation

        #region IGenericComboBoxEditItem<TValue> implicit interface members implementation

        /// <summary>
        /// Gets the value of this <see cref="IGenericComboBoxEditItem{TValue}"/>.
        /// </summary>
        public TValue Value { get; protected set; }

        /// <summary>
        /// Gets the display text of this <see cref="IGenericComboBoxEditItem{TValue}"/>.
        /// </summary>
        public string DisplayText { get; protected set; }

        #endregion IGenericComboBoxEditItem<TValue> implicit interface members implementation

        #region GenericComboBoxEditItem methods

        //
        // Summary:
        //     Constructor.
        //
        public GenericComboBoxEditItem(TValue value, string displayText)
        {
            Value = value;
            DisplayText = displayText;
        }

        #endregion GenericComboBoxEditItem methods

        #region Object methods implementation

        bool IComboBoxEditItem.Equals(object otherValue)
        {
            object thisValue = ((IComboBoxEditItem)this).Value;
            // object.Equals treats two nulls as equal and compares boxed values by value. A boxed
            // 5L matches an item whose Value is 5L, but a boxed int 5 does not.
            return object.Equals(thisValue, otherValue);
        }

        /// <summary>
        /// Determines whether the specified object is equal to this one (current instance).
        /// </summary>
        /// <param name="otherValue">Value to compare with GenericComboBoxEditItem value.</param>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        public bool Equals(TValue otherValue)
        {
            return ((IComboBoxEditItem)this).Equals(otherValue);
        }

        public override string ToString()
        {
            // Lists that display items through ToString show this text.
            return DisplayText;
        }

        #endregion Object methods implementation
    }
}
