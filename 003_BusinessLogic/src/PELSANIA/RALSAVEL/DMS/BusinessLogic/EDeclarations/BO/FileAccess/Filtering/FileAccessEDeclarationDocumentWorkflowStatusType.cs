/*
 * Workflow status type used by the file-access folders; it passes everything to the base type.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering
{
    public class FileAccessEDeclarationDocumentWorkflowStatusType : BaseEDeclarationDocumentWorkflowStatusType
    {
        public FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType eDeclarationDocumentWorkflowStatusTypeID, EnumEDeclarationDocumentFolder? eDeclarationDocumentFolderID, int? externalStatusID, string code, string name, string description)
            : base(eDeclarationDocumentWorkflowStatusTypeID, eDeclarationDocumentFolderID, externalStatusID, code, name, description)
        {
        }
        /// <summary>
        /// Fills the remaining fields from the enum value alone: externalStatusID is its numeric
        /// value, code is its member name, name is its enum description, and description is null.
        /// For example, a member whose value is 3 gets externalStatusID 3.
        /// </summary>
        public FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType eDeclarationDocumentWorkflowStatusTypeID, EnumEDeclarationDocumentFolder? eDeclarationDocumentFolderID)
            : this(eDeclarationDocumentWorkflowStatusTypeID, eDeclarationDocumentFolderID, /*externalStatusID:*/ (int)eDeclarationDocumentWorkflowStatusTypeID, /*code:*/ eDeclarationDocumentWorkflowStatusTypeID.ToString(), EnumHelper.GetEnumDescription(eDeclarationDocumentWorkflowStatusTypeID), /*description:*/ null)
        {
        }
    }
}
