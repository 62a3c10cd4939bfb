/*
 * A firm list item that passes its decimal firm ID and firm name to the generic combo-box item
 * base.
 */
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.Common
{
	public class BaseFirm : GenericComboBoxEditItem<decimal>
	{
		public BaseFirm(decimal firmID, string firmName)
			: base(firmID, firmName)
		{
		}
	}
}
