/*
 * Supplies the certificate used for signing: either one picked through an ICertificateSelector for
 * this holder, or one shared by all holders in a static field. EnsureCertificate picks lazily and
 * caches the result on the instance. Later calls therefore return the same certificate, whatever
 * flag they pass. The static certificate is filled either by SelectStaticCertificate or by the
 * first EnsureCertificate call that asks for it.
 */
using SBX509;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning
{
    /// <summary>
    /// Dostarczenie certyfikatu.
    /// </summary>
    public class CertificateHolder : IXmlHolder
    {
        #region Fields

        /// <summary>
        /// Shared by every holder in the process; once set, it is replaced only by another non-null
        /// selection.
        /// </summary>
        private static TElX509Certificate staticCertificate;

        #endregion

        #region Properties

        /// <summary>
        /// Statyczny certyfikat.
        /// </summary>
        internal static TElX509Certificate StaticCertificate
        {
            get { return staticCertificate; }
            private set { staticCertificate = value; }
        }

        /// <summary>
        /// Odwołanie do certyfikatu.
        /// </summary>
        internal TElX509Certificate Certificate { get; private set; }

        /// <summary>
        /// Selektor certyfikatu.
        /// </summary>
        internal ICertificateSelector Selector { get; private set; }

        #endregion

        #region Metods

        /// <summary>
        /// The select static certificate.
        /// </summary>
        /// <param name="selector">The selector.</param>
        public void SelectStaticCertificate(ICertificateSelector selector)
        {
            TElX509Certificate certificate = selector.SelectCertificate();

            // A null selection keeps the previous static certificate.
            if (certificate != null)
            {
                StaticCertificate = certificate;
            }
        }

        /// <summary>
        /// Dostarczenie certyfikatu z nakazaniem używanie statycznego.
        /// </summary>
        /// <param name="selector">The selector.</param>
        public CertificateHolder(ICertificateSelector selector)
        {
            Selector = selector;
        }

        /// <summary>
        /// Zastąpienie certyfikatu.
        /// </summary>
        /// <param name="useStaticCertificate">The use static certificate.</param>
        /// <returns></returns>
        public object EnsureCertificate(bool useStaticCertificate)
        {
            // Once this holder has a certificate, useStaticCertificate has no effect on later
            // calls.
            if (Certificate == null)
            {
                if (useStaticCertificate)
                {
                    if (StaticCertificate == null)
                    {
                        // With no static certificate yet, the selector is asked. A non-null answer
                        // is stored as static, so later holders asking for it skip the selector.
                        Certificate = Selector.SelectCertificate();

                        if (Certificate != null)
                        {
                            StaticCertificate = Certificate;
                        }
                    }
                    else
                    {
                        Certificate = StaticCertificate;
                    }
                }
                else
                {
                    // Without the static flag, the result stays with this holder only. A null
                    // answer leaves Certificate null, so the next call asks the selector again.
                    Certificate = Selector.SelectCertificate();
                }
            }

            return Certificate;
        }

        #endregion
    }
}
