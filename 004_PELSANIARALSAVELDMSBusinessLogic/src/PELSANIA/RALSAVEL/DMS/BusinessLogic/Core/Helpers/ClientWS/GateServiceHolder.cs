/*
 * Wraps one shared client for the gate web service and serializes access to it. Each public
 * operation checks its request and then runs its web call through DoAction. DoAction atomically
 * claims an in-use flag, applies the request's gate URL, timeout and SSL option to the shared
 * client, and then invokes the call; a concurrent caller gets an exception instead of waiting.
 * SendDocument and SendUnsignedDocument upload a document, reading it from disk when no bytes are
 * supplied, and return the reference id and status. ReceiveUpoResponse fetches the UPO for a
 * reference id.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net;
using System.Threading;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.API;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.pl.gov.edeklaracje.test_bramka;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ClientWS
{
    public class GateServiceHolder
    {
        #region Singleton

        /// <summary>
        /// The nested class's static readonly field is set by its type initializer, which the
        /// runtime runs once, so every caller shares one holder and its one client.
        /// </summary>
        public static GateServiceHolder Instance
        {
            get
            {
                return GateServiceHolderSingletonChild.ParentSingletonInstance;
            }
        }

        private class GateServiceHolderSingletonChild
        {
            GateServiceHolderSingletonChild() {}

            internal static readonly GateServiceHolder ParentSingletonInstance = new GateServiceHolder();
        }

        /// <summary>
        /// Reads the flag without claiming it, so the answer may already be stale when the caller
        /// acts on it; only DoAction enforces exclusive use.
        /// </summary>
        public bool IsGateServiceInUse
        {
            get
            {
                return isGateServiceInUseLocation != 0;
            }
        }
        /// <summary>
        /// 0 means free and 1 means a call is running; it is changed only through
        /// Interlocked.Exchange in DoAction, and volatile makes IsGateServiceInUse see the latest
        /// write.
        /// </summary>
        private volatile int isGateServiceInUseLocation = 0;
        #endregion

        /// <summary>
        /// The one client shared by all operations; its Url, Timeout and UseSSLSecureBlackBox are
        /// overwritten on every call, so it is only touched inside DoAction.
        /// </summary>
        private pl.gov.edeklaracje.test_bramka.GateService gateService;

        #region Constructor

        private GateServiceHolder()
        {
            EnsureInitGateService();
        }

        #endregion

        #region Init

        private void EnsureInitGateService()
        {
            if (gateService == null)
            {
                // ServicePointManager is process-wide, so this handler applies to every HTTPS
                // connection in the process; it accepts a server certificate only when there are
                // no SSL policy errors.
                ServicePointManager.ServerCertificateValidationCallback += (s, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
                gateService = new GateService();
                // These are config defaults only; DoAction replaces both values per request before
                // any web call.
                gateService.Timeout = GetWebClientProtocolTimeout();
                gateService.UseSSLSecureBlackBox = GetUseSSLSecureBlackBox();
            }
        }

        /// <summary>
        /// A null or non-positive timeout falls back to the app setting, which defaults to 30000
        /// ms; for example 0 or -5 yield the configured value, while 5000 yields 5000.
        /// </summary>
        private int GetWebClientProtocolTimeout(int? timeout = null)
        {
            return ((timeout ?? 0) <= 0) ? NameValueCollectionExtensions.ConfigurationAppSettings.GetInt32("GateServiceHolder.WebClientProtocolTimeoutMiliseconds", 30000) : timeout.Value;
        }

        /// <summary>
        /// Unlike the timeout, any explicit value wins, including false; only null falls back to
        /// the app setting, which defaults to true.
        /// </summary>
        private bool GetUseSSLSecureBlackBox(bool? useSBB = null)
        {
            return useSBB ?? NameValueCollectionExtensions.ConfigurationAppSettings.GetBoolean("GateServiceHolder.UseSSLSecureBlackBox", true);
        }

        #endregion

        /// <summary>
        /// Interlocked.Exchange stores 1 and returns the old value, so only a caller that saw 0
        /// proceeds; any overlapping caller gets an ApplicationException at once. The finally
        /// resets the flag even when the web call throws, otherwise every later call would be
        /// refused.
        /// </summary>
        private void DoAction(GateServiceUsageRequest request, Action action)
        {
            if (0 == Interlocked.Exchange(ref isGateServiceInUseLocation, 1))
            {
                try
                {
                    // All three settings are set on every call so nothing from a previous request
                    // carries over to this one.
                    gateService.Url = EDeklaracje_NET.GetGateServiceUrl(request.UseTestGate);
                    gateService.Timeout = GetWebClientProtocolTimeout(request.Timeout);
                    gateService.UseSSLSecureBlackBox = GetUseSSLSecureBlackBox(request.UseSSLSecureBlackBox);
                    action();
                }
                finally
                {
                    Interlocked.Exchange(ref isGateServiceInUseLocation, 0);
                }
            }
            else
            {
                throw new ApplicationException("Współbieżna operacja wykorzystująca obiekt bramki serwisu serwera Ministerstwa Finansów (produkcyjnego lub testowego) nie jest dozwolona.");
            }
        }

        /// <summary>
        /// Either bytes or FilePath must be given, and bytes take precedence. Bytes read from the
        /// file have their BOM stripped and are stored back on the request, so resending the same
        /// request skips the disk read. The request also supplies DoAction's gate URL, timeout and
        /// SSL option.
        /// </summary>
        public SendDocumentResult SendDocument(SendDocumentRequest request)
        {
            if (request == null) { throw new ArgumentNullException("Argument request jest wymagany."); }
            if (request.FileContentSignedBinaryDataWithoutBom == null)
            {
                if (string.IsNullOrEmpty(request.FilePath)) { throw new ArgumentNullException("Co najmniej jeden argument request.FileContentSignedBinaryDataWithoutBom lub request.FilePath jest wymagany."); }
                // Whatever the helper returns, a null Bytes value is turned into an
                // ArgumentNullException by the check below.
                var fileContent = FileHelper.GetFileContent(new FileContentRequest { Info = new System.IO.FileInfo(request.FilePath), TryReadFileEvenIfFileNotExist = true, GetBytes = true, StripBomIfExist = true });
                request.FileContentSignedBinaryDataWithoutBom = fileContent.Bytes;
                if (request.FileContentSignedBinaryDataWithoutBom == null) { throw new ArgumentNullException("Nie udało się pobrać wymaganego argumentu request.FileContentSignedBinaryDataWithoutBom na podstawie argumentu request.FilePath."); }
            }
            SendDocumentResult result = null;
            DoAction(request, () =>
            {
                // Only qualified-certificate documents go to sendDocument; every other signature
                // type is sent through sendUnsignDocument with signature type PIT.
                if (request.SignatureType == EnumEDeclarationSignatureType.QualifiedCertificate)
                {
                    var sendDocumentRequestWS = new pl.gov.edeklaracje.test_bramka.sendDocument
                    {
                        document = request.FileContentSignedBinaryDataWithoutBom
                    };

                    var sendDocumentResponse = gateService.sendDocument(sendDocumentRequestWS);

                    result = new SendDocumentResult
                    {
                        Request = request,
                        RefId = sendDocumentResponse.refId,
                        ExternalStatusID = sendDocumentResponse.status,
                        ExternalStatusDescription = sendDocumentResponse.statusOpis
                    };
                }
                else
                {
                    var sendUnsignDocumentRequestWS = new pl.gov.edeklaracje.test_bramka.sendUnsignDocument
                    {
                        document = request.FileContentSignedBinaryDataWithoutBom,
                        signatureType = pl.gov.edeklaracje.test_bramka.sendUnsignDocumentSignatureType.PIT
                    };

                    var sendDocumentResponseWS = gateService.sendUnsignDocument(sendUnsignDocumentRequestWS);

                    result = new SendDocumentResult
                    {
                        Request = request,
                        RefId = sendDocumentResponseWS.refId,
                        ExternalStatusID = sendDocumentResponseWS.status,
                        ExternalStatusDescription = sendDocumentResponseWS.statusOpis
                    };
                }
            });
            // result is assigned inside the lambda; if the web call throws, the exception leaves
            // DoAction and this line is not reached.
            return result;
        }

        /// <summary>
        /// Input handling matches SendDocument, but this method always uses the unsigned upload
        /// with type PIT and ignores request.SignatureType.
        /// </summary>
        public SendDocumentResult SendUnsignedDocument(SendDocumentRequest request)
        {
            if (request == null) { throw new ArgumentNullException("Argument request jest wymagany."); }
            if (request.FileContentSignedBinaryDataWithoutBom == null)
            {
                if (string.IsNullOrEmpty(request.FilePath)) { throw new ArgumentNullException("Co najmniej jeden argument request.FileContentSignedBinaryDataWithoutBom lub request.FilePath jest wymagany."); }
                var fileContent = FileHelper.GetFileContent(new FileContentRequest { Info = new System.IO.FileInfo(request.FilePath), TryReadFileEvenIfFileNotExist = true, GetBytes = true, StripBomIfExist = true });
                request.FileContentSignedBinaryDataWithoutBom = fileContent.Bytes;
                if (request.FileContentSignedBinaryDataWithoutBom == null) { throw new ArgumentNullException("Nie udało się pobrać wymaganego argumentu request.FileContentSignedBinaryDataWithoutBom na podstawie argumentu request.FilePath."); }
            }
            SendDocumentResult result = null;
            DoAction(request, () =>
            {
                var sendUnsignDocumentRequestWS = new pl.gov.edeklaracje.test_bramka.sendUnsignDocument
                {
                    document = request.FileContentSignedBinaryDataWithoutBom,
                    signatureType = pl.gov.edeklaracje.test_bramka.sendUnsignDocumentSignatureType.PIT
                };

                var sendDocumentResponseWS = gateService.sendUnsignDocument(sendUnsignDocumentRequestWS);

                result = new SendDocumentResult
                {
                    Request = request,
                    RefId = sendDocumentResponseWS.refId,
                    ExternalStatusID = sendDocumentResponseWS.status,
                    ExternalStatusDescription = sendDocumentResponseWS.statusOpis
                };
            });
            return result;
        }

        /// <summary>
        /// Looks up a previously sent document by the RefId a send call returned, and returns the
        /// gate's status code, description and UPO content.
        /// </summary>
        public ReceiveUpoResponseResult ReceiveUpoResponse(ReceiveUpoResponseRequest request)
        {
            if (request == null) { throw new ArgumentNullException("Argument request jest wymagany."); }
            ReceiveUpoResponseResult result = null;
            DoAction(request, () =>
            {
                var receiveUpoRequestWS = new pl.gov.edeklaracje.test_bramka.requestUPO
                {
                    refId = request.RefId
                };

                var receiveUpoResponse = gateService.requestUPO(receiveUpoRequestWS);

                result = new ReceiveUpoResponseResult
                {
                    Request = request,
                    ExternalStatusID = receiveUpoResponse.status,
                    ExternalStatusDescription = receiveUpoResponse.statusOpis,
                    Upo = receiveUpoResponse.upo
                };
            });
            return result;
        }
    }
}
