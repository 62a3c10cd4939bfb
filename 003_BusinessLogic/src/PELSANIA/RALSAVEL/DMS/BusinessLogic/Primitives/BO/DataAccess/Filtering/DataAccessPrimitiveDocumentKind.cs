/*
 * Represents one document kind node read from the database and linked into a tree of kind lists.
 * The DataRow constructor maps the kind's columns, including a nullable parent ID, onto the base
 * constructor. Children are created lazily as a DataAccessPrimitiveDocumentKindsList whose related
 * kind is this one. GetKindDocumentsList builds, caches or replaces the kind's document list
 * depending on DocumentsDetailsObservation.
 */
using System;
using System.Collections.Generic;
using System.Data;

using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering
{
	#region DataAccessPrimitiveDocumentKind

	/// <summary>
	/// Implementacja rodzaju dokumentu podstawowego pobierana ze źródła danych.
	/// </summary>
	[Serializable]
	public class DataAccessPrimitiveDocumentKind : BasePrimitiveDocumentKind
	{
		#region Private static class fieldNames - zbiór pol TABELA_RODZAJU_DOKUMENTU_PODSTAWOWEGO

		private static class FieldNames
		{
			public const String ID_RODZAJU_DOKUMENTU_PODSTAWOWEGO = "ID_RODZAJU_DOKUMENTU_PODSTAWOWEGO";
			public const String ID_NADRZEDNEGO_RODZAJU_DOKUMENTU_PODSTAWOWEGO = "ID_NADRZEDNEGO_RODZAJU_DOKUMENTU_PODSTAWOWEGO";
			public const String KOD = "KOD";
			public const String NAZWA = "NAZWA";
		}

		#endregion

		#region Public override properties

		/// <summary>
		/// Zmiana ChildrenKindsList na pobieraną ze źródła danych.
		/// </summary>
		public override BasePrimitiveDocumentKindsList ChildrenKindsList
		{
			get
			{
				// Created on first read and kept; this kind is passed to the list as its related
				// kind.
				if (childKindsList == null)
				{
					childKindsList = new DataAccessPrimitiveDocumentKindsList(this.PrimitiveFilter, this);
				}

				return childKindsList;
			}
		}

		#endregion

		#region Constructors

		public DataAccessPrimitiveDocumentKind(BasePrimitiveFilter primitiveFilter, BasePrimitiveDocumentKindsList parentKindsList, EnumPrimitiveDocumentKind primitiveDocumentKindID, EnumPrimitiveDocumentKind? parentPrimitiveDocumentKindID, String kindName, String codeName)
			: base(primitiveFilter, parentKindsList, primitiveDocumentKindID, parentPrimitiveDocumentKindID, kindName, codeName)
		{
		}

		/// <summary>
		/// NAZWA goes to kindName and KOD to codeName, matching the other constructor's parameter
		/// order. A NULL parent column yields a null parent ID, which the filter treats as a root
		/// kind.
		/// </summary>
		public DataAccessPrimitiveDocumentKind(BasePrimitiveFilter primitiveFilter, BasePrimitiveDocumentKindsList parentKindsList, DataRow dataRow)
			: this(primitiveFilter, parentKindsList, MsSqlHelper.GetStructAsEnumValue<Int32, EnumPrimitiveDocumentKind>(dataRow[FieldNames.ID_RODZAJU_DOKUMENTU_PODSTAWOWEGO]),
															  MsSqlHelper.GetNullableStructAsNullableEnumValue<Int32, EnumPrimitiveDocumentKind>(dataRow[FieldNames.ID_NADRZEDNEGO_RODZAJU_DOKUMENTU_PODSTAWOWEGO]),
															  MsSqlHelper.GetClassValue<String>(dataRow[FieldNames.NAZWA]),
															  MsSqlHelper.GetClassValue<String>(dataRow[FieldNames.KOD]))
		{
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Lets the owning kinds list re-point ParentKindsList after construction, since kinds
		/// built from rows by the filter start with a null parent list.
		/// </summary>
		internal void SetParentKindsList(BasePrimitiveDocumentKindsList parentKindsList)
		{
			this.ParentKindsList = parentKindsList;
		}

		#endregion

		#region Internal override methods

		internal override BasePrimitiveDocumentsList GetKindDocumentsList(List<DataRow> kindDataRows)
		{
			// Without observation the list is rebuilt from kindDataRows on every call. With
			// observation it is built once, and later calls return the cached list, ignoring the
			// rows passed in.
			if (!DocumentsDetailsObservation || kindDocumentsList == null)
			{
				if (kindDocumentsList != null)
				{
					// Detach from the list about to be replaced so it no longer raises ListChanged
					// into this kind.
					kindDocumentsList.ListChanged -= new System.ComponentModel.ListChangedEventHandler(this.KindDocumentsList_ListChanged);
				}

				kindDocumentsList = this.GetKindDocumentsList(DocumentsDetailsObservation, kindDataRows);

				if (DocumentsDetailsObservation)
				{
					kindDocumentsList.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.KindDocumentsList_ListChanged);
				}
			}

			return kindDocumentsList;
		}

		#endregion
		#region Private method GetKindDocumentsList

		private BasePrimitiveDocumentsList GetKindDocumentsList(Boolean detailsObservation, List<DataRow> kindDataRows)
		{
			return DataAccessPrimitiveDocumentsList.GetRelatedKindDocumentsList(this, detailsObservation, kindDataRows);
		}

		#endregion
	}

	#endregion
}
