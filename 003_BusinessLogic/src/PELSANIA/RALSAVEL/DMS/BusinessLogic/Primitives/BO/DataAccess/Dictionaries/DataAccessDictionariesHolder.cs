/*
 * Loads two lookup dictionaries from the database on first access and keeps them for later reads.
 * Both properties follow one pattern: while the cached field is null they fetch a DataTable
 * through PrimitiveDocumentDbHelper with RestrictedContextInstanceClone, convert its rows and
 * store the result. The query therefore runs only while the field is unset, and later reads of the
 * same holder reuse the stored dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;

using Csla;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Dictionaries
{
	#region DataAccessDictionariesHolder - klasa odpowiedzialna za pobieranie słowników XADES ze źródła danych. Zdefiniowana jako root aggregate.

	/// <summary>
	/// DataAccessDictionariesHolder - klasa odpowiedzialna za pobieranie słowników XADES ze źródła danych. Zdefiniowana jako root aggregate.
	/// </summary>
	[Serializable]
	public class DataAccessDictionariesHolder : BaseDictionariesHolder
	{
		#region Constructors

		public DataAccessDictionariesHolder(RestrictedContext restrictedContextInstanceClone, IViewsFactory viewsFactoryInstance)
			: base(restrictedContextInstanceClone, viewsFactoryInstance)
		{
		}

		#endregion
		#region Public properties

		/// <summary>
		/// Lista rodzajów obiektów w kontekstach, w zależności od nazwy tabeli na którą odnosi się kontekst.
		/// </summary>
		public override Dictionary<String, String> ContextObjectKindNamesByTableName
		{
			get
			{
				// Table names are compared ignoring case, so a context on Documents or DOCUMENTS
				// gets the same kind name. ToDictionary throws when two rows share a table name in
				// that sense, or when NAZWA_TABELI is NULL, since as String turns DBNull into a
				// null key.
				if (contextObjectKindNamesByTableName == null)
				{
					DataTable contextObjectKindsMappingDataTable = PrimitiveDocumentDbHelper.GetContextObjectKindsMappingDataTable(this.RestrictedContextInstanceClone);
					contextObjectKindNamesByTableName = contextObjectKindsMappingDataTable.AsEnumerable().ToDictionary(dataRow => dataRow["NAZWA_TABELI"] as String, dataRow => dataRow["NAZWA_RODZAJU"] as String, StringComparer.InvariantCultureIgnoreCase);
				}

				return contextObjectKindNamesByTableName;
			}
		}

		/// <summary>
		/// Lista rodzajów danych binarnych identyfikowane po groupCode - rodzaj lokalnego dokumentu.
		/// </summary>
		public override Dictionary<EnumBinaryDataKind, BaseBinaryDataKind> BinaryDataKindsByBinaryDataKindID
		{
			get
			{
				if (binaryDataKindsByBinaryDataKindID == null)
				{
					// Each row becomes a DataAccessBinaryDataKind keyed by its BinaryDataKindID. A
					// repeated ID makes ToDictionary throw before the assignment, so the cache
					// stays null and the next read queries again.
					DataTable binaryDataKindsDataTable = PrimitiveDocumentDbHelper.GetBinaryDataKindsDataTable(this.RestrictedContextInstanceClone);

					List<DataAccessBinaryDataKind> binaryDataKinds = binaryDataKindsDataTable.AsEnumerable().Select(dataRow => new DataAccessBinaryDataKind(dataRow)).ToList();
					binaryDataKindsByBinaryDataKindID = binaryDataKinds.ToDictionary(kind => kind.BinaryDataKindID, kind => (BaseBinaryDataKind)kind);
				}

				return binaryDataKindsByBinaryDataKindID;
			}
		}

		#endregion
	}

	#endregion
}
