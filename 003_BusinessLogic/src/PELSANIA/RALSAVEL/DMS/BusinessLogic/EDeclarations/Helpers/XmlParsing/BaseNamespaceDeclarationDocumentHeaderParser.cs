/*
 * Answers e-declaration header queries for documents whose elements carry a namespace prefix. Form
 * code, subject, signature and authorization lookups go to a
 * NamespaceEDeclarationDocumentXmlParser built in the constructor. Year, period, correction,
 * quarter and month are read here with absolute XPath under Deklaracja/Naglowek. Those paths put
 * the parser's RootElementNamespacePrefix before each step when it is non-empty, and resolve it
 * through the parser's DocumentNamespaceManager. The inner parser is the only state, and it is
 * null after Dispose, so no query may be called afterwards.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
    /// <summary>
    /// Bazowa klasa parsera nagłówka deklaracji dokumentu uwzględniająca przestrzeń nazw.
    /// </summary>
    public abstract class BaseNamespaceEDeclarationDocumentHeaderParser : IEDeclarationDocumentHeaderParser, IDisposable
    {
        #region | Properties |

        /// <summary>
        /// Parser dokumentu XML.
        /// </summary>
        protected NamespaceEDeclarationDocumentXmlParser XmlParser { get; private set; }

        #endregion | Properties |

        #region | Constructors |

        /// <summary>
        /// Inicjalizuje instancję klasy BaseNamespaceEDeclarationDocumentHeaderParser.
        /// </summary>
        /// <param name="xmlStringNavigator">Nawigator rozszerzony za pomocą menadżera przestrzeni nazw.</param>
        /// <param name="documentNamespaceManager">Menadżer przestrzeni nazw dokumentu.</param>
        public BaseNamespaceEDeclarationDocumentHeaderParser(XmlStringNavigator xmlStringNavigator, XmlNamespaceManager documentNamespaceManager)
        {
            // The navigator and namespace manager go straight into the inner parser; this class
            // keeps no other reference to them and reaches the document only through XmlParser.
            XmlParser = new NamespaceEDeclarationDocumentXmlParser(xmlStringNavigator, documentNamespaceManager);
        }

        /// <summary>
        /// Finalizuje instancję klasy BaseNamespaceEDeclarationDocumentHeaderParser.
        /// </summary>
        ~BaseNamespaceEDeclarationDocumentHeaderParser()
        {
            // The finalizer passes false, so the managed inner parser is not touched on this path;
            // it is released only by an explicit Dispose call.
            Dispose(false);
        }

        #endregion | Constructors |

        #region | IDisposable Members |

        /// <summary>
        /// Zwalnia zasoby używane przez instancję klasy BaseNamespaceEDeclarationDocumentHeaderParser.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed after the managed release, so the finalizer does not run
            // a second Dispose(false) pass.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Zwalnia zasoby używane przez instancję klasy BaseNamespaceEDeclarationDocumentHeaderParser.
        /// </summary>
        /// <param name="disposing">true spowoduje zwolnienie zasobów zarówno zarządzanych, jak i niezarządzanych; 
        /// false spowoduje zwalnienie tylko zasobów niezarządzanych.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check and the cleared reference make repeated Dispose calls harmless; a
                // subclass overriding this method must call the base version, or the inner parser
                // is not released.
                if (XmlParser != null)
                {
                    XmlParser.Dispose();
                    XmlParser = null;
                }
            }
        }

        #endregion | IDisposable Members |

        #region | IEDeclarationDocumentHeaderParser Members |

        /// <summary>
        /// Zwraca nagłówek deklaracji.
        /// </summary>
        /// <returns>Nagłówek deklaracji.</returns>
        public virtual IEDeclarationDocumentHeader GetEDeclarationDocumentHeader()
        {
            // The header is built from this instance rather than from XmlParser, so subclass
            // overrides of the getters are the versions that Create can reach through the
            // interface.
            return EDeclarationDocumentHeader.Create(this);
        }

        /// <summary>
        /// Zwraca kod formularza.
        /// </summary>
        /// <returns>Kod formularza.</returns>
        public virtual string GetEDeclarationFormCode()
        {
            return XmlParser.GetEDeclarationFormCode();
        }

        /// <summary>
        /// Zwraca nazwę pierwszego podmiotu.
        /// </summary>
        /// <returns>Nazwa.</returns>
        public virtual string GetSubject1Name()
        {
            // Passing true selects the first subject in the inner parser's lookups; the Subject2
            // getters below pass false for the second.
            return XmlParser.GetSubjectName(true);
        }

        /// <summary>
        /// Zwraca rolę pierwszego podmiotu.
        /// </summary>
        /// <returns>Rola.</returns>
        public virtual string GetSubject1Role()
        {
            return XmlParser.GetSubjectRole(true);
        }

        /// <summary>
        /// Zwraca numer identyfikacyjny pierwszego podmiotu.
        /// </summary>
        /// <returns>Numer identyfikacyjny.</returns>
        public virtual string GetSubject1TaxID()
        {
            return XmlParser.GetSubjectTaxID(true);
        }

        /// <summary>
        /// Zwraca nazwę drugiego podmiotu.
        /// </summary>
        /// <returns>Nazwa.</returns>
        public virtual string GetSubject2Name()
        {
            return XmlParser.GetSubjectName(false);
        }

        /// <summary>
        /// Zwraca rolę drugiego podmiotu.
        /// </summary>
        /// <returns>Rola.</returns>
        public virtual string GetSubject2Role()
        {
            return XmlParser.GetSubjectRole(false);
        }

        /// <summary>
        /// Zwraca numer identyfikacyjny drugiego podmiotu.
        /// </summary>
        /// <returns>Numer identyfikacyjny.</returns>
        public virtual string GetSubject2TaxID()
        {
            return XmlParser.GetSubjectTaxID(false);
        }

        /// <summary>
        /// Zwraca typ podpisania.
        /// </summary>
        /// <returns>Zwraca typ podpisania</returns>
        public virtual EnumEDeclarationSignatureType GetSignatureType()
        {
            return XmlParser.GetSignatureType();
        }

        /// <summary>
        /// Zwraca rok dla deklaracji.
        /// </summary>
        /// <returns>Rok.</returns>
        public virtual int? GetYear()
        {
            // The path is built step by step. With prefix p it reads
            // /p:Deklaracja/p:Naglowek/p:Rok, and with an empty prefix it reads
            // /Deklaracja/Naglowek/Rok. The getters below repeat the same pattern and change only
            // the last element name.
            var sb = new StringBuilder("/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Deklaracja/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Naglowek/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Rok");
            // The namespace manager must map the prefix used in the path, otherwise
            // SelectSingleNode throws an XPathException for an undefined prefix; only the first
            // matching node is used.
            var node = XmlParser.DocumentPathNavigator.SelectSingleNode(sb.ToString(), XmlParser.DocumentNamespaceManager);
            if (node != null)
            {
                // ValueAsInt converts the element text, so text that is not an integer, including
                // an empty Rok element, throws a FormatException instead of giving null; null
                // means only that the element is missing.
                return node.ValueAsInt;
            }
            return null;
        }

        /// <summary>
        /// Zwraca początek okresu dla deklaracji.
        /// </summary>
        /// <returns>Początek okresu.</returns>
        public virtual DateTime? GetPeriodFrom()
        {
            var sb = new StringBuilder("/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Deklaracja/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Naglowek/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("OkresOd");
            var node = XmlParser.DocumentPathNavigator.SelectSingleNode(sb.ToString(), XmlParser.DocumentNamespaceManager);
            if (node != null)
            {
                // ValueAsDateTime parses the text as an XML Schema date/time value, so malformed
                // text throws rather than giving null.
                return node.ValueAsDateTime;
            }
            return null;
        }

        /// <summary>
        /// Zwraca koniec okresu dla deklaracji.
        /// </summary>
        /// <returns>Koniec okresu.</returns>
        public virtual DateTime? GetPeriodTo()
        {
            var sb = new StringBuilder("/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Deklaracja/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Naglowek/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("OkresDo");
            var node = XmlParser.DocumentPathNavigator.SelectSingleNode(sb.ToString(), XmlParser.DocumentNamespaceManager);
            if (node != null)
            {
                return node.ValueAsDateTime;
            }
            return null;
        }

        /// <summary>
        /// Zwraca informację czy jest to decyzja korygująca.
        /// </summary>
        /// <returns>Informacja czy jest to decyzja korygująca.</returns>
        public virtual bool GetIsCorrection()
        {
            // Starting from an empty string means a missing CelZlozenia element gives false.
            var sCorrection = string.Empty;
            var sb = new StringBuilder("/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Deklaracja/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Naglowek/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("CelZlozenia");
            var node = XmlParser.DocumentPathNavigator.SelectSingleNode(sb.ToString(), XmlParser.DocumentNamespaceManager);
            if (node != null)
                sCorrection = node.Value;
            // The comparison is ordinal, so only the exact text "2" gives true; values such as "
            // 2" or "02" give false.
            return "2".Equals(sCorrection);
        }

        /// <summary>
        /// Pobiera kwartał
        /// </summary>
        public virtual int? PobierzKwartal()
        {
            // Same path shape as GetYear but ending in Kwartal; text that is not an integer throws
            // rather than giving null.
            var sb = new StringBuilder("/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Deklaracja/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Naglowek/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Kwartal");
            var node = XmlParser.DocumentPathNavigator.SelectSingleNode(sb.ToString(), XmlParser.DocumentNamespaceManager);
            if (node != null)
            {
                return node.ValueAsInt;
            }
            return null;
        }

        /// <summary>
        /// Pobiera miesiąc
        /// </summary>
        public virtual int? PobierzMiesiac()
        {
            // Same path shape as GetYear but ending in Miesiac; text that is not an integer throws
            // rather than giving null.
            var sb = new StringBuilder("/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Deklaracja/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Naglowek/");
            if (!string.IsNullOrEmpty(XmlParser.RootElementNamespacePrefix))
                sb.AppendFormat("{0}:", XmlParser.RootElementNamespacePrefix);
            sb.Append("Miesiac");
            var node = XmlParser.DocumentPathNavigator.SelectSingleNode(sb.ToString(), XmlParser.DocumentNamespaceManager);
            if (node != null)
            {
                return node.ValueAsInt;
            }
            return null;
        }

        /// <summary>
        /// Zwraca dane autoryzacyjne
        /// </summary>
        public AuthorizationData GetAuthorizationData()
        {
            // Unlike the other getters this method is not virtual, so subclasses cannot change
            // where authorization data comes from.
            return XmlParser.GetAuthorizationData();
        }

        #endregion | IEDeclarationDocumentHeaderParser Members |
    }
}
