/*
 * Reads header data from an e-declaration XML document held in an XmlStringNavigator. It matches
 * on local-name(), so element prefixes and namespaces do not matter. Static helpers give the form
 * code and the Podmiot1/Podmiot2 element names. The instance lookups build on those names for
 * subject name, role, tax number, signature type and authorization data. The instance owns the
 * navigator: Dispose disposes it and clears the field, after which DocumentPathNavigator throws.
 * GetDocumentHtmlStyle stands apart and renders an XML string to HTML with a stylesheet found next
 * to the schema.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using HtmlAgilityPack;
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
    public class EDeclarationDocumentXmlParser : IDisposable
    {
        #region | Fields |
        /// <summary>
        /// The owned navigator, set once by the constructor and released by Dispose.
        /// </summary>
        private XmlStringNavigator _xmlStringNavigator = null;
        /// <summary>
        /// Cache for GetAuthorizationData; it is built on the first call and the same object is
        /// returned afterwards.
        /// </summary>
        private AuthorizationData authorizationData = null;

        #endregion | Fields |

        #region | Properties |

        public XPathNavigator DocumentPathNavigator
        {
            get
            {
                return _xmlStringNavigator.DocumentPathNavigator;
            }
        }

        #endregion | Properties |

        #region | Constructors |

        public EDeclarationDocumentXmlParser(XmlStringNavigator xmlStringNavigator)
        {
            _xmlStringNavigator = xmlStringNavigator;
        }

        ~EDeclarationDocumentXmlParser()
        {
            Dispose(false);
        }

        #endregion | Constructors |

        #region | IDisposable Members |

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_xmlStringNavigator != null)
                {
                    _xmlStringNavigator.Dispose();
                    _xmlStringNavigator = null;
                }
            }
        }

        #endregion | IDisposable Members |

        #region | Methods |

        #region | Static |

        /// <summary>
        /// Zwraca kod formularza.
        /// </summary>
        /// <param name="documentPathNavigator">Nawigator dokumentu.</param>
        /// <returns>Kod formularza.</returns>
        public static string GetEDeclarationFormCode(XPathNavigator documentPathNavigator)
        {
            // Uses the first KodFormularza directly under any Naglowek, in document order; Value
            // joins all its text. A missing element gives an empty string, for which the factory
            // returns no parser.
            XPathNavigator target = documentPathNavigator.SelectSingleNode("//*[local-name()='Naglowek']/*[local-name()='KodFormularza']");
            if (target != null)
                return target.Value;
            else
                return string.Empty;
        }

        /// <summary>
        /// Zwraca wartość dokowczenia nazwy węzła podmiotu.
        /// </summary>
        public static string GetSubjectNodeNameSuffix(bool firstSubject)
        {
            return firstSubject ? "1" : "2";
        }

        /// <summary>
        /// Zwraca nazwę węzła podmiotu.
        /// </summary>
        public static string GetSubjectNodeName(bool firstSubject)
        {
            // true gives Podmiot1 and false gives Podmiot2; every subject query below matches
            // these names with local-name().
            return string.Format("Podmiot{0}", GetSubjectNodeNameSuffix(firstSubject));
        }

        #endregion | Static |

        #region | Obsolete |

        /// <summary>
        /// Zwraca kod formularza.
        /// </summary>
        /// <returns>Kod formularza.</returns>
        [Obsolete("Użyj metody GetEDeclarationFormCode(XPathNavigator documentPathNavigator)!")]
        public virtual string GetEDeclarationFormCode()
        {
            return GetEDeclarationFormCode(DocumentPathNavigator);
        }

        /// <summary>
        /// Zwraca nazwę podmiotu w zależności od parametru.
        /// </summary>
        [Obsolete("Użyj metody GetSubjectName(XPathNavigator documentPathNavigator, bool firstSubject)!")]
        public virtual string GetSubjectName(bool firstSubject)
        {
            // Takes the first PelnaNazwa or Nazwisko anywhere under the subject element. If a
            // separate query finds ImiePierwsze under the same subject, the two values are passed
            // to Strings.Join with a space separator, the name found first coming first. Otherwise
            // the first value is returned alone.
            XPathNavigator target = DocumentPathNavigator.SelectSingleNode(string.Format("//*[local-name()='{0}']{1}", GetSubjectNodeName(firstSubject),
                                                                                         "//*[(local-name()='PelnaNazwa' or local-name()='Nazwisko')]"));
            if (target != null)
            {
                XPathNavigator target2 = DocumentPathNavigator.SelectSingleNode(string.Format("//*[local-name() ='{0}']{1}", GetSubjectNodeName(firstSubject),
                                                                                              "//*[local-name()='ImiePierwsze']"));
                return target2 != null ? Strings.Join(" ", new[] { target.Value, target2.Value }) : target.Value;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Zwraca rolę podmiotu w zależności od parametru.
        /// </summary>
        [Obsolete("Użyj metody GetSubjectRole(XPathNavigator documentPathNavigator, bool firstSubject)!")]
        public virtual string GetSubjectRole(bool firstSubject)
        {
            // Reads the rola attribute of the first matching subject element; a missing attribute
            // or element gives an empty string.
            XPathNavigator target = DocumentPathNavigator.SelectSingleNode(string.Format("//*[local-name()='{0}']/@rola", GetSubjectNodeName(firstSubject)));
            if (target != null)
            {
                return target.Value;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Zwraca numer identyfikacyjny podmiotu w zależności od parametru.
        /// </summary>
        [Obsolete("Użyj metody GetSubjectTaxID(XPathNavigator documentPathNavigator, bool firstSubject)!")]
        public virtual string GetSubjectTaxID(bool firstSubject)
        {
            // Returns the first NIP, PESEL or NrId under the subject in document order, whichever
            // of the three comes first.
            XPathNavigator target = DocumentPathNavigator.SelectSingleNode(string.Format("//*[local-name()='{0}']{1}", GetSubjectNodeName(firstSubject),
                                                                                         "//*[(local-name()='NIP' or local-name()='PESEL' or local-name() = 'NrId')]"));
            if (target != null)
            {
                return target.Value;
            }
            else
                return string.Empty;
        }

        #endregion | Obsolete |

        public static string GetDocumentHtmlStyle(string schemaLocation, string fileContentEncodedString, string RefId)
        {
            // The document() function is allowed, so the stylesheet can load further documents,
            // while embedded script is refused.
            var settings = new XsltSettings
            {
                EnableDocumentFunction = true,
                EnableScript = false
            };
            // The resolver fetches the stylesheet and any document() targets with the process's
            // default network credentials.
            var resolver = new XmlUrlResolver
            {
                Credentials = CredentialCache.DefaultNetworkCredentials
            };

            // Port = -1 drops any explicit port, and the last path segment is replaced by
            // styl.xsl, so a path /a/b/schema.xsd becomes /a/b/styl.xsl.
            UriBuilder b = new UriBuilder(schemaLocation);
            b.Port = -1;
            b.Path = b.Path.Replace(b.Path.Split('/').Last(), "styl.xsl");

            string stylesheetUri = b.ToString();

            var xslt = new XslCompiledTransform();
            // The stylesheet is fetched and compiled on every call; if it cannot be loaded or
            // compiled, the exception reaches the caller.
            xslt.Load(stylesheetUri, settings, resolver);

            using (var reader = XmlReader.Create(new System.IO.StringReader(fileContentEncodedString)))
            {
                using (var result = new System.IO.StringWriter())
                {
                    xslt.Transform(reader, null, result);
                    HtmlDocument doc = new HtmlDocument();
                    doc.LoadHtml(result.ToString());

                    // With a non-empty RefId, a label/value row is appended to the table under the
                    // first element whose class contains naglowek. Each ?. step turns this into a
                    // no-op when that element or table is absent.
                    if (!string.IsNullOrEmpty(RefId))
                        doc.DocumentNode.SelectNodes(string.Format("//*[contains(@class,'{0}')]", "naglowek"))?.FirstOrDefault()?.SelectSingleNode("table")?.AppendChild(HtmlNode.CreateNode(string.Format("<tr><td class = \"etykieta\">Identyfikator dokumentu </td><td class = \"wartosc\">{0}</td></tr>", RefId)));

                    // The whole parsed document is returned as HtmlAgilityPack serializes it
                    // again.
                    return doc.DocumentNode.OuterHtml;
                }
            }
        }

        public virtual EnumEDeclarationSignatureType GetSignatureType()
        {
            EnumEDeclarationSignatureType signType = EnumEDeclarationSignatureType.None;
            // The element name comes from the XmlRoot attribute on AuthorizationData, so detection
            // follows that type's serialization name; without the attribute this check is skipped.
            XmlRootAttribute rootElement = typeof(AuthorizationData).GetCustomAttributes(typeof(XmlRootAttribute), false).FirstOrDefault() as XmlRootAttribute;
            if (rootElement != null)
            {
                var current = DocumentPathNavigator.SelectSingleNode(string.Format("//*[local-name() = '{0}']", rootElement.ElementName));
                if (current != null)
                    signType = EnumEDeclarationSignatureType.AuthorizationData;
            }

            // This check runs after the authorization check, so a document with both elements
            // reports QualifiedCertificate; with neither element the result stays None.
            var node = DocumentPathNavigator.SelectSingleNode(string.Format("//*[local-name() = '{0}']", "Signature"));
            if (node != null)
                signType = EnumEDeclarationSignatureType.QualifiedCertificate;

            return signType;
        }

        public virtual AuthorizationData GetAuthorizationData()
        {
            // The data is built once per instance; later calls return the same object, including
            // any changes a caller made to it.
            if (authorizationData == null)
            {
                authorizationData = new AuthorizationData();
                var node = DocumentPathNavigator.SelectSingleNode(string.Format("//*[local-name() ='{0}']{1}", GetSubjectNodeName(true), "//*[local-name()='ImiePierwsze']"));
                authorizationData.FirstName = node != null ? node.Value : "";

                var node1 = DocumentPathNavigator.SelectSingleNode(string.Format("//*[local-name() ='{0}']{1}", GetSubjectNodeName(true), "//*[local-name()='Nazwisko']"));
                authorizationData.LastName = node1 != null ? node1.Value : "";

                var node2 = DocumentPathNavigator.SelectSingleNode(string.Format("//*[local-name() ='{0}']{1}", GetSubjectNodeName(true), "//*[local-name()='DataUrodzenia']"));
                // Convert.ToDateTime parses with the current culture and throws on text it cannot
                // parse; a missing element keeps the value the new AuthorizationData already
                // holds.
                authorizationData.BirthDate = node2 != null ? Convert.ToDateTime(node2.Value) : authorizationData.BirthDate;

                var node3 = DocumentPathNavigator.SelectSingleNode(string.Format("//*[local-name()='{0}']{1}", GetSubjectNodeName(true), "//*[local-name()='NIP']"));
                // Any NIP under Podmiot1 selects NIP; otherwise PESEL is set, even when no PESEL
                // element exists.
                authorizationData.TaxIdentType = node3 != null ? TaxIdentificationType.NIP : TaxIdentificationType.PESEL;

                var node4 = DocumentPathNavigator.SelectSingleNode(string.Format("//*[local-name()='{0}']{1}", GetSubjectNodeName(true), "//*[(local-name()='NIP' or local-name()='PESEL')]"));
                // The first NIP or PESEL in document order supplies the number, or an empty string
                // when neither exists.
                authorizationData.Number = node4 != null ? node4.Value : "";
            }
            return authorizationData;
        }

        #endregion | Methods |
    }
}
