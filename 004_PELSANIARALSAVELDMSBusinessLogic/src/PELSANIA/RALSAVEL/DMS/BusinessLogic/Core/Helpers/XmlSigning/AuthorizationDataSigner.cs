using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning
{
    /// <summary>
    /// Wyznaczanie podpisywania.
    /// </summary>
    public class AuthorizationDataSigner : IXmlSigner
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

        #endregion

        #region Fields

        /// <summary>
        /// Domyślna wartość używania statcznego certyfikatu.
        /// </summary>
        public const bool DefaultUseStaticCertificate = false;

        #endregion
        #region Properties

        /// <summary>
        /// Podstawowy e-współdzielony certyfikat.
        /// </summary>
        public AuthorizationDataHolder Holder { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Wyznaczanie podpisywania.
        /// </summary>
        /// <param name="holder">The holder.</param>
        public AuthorizationDataSigner(AuthorizationDataHolder holder)
        {
            Holder = holder;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Podpisywanie tekstu xml.
        /// </summary>
        /// <param name="sourceText">The source text.</param>
        /// <param name="sourceTextToStreamEncoding">The source text to stream encoding.</param>
        /// <param name="destinationText">Wynk działania.</param>
        /// <param name="useStaticCertificate">The use static certificate.</param>
        /// <returns></returns>
        public bool SignXmlText(string sourceText, Encoding sourceTextToStreamEncoding, out string destinationText, bool useStaticCertificate)
        {
            bool result = false;
            destinationText = null;

            // The cast throws when EnsureCertificate returns some other type. A null result passes
            // through and makes the method return false.
            var certificate = (AuthorizationData)Holder.EnsureCertificate(useStaticCertificate);

            if (certificate != null)
            {
                // Exceptions from loading and from SignDocument are not caught here and reach the
                // caller. Only reading InnerXml is guarded.
                var document = LoadDocumentFromSourceText(sourceText, sourceTextToStreamEncoding);

                if (SignDocument(document, certificate))
                {
                    try
                    {
                        destinationText = document.InnerXml;
                        // An empty serialization counts as a failure, even though destinationText
                        // is set.
                        result = !string.IsNullOrEmpty(destinationText);
                    }
                    catch (System.Exception ex)
                    {
                        Log.WriteError(ex);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Podpisywanie tekstu xml.
        /// </summary>
        /// <param name="sourceText">The source text.</param>
        /// <param name="sourceTextToStreamEncoding">The source text to stream encoding.</param>
        /// <param name="destinationText">Wynk działania.</param>
        /// <returns></returns>
        public bool SignXmlText(string sourceText, Encoding sourceTextToStreamEncoding, out string destinationText)
        {
            return SignXmlText(sourceText, sourceTextToStreamEncoding, out destinationText, false);
        }

        /// <summary>
        /// Podpisywanie pliku xml.
        /// </summary>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <param name="destinationFilePath">The destination file path.</param>
        /// <param name="useStaticCertificate">The use static certificate.</param>
        /// <returns></returns>
        public bool SignFile(string sourceFilePath, string destinationFilePath, bool useStaticCertificate)
        {
            bool result = false;
            // An AuthorizationData already held by Holder takes precedence. useStaticCertificate
            // only matters when that property is null.
            var certificate = Holder.AuthorizationData ?? (AuthorizationData)Holder.EnsureCertificate(useStaticCertificate);

            if (certificate != null)
            {
                var document = LoadDocumentFromSourceFilePath(sourceFilePath);

                if (SignDocument(document, certificate))
                {
                    try
                    {
                        // append=false overwrites an existing file. The output is written as
                        // UTF-8, which matches the declaration encoding set in SignDocument.
                        using (TextWriter textWriter = new StreamWriter(destinationFilePath, false, SignedXmlDefaultEncoding))
                        {
                            document.Save(textWriter);
                            result = true;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Log.WriteError(ex);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Podpisywanie pliku xml.
        /// </summary>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <param name="destinationFilePath">The destination file path.</param>
        /// <returns></returns>
        public bool SignFile(string sourceFilePath, string destinationFilePath)
        {
            return SignFile(sourceFilePath, destinationFilePath, false);
        }

        /// <summary>
        /// Metoda usuwania podpisu z tekstu xml.
        /// </summary>
        /// <param name="sourceText">The source text.</param>
        /// <param name="sourceTextToStreamEncoding">The source text to stream encoding.</param>
        /// <param name="destinationText">Wynk działania.</param>
        /// <param name="isSignAction">The is sign action.</param>
        /// <param name="useStaticCertificate">The use static certificate.</param>
        /// <returns></returns>
        public bool RemoveSignFromXmlText(string sourceText, Encoding sourceTextToStreamEncoding, out string destinationText, bool isSignAction, bool useStaticCertificate)
        {
            bool result = false;
            destinationText = null;
            // The private overload returns null both when nothing was removed and on error, so
            // result stays false in either case.
            var document = RemoveSignFromXmlText(sourceText, sourceTextToStreamEncoding);

            if (document != null)
            {
                destinationText = FileHelper.FormatXml(document, sourceTextToStreamEncoding, 0);
                result = !string.IsNullOrEmpty(destinationText);

                if (result && isSignAction)
                {
                    // The old block is stripped before signing, so it is replaced rather than a
                    // second block being appended.
                    sourceText = destinationText;
                    destinationText = null;
                    result = SignXmlText(sourceText, sourceTextToStreamEncoding, out destinationText, useStaticCertificate);
                }
            }

            return result;
        }

        /// <summary>
        /// Metoda usuwania podpisu z tekstu xml.
        /// </summary>
        /// <param name="sourceText">The source text.</param>
        /// <param name="sourceTextToStreamEncoding">The source text to stream encoding.</param>
        /// <param name="destinationText">Wynk działania.</param>
        /// <param name="isSignAction">The is sign action.</param>
        /// <returns></returns>
        public bool RemoveSignFromXmlText(string sourceText, Encoding sourceTextToStreamEncoding, out string destinationText, bool isSignAction)
        {
            return RemoveSignFromXmlText(sourceText, sourceTextToStreamEncoding, out destinationText, isSignAction, false);
        }

        /// <summary>
        /// Usunięcia podpisu z pliku xml.
        /// </summary>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <param name="destinationFilePath">The destination file path.</param>
        /// <param name="isSignAction">The is sign action.</param>
        /// <param name="useStaticCertificate">The use static certificate.</param>
        /// <returns></returns>
        public bool RemoveSignFromXmlFile(string sourceFilePath, string destinationFilePath, bool isSignAction, bool useStaticCertificate)
        {
            Encoding sourceFileEncoding = null;
            bool result = false;
            string sourceText = null;

            try
            {
                // sourceFileEncoding is filled by this call and becomes the encoding used for the
                // text. If the read fails, sourceText stays null, RemoveSignFromXmlText returns
                // false and nothing is written.
                sourceText = FileHelper.GetFileContentEncodedString(sourceFilePath, false, SignedXmlDefaultEncoding, true,
                                                                    null, true, ref sourceFileEncoding);
            }
            catch (System.Exception ex)
            {
                Log.WriteError(ex);
            }

            string destinationText = null;
            bool via1approach = RemoveSignFromXmlText(sourceText, sourceFileEncoding, out destinationText, isSignAction, useStaticCertificate);
            
            if (via1approach)
            { // save into file
                try
                {
                    // The output is always written as UTF-8, whatever encoding the source file
                    // had.
                    FileHelper.SaveFileContentEncodedString(destinationFilePath, destinationText, SignedXmlDefaultEncoding);
                    result = true;
                }
                catch (System.Exception ex)
                {
                    Log.WriteError(ex);
                }
            }


            return result;
        }

        /// <summary>
        /// Usunięcia podpisu z pliku xml.
        /// </summary>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <param name="destinationFilePath">The destination file path.</param>
        /// <param name="isSignAction">The is sign action.</param>
        /// <returns></returns>
        public bool RemoveSignFromXmlFile(string sourceFilePath, string destinationFilePath, bool isSignAction)
        {
            return RemoveSignFromXmlFile(sourceFilePath, destinationFilePath, isSignAction, false);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Podpisywanie dokumentu.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="certificate">The certificate.</param>
        /// <returns></returns>
        private bool SignDocument(XmlDocument document, AuthorizationData certificate)
        {
            // Here the "signature" is the serialized AuthorizationData, appended as the last child
            // of the root element. RemoveSignFromXmlText finds it again through the XmlRoot
            // element name of that type, so both must stay in step.
            bool result = false;

            if (certificate != null)
            {
                XmlDocument certificateDocument = new XmlDocument();

                // The declaration is rewritten so that it names UTF-8, matching
                // SignedXmlDefaultEncoding used when the result is saved. A document without a
                // declaration is left as is.
                if (document.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                {
                    XmlDeclaration xmlDeclaration = (XmlDeclaration)document.FirstChild;
                    xmlDeclaration.Encoding = SignedXmlDefaultEncoding.BodyName;
                }

                certificateDocument.LoadXml(certificate.SerializbleToString());

                // The element comes from another XmlDocument, so it must be imported before
                // AppendChild accepts it.
                XmlNode node = document.ImportNode(certificateDocument.DocumentElement, true);
                document.DocumentElement.AppendChild(node);

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Ładowanie dokumentu ze ścieżki do pliku.
        /// </summary>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <returns></returns>
        private XmlDocument LoadDocumentFromSourceFilePath(string sourceFilePath)
        {
            XmlDocument result;
            Encoding windows1250 = null;
            // The variable starts null and receives whatever encoding the call reports. That
            // encoding, not necessarily windows-1250, is then used to turn the text back into
            // bytes.
            string fileContentEncodedString = FileHelper.GetFileContentEncodedString(sourceFilePath, false,
                                                                                     UnsignedXmlDefaultEncoding, true,
                                                                                     null, true, ref windows1250);

            result = LoadDocumentFromSourceText(fileContentEncodedString, windows1250);
            return result;
        }

        /// <summary>
        /// Ładowanie dokumentu ze strumienia stringowego.
        /// </summary>
        /// <param name="sourceText">The source text.</param>
        /// <param name="sourceTextToStreamEncoding">The source text to stream encoding.</param>
        /// <returns></returns>
        private XmlDocument LoadDocumentFromSourceText(string sourceText, Encoding sourceTextToStreamEncoding)
        {
            XmlDocument result = new XmlDocument();
            var encodedString = FileHelper.FormatXml(sourceText, sourceTextToStreamEncoding, 0, FormatXmlMethod.RemoveEODsAndNewLines);

            // The text is encoded with sourceTextToStreamEncoding, and Load(Stream) then decodes
            // the bytes by their BOM or XML declaration. The two should name the same encoding.
            using (Stream stream = Strings.StringToStream(encodedString, sourceTextToStreamEncoding))
            {
                result.Load(stream);
            }

            return result;
        }

        /// <summary>
        /// Metoda usuwania.
        /// </summary>
        /// <param name="sourceText">The source text.</param>
        /// <param name="sourceTextToStreamEncoding">The source text to stream encoding.</param>
        /// <returns></returns>
        private XmlDocument RemoveSignFromXmlText(string sourceText, Encoding sourceTextToStreamEncoding)
        {
            XmlDocument xDoc = null;

            // Null or empty text gives a null document.
            if (!string.IsNullOrEmpty(sourceText))
            {
                bool removed = false;

                try
                {
                    xDoc = new XmlDocument();

                    string encodedString = FileHelper.FormatXml(sourceText, sourceTextToStreamEncoding, 0, FormatXmlMethod.RemoveEODsAndNewLines);
                    xDoc.LoadXml(encodedString);

                    // The element to remove is identified only by the XmlRoot element name of
                    // AuthorizationData. Without that attribute nothing is removed and null is
                    // returned.
                    XmlRootAttribute rootAttribute = typeof (AuthorizationData).GetCustomAttributes(typeof (XmlRootAttribute), false).FirstOrDefault() as XmlRootAttribute;

                    if (rootAttribute != null)
                    {                   
                        // local-name() matches regardless of namespace. Only the first match in
                        // document order is taken.
                        string xPath = string.Format("//*[local-name() = '{0}']", rootAttribute.ElementName);
                        XmlNode root = xDoc.SelectSingleNode(xPath);

                        if (root != null)
                        {
                            // RemoveChild throws when the match is not a direct child of the root.
                            // The catch below then turns that into a null result.
                            xDoc.DocumentElement.RemoveChild(root);
                            removed = true;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Log.WriteError(ex);
                    removed = false;
                }

                // A document counts as a result only when a block was actually removed.
                if (!removed)
                {
                    xDoc = null;
                }
            }

            return xDoc;
        }

        #endregion
    }
}
