using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ClientWS;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlValidation;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Properties;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.API
{
    /// <summary>
    /// Udostępnia metody API e-Deklaracji.
    /// </summary>
    public static class EDeklaracje_NET
    {
        #region Fields

        /// <summary>
        /// Read once in the static constructor; changing the setting later has no effect until the
        /// process restarts.
        /// </summary>
        private static readonly string TestGateServiceUrl;

        private static readonly string ProductionGateServiceUrl;

        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor API.
        /// </summary>
        static EDeklaracje_NET()
        {
            TestGateServiceUrl = Settings.Default.CoreTestGateServiceUrl;
            ProductionGateServiceUrl = Settings.Default.CoreProductionGateServiceUrl;

            // The assembly resolver is set up before the SSL initialisation, and both come before
            // any caller reaches the gate or signing code.
            AssemblyResolver.Init();
            SecureBlackBoxHelper.InitSSL();
        }

        #endregion

        #region Preparing GateServiceHolder

        /// <summary>
        /// Odwołanie do ustawien bramki testowej lub produkcyjnej.
        /// </summary>
        /// <param name="textWithZeroForTestGateService">The text with zero for test gate service.</param>
        /// <returns></returns>
        public static bool GetUseTestGate(string textWithZeroForTestGateService)
        {
            // Only the exact text "0" selects the test gate. Null, "", " 0" or "1" all select
            // production.
            return (textWithZeroForTestGateService != null && textWithZeroForTestGateService.Equals("0"));
        }

        /// <summary>
        /// Odwołanie do URL 
        /// </summary>
        /// <param name="useTestGate">The use test gate.</param>
        /// <returns></returns>
        public static string GetGateServiceUrl(bool useTestGate)
        {
            return (useTestGate ? TestGateServiceUrl : ProductionGateServiceUrl);
        }

        /// <summary>
        /// Odwołanie do opisu serwera 
        /// </summary>
        /// <param name="useTestGate">The use test gate.</param>
        /// <returns></returns>
        public static string GetGateServiceDescription(bool useTestGate)
        {
            // The description follows the same flag as GetGateServiceUrl, so the two always name
            // the same server.
            return (useTestGate ? "Serwer testowy (Bramka testowa)" : "Serwer produkcyjny Ministerstwa Finansów");
        }

        /// <summary>
        /// Odwołanie do statycznego certyfikatu.
        /// </summary>
        /// <param name="selector">The selector.</param>
        public static void SelectStaticCertificate(ICertificateSelector selector)
        {
            // Any exception from the selector is discarded. A failed or cancelled selection leaves
            // the previously stored static certificate in place.
            try
            {
                var certificateHolder = new CertificateHolder(selector);
                certificateHolder.SelectStaticCertificate(selector);
            }
            catch
            {
                
            }
        }

        #endregion

        #region Signing (XadesSigner)

        /// <summary>
        /// A new CertificateHolder is built on each call, so only the static certificate carries
        /// over between calls. With useStaticCertificate false, the selector is asked every time.
        /// </summary>
        private static void SignEDeclarationFileEx(ICertificateSelector selector, string sourceFilePath, 
            string destinationFilePath, bool useStaticCertificate)
        {
            XadesSigner signer = new XadesSigner(new CertificateHolder(selector));
            signer.SignFile(sourceFilePath, destinationFilePath, useStaticCertificate);
        }

        /// <summary>
        /// Podpisywania pliku xml statycznym certyfikatem.
        /// </summary>
        /// <param name="selector">The selector.</param>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <param name="destinationFilePath">The destination file path.</param>
        public static void SignEDeclarationFileUsingStaticCertificate(ICertificateSelector selector, string sourceFilePath, 
            string destinationFilePath)
        {
            SignEDeclarationFileEx(selector, sourceFilePath, destinationFilePath, true);
        }

        /// <summary>
        /// Podpisywanie pliku xml.
        /// </summary>
        /// <param name="selector">The selector.</param>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <param name="destinationFilePath">The destination file path.</param>
        public static void SignEDeclarationFile(ICertificateSelector selector, string sourceFilePath, 
            string destinationFilePath)
        {
            SignEDeclarationFileEx(selector, sourceFilePath, destinationFilePath, false);
        }

        #endregion

        #region Signing (AuthorizationDataSigner)

        /// <summary>
        /// Authorization-data signing goes through AuthorizationDataHolder rather than
        /// CertificateHolder, but it takes the same static-certificate flag.
        /// </summary>
        private static void SignEDeclarationFileUsingAuthorizationDataEx(ICertificateSelector selector, string sourceFilePath, 
            string destinationFilePath, bool useStaticCertificate)
        {
            var signer = new AuthorizationDataSigner(new AuthorizationDataHolder(selector));
            signer.SignFile(sourceFilePath, destinationFilePath, useStaticCertificate);
        }

        /// <summary>
        /// Powtarzanie podpisywania pliku xml statycznym certyfikatem.
        /// </summary>
        /// <param name="selector">The selector.</param>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <param name="destinationFilePath">The destination file path.</param>
        public static void SignEDeclarationFileUsingAuthorizationData(ICertificateSelector selector, string sourceFilePath, 
            string destinationFilePath)
        {
            // This path always passes true, so the stored static selection is reused.
            SignEDeclarationFileUsingAuthorizationDataEx(selector, sourceFilePath, destinationFilePath, true);
        }

        #endregion

        #region

        /// <summary>
        /// Wysłanie pliku xml.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="useTestGate">The use test gate.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        public static string SendEDeclarationFile(string filePath, bool useTestGate, int? timeout)
        {
            string result = null;

            try
            {
                // SendDocument is sent with the qualified-certificate signature type, while
                // SendUnsignedDocument below uses authorization data. The request fields must
                // match the method called.
                result = GateServiceHolder.Instance.SendDocument(new SendDocumentRequest
                {
                    UseTestGate = useTestGate,
                    FilePath = filePath,
                    Timeout = timeout,
                    SignatureType = Enumerators.EnumEDeclarationSignatureType.QualifiedCertificate
                }).ToString();
            }
            catch (Exception ex)
            {
                // Failures still return a parsable string rather than throwing, for example
                // "status=950|statusOpis=Timeout". Unlike success results, it has no leading '|'
                // and no refId.
                result = string.Format("status=950{0}statusOpis={1}", '|', ex.Message);
                Log.WriteError(ex);
            }

            return result;
        }

        /// <summary>
        /// Wysłanie niepodpisanego pliku xml.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="useTestGate">The use test gate.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        public static string SendUnsignedEDeclarationFile(string filePath, bool useTestGate, int? timeout)
        {
            string result = null;

            try
            {
                // Same contract as SendEDeclarationFile. Only the service method and the signature
                // type differ.
                result = GateServiceHolder.Instance.SendUnsignedDocument(new SendDocumentRequest
                {
                    UseTestGate = useTestGate,
                    FilePath = filePath,
                    Timeout = timeout,
                    SignatureType = Enumerators.EnumEDeclarationSignatureType.AuthorizationData
                }).ToString();
            }
            catch (Exception ex)
            {
                result = string.Format("status=950{0}statusOpis={1}", '|', ex.Message);
                Log.WriteError(ex);
            }

            return result;
        }

        /// <summary>
        /// Odpowiedz na otrzymane refId.
        /// </summary>
        /// <param name="refId">The ref id.</param>
        /// <param name="useTestGate">The use test gate.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        public static string ReceiveEDeclarationUpo(string refId, bool useTestGate, int timeout)
        {
            string result = null;

            try
            {
                result = GateServiceHolder.Instance.ReceiveUpoResponse(new ReceiveUpoResponseRequest
                {
                    UseTestGate = useTestGate,
                    RefId = refId,
                    Timeout = timeout
                }).ToString();
            }
            catch (Exception ex)
            {
                // Same error string shape as the send methods, so callers can parse every result
                // the same way.
                result = string.Format("status=950{0}statusOpis={1}", '|', ex.Message);
                Log.WriteError(ex);
            }

            return result;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Callers pass exactly one source, either a file path or encoded content, and null for the
        /// other.
        /// </summary>
        private static IXmlValidator ValidateXml(string filePath, string fileContentEncodedString, string schemaLocation)
        {
            IXmlValidator result = new XmlValidator(schemaLocation);
            result.ValidateXml(filePath, fileContentEncodedString);

            return result;
        }

        /// <summary>
        /// Walidacja pliku xml ze ścieżki do pliku.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="schemaLocation">The schema location.</param>
        /// <returns></returns>
        public static string ValidateXmlFile(string filePath, string schemaLocation)
        {
            // Only the last validation message is returned. Use
            // ValidateXmlFileContentEncodedString to keep the validator itself.
            return ValidateXml(filePath, null, schemaLocation).GetLastValidationMessage();
        }

        /// <summary>
        /// Weryfikacja pliku xml zakodowanego.
        /// </summary>
        /// <param name="fileContentEncodedString">The file content encoded string.</param>
        /// <param name="schemaLocation">The schema location.</param>
        /// <returns></returns>
        public static IXmlValidator ValidateXmlFileContentEncodedString(string fileContentEncodedString, string schemaLocation)
        {
            return ValidateXml(null, fileContentEncodedString, schemaLocation);
        }

        #endregion
    }
}
