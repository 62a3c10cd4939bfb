// Stand-in for EldoS SecureBlackbox SBSocket, SBSSLCommon, SBHTTPSConstants, SBHTTPSClient: only the members PELSANIA.RALSAVEL.DMS uses, over .NET Framework classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using SBCustomCertStorage;
using SBHTTPSConstants;
using SBSocket;
using SBSSLCommon;
using SBX509;

namespace SBSocket
{
    public class EElSocketError : Exception
    {
        public EElSocketError(string message, int errorCode, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
    }
}

namespace SBSSLCommon
{
    public delegate void TSBErrorEvent(object Sender, int ErrorCode, bool Fatal, bool Remote);

    public delegate void TSBCertificateValidateEvent(object Sender, TElX509Certificate X509Certificate, ref bool Validate);
}

namespace SBHTTPSConstants
{
    public enum TSBHTTPVersion
    {
        hvHTTP10,
        hvHTTP11
    }
}

namespace SBHTTPSClient
{
    public enum TSBHTTPKeepAlivePolicy
    {
        kapPreferKeepAlive,
        kapKeepAlivesDisabled
    }

    public delegate void TSBHTTPRedirectionEvent(object Sender, string OldURL, ref string NewURL, ref bool AllowRedirection);

    public class TElHTTPCookies
    {
        internal readonly List<KeyValuePair<string, string>> Items = new List<KeyValuePair<string, string>>();

        public void Add(string name, string value)
        {
            Items.Add(new KeyValuePair<string, string>(name, value));
        }
    }

    public class TElHTTPResponseCookies : IEnumerable<string>
    {
        internal readonly Dictionary<string, string> Items = new Dictionary<string, string>();

        public string Value(string name)
        {
            return Items[name];
        }

