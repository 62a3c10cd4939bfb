/*
 * Builds a firm item from a database row. MsSqlHelper converts the ID_FIRMY column to a decimal
 * and the NAZWA column to a string. FieldNames holds the row's column names, and this constructor
 * reads two of them.
 */
using System.Data;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.Common;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.DataAccess
{
	public class DataAccessFirm : BaseFirm
	{
		/// <summary>
		/// If the row lacks either column, the DataRow indexer throws before the base constructor
		/// runs.
		/// </summary>
		public DataAccessFirm(DataRow dataRow)
			: base(MsSqlHelper.GetStructValue<decimal>(dataRow[FieldNames.ID_FIRMY]),
				MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NAZWA]))
		{
			// Puste
		}

		#region FieldNames Item

		private static class FieldNames
		{
			public const string NUMER_WIERSZA = "NUMER_WIERSZA";
			public const string ID_FIRMY = "ID_FIRMY";
			public const string NAZWA = "NAZWA";
			public const string NAZWA_PELNA = "NAZWA_PELNA";
			public const string NIP = "NIP";
			public const string REGON = "REGON";
			public const string AKTYWNA = "AKTYWNA";
			public const string FAKIR = "FAKIR";
			public const string KAPER = "KAPER";
			public const string MAG = "MAG";
			public const string BEST = "BEST";
			public const string GANG = "GANG";
		}

		#endregion FieldNames Item
	}
}
