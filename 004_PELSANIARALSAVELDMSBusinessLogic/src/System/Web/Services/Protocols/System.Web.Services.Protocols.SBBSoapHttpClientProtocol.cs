/*
 * Replaces the transport of a generated SOAP proxy with the SecureBlackBox HTTPS and XML SOAP
 * clients when UseSSLSecureBlackBox is true, which is the default. Invoke stores the call's
 * argument array in a field and then calls the base class, whose synchronous path reaches
 * GetWebResponse. SBBGetWebResponse copies the HttpWebRequest's settings onto the library client:
 * cookies, headers, client certificates, proxy, SOAP version and action. It rebuilds the SOAP body
 * from the stored arguments by reflection and sends it. CreateResponse then wraps the reply in an
 * HttpWebResponse whose internal fields are set by reflection. Asynchronous calls work only with
 * the flag off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services.Protocols;
using System.Net;
using SBXMLSOAPClient;
using SBHTTPSClient;
using SBHTTPSConstants;
using SBSSLCommon;
using SBSocket;
using SBUtils;
using SBX509;
using System.IO;
using System.Threading;
using SBXMLCore;
using System.Xml.Serialization;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Text;
using System.CodeDom;

namespace System.Web.Services.Protocols
{
    public class SBBSoapHttpClientProtocol : SoapHttpClientProtocol
    {
        /// <summary>
        /// Library error codes, checked in the catch block of SBBGetWebResponse and in
        /// httpClient_OnError.
        /// </summary>
        private const int SocketTimeoutErrorCode = 96270;
        private const int TimeoutErrorCode = 73730;
        private const int UnexpectedPackageErrorCode = 75777;

        /// <summary>
        /// True unless a caller turns it off, so by default every synchronous request goes through
        /// the library client.
        /// </summary>
        private bool useSecureBlackBox = true;

        public bool UseSSLSecureBlackBox 
        {
            get { return useSecureBlackBox; }
            set { useSecureBlackBox = value; }
        }

        public SBBSoapHttpClientProtocol()
            : base()
        {
        }

        /// <summary>
        /// The synchronous path picks the library client or the framework transport according to
        /// the flag.
        /// </summary>
        protected override WebResponse GetWebResponse(WebRequest request)
        {
            if(UseSSLSecureBlackBox)
                return SBBGetWebResponse(request);
            else
                return base.GetWebResponse(request);
        }

        /// <summary>
        /// With the flag on, asynchronous responses are not served and this throws. Only the
        /// framework transport handles them.
        /// </summary>
        protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result)
        {
            if (UseSSLSecureBlackBox)
                throw new NotImplementedException();
            return base.GetWebResponse(request, result);
        }

        /// <summary>
        /// Arguments of the latest Invoke or InvokeAsync call. SBBGetWebResponse reads them to
        /// build the SOAP body, so they must be stored before the base call. The field is shared by
        /// every call on the instance.
        /// </summary>
        private object[] parameters;

        /// <summary>
        /// Hides the base Invoke rather than overriding it, so the arguments are captured only when
        /// a call binds to this class.
        /// </summary>
        protected object[] Invoke(string methodName, object[] parameters)
        {
            this.parameters = parameters;
            return base.Invoke(methodName, parameters);
        }

        /// <summary>
        /// Rejected when the flag is on, like the asynchronous GetWebResponse. Otherwise it stores
        /// the arguments and lets the framework handle the call.
        /// </summary>
        protected void InvokeAsync(string methodName, object[] parameters, SendOrPostCallback callback)
        {
            if (UseSSLSecureBlackBox)
                throw new NotImplementedException();
            this.parameters = parameters;
            base.InvokeAsync(methodName, parameters, callback);
        }

        protected void InvokeAsync(string methodName, object[] parameters, SendOrPostCallback callback, object userState)
        {
            if (UseSSLSecureBlackBox)
                throw new NotImplementedException();
            this.parameters = parameters;
            base.InvokeAsync(methodName, parameters, callback, userState);
        }

        /// <summary>
        /// A request that is not an HttpWebRequest yields null instead of a response.
        /// </summary>
        private WebResponse SBBGetWebResponse(WebRequest request)
        {
            if (request is HttpWebRequest)
                return SBBGetWebResponse(request as HttpWebRequest);
            else
                return null;
        }

        /// <summary>
        /// Uses one pair of library clients that are disposed at the end. The returned response
        /// holds its own byte copy of the reply body in a MemoryStream, so reading it does not need
        /// the clients.
        /// </summary>
        private HttpWebResponse SBBGetWebResponse(HttpWebRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");
            try
            {
                using (TElXMLSOAPClient soapClient = new TElXMLSOAPClient())
                {
                    // The HTTPS client is created inside the assignment, so the SOAP client and
                    // every setting below refer to the same object.
                    using (TElHTTPSClient httpClient = soapClient.HTTPClient = new TElHTTPSClient())
                    {
                        // OnError turns library errors into WebException. OnCertificateValidate
                        // applies the framework's server certificate callback. OnRedirection
                        // follows AllowAutoRedirect.
                        httpClient.OnError += new TSBErrorEvent(httpClient_OnError);
                        httpClient.OnCertificateValidate += new TSBCertificateValidateEvent(httpClient_OnCertificateValidate);
                        httpClient.OnRedirection +=new TSBHTTPRedirectionEvent(httpClient_OnRedirection);

                        // Keep-alive comes from the request. Compression and socket timeout come
                        // from this proxy's EnableDecompression and Timeout.
                        httpClient.KeepAlivePolicy = request.KeepAlive ? TSBHTTPKeepAlivePolicy.kapPreferKeepAlive : TSBHTTPKeepAlivePolicy.kapKeepAlivesDisabled;
                        httpClient.UseCompression = EnableDecompression;
                        httpClient.SocketTimeout = Timeout;
                        // Only cookies the container holds for the request URI are copied, and
                        // only as name and value; domain and path are not passed on.
                        if (CookieContainer != null)
                        {
                            foreach (Cookie cookie in CookieContainer.GetCookies(request.RequestUri))
                                httpClient.RequestCookies.Add(cookie.Name, cookie.Value);
                        }

                        

                        // Copies every framework header, including SOAPAction, which is read again
                        // below.
                        foreach (string headerKey in request.Headers)
                            httpClient.SetRequestHeader(headerKey, request.Headers[headerKey]);
                        httpClient.RequestParameters.UserAgent = UserAgent;
                        // A service point on protocol 1.0 selects HTTP/1.0; any other version
                        // selects HTTP/1.1.
                        httpClient.HTTPVersion = (request.ServicePoint.ProtocolVersion == new Version(1, 0) ? TSBHTTPVersion.hvHTTP10 : TSBHTTPVersion.hvHTTP11);
                        httpClient.Use100Continue = request.ServicePoint.Expect100Continue;
                        
                         

                        // Each framework certificate is converted through X509Certificate2 into
                        // the library's type. The chain built for it from the client storage is
                        // then added back to that storage one certificate at a time.
                        foreach(X509Certificate oldClientCertificate in ClientCertificates)
                        {
                            X509Certificate2 clientNewCertificate = new X509Certificate2(oldClientCertificate);

                            TElX509Certificate clientCertificate = new TElX509Certificate();
                            clientCertificate.FromX509Certificate2(clientNewCertificate);

                            TElX509CertificateChain chain = httpClient.ClientCertStorage.BuildChain(clientCertificate);

                            try
                            {
                                for (int i = 0; i < chain.Count; i++)
                                    httpClient.ClientCertStorage.Add(chain.get_Certificates(i), true);
                            }
                            finally
                            {
                                // The chain is disposed even when adding its certificates fails.
                                if (chain != null)
                                    chain.Dispose();
                            }
                        }

                        

                        // A request without its own proxy falls back to the default proxy, which
                        // may itself be null.
                        IWebProxy proxy = request.Proxy;
                        if (proxy == null)
                            proxy = WebRequest.DefaultWebProxy;

                        NetworkCredential credentials = null;
                        Uri uri = null;
                        // A proxy is used only when the request URI is not bypassed and GetProxy
                        // returns an address. uri is assigned inside the condition.
                        if (proxy != null && !proxy.IsBypassed(request.RequestUri) && (uri = proxy.GetProxy(request.RequestUri)) != null)
                        {
                            httpClient.HTTPProxyHost = uri.Host;
                            httpClient.HTTPProxyPort = uri.Port;
                            // Only credentials returned for the Basic scheme are passed on; other
                            // schemes leave the proxy without authentication.
                            if (proxy.Credentials != null && (credentials = proxy.Credentials.GetCredential(request.RequestUri, "Basic")) != null)
                            {
                                // Basic proxy authentication
                                httpClient.HTTPProxyAuthentication = 1;
                                httpClient.HTTPProxyUsername = credentials.UserName;
                                httpClient.HTTPProxyPassword = credentials.Password;
                            }
                        }

                        // Sends RequestEncoding's web name, or utf-8 when no encoding is set.
                        soapClient.Encoding = RequestEncoding != null ? RequestEncoding.WebName : Encoding.UTF8.WebName;
                        soapClient.ExpectedResponseType = TSBXMLSOAPResponseType.rpXMLSOAP;
                        soapClient.SOAPPrefix = "soap";
                        // Soap11 maps to 1, and Default and Soap12 map to 2. Any other value
                        // leaves the library's own setting.
                        switch (SoapVersion)
                        {
                            case SoapProtocolVersion.Soap11:
                                soapClient.SOAPVersion = 1;
                                break;
                            case SoapProtocolVersion.Default:
                            case SoapProtocolVersion.Soap12:
                                soapClient.SOAPVersion = 2;
                                break;
                        }
                        // Quotes are stripped and the action is parsed as a URI, so a missing
                        // header or a relative action throws before anything is sent. The last
                        // path segment becomes the operation name and the rest the namespace. For
                        // an action whose path ends in /ns/Op, the name is Op and the namespace
                        // ends in /ns/.
                        Uri soapAction = new Uri(request.Headers["SOAPAction"].Replace("\"", ""));
                        soapClient.OperationName = soapAction.Segments.Last();
                        soapClient.OperationNamespaceURI = soapAction.AbsoluteUri.Substring(0, soapAction.AbsoluteUri.Length - soapClient.OperationName.Length);
                        soapClient.SOAPAction = soapAction.AbsoluteUri;
                        soapClient.URL = request.RequestUri.OriginalString;
                         
                        // Arguments stored by Invoke become children of the root parameter. A null
                        // array throws ArgumentNullException.
                        StoreParameters(parameters, soapClient.RootParameter);
                        soapClient.GenerateMessage();
                        soapClient.SendMessage();
                        return CreateResponse(soapClient);
                    }
                }
            }
            catch (EElSocketError E)
            {
                // Only the code in SocketTimeoutErrorCode becomes a Timeout WebException, with the
                // library error as its inner exception. Other socket errors are rethrown
                // unchanged, and other exception types are not caught here.
                int code = E.ErrorCode;
                if (code == SocketTimeoutErrorCode)
                    throw new WebException("Upłynął limit czasu operacji", E, WebExceptionStatus.Timeout, null);
                else
                    throw;
            }
        }

        /// <summary>
        /// Builds an HttpWebResponse without running its constructor and sets its private members
        /// by name, so the base class can read the SOAP reply from it. These names are internal to
        /// the framework type. GetProperty or GetField returns null for a missing one, and the
        /// following SetValue call then throws.
        /// </summary>
        private HttpWebResponse CreateResponse(TElXMLSOAPClient soapClient)
        {
            if (soapClient == null)
                throw new ArgumentNullException("soapClient");
            if (soapClient.HTTPClient == null)
                throw new ArgumentNullException("soapClient.HTTPClient");

            // Body bytes use the reply document's original encoding; null document text gives an
            // empty stream.
            Encoding encoding = Encoding.GetEncoding(soapClient.ResponseXMLDocument.OriginalEncoding);
            if (encoding == null)
                throw new ArgumentException(string.Format("Invalid respone encoding: {0}!", soapClient.ResponseXMLDocument.OriginalEncoding));
            MemoryStream ms = new MemoryStream(encoding.GetBytes(soapClient.ResponseXMLDocument.OuterXML ?? ""));
            HttpWebResponse response = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(HttpWebResponse)) as HttpWebResponse;
            if (response == null)
                throw new NullReferenceException("Cannot create HttpWebResponse instance!");
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            response.GetType().GetProperty("ResponseStream", flags).SetValue(response, ms, null);

            // Header lines without a colon are dropped, because WebHeaderCollection.Add(string)
            // requires the name: value form.
            WebHeaderCollection headers = new WebHeaderCollection();
            foreach (string http_header in soapClient.HTTPClient.ResponseHeaders)
                if (http_header.IndexOf(':') != -1)
                    headers.Add(http_header);

            response.GetType().GetField("m_HttpResponseHeaders", flags).SetValue(response, headers);
            response.GetType().GetField("m_ContentLength", flags).SetValue(response, soapClient.HTTPClient.ContentLength);
            // The verb is set to the framework's internal GET value, found by type name in the
            // assembly that holds AuthenticationManager. First throws if that type is missing.
            object m_verb = typeof(AuthenticationManager).Assembly.GetTypes().Where(t=>t.Name == "KnownHttpVerb").First().GetField("Get", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            response.GetType().GetField("m_Verb", flags).SetValue(response, m_verb);
            // The library's status number is cast directly, and its text comes from the ASP.NET
            // table; for example, 500 gives Internal Server Error.
            HttpStatusCode m_statusCode = (HttpStatusCode)soapClient.HTTPStatusCode;
            response.GetType().GetField("m_StatusCode", flags).SetValue(response, m_statusCode);
            string m_statusDescription = HttpWorkerRequest.GetStatusDescription(soapClient.HTTPStatusCode);
            response.GetType().GetField("m_StatusDescription", flags).SetValue(response, m_statusDescription);
            bool m_IsVersionHttp11 = (soapClient.HTTPClient.HTTPVersion == TSBHTTPVersion.hvHTTP11);
            response.GetType().GetField("m_IsVersionHttp11", flags).SetValue(response, m_IsVersionHttp11);
            Uri m_uri = new Uri(soapClient.URL);
            response.GetType().GetField("m_Uri", flags).SetValue(response, m_uri);
            // Each response cookie is recreated from its name and value only.
            foreach (string cookie in soapClient.HTTPClient.ResponseCookies)
                response.Cookies.Add(new Cookie(cookie, soapClient.HTTPClient.ResponseCookies.Value(cookie)));
            // Mutual authentication, media type and proxy semantics are fixed values and are not
            // read from the reply.
            bool m_IsMutuallyAuthenticated = false;
            response.GetType().GetField("m_IsMutuallyAuthenticated", flags).SetValue(response, m_IsMutuallyAuthenticated);
            string m_MediaType = null;
            response.GetType().GetField("m_MediaType", flags).SetValue(response, m_MediaType);
            bool m_UsesProxySemantics = false;
            response.GetType().GetField("m_UsesProxySemantics", flags).SetValue(response, m_UsesProxySemantics);
            
            return response;
        }

        /// <summary>
        /// Each top-level argument is flattened into the target through its public properties, so
        /// the arguments themselves get no wrapper element. A null argument throws.
        /// </summary>
        private void StoreParameters(object[] source, TElXMLSOAPCompoundParameter target)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (target == null)
                throw new ArgumentNullException("target");
            foreach (object item in source)
                StoreParameters(item, target);
        }

        private void StoreParameters(object source, TElXMLSOAPCompoundParameter target)
        {
            if(source == null)
                throw new ArgumentNullException("source");
            if (target == null)
                throw new ArgumentNullException("target");
            
            // Types not marked Serializable are skipped silently, so none of their properties
            // reach the message.
            Type sourceType = source.GetType();
            if (sourceType.IsSerializable == false)
                return;

            // Each public property is passed along with its PropertyInfo, so the XmlIgnore and
            // XmlElement attributes on it take effect.
            foreach (PropertyInfo property in sourceType.GetProperties())
                AddParameter(property.Name, property.PropertyType, property.GetValue(source, null), target, property);
        }

        /// <summary>
        /// Maps one value to a library parameter by its declared type. XmlIgnore drops the
        /// property, and an XmlElement attribute with a non-empty ElementName replaces the name.
        /// Scalars use the matching Add method and enums are written by member name. Arrays go to
        /// AddArrayParameter. Remaining types either pass the class test and become a nested
        /// compound, or throw.
        /// </summary>
        private void AddParameter(string name, Type type, object value, TElXMLSOAPCompoundParameter target, PropertyInfo property = null)
        {
            if (property != null)
            {
                if (property.GetCustomAttributes(typeof(XmlIgnoreAttribute), false).Length > 0)
                    return;
            }

            XmlElementAttribute xmlElement = property != null ? property.GetCustomAttributes(typeof(XmlElementAttribute), false).Cast<XmlElementAttribute>().FirstOrDefault() : null;
            if (xmlElement != null && !string.IsNullOrEmpty(xmlElement.ElementName))
                name = xmlElement.ElementName;

            if (type == typeof(bool) || type == typeof(bool))
                target.AddBoolean(name, (bool)value);
            else if (type == typeof(byte) || type == typeof(byte))
                target.AddInteger(name, (byte)value);
            else if (type == typeof(int) || type == typeof(int))
                target.AddInteger(name, (int)value);
            else if (type == typeof(long))
                target.AddInt64(name, (long)value);
            else if (type == typeof(double) || type == typeof(double))
                target.AddDouble(name, (double)value);
            else if (type == typeof(string) || type == typeof(string))
                target.AddString(name, (string)value);
            else if (type == typeof(DateTime))
                target.AddDateTime(name, (DateTime)value);
            else if (type.BaseType == typeof(Enum))
                target.AddString(name, value.ToString());
            else if (type.IsArray)
                AddArrayParameter(name, type, value, target, property, xmlElement);
            else if(type.IsClass || type.IsAnsiClass)
            {
                // A null object adds no element. Otherwise a compound named after the property is
                // added and filled recursively with the object's properties.
                if (value != null)
                    StoreParameters(value, target.get_ItemsDefault(target.AddCompound(name)) as TElXMLSOAPCompoundParameter);
            }
            else
                throw new Exception("Unknown property type " + type.FullName);
        }
        /// <summary>
        /// XmlArray can rename the array element. XmlArrayItem attributes are matched against each
        /// element's runtime type.
        /// </summary>
        private void AddArrayParameter(string name, Type type, object value, TElXMLSOAPCompoundParameter target, PropertyInfo property, XmlElementAttribute xmlElement)
        {
            XmlArrayAttribute xmlArray = property.GetCustomAttributes(typeof(XmlArrayAttribute), false).Cast<XmlArrayAttribute>().FirstOrDefault();
            XmlArrayItemAttribute[] xmlArrayItemCollection = property.GetCustomAttributes(typeof(XmlArrayItemAttribute), false).Cast<XmlArrayItemAttribute>().ToArray();

            if (xmlArray != null && !string.IsNullOrEmpty(xmlArray.ElementName))
                name = xmlArray.ElementName;

            // The DataType of the property's XmlElement selects the binary form and is compared
            // ignoring case.
            bool base64Binary = false;
            bool hexBinary = false;
            if (xmlElement != null)
                if (string.Compare(xmlElement.DataType, "base64Binary", true) == 0)
                    base64Binary = true;
                else if (string.Compare(xmlElement.DataType, "hexBinary", true) == 0)
                    hexBinary = true;

            // A byte array is written as one value only when base64Binary or hexBinary is
            // declared; otherwise it goes to the per-element branch like any other array.
            if ((type == typeof(byte[]) || type == typeof(byte[])) && (base64Binary || hexBinary))
            {
                // The hex form uses two lowercase digits per byte, so bytes 0x0A and 0xFF give
                // 0aff.
                if(base64Binary)
                    target.AddBase64Binary(name, (byte[])value);
                else if (hexBinary) 
                    target.AddString(name, ((byte[])value).Aggregate("", (x,y)=>x = x + y.ToString("x2")));
            }
            else
            {
                // Other arrays become one compound, and a null array gives an empty one. Each
                // element goes through AddParameter under the array's name. The exception is an
                // element whose exact runtime type matches an XmlArrayItem attribute, which then
                // supplies the name and type. A null element throws.
                int index = target.AddCompound(name);
                foreach (object element in ((IEnumerable)value ?? new object[0]))
                {
                    string elementName = name;
                    Type elementType = element.GetType();
                    XmlArrayItemAttribute xmlArrayItem = xmlArrayItemCollection.FirstOrDefault(x => x.Type == element.GetType());
                    if(xmlArrayItem != null)
                    {
                        elementType = xmlArrayItem.Type;
                        elementName = xmlArrayItem.ElementName;
                    }
                    AddParameter(elementName, elementType, element, target.get_ItemsDefault(index) as TElXMLSOAPCompoundParameter);
                }
            }
        }
        
        /// <summary>
        /// Maps the library's server certificate check onto the framework's. A missing or
        /// unconvertible certificate gives RemoteCertificateNotAvailable, and an empty chain gives
        /// RemoteCertificateChainErrors. A first chain certificate whose common name differs from
        /// the host, ignoring case, gives RemoteCertificateNameMismatch. Otherwise a newly built
        /// X509Chain with any status other than NoError gives chain errors. The registered
        /// ServicePointManager callback then decides; without one, only SslPolicyErrors.None
        /// passes.
        /// </summary>
        private void httpClient_OnCertificateValidate(object Sender, TElX509Certificate X509Certificate, ref bool Validate)
        {
            SslPolicyErrors errors = SslPolicyErrors.None;
            X509Certificate2 cert = null;
            X509Chain chain = null;

            TElHTTPSClient httpClient = Sender as TElHTTPSClient;

            if (X509Certificate != null && ((cert = X509Certificate.ToX509Certificate2(false)) != null))
            {
                TElX509Certificate ca = null;
                if (X509Certificate.Chain != null && X509Certificate.Chain.Count > 0 && (ca = X509Certificate.Chain.get_Certificates(0)) != null)
                {
                    if(string.Compare(ca.SubjectName.CommonName,httpClient.RemoteHost,StringComparison.InvariantCultureIgnoreCase) != 0)
                        errors = SslPolicyErrors.RemoteCertificateNameMismatch;
                    else
                    {
                        chain = new X509Chain();
                        chain.Build(cert);
                        if(chain.ChainStatus.Any(x=>x.Status != X509ChainStatusFlags.NoError))
                            errors = SslPolicyErrors.RemoteCertificateChainErrors;
                    }
                }
                else
                    errors = SslPolicyErrors.RemoteCertificateChainErrors;
            }
            else
                errors = SslPolicyErrors.RemoteCertificateNotAvailable;

            Validate = (ServicePointManager.ServerCertificateValidationCallback != null ? ServicePointManager.ServerCertificateValidationCallback(Sender, cert, chain, errors) : errors == SslPolicyErrors.None);
        }

        /// <summary>
        /// A redirect is followed exactly when AllowAutoRedirect is true.
        /// </summary>
        private void httpClient_OnRedirection(object Sender, string OldURL, ref string NewURL, ref bool AllowRedirection)
        {
            AllowRedirection = AllowAutoRedirect;
        }

        /// <summary>
        /// Every error the library reports ends in a WebException thrown from inside the event. The
        /// two known codes get messages with Timeout status. Any other code gets UnknownError, with
        /// fatal or not, the code and the reporting side in the text.
        /// </summary>
        private void httpClient_OnError(object Sender, int ErrorCode, bool Fatal, bool Remote)
        {
            switch(ErrorCode)
            {
                case TimeoutErrorCode:
                    throw new WebException("Upłynął limit czasu operacji", WebExceptionStatus.Timeout);
                case UnexpectedPackageErrorCode:
                    throw new WebException("Połączenie podstawowe zostało zakończone: Wystąpił nieoczekiwany błąd przy wysyłaniu.", new IOException("Uzgadnianie nie powiodło się — nieoczekiwany format pakietu."), WebExceptionStatus.Timeout, null);
                default:
                    throw new WebException(string.Format("{0} code {1}, reported by {2}!",
                        Fatal ? "Fatal error" : "Error",
                        ErrorCode,
                        Remote ? "remote side" : "local"), WebExceptionStatus.UnknownError);
            }
        }
    }
}