        public IEnumerator<string> GetEnumerator()
        {
            return Items.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class TElHTTPRequestParams
    {
        public string UserAgent { get; set; }
    }

    public class TElHTTPSClient : IDisposable
    {
        private const int SocketTimeoutError = 96270;

        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public TElHTTPSClient()
        {
            HTTPVersion = TSBHTTPVersion.hvHTTP11;
            RequestCookies = new TElHTTPCookies();
            RequestParameters = new TElHTTPRequestParams();
            ClientCertStorage = new TElMemoryCertStorage();
            ResponseHeaders = new List<string>();
            ResponseCookies = new TElHTTPResponseCookies();
        }

        /// <summary>
        /// This event is declared but never raised here, while the client in SecureBlackbox fires
        /// it on connection and TLS errors. This stub reports failures only as exceptions, and only
        /// a timeout becomes an EElSocketError.
        /// </summary>
        public event TSBErrorEvent OnError;
        public event TSBCertificateValidateEvent OnCertificateValidate;
        public event TSBHTTPRedirectionEvent OnRedirection;

        public TSBHTTPKeepAlivePolicy KeepAlivePolicy { get; set; }
        public bool UseCompression { get; set; }
        public int SocketTimeout { get; set; }
        public TSBHTTPVersion HTTPVersion { get; set; }
        public bool Use100Continue { get; set; }
        public TElHTTPCookies RequestCookies { get; private set; }
        public TElHTTPRequestParams RequestParameters { get; private set; }
        public TElMemoryCertStorage ClientCertStorage { get; private set; }
        public int HTTPProxyAuthentication { get; set; }
        public string HTTPProxyHost { get; set; }
        public int HTTPProxyPort { get; set; }
        public string HTTPProxyUsername { get; set; }
        public string HTTPProxyPassword { get; set; }
        public string RemoteHost { get; private set; }
        public List<string> ResponseHeaders { get; private set; }
        public TElHTTPResponseCookies ResponseCookies { get; private set; }
        public long ContentLength { get; private set; }

        public void SetRequestHeader(string name, string value)
        {
            requestHeaders[name] = value;
        }

        internal byte[] Post(string url, byte[] content, string contentType, out int statusCode)
        {
            while (true)
            {
                Uri uri = new Uri(url);
                RemoteHost = uri.Host;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = "POST";
                request.AllowAutoRedirect = false;
                request.KeepAlive = KeepAlivePolicy != TSBHTTPKeepAlivePolicy.kapKeepAlivesDisabled;
                if (UseCompression)
                    request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                if (SocketTimeout > 0)
                    request.Timeout = request.ReadWriteTimeout = SocketTimeout;
                request.ProtocolVersion = HTTPVersion == TSBHTTPVersion.hvHTTP10 ? HttpVersion.Version10 : HttpVersion.Version11;
                request.ServicePoint.Expect100Continue = Use100Continue;
                request.Proxy = string.IsNullOrEmpty(HTTPProxyHost) ? null : new WebProxy(HTTPProxyHost, HTTPProxyPort)
                {
                    Credentials = HTTPProxyAuthentication == 1 ? new NetworkCredential(HTTPProxyUsername, HTTPProxyPassword) : null
                };
                request.UserAgent = RequestParameters.UserAgent;
                request.ContentType = contentType;
                foreach (KeyValuePair<string, string> header in requestHeaders)
                    SetHeader(request, header.Key, header.Value);
                request.CookieContainer = new CookieContainer();
                foreach (KeyValuePair<string, string> cookie in RequestCookies.Items)
                    request.CookieContainer.Add(uri, new Cookie(cookie.Key, cookie.Value));
                foreach (X509Certificate2 certificate in ClientCertStorage.X509Certificates)
                    request.ClientCertificates.Add(certificate);
                request.ServerCertificateValidationCallback = ValidateServerCertificate;
                request.ContentLength = content.Length;

                HttpWebResponse response;
                try
                {
                    using (Stream stream = request.GetRequestStream())
                        stream.Write(content, 0, content.Length);
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException e) when (e.Status == WebExceptionStatus.ProtocolError && e.Response != null)
                {
                    response = (HttpWebResponse)e.Response;
                }
                catch (WebException e) when (e.Status == WebExceptionStatus.Timeout)
                {
                    throw new EElSocketError(e.Message, SocketTimeoutError, e);
                }

                using (response)
                {
                    statusCode = (int)response.StatusCode;
                    string location = response.Headers[HttpResponseHeader.Location];
                    if (statusCode >= 300 && statusCode < 400 && location != null)
                    {
                        string newUrl = new Uri(uri, location).AbsoluteUri;
                        bool allowRedirection = true;
                        if (OnRedirection != null)
                            OnRedirection(this, url, ref newUrl, ref allowRedirection);
                        if (allowRedirection)
                        {
                            url = newUrl;
                            continue;
                        }
                    }

                    ResponseHeaders.Clear();
                    foreach (string key in response.Headers)
                        ResponseHeaders.Add(key + ": " + response.Headers[key]);
                    ResponseCookies.Items.Clear();
                    foreach (Cookie cookie in response.Cookies)
                        ResponseCookies.Items[cookie.Name] = cookie.Value;
                    HTTPVersion = response.ProtocolVersion == HttpVersion.Version10 ? TSBHTTPVersion.hvHTTP10 : TSBHTTPVersion.hvHTTP11;
                    ContentLength = response.ContentLength;
                    using (Stream stream = response.GetResponseStream())
                    using (MemoryStream data = new MemoryStream())
                    {
                        stream.CopyTo(data);
                        return data.ToArray();
                    }
                }
            }
        }

        private static void SetHeader(HttpWebRequest request, string name, string value)
        {
            switch (name.ToLowerInvariant())
            {
                case "content-type": request.ContentType = value; break;
                case "user-agent": request.UserAgent = value; break;
                case "accept": request.Accept = value; break;
                case "referer": request.Referer = value; break;
                default:
                    if (!WebHeaderCollection.IsRestricted(name))
                        request.Headers[name] = value;
                    break;
            }
        }

        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (OnCertificateValidate == null)
                return errors == SslPolicyErrors.None;
            TElX509Certificate serverCertificate = null;
            if (certificate != null)
            {
                serverCertificate = new TElX509Certificate();
                serverCertificate.FromX509Certificate2(new X509Certificate2(certificate));
                if (chain != null)
                    serverCertificate.Chain = new TElX509CertificateChain(chain.ChainElements.Cast<X509ChainElement>().Select(e =>
                    {
                        var element = new TElX509Certificate();
                        element.FromX509Certificate2(e.Certificate);
                        return element;
                    }));
            }
            bool validate = false;
            OnCertificateValidate(this, serverCertificate, ref validate);
            return validate;
        }

        public void Dispose()
        {
            requestHeaders.Clear();
        }
    }
}
