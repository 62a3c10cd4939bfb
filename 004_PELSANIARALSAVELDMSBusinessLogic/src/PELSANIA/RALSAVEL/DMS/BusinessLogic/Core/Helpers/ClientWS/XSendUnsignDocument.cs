/*
 * Declares the per-call gate settings that every gate request carries, plus a request and result
 * pair for an unsigned upload; the result can render itself as a pipe-delimited line.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.API;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.pl.gov.edeklaracje.test_bramka;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ClientWS
{
    /// <summary>
    /// Read by GateServiceHolder.DoAction: a null or non-positive Timeout uses the configured
    /// default, a null UseSSLSecureBlackBox uses its config default, and UseTestGate selects the
    /// gate URL.
    /// </summary>
    public abstract class GateServiceUsageRequest
    {
        public int? Timeout { get; set; }
        public bool UseTestGate { get; set; }
        public bool? UseSSLSecureBlackBox { get; set; }
    }

    public class XSendUnsignDocumentRequest : GateServiceUsageRequest
    {
        public byte[] FileContentSignedBinaryDataWithoutBom { get; set; }
        public string FilePath { get; set; }
    }

    public class XSendUnsignDocumentResult
    {
        public XSendUnsignDocumentRequest Request { get; set; }
        public string RefId { get; set; }
        public int ExternalStatusID { get; set; }
        public string ExternalStatusDescription { get; set; }
        /// <summary>
        /// Returns null when no request is attached.
        /// </summary>
        public string FilePath
        {
            get
            {
                return Request != null ? Request.FilePath : null;
            }
        }
        public override string ToString()
        {
            // The '|' is written before each key, so output starts with it, e.g.
            // "|filename=a.xml|refId=R1|status=200|statusOpis=OK"; a null FilePath prints as
            // empty.
            return string.Format("{0}filename={1}{0}refId={2}{0}status={3}{0}statusOpis={4}", '|', FilePath, RefId, ExternalStatusID, ExternalStatusDescription);
        }
    }
}
