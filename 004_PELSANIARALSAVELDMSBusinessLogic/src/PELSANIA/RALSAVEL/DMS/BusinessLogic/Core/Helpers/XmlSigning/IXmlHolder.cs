/*
 * Declares how a holder of extra XML document data picks a static certificate through an
 * ICertificateSelector and returns a certificate as a plain object, which callers must cast.
 */
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;
using System.Xml.XPath;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Properties;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning
{
    /// <summary>
    /// Rozszerzany interfejs przechowujący dodatkowe dane dotyczące dokumentu XML'owego.
    /// </summary>
    public interface IXmlHolder
    {
        void SelectStaticCertificate( ICertificateSelector selector );
        object EnsureCertificate(bool useStaticAuthorizationData);
    }
}
