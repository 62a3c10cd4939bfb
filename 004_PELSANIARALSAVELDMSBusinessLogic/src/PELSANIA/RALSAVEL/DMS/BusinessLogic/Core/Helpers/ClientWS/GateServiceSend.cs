using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ClientWS
{
    /// <summary>
    /// Udostępnia opcje wysłania pliku E-Deklaracji
    /// </summary>
    public class SendDocumentRequest : GateServiceUsageRequest
    {
        /// <summary>
        /// Podpisana zawartość wysyłanego pliku E-Deklaracji
        /// </summary>
        public byte[] FileContentSignedBinaryDataWithoutBom { get; set; }

        /// <summary>
        /// Zawiera ścieżkę do przesyłanego pliku.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Odwołanie do przeznaczenia celu wysyłki ze zmienna EnumEDeclarationSignatureType.
        /// </summary>
        public EnumEDeclarationSignatureType SignatureType { get; set; }
    }

    /// <summary>
    /// Udostępnia dane wyniku pliku E-Deklaracji
    /// </summary>
    public class SendDocumentResult
    {
        /// <summary>
        /// Opcje odebranego pliku.
        /// </summary>
        public SendDocumentRequest Request { get; set; }

        /// <summary>
        /// Odwołanie referencji otrzymanego pliku.
        /// </summary>
        public string RefId { get; set; }

        /// <summary>
        /// Identyfikator otrzymanej informacji.
        /// </summary>
        public int ExternalStatusID { get; set; }

        /// <summary>
        /// Opis otrzymanej informacji.
        /// </summary>
        public string ExternalStatusDescription { get; set; }

        /// <summary>
        /// Ścieżka otrzymanego pliku.
        /// </summary>
        public string FilePath
        {
            get
            {
                return Request == null ? null : Request.FilePath;
            }
        }

        /// <summary>
        /// Zwraca ciąg reprezentujący aktualny obiekt.
        /// </summary>
        /// <returns>
        /// Ciąg reprezentujący aktualny obiekt.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override string ToString()
        {
            // Every field is prefixed with '|', for example
            // "|filename=a.xml|refId=R1|status=200|statusOpis=OK". A missing Request gives an
            // empty filename.
            return string.Format("{0}filename={1}{0}refId={2}{0}status={3}{0}statusOpis={4}",
                                 '|', FilePath,
                                 RefId, ExternalStatusID, ExternalStatusDescription);
        }
    }
}
