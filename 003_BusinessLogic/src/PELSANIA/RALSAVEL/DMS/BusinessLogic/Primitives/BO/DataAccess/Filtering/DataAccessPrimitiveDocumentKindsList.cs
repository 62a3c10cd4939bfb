/*
 * Holds the kinds at one level of the document kind tree, either the root level or one kind's
 * children. CreateNewKind builds DataAccessPrimitiveDocumentKind instances owned by this list.
 * AddNewKind re-points an existing kind's ParentKindsList to this list before the base class adds
 * it.
 */
using System;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering
{
	#region DataAccessPrimitiveDocumentKindsList - kolekcja rodzajów dokumentów podstawowych pobierana ze źródła danych

	/// <summary>
	/// Kolekcja rodzajów dokumentów podstawowych pobierana ze źródła danych.
	/// </summary>
	[Serializable]
	public class DataAccessPrimitiveDocumentKindsList : BasePrimitiveDocumentKindsList
	{
		#region Constructors

		/// <summary>
		/// relatedPrimitiveDocumentKind is the kind whose children this list holds; the filter
		/// builds the root list with null.
		/// </summary>
		public DataAccessPrimitiveDocumentKindsList(BasePrimitiveFilter primitiveFilter, BasePrimitiveDocumentKind relatedPrimitiveDocumentKind)
			: base(primitiveFilter, relatedPrimitiveDocumentKind)
		{
		}

		#endregion

		#region Public override methods

		/// <summary>
		/// CreateNewKind - metoda odpowiedzialna za utworzenie nowego elementu dziedziczącego po BasePrimitiveDocumentKind.
		/// </summary>
		protected override BasePrimitiveDocumentKind CreateNewKind(EnumPrimitiveDocumentKind primitiveDocumentKindID, EnumPrimitiveDocumentKind? parentPrimitiveDocumentKindID, String kindName, String codeName)
		{
			return new DataAccessPrimitiveDocumentKind(this.PrimitiveFilter, this, primitiveDocumentKindID, parentPrimitiveDocumentKindID, kindName, codeName);
		}

		/// <summary>
		/// AddNewKind - metoda odpowiedzialna za dodanie nowego istniejającego już rodzaju dokumentu na kolekcję.
		/// </summary>
		public override BasePrimitiveDocumentKind AddNewKind(BasePrimitiveDocumentKind primitiveDocumentKind)
		{
			// Only DataAccessPrimitiveDocumentKind instances get their parent list reset. For any
			// other kind the cast gives null, and that null is what base.AddNewKind receives.
			DataAccessPrimitiveDocumentKind dataAccessPrimitiveDocumentKind = primitiveDocumentKind as DataAccessPrimitiveDocumentKind;

			if (dataAccessPrimitiveDocumentKind != null)
			{
				dataAccessPrimitiveDocumentKind.SetParentKindsList(this);
			}

			return base.AddNewKind(dataAccessPrimitiveDocumentKind);
		}

		#endregion
	}

	#endregion
}
