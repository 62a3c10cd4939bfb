/*
 * A plain serializable data holder for one validation result: its success flag and message, a
 * schema location with a flag for whether one was given, and a history ID and creation date that
 * stay null until assigned.
 */
using System;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common
{
    [Serializable]
    public class EDeclarationDocumentValidationStatusData
    {
        public int? EDeclarationDocumentValidationStatusHistoryID { get; set; }
        public DateTime? CreatedDate { get; set; }
        public bool GivenSchemaLocationValidation { get; set; }
        public string SchemaLocation { get; set; }
        public bool ValidationSuccess { get; set; }
        public string ValidationMessage { get; set; }

        public EDeclarationDocumentValidationStatusData()
        {

        }
    }
}
