/*
 * Describes combo box or text box editors used by the filter and sort selectors: an edit state
 * holds its items, selected value and display settings, and the generic variants add typed items
 * and a typed selected value on top of the untyped ones.
 */
using System;
using System.Collections;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering {
    public enum EnumComboBoxEditStateType {
        ComboBoxOnly = 0,
        TextBoxOnly = 1
    }

    public interface IComboBoxEditItem {
        #region Public Properties

        object Value { get; }
        string DisplayText { get; }

        #endregion Public Properties

        #region Public Methods

        bool Equals(object otherValue);

        /// <summary>
        /// An interface cannot force an override here: a class's public ToString inherited from
        /// object already satisfies this member.
        /// </summary>
        new string ToString();

        #endregion Public Methods
    }

    public interface IComboBoxEditState {
        #region Public Properties

        bool ReadOnly { get; }
        EnumComboBoxEditStateType StateType { get; }
        int? TextMaxLength { get; }
        string ControlName { get; }
        string Caption { get; }
        string ToolTip { get; }
        ICollection Items { get; }
        object SelectedItemValue { get; set; }

        #endregion Public Properties

        #region Public Methods

        new string ToString();

        #endregion Public Methods
    }

    public interface IGenericComboBoxEditState<TValue> : IComboBoxEditState {
        #region Public Properties

        /// <summary>
        /// Hides the untyped Items and SelectedItemValue, so implementers supply both;
        /// List&lt;T&gt; implements ICollection, so one list can back both views.
        /// </summary>
        new System.Collections.Generic.List<IGenericComboBoxEditItem<TValue>> Items { get; }
        new TValue SelectedItemValue { get; set; }

        #endregion Public Properties
    }

    public interface IGenericComboBoxEditItem<TValue> : IComboBoxEditItem, IEquatable<TValue> {
        #region Public Properties

        new TValue Value { get; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Has the same signature as IEquatable&lt;TValue&gt;.Equals, so a single method implements
        /// both.
        /// </summary>
        bool Equals(TValue otherValue);

        #endregion Public Methods
    }
}
