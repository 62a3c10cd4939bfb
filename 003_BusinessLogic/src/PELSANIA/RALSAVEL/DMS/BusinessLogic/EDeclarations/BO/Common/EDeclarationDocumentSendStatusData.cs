/*
 * Serializable record of one send-status history entry, holding a nullable history ID, creation
 * time, test-gate flag, RefId and external status ID.
 */
using System;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common
{
    [Serializable]
    public class EDeclarationDocumentSendStatusData
    {
        public Int32? EDeclarationDocumentSendStatusHistoryID { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Boolean? UseTestGate { get; set; }
        public String RefId { get; set; }
        public Int32? ExternalStatusID { get; set; }
    }
}
