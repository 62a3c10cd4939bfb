/*
 * Bundles a control's name, caption and maximum text length, and turns them into a text-box edit
 * state for string filters.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering
{
    public struct ControlPropertiesStruct
    {
        public readonly string ControlName;
        public readonly string ControlCaption;
        public readonly int ControlTextMaxLength;

        public ControlPropertiesStruct(string controlName, string controlCaption, int controlTextMaxLength)
        {
            ControlName = controlName;
            ControlCaption = controlCaption;
            ControlTextMaxLength = controlTextMaxLength;
        }

        /// <summary>
        /// When no length is given, -1 is stored. It is later copied as-is into TextMaxLength, so
        /// the state gets -1 rather than null.
        /// </summary>
        public ControlPropertiesStruct(string controlName, string controlCaption)
            : this(controlName, controlCaption, -1)
        {

        }

        /// <summary>
        /// The two-argument state constructor makes a writable TextBoxOnly state with an empty
        /// tooltip and no items.
        /// </summary>
        public static GenericComboBoxEditState<string> GetStringValueForLikeFilterState(ControlPropertiesStruct controlProperties)
        {
            var result = new GenericComboBoxEditState<string>(controlProperties.ControlName, controlProperties.ControlCaption)
            {
                TextMaxLength = controlProperties.ControlTextMaxLength
            };

            return result;
        }
    }
}
