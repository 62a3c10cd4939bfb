/*
 * Turns a SecureBlackBox X.509 certificate into display strings: serial number, subject and issuer
 * names, validity dates and whether a private key is present. A static helper lists the
 * certificate's key usages as Polish labels. The constructor fills every text property once from
 * the certificate. With a null certificate, all of them stay null. Both static helpers also return
 * null for a null certificate, so callers can pass any list entry to them.
 */
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using SBUtils;
using SBX509;
using SBX509Ext;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning
{
    /// <summary>
    /// Obiekt danych certyfikatu
    /// </summary>
    public class CertificateData
    {
        /// <summary>
        /// Znacznik rozszerzenia użycia klucza.
        /// </summary>
        private const int KeyUsageExtension = 4;

        /// <summary>
        /// Certyfikat.
        /// </summary>
        public TElX509Certificate Certificate { get; private set; }

        /// <summary>
        /// Numer seryjny.
        /// </summary>
        public string SerialNumber { get; private set; }

        /// <summary>
        /// nazwa jednostki końcowej
        /// </summary>
        public string Subject { get; private set; }

        /// <summary>
        /// Wystawca.
        /// </summary>
        public string Issuer { get; private set; }

        /// <summary>
        /// Ważność od.
        /// </summary>
        public string ValidFrom { get; private set; }

        /// <summary>
        /// Ważnośc do.
        /// </summary>
        public string ValidTo { get; private set; }

        /// <summary>
        /// Czy istnieje klucz prywatny.
        /// </summary>
        public string PrivateKeyExists { get; private set; }

        /// <summary>
        /// Danych certyfikatu.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        public CertificateData(TElX509Certificate certificate)
        {
            Certificate = certificate;

            if (certificate != null)
            {
                // The serial number bytes are turned into text and then spaced with ' ' by the
                // library helpers.
                SerialNumber = __Global.BeautifyBinaryString(__Global.BinaryToString(certificate.SerialNumber), ' ');
                // The common name is preferred; when it is null or empty, the organization is
                // shown instead. The issuer on the next line follows the same rule.
                Subject = string.IsNullOrEmpty(certificate.SubjectName.CommonName) ? certificate.SubjectName.Organization : certificate.SubjectName.CommonName;
                Issuer = string.IsNullOrEmpty(certificate.IssuerName.CommonName) ? certificate.IssuerName.Organization : certificate.IssuerName.CommonName;
                ValidFrom = Strings.ToInvariantCultureDateString(certificate.ValidFrom);
                ValidTo = Strings.ToInvariantCultureDateString(certificate.ValidTo);
                PrivateKeyExists = GetPrivateKeyExists(certificate);
            }
        }

        /// <summary>
        /// Sprawdzanie czy istnieje klucz prywatny.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <returns></returns>
        public static string GetPrivateKeyExists(TElX509Certificate certificate)
        {
            // Three-way result: null when there is no certificate, otherwise "Tak" or "Nie" from
            // the library's private key flag.
            return certificate == null ? null : (certificate.PrivateKeyExists ? "Tak" : "Nie");
        }

        /// <summary>
        /// Wyszukiwanie właściwości.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <returns></returns>
        public static string GetUsage(TElX509Certificate certificate)
        {
            if (certificate == null)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            string separator = ", ";

            // The key-usage flags are read only when the extension's bit is set in Included.
            // Otherwise nothing is appended and the result is "Żadne".
            if ((certificate.Extensions.Included & KeyUsageExtension) == KeyUsageExtension)
            {
                TElKeyUsageExtension ext = certificate.Extensions.KeyUsage;

                // Each set flag appends its label and then the separator, in a fixed order from
                // digital signature to decipher-only. The output order therefore does not depend
                // on the certificate.
                if (ext.DigitalSignature)
                {
                    sb.Append("Podpis cyfrowy");
                    sb.Append(separator);
                }

                if (ext.NonRepudiation)
                {
                    sb.Append("Niezaprzeczalność");
                    sb.Append(separator);
                }

                if (ext.KeyEncipherment)
                {
                    sb.Append("Transport klucza");
                    sb.Append(separator);
                }

                if (ext.DataEncipherment)
                {
                    sb.Append("Szyfrowanie danych");
                    sb.Append(separator);
                }

                if (ext.KeyAgreement)
                {
                    sb.Append("Umowa klucza");
                    sb.Append(separator);
                }

                if (ext.KeyCertSign)
                {
                    sb.Append("Podpisywanie certyfikatu");
                    sb.Append(separator);
                }

                if (ext.CRLSign)
                {
                    sb.Append("Podpisywanie CRL (certyfikatów unieważnionych)");
                    sb.Append(separator);
                }

                if (ext.EncipherOnly)
                {
                    sb.Append("Tylko zaszyfrowanie");
                    sb.Append(separator);
                }

                if (ext.DecipherOnly)
                {
                    sb.Append("Tylko odszyfrowanie");
                    sb.Append(separator);
                }
            }

            // The trailing separator is cut off. With DigitalSignature and NonRepudiation set, the
            // builder holds "Podpis cyfrowy, Niezaprzeczalność, " and its last two characters are
            // dropped. An empty builder means no usage was found, which gives "Żadne".
            return sb.Length > 0 ? sb.ToString(0, sb.Length - separator.Length) : "Żadne";
        }
    }
}
