/*
 * Wraps one GateService web-service client that is kept in a static field and shared by every
 * instance. The first construction registers a process-wide server certificate check and sets the
 * client timeout. Each later construction only changes the shared client's URL, and only when one
 * is given.
 */
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.pl.gov.edeklaracje.test_bramka;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ClientWS
{
    /// <summary>
    /// Konstruktor reprezentujący serwicę odbierajkącą.
    /// </summary>
    public class GateServiceReceiver
    {
        #region Fields

        private static GateService staticGateService;

        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor reprezentujący serwicę odbierajkącą.
        /// </summary>
        /// <param name="url">The URL.</param>
        public GateServiceReceiver(string url)
        {
            // Setup runs only while the shared client is still missing; later instances reuse it
            // and the callback registered here.
            if (staticGateService == null)
            {
                ServicePointManager.ServerCertificateValidationCallback += delegate(object s, X509Certificate certificate,
                    X509Chain chain, SslPolicyErrors sslPolicyErrors)
                {
                    // A server certificate is accepted only when the TLS handshake reported no
                    // policy errors.
                    bool result = sslPolicyErrors == SslPolicyErrors.None;

                    return result;
                };

                staticGateService = new GateService();
                // Passing null makes the timeout come from configuration.
                staticGateService.Timeout = GetWebClientProtocolTimeout(null);
            }

            if (!string.IsNullOrEmpty(url))
            {
                // The URL is set on the shared client, so it applies to every instance, not just
                // this one.
                staticGateService.Url = url;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Ustawienia okresu przeterminowanej komunikacji z serwisem WWW.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        private static int GetWebClientProtocolTimeout(int? timeout)
        {
            int result = timeout ?? 0;
            // A missing or non-positive value, e.g. null or 0, falls back to the app setting, with
            // 30000 passed as its default.
            if (result <= 0)
            {
                result = NameValueCollectionExtensions.ConfigurationAppSettings.GetInt32("GateServiceReceiver.WebClientProtocolTimeoutMiliseconds", 30000);
            }

            return result;
        }

        #endregion
    }
}
