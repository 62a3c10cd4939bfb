namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ClientWS
{
    /// <summary>
    /// Poniższy obketka zawiera opcje przesłania dokumentu xml.
    /// </summary>
    public class ReceiveUpoResponseRequest : GateServiceUsageRequest
    {
        /// <summary>
        /// Odwołanie do otrzymanej referencji po przesłaniu xml.
        /// </summary>
        public string RefId { get; set; }
    }

    /// <summary>
    /// Poniższy obiekt zawiera dane o otrzymanym pliku.
    /// </summary>
    public class ReceiveUpoResponseResult
    {
        /// <summary>
        /// Opcje otrzymanych danych.
        /// </summary>
        public ReceiveUpoResponseRequest Request { get; set; }

        /// <summary>
        /// Identyfikator otrzymanej wiadomości.
        /// </summary>
        public int ExternalStatusID { get; set; }

        /// <summary>
        /// Opis otrzymanej wiadomości.
        /// </summary>
        public string ExternalStatusDescription { get; set; }

        /// <summary>
        /// Otrzymanie pliku Urzędowe Potwierdzenie Odbioru.
        /// </summary>
        public string Upo { get; set; }

        /// <summary>
        /// Refencja wiadomości.
        /// </summary>
        public string RefId
        {
            get
            {
                // Null when no request is attached, which prints as an empty refId in ToString.
                return Request == null ? null : Request.RefId;
            }
        }

        /// <summary>
        /// Tekstowa informacja.
        /// </summary>
        /// <returns>
        /// Ciąg reprezentujący aktualny obiekt.
        /// </returns>
        public override string ToString()
        {
            // Every field is prefixed with '|', for example
            // "|refId=R1|status=200|statusOpis=OK|upo=<xml>". Null values print as empty text.
            return string.Format("{0}refId={1}{0}status={2}{0}statusOpis={3}{0}upo={4}", '|', RefId, ExternalStatusID,
                                 ExternalStatusDescription, Upo);
        }
    }
}
