using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering
{
    /// <summary>
    /// Base for filter states built from a list of combo box edit states. Derived classes fill
    /// EditStates and decide which parameters each state produces.
    /// </summary>
    [Serializable]
    public abstract class BaseCommonFilterSelectorState : IFilterSelectorState
    {
        #region ISomeSelectorState explicit interface members implementation

        /// <summary>
        /// Adds some states to the SQL command as the parameters.
        /// </summary>
        /// <param name="sqlCmd">SQL command for which the state will be added.</param>
        public abstract void AddStateParameters(SqlCommand sqlCmd);

        #endregion ISomeSelectorState explicit interface members implementation

        #region BaseCommonFilterSelectorState properties

        /// <summary>
        /// Gets a list of all <see cref="IComboBoxEditState"/> interfaces created for current filtering.
        /// </summary>
        public List<IComboBoxEditState> EditStates { get; protected set; }

        #endregion BaseCommonFilterSelectorState properties

        #region Object methods override

        public override string ToString()
        {
            string editStatesStrings = null;
            if (EditStates != null)
            {
                // Null entries print as "null", so logging a partly built state does not throw.
                editStatesStrings = Strings.Join(", ", EditStates.Select(editState => editState != null ? editState.ToString() : "null"));
            }
            else
            {
                editStatesStrings = "null";
            }
            // Doubled braces are literal braces, giving for example {EditStates: a, null}.
            var result = string.Format("{{EditStates: {0}}}", editStatesStrings);
            return result;
        }

        #endregion Object methods override

        #region BaseCommonFilterSelectorState methods

        /// <summary>
        /// Tries to get a <see cref="IComboBoxEditState"/> from "EditStates" collection by the specified parameter.
        /// </summary>
        /// <param name="controlName">Parameter to use to get the <see cref="IComboBoxEditState"/>.</param>
        /// <returns>The <see cref="IComboBoxEditState"/> or null if such object is not found.</returns>
        protected IComboBoxEditState TryGetComboBoxEditStateByControlName(string controlName)
        {
            // EditStates must be set before this runs. The first state with a matching ControlName
            // wins, so a duplicated name hides the later states. No match returns null.
            var result = EditStates
                .FirstOrDefault(x => x.ControlName == controlName);

            return result;
        }

        /// <summary>
        /// Adds the some "like" (string) state to the SQL command as the parameter.
        /// </summary>
        /// <param name="sqlCmd">SQL command for which the state will be added.</param>
        /// <param name="controlName">Parameter to use to get the <see cref="IComboBoxEditState"/>.</param>
        /// <param name="maxLength">Proper parameter length.</param>
        /// <param name="parameterName">Parameter name for which the state will be added.</param>
        protected void AddStringValueForLikeFilterStateParameter(SqlCommand sqlCmd, string controlName, int maxLength, string parameterName)
        {
            // Defaults to VarChar. Use the other overload for NVarChar or other column types.
            AddStringValueForLikeFilterStateParameter(sqlCmd, controlName, maxLength, parameterName, SqlDbType.VarChar);
        }

        /// <summary>
        /// Adds the some "like" (string) state to the SQL command as the parameter.
        /// </summary>
        /// <param name="sqlCmd">SQL command for which the state will be added.</param>
        /// <param name="controlName">Parameter to use to get the <see cref="IComboBoxEditState"/>.</param>
        /// <param name="maxLength">Proper parameter length.</param>
        /// <param name="parameterName">Parameter name for which the state will be added.</param>
        /// <param name="parameterType">Parameter type for which the state will be added.</param>
        protected void AddStringValueForLikeFilterStateParameter(SqlCommand sqlCmd, string controlName, int maxLength, string parameterName, SqlDbType parameterType)
        {
            var targetEditState = TryGetComboBoxEditStateByControlName(controlName);
            if (targetEditState != null)
            {
                var stringValueForLikeFilter = MsSqlHelper.GetStringValueForLikeFilter(targetEditState.SelectedItemValue, maxLength);
                // If the state is missing or the converted value is empty, the parameter is left
                // off the command entirely instead of sending an empty pattern.
                if (!string.IsNullOrEmpty(stringValueForLikeFilter))
                {
                    MsSqlHelper.AddParameter(sqlCmd, parameterName, parameterType, maxLength, stringValueForLikeFilter);
                }
            }
        }

        #endregion BaseCommonFilterSelectorState methods
    }
}
