using System.Net;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers
{
    /// <summary>
    /// Przygotowanie bibliotek podpisu i połączeń SSL przed ich pierwszym użyciem.
    /// </summary>
    public static class SecureBlackBoxHelper
    {
        /// <summary>
        /// Przygotowanie podpisywania (certyfikaty z magazynu "MY", podpis SignedXml nie wymagają dodatkowej inicjalizacji).
        /// </summary>
        public static void InitSigning()
        {
        }

        /// <summary>
        /// Przygotowanie połączeń HTTPS z bramką (bramka wymaga TLS 1.2).
        /// </summary>
        public static void InitSSL()
        {
            // The |= adds TLS 1.2 to the protocols already enabled instead of replacing them. The
            // setting is process-wide.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }
    }
}
