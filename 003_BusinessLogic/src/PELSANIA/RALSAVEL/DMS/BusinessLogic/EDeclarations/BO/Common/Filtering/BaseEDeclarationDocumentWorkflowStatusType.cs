/*
 * Immutable description of one workflow status type, holding its ID, an optional folder, an
 * optional external status ID, and a code, name and description. All of them are set once by the
 * constructor and exposed read-only. The folders holder keys its lookup dictionaries on the ID and
 * the external status ID and maps statuses to folders through the folder ID.
 */
using System;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering
{
    public abstract class BaseEDeclarationDocumentWorkflowStatusType
    {
        #region Properties

        public EnumEDeclarationDocumentWorkflowStatusType EDeclarationDocumentWorkflowStatusTypeID
        {
            get
            {
                return eDeclarationDocumentWorkflowStatusTypeID;
            }
        }

        /// <summary>
        /// Null means the status maps to no folder, and the holder's folder lookups then return
        /// null.
        /// </summary>
        public EnumEDeclarationDocumentFolder? EDeclarationDocumentFolderID
        {
            get
            {
                return eDeclarationDocumentFolderID;
            }
        }

        /// <summary>
        /// Null excludes the status from the holder's external-ID dictionary; two statuses with the
        /// same value make that dictionary's build throw.
        /// </summary>
        public Int32? ExternalStatusID
        {
            get
            {
                return externalStatusID;
            }
        }

        public String Code
        {
            get
            {
                return code;
            }
        }

        public String Name
        {
            get
            {
                return name;
            }
        }

        public String Description
        {
            get
            {
                return description;
            }
        }

        #endregion Properties

        #region Fields

        /// <summary>
        /// All fields are readonly, so the holder can cache dictionaries built from these instances
        /// without ever rebuilding them.
        /// </summary>
        private readonly EnumEDeclarationDocumentWorkflowStatusType eDeclarationDocumentWorkflowStatusTypeID;
        private readonly EnumEDeclarationDocumentFolder? eDeclarationDocumentFolderID;
        private readonly Int32? externalStatusID;
        private readonly String code;
        private readonly String name;
        private readonly String description;


        #endregion Fields

        #region Constructors


        /// <summary>
        /// Stores the arguments without validation; null strings and null optional IDs are accepted
        /// as given.
        /// </summary>
        public BaseEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType eDeclarationDocumentWorkflowStatusTypeID, EnumEDeclarationDocumentFolder? eDeclarationDocumentFolderID, Int32? externalStatusID, String code, String name, String description)
        {
            this.eDeclarationDocumentWorkflowStatusTypeID = eDeclarationDocumentWorkflowStatusTypeID;
            this.eDeclarationDocumentFolderID = eDeclarationDocumentFolderID;
            this.externalStatusID = externalStatusID;
            this.code = code;
            this.name = name;
            this.description = description;
        }


        #endregion Constructors
    }
}
