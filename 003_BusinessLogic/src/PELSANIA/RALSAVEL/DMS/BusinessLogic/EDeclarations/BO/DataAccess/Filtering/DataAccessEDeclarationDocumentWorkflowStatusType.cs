/*
 * Maps one row of the workflow status-type table to a status type. The row gives the status ID, an
 * optional folder ID, an optional external send-status ID, and a code, name and description. The
 * row constructor is public and forwards the converted values to a private constructor, which
 * passes them to the base class.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using System.Data;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess.Filtering
{
	public class DataAccessEDeclarationDocumentWorkflowStatusType : BaseEDeclarationDocumentWorkflowStatusType
	{
		private static class FieldNames
		{
			public const string ID_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA = "ID_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA";
			public const string ID_FOLDERU_DOKUMENTU_EDEKLARACJA = "ID_FOLDERU_DOKUMENTU_EDEKLARACJA";
			public const string ID_ZEWNETRZNEGO_STATUSU_WYSLANIA = "ID_ZEWNETRZNEGO_STATUSU_WYSLANIA";
			public const string KOD = "KOD";
			public const string NAZWA = "NAZWA";
			public const string OPIS = "OPIS";
		}

		private DataAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType eDeclarationDocumentWorkflowStatusTypeID, EnumEDeclarationDocumentFolder? eDeclarationDocumentFolderID, int? externalStatusID, string code, string name, string description) : base(eDeclarationDocumentWorkflowStatusTypeID, eDeclarationDocumentFolderID, externalStatusID, code, name, description)
		{
		}

		/// <summary>
		/// The status ID is required, while the folder and external-status IDs may be null. The
		/// description column is cast with as string first, so DBNull or any non-string value
		/// reaches GetClassValue as null.
		/// </summary>
		public DataAccessEDeclarationDocumentWorkflowStatusType(DataRow dataRow)
			: this(MsSqlHelper.GetStructAsEnumValue<int, EnumEDeclarationDocumentWorkflowStatusType>(dataRow[FieldNames.ID_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA])
					, MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumEDeclarationDocumentFolder>(dataRow[FieldNames.ID_FOLDERU_DOKUMENTU_EDEKLARACJA])
				, MsSqlHelper.GetNullableStructValue<int>(dataRow[FieldNames.ID_ZEWNETRZNEGO_STATUSU_WYSLANIA])
				, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.KOD])
				, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NAZWA])
				, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.OPIS] as string))
		{
		}
	}
}
