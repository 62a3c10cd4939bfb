/*
 * Turns one row of the binary data kinds dictionary table into a BaseBinaryDataKind. The
 * constructor reads four columns by name and converts each through MsSqlHelper. It passes them to
 * the base constructor, so the object carries the row's ID as EnumBinaryDataKind plus its code,
 * extension and name.
 */
using System;
using System.Data;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Dictionaries
{
	#region DataAccessBinaryDataKind - klasa odpowiedzialna za pobieranie i obsługę zawartości słownika XADES - Rodzaj danych binarnych.

	/// <summary>
	/// DataAccessBinaryDataKind - klasa odpowiedzialna za pobieranie i obsługę zawartości słownika XADES - Rodzaj danych binarnych.
	/// Identyfikowana jest po EnumBinaryDataKind
	/// </summary>
	[Serializable]
	public class DataAccessBinaryDataKind : BaseBinaryDataKind
	{
		#region Private static class fieldNames - zbiór pol TABELA_KLUCZOW_RODZAJOW_DANYCH_BINARNYCH

		/// <summary>
		/// Column names read from the DataRow; the DataRow indexer throws when a name here is
		/// missing from the table.
		/// </summary>
		private static class FieldNames
		{
			public const String ID_RODZAJU_DANYCH_BINARNYCH = "ID_RODZAJU_DANYCH_BINARNYCH";
			public const String KOD = "KOD";
			public const String ROZSZERZENIE = "ROZSZERZENIE";
			public const String NAZWA = "NAZWA";
		}

		#endregion

		#region Constructors

		public DataAccessBinaryDataKind(DataRow dataRow)
			: base(MsSqlHelper.GetStructAsEnumValue<Int32, EnumBinaryDataKind>(dataRow[FieldNames.ID_RODZAJU_DANYCH_BINARNYCH]),
					   MsSqlHelper.GetClassValue<String>(dataRow[FieldNames.KOD]),
					   MsSqlHelper.GetClassValue<String>(dataRow[FieldNames.ROZSZERZENIE]),
					   MsSqlHelper.GetClassValue<String>(dataRow[FieldNames.NAZWA]))
		{
		}

		#endregion
	}

	#endregion
}
