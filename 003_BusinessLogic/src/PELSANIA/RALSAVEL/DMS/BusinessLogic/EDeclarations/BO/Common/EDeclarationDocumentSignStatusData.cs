/*
 * Serializable sign-status history entry that adds a nullable history ID and creation time to what
 * BinaryDataHolder carries.
 */
using System;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common
{
    [Serializable]
    public class EDeclarationDocumentSignStatusData : BinaryDataHolder
    {
        public Int32? EDeclarationDocumentSignStatusHistoryID { get; set; }
        public DateTime? CreatedDate { get; set; }
    }
}
