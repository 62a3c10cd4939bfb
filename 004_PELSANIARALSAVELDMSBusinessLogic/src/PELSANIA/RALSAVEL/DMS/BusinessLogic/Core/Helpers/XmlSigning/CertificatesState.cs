/*
 * Builds display data for every certificate in the Windows certificate store "MY" when
 * constructed. Signing support is initialised first, then the store is opened. Each certificate is
 * wrapped in a CertificateData in store order, so list index i matches store index i.
 */
using System.Collections.Generic;
using SBX509;
using SBWinCertStorage;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning
{
    /// <summary>
    /// Kontener certyfikatów.
    /// </summary>
    public class CertificatesState
    {
        #region Properties

        /// <summary>
        /// Certyfikat.
        /// </summary>
        public TElX509Certificate Certificate { get; set; }

        /// <summary>
        /// Magazyn certyfikatów.
        /// </summary>
        private TElWinCertStorage WinCertStorage { get; set; }

        /// <summary>
        /// Całościowa tablica danych certyfikatu.
        /// </summary>
        public List<CertificateData> CertificatesDataList { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Kontener certyfikatów.
        /// </summary>
        public CertificatesState()
        {
            SecureBlackBoxHelper.InitSigning();

            WinCertStorage = new TElWinCertStorage();
            WinCertStorage.SystemStores.Text = "MY";

            // Capacity equals the store count because exactly one entry is added per certificate.
            CertificatesDataList = new List<CertificateData>(WinCertStorage.Count);

            for (int i = 0; i < WinCertStorage.Count; i++)
            {
                CertificatesDataList.Add(new CertificateData(WinCertStorage.get_Certificates(i)));
            }
        }

        #endregion
    }
}
