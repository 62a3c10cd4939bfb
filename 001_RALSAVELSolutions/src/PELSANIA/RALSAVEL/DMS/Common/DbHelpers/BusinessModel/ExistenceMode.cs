/*
 * Four existence modes numbered 0 to 3 in declaration order, with Any as the default zero value.
 */
namespace PELSANIA.RALSAVEL.DMS.Common.DbHelpers.BusinessModel
{
	public enum ExistenceMode
	{
		Any = 0,
		CreateIfNotExistsOnly,
		MustCreate,
		MustExist
	}
}
