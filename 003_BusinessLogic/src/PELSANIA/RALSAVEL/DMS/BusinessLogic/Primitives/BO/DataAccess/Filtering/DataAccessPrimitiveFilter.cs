/*
 * Builds the tree of document kinds from the database and fills each kind's document list.
 * GetRootKindsList loads all kinds once and indexes them by ID. It then attaches each kind to the
 * root list or to its parent's children list. EnsureGetKindsDocuments walks the whole tree and
 * hands each kind the rows that GetPrefilteredDataSource grouped by kind ID.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering
{
	#region DataAccessPrimitiveFilter - zawiera dane filtru wyodrębnione z formy ekranowej. Zawiera również drzewo rodzajów dokumentów

	[Serializable]
	public class DataAccessPrimitiveFilter : BasePrimitiveFilter
	{
		#region Constructors

		internal DataAccessPrimitiveFilter(MainState parentMainState)
			: base(parentMainState)
		{
		}

		#endregion
		#region Public override methods

		public override BasePrimitiveDocumentKindsList GetRootKindsList(Boolean getKindsDocuments)
		{
			// The tree is built only while rootKindsList is null. Later calls return the existing
			// tree and skip loading documents even when getKindsDocuments is true.
			if (rootKindsList == null)
			{
				rootKindsList = new DataAccessPrimitiveDocumentKindsList(this, null);
				DataTable primitiveDocumentKindsDataTable = PrimitiveDocumentDbHelper.GetPrimitiveDocumentKindsDataTable(ParentMainState.RestrictedContextInstanceClone);

				// Sorting by parent ID puts the root kinds with a null parent first, because the
				// default comparer ranks null below every value. It also groups siblings so each
				// parent is looked up once per group, with names ordering the siblings.
				var primitiveDocumentKinds = primitiveDocumentKindsDataTable.AsEnumerable().Select(dataRow => new DataAccessPrimitiveDocumentKind(this, null, dataRow)).OrderBy(primitiveDocumentKind => primitiveDocumentKind.ParentPrimitiveDocumentKindID).ThenBy(primitiveDocumentKind => primitiveDocumentKind.DisplayKindName).ToList();

				// Every kind is indexed before any is attached, so a parent is found even when it
				// sorts after its children. A repeated kind ID makes Add throw.
				PrimitiveDocumentKindsByPrimitiveDocumentKindID.Clear();
				foreach (DataAccessPrimitiveDocumentKind primitiveDocumentKind in primitiveDocumentKinds)
				{
					BasePrimitiveDocumentKind basePrimitiveDocumentKind = primitiveDocumentKind;
					PrimitiveDocumentKindsByPrimitiveDocumentKindID.Add(basePrimitiveDocumentKind.PrimitiveDocumentKindID, basePrimitiveDocumentKind);
				}

				// Starting with a null parent ID and the root list sends the leading null-parent
				// kinds to the root list without a lookup. Example: rows A (no parent), B (no
				// parent) and C (parent A) put A and B in the root list. At C the parent ID
				// changes, A is looked up, and C goes into A.ChildrenKindsList.
				BasePrimitiveDocumentKind parentPrimitiveDocumentKind = null;
				EnumPrimitiveDocumentKind? parentPrimitiveDocumentKindID = null;

				DataAccessPrimitiveDocumentKindsList parentChildKindsList = rootKindsList as DataAccessPrimitiveDocumentKindsList;

				foreach (DataAccessPrimitiveDocumentKind primitiveDocumentKind in primitiveDocumentKinds)
				{
					BasePrimitiveDocumentKind basePrimitiveDocumentKind = primitiveDocumentKind;

					if (parentPrimitiveDocumentKindID != basePrimitiveDocumentKind.ParentPrimitiveDocumentKindID)
					{
						parentPrimitiveDocumentKindID = basePrimitiveDocumentKind.ParentPrimitiveDocumentKindID;

						parentPrimitiveDocumentKind = GetPrimitiveDocumentKindByPrimitiveDocumentKindID(parentPrimitiveDocumentKindID);

						parentChildKindsList = parentPrimitiveDocumentKind != null ? parentPrimitiveDocumentKind.ChildrenKindsList as DataAccessPrimitiveDocumentKindsList : null;
					}

					if (parentChildKindsList != null)
					{
						parentChildKindsList.AddNewKind(basePrimitiveDocumentKind);
					}
					else
					{
						// Reached when the lookup gives null for the parent ID, or when the
						// parent's children list is not a DataAccessPrimitiveDocumentKindsList.
						throw new ApplicationException("Nie udało się znaleźć kolekcji węzłów levelParentChildKindsList. Należy zweryfikować poprawność danych słownikowych oraz algorytm wypełniania drzewa rodzajów.");
					}
				}

				if (getKindsDocuments)
				{
					this.EnsureGetKindsDocuments();
				}
			}

			return rootKindsList;
		}

		#endregion
		#region Override methods

		protected override void EnsureGetKindsDocuments()
		{
			BasePrimitiveDocumentsList basePrimitiveDocumentsList = null;

			List<BasePrimitiveDocumentKind> primitiveDocumentKinds = this.rootKindsList.GetTotalKindsList();

			// Every kind in the tree, not only the root level, receives its own rows, which
			// GetKindDataRows picks from the grouped rows by kind ID.
			Dictionary<EnumPrimitiveDocumentKind, List<DataRow>> favoritePrimitiveDocuments = GetPrefilteredDataSource();

			if (favoritePrimitiveDocuments != null)
			{
				foreach (BasePrimitiveDocumentKind primitiveDocumentsKind in primitiveDocumentKinds)
				{
					BasePrimitiveDocumentKind basePrimitiveDocumentKind = primitiveDocumentsKind;

					List<DataRow> kindDataRows = GetKindDataRows(favoritePrimitiveDocuments, basePrimitiveDocumentKind.PrimitiveDocumentKindID);
					basePrimitiveDocumentsList = basePrimitiveDocumentKind.GetKindDocumentsList(kindDataRows);
				}
			}
			else
			{
				foreach (BasePrimitiveDocumentKind primitiveDocumentsKind in primitiveDocumentKinds)
				{
					BasePrimitiveDocumentKind basePrimitiveDocumentKind = primitiveDocumentsKind;

					basePrimitiveDocumentsList = basePrimitiveDocumentKind.KindDocumentsList;
				}
			}
		}

		#endregion
		#region Public methods

		public override Dictionary<EnumPrimitiveDocumentKind, List<DataRow>> GetPrefilteredDataSource()
		{
			Dictionary<EnumPrimitiveDocumentKind, List<DataRow>> favoriteKindsDataRows = new Dictionary<EnumPrimitiveDocumentKind, List<DataRow>>();

			// One query returns the rows for all kinds, and they are split by kind ID in table
			// order. Example: rows r1 (K1), r2 (K2) and r3 (K1) give K1 → [r1, r3] and K2 → [r2].
			// Rows with no kind ID are dropped, and an empty table gives an empty dictionary, not
			// null.
			DataTable favoriteDocumentsDataTable = PrimitiveDocumentDbHelper.GetPrimitiveDocumentsDataTable(this.ParentMainState.RestrictedContextInstanceClone, LayoutPagerStateManager, false, null);

			foreach (DataRow dataRow in favoriteDocumentsDataTable.Rows)
			{
				EnumPrimitiveDocumentKind? primitiveDocumentKindID = DataAccessPrimitiveDocument.GetPrimitiveDocumentKindIDFromDataRow(dataRow);

				if (primitiveDocumentKindID != null)
				{
					List<DataRow> kindDataRows = null;

					if (!favoriteKindsDataRows.ContainsKey(primitiveDocumentKindID.Value))
					{
						kindDataRows = new List<DataRow>();
						favoriteKindsDataRows.Add(primitiveDocumentKindID.Value, kindDataRows);
					}
					else
					{
						kindDataRows = favoriteKindsDataRows[primitiveDocumentKindID.Value];
					}

					kindDataRows.Add(dataRow);
				}
			}

			return favoriteKindsDataRows;
		}

		#endregion
	}

	#endregion
}
