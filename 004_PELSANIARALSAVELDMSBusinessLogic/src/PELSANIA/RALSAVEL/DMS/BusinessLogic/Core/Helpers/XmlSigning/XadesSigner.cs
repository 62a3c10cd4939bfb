/*
 * Creates and removes XML signatures carrying XAdES qualifying properties. Signing loads the text
 * into an XmlDocument, takes the certificate from Holder and calls SignDocument. SignDocument
 * builds a ds:Signature with one reference to the whole document and one to xades:SignedProperties
 * held in a ds:Object, then appends it to the root element. The nested SignedXml subclass lets
 * that second reference resolve before the signature joins the document. Removal methods strip
 * signatures, can re-sign the result, and log errors and return false, whereas signing lets
 * exceptions propagate. Output files are saved with SignedXmlDefaultEncoding (UTF-8).
 */
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using SBX509;
using System;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning
{
    /// <summary>
    /// Podpisywanie dokumentów XML podpisem XAdES-BES (otoczonym) certyfikatem kwalifikowanym.
    /// </summary>
    public class XadesSigner : IXmlSigner
    {
        #region Consts

        /// <summary>
        /// Domyślne kodowanie podpisanego xml.
        /// </summary>
        public static readonly Encoding SignedXmlDefaultEncoding = Encoding.UTF8;

        /// <summary>
        /// Domyślne kodowanie niepodpisanego xml.
        /// </summary>
        public static readonly Encoding UnsignedXmlDefaultEncoding = Encoding.GetEncoding("windows-1250");

        /// <summary>
        /// Namespace of the xades:QualifyingProperties element and its descendants.
        /// </summary>
        private const string XadesNamespaceUrl = "http://uri.etsi.org/01903/v1.3.2#";
        /// <summary>
        /// Type value placed on the reference to SignedProperties.
        /// </summary>
        private const string SignedPropertiesTypeUrl = "http://uri.etsi.org/01903#SignedProperties";
        /// <summary>
        /// Digest algorithm used by both references and by the certificate digest.
        /// </summary>
        private const string Sha256Url = "http://www.w3.org/2001/04/xmlenc#sha256";
        /// <summary>
        /// Signature algorithm placed in SignedInfo.
        /// </summary>
        private const string RsaSha256Url = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";

        #endregion

        #region Properties

        /// <summary>
        /// Dostawca certyfikatu.
        /// </summary>
        public CertificateHolder Holder { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Podpisywanie certyfikatem dostarczonym przez holder (null wystarcza do usuwania podpisu).
        /// </summary>
        /// <param name="holder">The holder.</param>
        public XadesSigner(CertificateHolder holder)
        {
            Holder = holder;
        }

        #endregion

        #region Methods

        public bool SignXmlText(string sourceText, Encoding sourceTextToStreamEncoding, out string destinationText, bool useStaticCertificate)
        {
            bool result = false;
            destinationText = null;

            // Signing needs a non-null Holder; when it yields no certificate, nothing is signed
            // and false is returned.
            var certificate = (TElX509Certificate)Holder.EnsureCertificate(useStaticCertificate);

            if (certificate != null)
            {
                var document = LoadDocument(sourceText);

                // Exceptions from loading or signing are not caught here and reach the caller.
                if (SignDocument(document, certificate.ToX509Certificate2(true)))
                {
                    destinationText = document.OuterXml;
                    // Success means non-empty output.
                    result = !string.IsNullOrEmpty(destinationText);
                }
            }

            return result;
        }

        public bool SignXmlText(string sourceText, Encoding sourceTextToStreamEncoding, out string destinationText)
        {
            return SignXmlText(sourceText, sourceTextToStreamEncoding, out destinationText, false);
        }

        public bool SignFile(string sourceFilePath, string destinationFilePath, bool useStaticCertificate)
        {
            Encoding sourceFileEncoding = null;
            // Unsigned input defaults to UnsignedXmlDefaultEncoding when no other encoding is
            // found.
            string sourceText = FileHelper.GetFileContentEncodedString(sourceFilePath, true, UnsignedXmlDefaultEncoding, true, null, true, ref sourceFileEncoding);

            string destinationText;
            // The && means nothing is saved if signing fails; output is written in UTF-8 whatever
            // the input encoding.
            return SignXmlText(sourceText, sourceFileEncoding, out destinationText, useStaticCertificate)
                && FileHelper.SaveFileContentEncodedString(destinationFilePath, destinationText, SignedXmlDefaultEncoding);
        }

        public bool SignFile(string sourceFilePath, string destinationFilePath)
        {
            return SignFile(sourceFilePath, destinationFilePath, false);
        }

        public bool RemoveSignFromXmlText(string sourceText, Encoding sourceTextToStreamEncoding, out string destinationText, bool isSignAction, bool useStaticCertificate)
        {
            bool result = false;
            destinationText = null;
            XmlDocument document = null;

            try
            {
                // Loading or stripping errors are logged, leaving document null and the result
                // false; a null from RemoveSignFromDocument also gives false.
                document = RemoveSignFromDocument(LoadDocument(sourceText));
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
            }

            if (document != null)
            {
                destinationText = document.OuterXml;
                result = !string.IsNullOrEmpty(destinationText);

                // Re-signing starts from the stripped text, so an old signature is replaced rather
                // than a second one added.
                if (result && isSignAction)
                {
                    sourceText = destinationText;
                    destinationText = null;
                    result = SignXmlText(sourceText, sourceTextToStreamEncoding, out destinationText, useStaticCertificate);
                }
            }

            return result;
        }

        public bool RemoveSignFromXmlText(string sourceText, Encoding sourceTextToStreamEncoding, out string destinationText, bool isSignAction)
        {
            return RemoveSignFromXmlText(sourceText, sourceTextToStreamEncoding, out destinationText, isSignAction, false);
        }

        public bool RemoveSignFromXmlFile(string sourceFilePath, string destinationFilePath, bool isSignAction, bool useStaticCertificate)
        {
            Encoding sourceFileEncoding = null;
            bool result = false;
            string sourceText = null;

            try
            {
                // If reading fails, sourceText stays null. LoadXml then throws inside
                // RemoveSignFromXmlText, where it is logged and false is returned.
                sourceText = FileHelper.GetFileContentEncodedString(sourceFilePath, false, SignedXmlDefaultEncoding, true, null, true, ref sourceFileEncoding);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
            }

            string destinationText;
            if (RemoveSignFromXmlText(sourceText, sourceFileEncoding, out destinationText, isSignAction, useStaticCertificate))
            {
                try
                {
                    result = FileHelper.SaveFileContentEncodedString(destinationFilePath, destinationText, SignedXmlDefaultEncoding);
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                }
            }

            return result;
        }

        public bool RemoveSignFromXmlFile(string sourceFilePath, string destinationFilePath, bool isSignAction)
        {
            return RemoveSignFromXmlFile(sourceFilePath, destinationFilePath, isSignAction, false);
        }

        #endregion

        #region Private Methods

        private static XmlDocument LoadDocument(string sourceText)
        {
            // Whitespace is preserved so OuterXml keeps the original layout and the digests cover
            // the text as written.
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(sourceText);
            return document;
        }

        /// <summary>
        /// Dodaje do elementu głównego ds:Signature (RSA-SHA256) z referencją do dokumentu i do xades:SignedProperties.
        /// </summary>
        private static bool SignDocument(XmlDocument document, X509Certificate2 certificate)
        {
            SecureBlackBoxHelper.InitSigning();

            // Only a declaration that is the first node is updated; it now names UTF-8 to match
            // how signed files are saved.
            var declaration = document.FirstChild as XmlDeclaration;
            if (declaration != null)
            {
                declaration.Encoding = SignedXmlDefaultEncoding.BodyName;
            }

            // One GUID links the Signature Id, the SignedProperties Id and the
            // QualifyingProperties Target.
            string id = Guid.NewGuid().ToString("N");
            // GetRSAPrivateKey returns null for a certificate without an accessible RSA private
            // key, and ComputeSignature then fails.
            var signedXml = new XadesSignedXml(document) { SigningKey = certificate.GetRSAPrivateKey() };
            signedXml.Signature.Id = "Signature-" + id;
            signedXml.SignedInfo.SignatureMethod = RsaSha256Url;

            // An empty URI references the whole document. The enveloped transform leaves the
            // Signature element out of the digest, so appending it afterwards keeps the digest
            // valid.
            var documentReference = new Reference(string.Empty) { DigestMethod = Sha256Url };
            documentReference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signedXml.AddReference(documentReference);

            var qualifyingProperties = CreateQualifyingProperties(document, certificate, signedXml.Signature.Id, "SignedProperties-" + id);
            // SelectNodes(".") wraps the single element in the XmlNodeList that DataObject.Data
            // requires.
            signedXml.AddObject(new DataObject { Data = qualifyingProperties.SelectNodes(".") });

            var propertiesReference = new Reference("#SignedProperties-" + id) { Type = SignedPropertiesTypeUrl, DigestMethod = Sha256Url };
            propertiesReference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(propertiesReference);

            signedXml.KeyInfo = new KeyInfo();
            // Embeds the signing certificate in KeyInfo as X509Data.
            signedXml.KeyInfo.AddClause(new KeyInfoX509Data(certificate));
            signedXml.ComputeSignature();

            // GetXml's element belongs to another document, so it is imported before being
            // appended as the root's last child.
            document.DocumentElement.AppendChild(document.ImportNode(signedXml.GetXml(), true));
            return true;
        }

        private static XmlElement CreateQualifyingProperties(XmlDocument document, X509Certificate2 certificate, string signatureId, string signedPropertiesId)
        {
            XmlElement qualifyingProperties = document.CreateElement("xades", "QualifyingProperties", XadesNamespaceUrl);
            qualifyingProperties.SetAttribute("Target", "#" + signatureId);
            XmlElement signedProperties = AppendElement(qualifyingProperties, "xades", "SignedProperties", XadesNamespaceUrl, null);
            signedProperties.SetAttribute("Id", signedPropertiesId);
            XmlElement signatureProperties = AppendElement(signedProperties, "xades", "SignedSignatureProperties", XadesNamespaceUrl, null);
            // Signing time in UTC with a literal Z suffix.
            AppendElement(signatureProperties, "xades", "SigningTime", XadesNamespaceUrl, DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture));
            XmlElement cert = AppendElement(AppendElement(signatureProperties, "xades", "SigningCertificate", XadesNamespaceUrl, null), "xades", "Cert", XadesNamespaceUrl, null);

            XmlElement certDigest = AppendElement(cert, "xades", "CertDigest", XadesNamespaceUrl, null);
            AppendElement(certDigest, "ds", "DigestMethod", SignedXml.XmlDsigNamespaceUrl, null).SetAttribute("Algorithm", Sha256Url);
            using (var sha256 = SHA256.Create())
            {
                // SHA-256 of the DER-encoded certificate, in Base64.
                AppendElement(certDigest, "ds", "DigestValue", SignedXml.XmlDsigNamespaceUrl, Convert.ToBase64String(sha256.ComputeHash(certificate.RawData)));
            }

            XmlElement issuerSerial = AppendElement(cert, "xades", "IssuerSerial", XadesNamespaceUrl, null);
            AppendElement(issuerSerial, "ds", "X509IssuerName", SignedXml.XmlDsigNamespaceUrl, certificate.IssuerName.Name);
            // GetSerialNumber returns little-endian bytes, which BigInteger reads as two's
            // complement. A trailing zero byte keeps the value non-negative: {0x80} alone reads as
            // -128, while {0x80, 0x00} reads as 128.
            byte[] serialNumber = certificate.GetSerialNumber();
            Array.Resize(ref serialNumber, serialNumber.Length + 1);
            AppendElement(issuerSerial, "ds", "X509SerialNumber", SignedXml.XmlDsigNamespaceUrl, new BigInteger(serialNumber).ToString(CultureInfo.InvariantCulture));

            return qualifyingProperties;
        }

        private static XmlElement AppendElement(XmlElement parent, string prefix, string localName, string namespaceUri, string text)
        {
            // Created with the owner document, so the element can be appended under parent and its
            // namespace declared on output.
            XmlElement element = parent.OwnerDocument.CreateElement(prefix, localName, namespaceUri);
            if (text != null)
            {
                element.InnerText = text;
            }
            parent.AppendChild(element);
            return element;
        }

        /// <summary>
        /// Usuwa podpis otoczony (ds:Signature w dokumencie) albo wyjmuje dokument z podpisu otaczającego (ds:Object); null gdy brak podpisu.
        /// </summary>
        private static XmlDocument RemoveSignFromDocument(XmlDocument document)
        {
            var namespaceManager = new XmlNamespaceManager(document.NameTable);
            namespaceManager.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            namespaceManager.AddNamespace("xades", XadesNamespaceUrl);

            // Enveloping form: the root is ds:Signature, and the content is the first element
            // under ds:Object that is not QualifyingProperties. With no such element, null is
            // returned and the caller reports failure.
            if (document.DocumentElement.LocalName == "Signature" && document.DocumentElement.NamespaceURI == SignedXml.XmlDsigNamespaceUrl)
            {
                var content = document.DocumentElement.SelectSingleNode("ds:Object/*[not(self::xades:QualifyingProperties)]", namespaceManager) as XmlElement;
                if (content == null)
                {
                    return null;
                }
                var result = new XmlDocument { PreserveWhitespace = true };
                // The declaration is copied shallowly and ahead of the content so the new document
                // keeps it first.
                if (document.FirstChild is XmlDeclaration)
                {
                    result.AppendChild(result.ImportNode(document.FirstChild, false));
                }
                result.AppendChild(result.ImportNode(content, true));
                return result;
            }

            XmlNodeList signatures = document.SelectNodes("//ds:Signature", namespaceManager);
            // Every ds:Signature at any depth is removed. The matches are copied to a list first
            // so removing nodes does not disturb the enumeration.
            foreach (XmlNode signature in signatures.Cast<XmlNode>().ToList())
            {
                signature.ParentNode.RemoveChild(signature);
            }

            // The enveloped case returns the document even when no signature was found.
            return document;
        }

        #endregion

        /// <summary>
        /// SignedXml odnajdujący element po Id także w obiektach podpisu (xades:SignedProperties przed dołączeniem podpisu do dokumentu).
        /// </summary>
        private class XadesSignedXml : SignedXml
        {
            public XadesSignedXml(XmlDocument document) : base(document)
            {
            }

            public override XmlElement GetIdElement(XmlDocument document, string idValue)
            {
                XmlElement result = base.GetIdElement(document, idValue);

                foreach (DataObject dataObject in Signature.ObjectList)
                {
                    foreach (XmlNode node in dataObject.Data)
                    {
                        result = result ?? node.SelectSingleNode(string.Format("descendant-or-self::*[@Id='{0}']", idValue)) as XmlElement;
                    }
                }

                return result;
            }
        }
    }
}
