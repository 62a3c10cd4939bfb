/*
 * Serializable Upo receive-status history entry that adds a nullable history ID, creation time and
 * external status ID to what BinaryDataHolder carries.
 */
using System;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common
{
    [Serializable]
    public class EDeclarationDocumentUpoReceiveStatusData : BinaryDataHolder
    {
        public Int32? EDeclarationDocumentUpoReceiveStatusHistoryID { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Int32? ExternalStatusID { get; set; }
    }
}
