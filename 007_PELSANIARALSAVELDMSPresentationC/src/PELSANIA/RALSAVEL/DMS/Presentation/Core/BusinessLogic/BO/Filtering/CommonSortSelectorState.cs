/*
 * Holds the sort and page-size choices of a filtered list as three combo-box edit states and turns
 * the chosen values into SQL command parameters. The constructor fills the order and page-size
 * item lists and preselects a page size of 1000. The column state stays null until a caller
 * assigns one. AddStateParameters reads each state's SelectedItemValue and adds a parameter only
 * for a state that exists and carries a usable value, so a default choice adds nothing to the
 * command.
 */
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering
{
    [Serializable]
    public class CommonSortSelectorState : ISortSelectorState
    {
        #region ISortSelectorState explicit interface members implementation

        #region Public properties

        /// <summary>
        /// Gets or sets the column edit state.
        /// </summary>
        public IGenericComboBoxEditState<string> ColumnEditState { get; set; }

        /// <summary>
        /// Gets or sets the order edit state.
        /// </summary>
        public IGenericComboBoxEditState<bool?> OrderEditState { get; set; }

        /// <summary>
        /// Gets or sets the page size edit state.
        /// </summary>
        public IGenericComboBoxEditState<long> PageSizeEditState { get; set; }

        #endregion Public properties

        #endregion ISortSelectorState explicit interface members implementation

        #region Object methods override

        /// <summary>
        /// Both states are built with a null control name and caption and a fixed item list.
        /// ColumnEditState is not created here and remains null, which AddStateParameters tolerates
        /// by checking for null first.
        /// </summary>
        public CommonSortSelectorState()
        {
            // The null item is the default-sort choice. A new bool? selection starts as null, so
            // this item is selected at start and sends no order parameter.
            var orderEditStateItems = new List<IGenericComboBoxEditItem<bool?>>();
            orderEditStateItems.Add(new GenericComboBoxEditItem<bool?>(null, "-- Domyślne sortowanie --"));
            orderEditStateItems.Add(new GenericComboBoxEditItem<bool?>(false, "Rosnąco"));
            orderEditStateItems.Add(new GenericComboBoxEditItem<bool?>(true, "Malejąco"));
            OrderEditState = new GenericComboBoxEditState<bool?>(null, null, orderEditStateItems);

            var pageSizeEditStateItems = new List<IGenericComboBoxEditItem<long>>();
            pageSizeEditStateItems.Add(new GenericComboBoxEditItem<long>(0, "-- Nieokreślony rozmiar strony --"));
            pageSizeEditStateItems.Add(new GenericComboBoxEditItem<long>(10, "10"));
            pageSizeEditStateItems.Add(new GenericComboBoxEditItem<long>(100, "100"));
            pageSizeEditStateItems.Add(new GenericComboBoxEditItem<long>(1000, "1000"));
            pageSizeEditStateItems.Add(new GenericComboBoxEditItem<long>(10000, "10000"));
            pageSizeEditStateItems.Add(new GenericComboBoxEditItem<long>(100000, "100000"));
            PageSizeEditState = new GenericComboBoxEditState<long>(null, null, pageSizeEditStateItems);
            // The state constructor takes no selection, so it is set here. Without this line the
            // long default of 0 would pick the unspecified-size item and no row limit would be
            // sent.
            PageSizeEditState.SelectedItemValue = 1000;
        }

        public override string ToString()
        {
            var result = new StringBuilder();

            result.Append("{");

            result.AppendFormat("ColumnEditState: {0}, ", ColumnEditState.ToInvariantCultureStringOrNull());
            result.AppendFormat("OrderEditState: {0}, ", OrderEditState.ToInvariantCultureStringOrNull());
            result.AppendFormat("PageSizeEditState: {0}", PageSizeEditState.ToInvariantCultureStringOrNull());

            result.Append("}");

            return result.ToString();
        }

        #endregion Object methods override

        #region ISomeSelectorState explicit interface members implementation

        public virtual void AddStateParameters(SqlCommand sqlCmd)
        {
            if (ColumnEditState != null && !string.IsNullOrEmpty(ColumnEditState.SelectedItemValue))
            {
                // Passed to the helper as the parameter size; a null or empty column name was
                // already skipped by the check above.
                var maxLength = 128; // nvarchar(128)
                MsSqlHelper.AddParameter(sqlCmd, "@KOLUMNA_SORTOWANIA", SqlDbType.NVarChar, maxLength, ColumnEditState.SelectedItemValue);
            }
            // A false selection becomes bit 0 and true becomes bit 1. A null selection, the
            // default item, leaves the parameter out.
            if (OrderEditState != null && OrderEditState.SelectedItemValue.HasValue)
            {
                MsSqlHelper.AddParameter(sqlCmd, "@SORTOWANIE_MALEJACO", SqlDbType.Bit, OrderEditState.SelectedItemValue);
            }
            // Zero, the unspecified-size item, adds no limit. For example, the preselected 1000
            // gives @MAKSYMALNA_LICZBA_WIERSZY = 1000.
            if (PageSizeEditState != null && PageSizeEditState.SelectedItemValue > 0)
            {
                MsSqlHelper.AddParameter(sqlCmd, "@MAKSYMALNA_LICZBA_WIERSZY", SqlDbType.BigInt, PageSizeEditState.SelectedItemValue);
            }
        }

        #endregion ISomeSelectorState explicit interface members implementation
    }
}
