/*
 * Keeps authorization data obtained from a certificate selector. A static copy shared by every
 * holder serves as a fallback when the selector returns nothing.
 */
using System.Security.Cryptography.X509Certificates;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning
{
    public class AuthorizationDataHolder : IXmlHolder
    {
        internal static AuthorizationData StaticAuthorizationData { get; private set; }

        public AuthorizationData AuthorizationData { get; set; }

        internal ICertificateSelector Selector { get; private set; }

        public void SelectStaticCertificate(ICertificateSelector selector)
        {
            AuthorizationData ad = selector.FillAuthorizationData(null);
            if (ad != null)
            {
                StaticAuthorizationData = ad;
            }
        }
        /// <summary>
        /// Creating any holder also clears the shared static copy for all holders.
        /// </summary>
        public AuthorizationDataHolder(ICertificateSelector selector)
        {
            Selector = selector;
            AuthorizationData = null;
            StaticAuthorizationData = null;
        }

        /// <summary>
        /// Passes the current data to the selector. A non-null result becomes the new shared copy.
        /// A null result is replaced by the shared copy, which may itself be null.
        /// </summary>
        public object EnsureCertificate(bool useStaticAuthorizationData)
        {
            AuthorizationData = Selector.FillAuthorizationData(AuthorizationData);
            if (AuthorizationData != null)
            {
                StaticAuthorizationData = AuthorizationData;
            }
            else
            {
                AuthorizationData = StaticAuthorizationData;
            }

            return AuthorizationData;
        }
    }
}
