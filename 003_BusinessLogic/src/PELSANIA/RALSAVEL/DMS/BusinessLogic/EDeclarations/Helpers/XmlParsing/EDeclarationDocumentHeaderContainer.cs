using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Reports.Invoices;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
    /// <summary>
    /// Kontener elementu nagłówka dokumentu XML deklaracji wygenerowany z informacji dostępnych
    /// w stringu z kontentem pliku.
    /// </summary>
    public abstract class BaseEDeclarationDocumentHeaderContainer : IEDeclarationDocumentHeaderContainer
    {
        /// <summary>
        /// Nawigator dokumentu nagłówka dokumentu XML deklaracji.
        /// </summary>
        protected EDeclarationDocumentXmlNavigator DocumentNavigator { get; private set; }
        
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="documentPathNavigator">Nawigator dokumentu XML.</param>
        public BaseEDeclarationDocumentHeaderContainer(XPathNavigator documentPathNavigator)
        {
            // Every getter in this class reads through this wrapper, so every path it builds is
            // unqualified and matches only elements that have no namespace.
            DocumentNavigator = new EDeclarationDocumentXmlNavigator(documentPathNavigator);
        }
        /// <summary>
        /// Zwraca nagłówek deklaracji.
        /// </summary>
        /// Implementacja IEDeclarationDocumentHeaderContainer.GetEDeclarationDocumentHeader()
        /// <returns>Nagłówek deklaracji.</returns>
        public virtual IEDeclarationDocumentHeader GetEDeclarationDocumentHeader()
        {
            // BaseEDeclarationDocumentHeaderContainer implementation.
            return EDeclarationDocumentHeader.Create(this);
        }

		/// <summary>
		/// Zwraca kod deklaracji
		/// </summary>
        /// <returns>Kod deklaracji.</returns>
        public virtual string GetEDeclarationFormCode()
        {
            // BaseEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetEDeclarationFormCode();
        }
        /// <summary>
        /// Zwraca nazwę pierwszego podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Nazwa pierwszego podmiotu, którego dotyczy deklaracja.</returns>
        public virtual string GetSubject1Name()
        {
            // BaseEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetSubjectName(true);
        }
        /// <summary>
        /// Zwraca rolę pierwszego podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Rola pierwszego podmiotu, którego dotyczy deklaracja.</returns>
        public virtual string GetSubject1Role()
        {
            // BaseEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetSubjectRole(true);
        }
        /// <summary>
        /// Zwraca NIP pierwszego podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>NIP pierwszego podmiotu, którego dotyczy deklaracja.</returns>
        public virtual string GetSubject1TaxID()
        {
            // BaseEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetSubjectTaxID(true);
        }
        /// <summary>
        /// Zwraca nazwę drugiego podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Nazwa drugiego podmiotu, którego dotyczy deklaracja.</returns>
        public virtual string GetSubject2Name()
        {
            // BaseEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetSubjectName(false);
        }
        /// <summary>
        /// Zwraca rolę drugiego podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Rola drugiego podmiotu, którego dotyczy deklaracja.</returns>
        public virtual string GetSubject2Role()
        {
            // BaseEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetSubjectRole(false);
        }
        /// <summary>
        /// Zwraca NIP drugiego podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>NIP drugiego podmiotu, którego dotyczy deklaracja.</returns>
        public virtual string GetSubject2TaxID()
        {
            // BaseEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetSubjectTaxID(false);
        }
        /// <summary>
        /// Zwraca rok, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Rok, którego dotyczy deklaracja.</returns>
        public virtual int? GetYear()
		{
            // BaseEDeclarationDocumentHeaderContainer implementation.
            XPathNavigator node = DocumentNavigator.DocumentPathNavigator.SelectSingleNode("/Deklaracja/Naglowek/Rok");
            // The result is null only when Rok is missing. If the element is present but its text
            // is not an integer, ValueAsInt throws instead of returning null.
            return (node != null) ? (int?)node.ValueAsInt : null;
		}
        /// <summary>
        /// Zwraca początkową datę okresu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Początkowa data okresu, którego dotyczy deklaracja.</returns>
        public virtual DateTime? GetPeriodFrom()
		{
            // BaseEDeclarationDocumentHeaderContainer implementation.
            XPathNavigator node = DocumentNavigator.DocumentPathNavigator.SelectSingleNode("/Deklaracja/Naglowek/OkresOd");
            // ValueAsDateTime parses the text as an XML Schema date or dateTime, so "2012-01-01"
            // works. A text the converter cannot read throws rather than returning null.
            return (node != null) ? (DateTime?)node.ValueAsDateTime : null;
		}
        /// <summary>
        /// Zwraca końcową datę okresu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Końcowa data okresu, którego dotyczy deklaracja.</returns>
        public virtual DateTime? GetPeriodTo()
		{
            // BaseEDeclarationDocumentHeaderContainer implementation.
            XPathNavigator node = DocumentNavigator.DocumentPathNavigator.SelectSingleNode("/Deklaracja/Naglowek/OkresDo");
            return (node != null) ? (DateTime?)node.ValueAsDateTime : null;
		}
        /// <summary>
        /// Zwraca informację, czy złożenie deklaracji to korekta.
        /// </summary>
        /// <returns>Informacja, czy złożenie deklaracji to korekta.</returns>
        public virtual bool GetIsCorrection()
        {
            // BaseEDeclarationDocumentHeaderContainer implementation.
            string result = string.Empty;
            // A missing CelZlozenia element leaves result empty, so the method returns false
            // rather than failing.
            XPathNavigator node = DocumentNavigator.DocumentPathNavigator.SelectSingleNode("/Deklaracja/Naglowek/CelZlozenia");
            if (node != null)
            {
                result = node.Value;
            }

            // Only the exact text "2" counts as a correction. Any other value, surrounding
            // whitespace or a missing element gives false.
            return "2".Equals(result);
        }
        /// <summary>
        /// Zwraca kwartał.
        /// </summary>
        /// <returns>Kwartał.</returns>
        public virtual int? PobierzKwartal()
        {
            // BaseEDeclarationDocumentHeaderContainer implementation.
            XPathNavigator node = DocumentNavigator.DocumentPathNavigator.SelectSingleNode("/Deklaracja/Naglowek/Kwartal");
            // The result is null only when Kwartal is missing. Non-numeric text throws.
            return (node != null) ? (int?)node.ValueAsInt : null;
        }
        /// <summary>
        /// Zwraca miesiąc.
        /// </summary>
        /// <returns>Miesiąc.</returns>
        public virtual int? PobierzMiesiac()
        {
            // BaseEDeclarationDocumentHeaderContainer implementation.
            XPathNavigator node = DocumentNavigator.DocumentPathNavigator.SelectSingleNode("/Deklaracja/Naglowek/Miesiac");
            // The result is null only when Miesiac is missing. Non-numeric text throws.
            return (node != null) ? (int?)node.ValueAsInt : null;
        }
    }
    // ===========================================================================

    /// <summary>
    /// Kontener elementu nagłówka dokumentu XML deklaracji wygenerowany z informacji dostępnych
    /// w stringu z kontentem pliku.
    /// </summary>
    public class GeneralEDeclarationDocumentHeaderContainer : BaseEDeclarationDocumentHeaderContainer
    {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="documentPathNavigator">Nawigator dokumentu XML.</param>
        public GeneralEDeclarationDocumentHeaderContainer(XPathNavigator documentPathNavigator)
            : base(documentPathNavigator)
        {
        }

        /// <summary>
        /// Zwraca rok, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Rok, którego dotyczy deklaracja.</returns>
        public override int? GetYear()
		{
            // GeneralEDeclarationDocumentHeaderContainer implementation.
            return null;
		}
    }
    // ===========================================================================

    /// <summary>
    /// Kontener elementu nagłówka dokumentu XML deklaracji z namespaces, wygenerowany z informacji dostępnych
    /// w stringu z kontentem pliku.
    /// </summary>
    public abstract class BaseNamespaceEDeclarationDocumentHeaderContainer : IEDeclarationDocumentHeaderContainer
    {
        /// <summary>
        /// Nawigator dokumentu nagłówka dokumentu XML deklaracji.
        /// </summary>
        protected NamespaceEDeclarationDocumentXmlNavigator DocumentNavigator { get; private set; }
        
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="documentPathNavigator">Nawigator dokumentu XML.</param>
        /// <param name="documentNamespaceManager">Manager namespaces dokumentu XML.</param>
        public BaseNamespaceEDeclarationDocumentHeaderContainer(XPathNavigator documentPathNavigator, XmlNamespaceManager documentNamespaceManager)
        {
            // The prefixes used by every getter below are resolved once, when the navigator is
            // created. The namespace manager must already hold the document's namespaces at this
            // point.
            DocumentNavigator = new NamespaceEDeclarationDocumentXmlNavigator(documentPathNavigator, documentNamespaceManager);
        }
        /// <summary>
        /// Zwraca nagłówek deklaracji.
        /// </summary>
        /// Implementacja IEDeclarationDocumentHeaderContainer.GetEDeclarationDocumentHeader()
        /// <returns>Nagłówek deklaracji.</returns>
        public virtual IEDeclarationDocumentHeader GetEDeclarationDocumentHeader()
        {
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            return EDeclarationDocumentHeader.Create(this);
        }

		/// <summary>
		/// Zwraca kod deklaracji
		/// </summary>
        /// <returns>Kod deklaracji.</returns>
        public virtual string GetEDeclarationFormCode()
        {
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetEDeclarationFormCode();
        }
        /// <summary>
        /// Zwraca nazwę pierwszego podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Nazwa pierwszego podmiotu, którego dotyczy deklaracja.</returns>
        public virtual string GetSubject1Name()
        {
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetSubjectName(true);
        }
        /// <summary>
        /// Zwraca rolę pierwszego podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Rola pierwszego podmiotu, którego dotyczy deklaracja.</returns>
        public virtual string GetSubject1Role()
        {
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetSubjectRole(true);
        }
        /// <summary>
        /// Zwraca NIP pierwszego podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>NIP pierwszego podmiotu, którego dotyczy deklaracja.</returns>
        public virtual string GetSubject1TaxID()
        {
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetSubjectTaxID(true);
        }
        /// <summary>
        /// Zwraca nazwę drugiego podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Nazwa drugiego podmiotu, którego dotyczy deklaracja.</returns>
        public virtual string GetSubject2Name()
        {
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetSubjectName(false);
        }
        /// <summary>
        /// Zwraca rolę drugiego podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Rola drugiego podmiotu, którego dotyczy deklaracja.</returns>
        public virtual string GetSubject2Role()
        {
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetSubjectRole(false);
        }
        /// <summary>
        /// Zwraca NIP drugiego podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>NIP drugiego podmiotu, którego dotyczy deklaracja.</returns>
        public virtual string GetSubject2TaxID()
        {
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            return DocumentNavigator.GetSubjectTaxID(false);
        }
        /// <summary>
        /// Zwraca rok, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Rok, którego dotyczy deklaracja.</returns>
        public virtual int? GetYear()
		{
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            StringBuilder path = new StringBuilder("/");
            // The same root prefix qualifies all three steps. With prefix "p" the path is
            // "/p:Deklaracja/p:Naglowek/p:Rok". With an empty prefix it falls back to
            // "/Deklaracja/Naglowek/Rok", which matches only elements with no namespace.
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Deklaracja/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Naglowek/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Rok");

            // The manager must map the prefix used in the path, or the query throws instead of
            // returning null. Non-integer text in Rok also throws.
            XPathNavigator node = DocumentNavigator.DocumentPathNavigator.SelectSingleNode(path.ToString(), DocumentNavigator.DocumentNamespaceManager);
            return (node != null) ? (int?)node.ValueAsInt : null;
		}
        /// <summary>
        /// Zwraca początkową datę okresu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Początkowa data okresu, którego dotyczy deklaracja.</returns>
        public virtual DateTime? GetPeriodFrom()
		{
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            StringBuilder path = new StringBuilder("/");
            // The path is built the same way as in GetYear, so OkresOd must be in the root
            // element's namespace to be found.
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Deklaracja/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Naglowek/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("OkresOd");

            XPathNavigator node = DocumentNavigator.DocumentPathNavigator.SelectSingleNode(path.ToString(), DocumentNavigator.DocumentNamespaceManager);
            // The text must be an XML Schema date or dateTime, or ValueAsDateTime throws.
            return (node != null) ? (DateTime?)node.ValueAsDateTime : null;
		}
        /// <summary>
        /// Zwraca końcową datę okresu, którego dotyczy deklaracja.
        /// </summary>
        /// <returns>Końcowa data okresu, którego dotyczy deklaracja.</returns>
        public virtual DateTime? GetPeriodTo()
		{
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            StringBuilder path = new StringBuilder("/");
            // The path is built the same way as in GetYear, so OkresDo must be in the root
            // element's namespace to be found.
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Deklaracja/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Naglowek/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("OkresDo");

            XPathNavigator node = DocumentNavigator.DocumentPathNavigator.SelectSingleNode(path.ToString(), DocumentNavigator.DocumentNamespaceManager);
            return (node != null) ? (DateTime?)node.ValueAsDateTime : null;
		}
        /// <summary>
        /// Zwraca informację, czy złożenie deklaracji to korekta.
        /// </summary>
        /// <returns>Informacja, czy złożenie deklaracji to korekta.</returns>
        public virtual bool GetIsCorrection()
        {
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            string result = string.Empty;
            StringBuilder path = new StringBuilder("/");
            // The path is built the same way as in GetYear, so CelZlozenia must be in the root
            // element's namespace to be found.
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Deklaracja/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Naglowek/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("CelZlozenia");

            XPathNavigator node = DocumentNavigator.DocumentPathNavigator.SelectSingleNode(path.ToString(), DocumentNavigator.DocumentNamespaceManager);
            if (node != null)
            {
                result = node.Value;
            }

            // Only the exact text "2" means a correction. A missing element or any other value
            // gives false.
            return "2".Equals(result);
        }
        /// <summary>
        /// Zwraca kwartał.
        /// </summary>
        /// <returns>Kwartał.</returns>
        public virtual int? PobierzKwartal()
        {
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            StringBuilder path = new StringBuilder("/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Deklaracja/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Naglowek/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Kwartal");

            XPathNavigator node = DocumentNavigator.DocumentPathNavigator.SelectSingleNode(path.ToString(), DocumentNavigator.DocumentNamespaceManager);
            // The result is null only when Kwartal is missing. Non-numeric text throws.
            return (node != null) ? (int?)node.ValueAsInt : null;
        }
        /// <summary>
        /// Zwraca miesiąc.
        /// </summary>
        /// <returns>Miesiąc.</returns>
        public virtual int? PobierzMiesiac()
        {
            // BaseNamespaceEDeclarationDocumentHeaderContainer implementation.
            StringBuilder path = new StringBuilder("/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Deklaracja/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Naglowek/");
            if (!string.IsNullOrEmpty(DocumentNavigator.RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", DocumentNavigator.RootElementNamespacePrefix);
            }
            path.Append("Miesiac");

            XPathNavigator node = DocumentNavigator.DocumentPathNavigator.SelectSingleNode(path.ToString(), DocumentNavigator.DocumentNamespaceManager);
            // The result is null only when Miesiac is missing. Non-numeric text throws.
            return (node != null) ? (int?)node.ValueAsInt : null;
        }
    }
    // ===========================================================================

    /// <summary>
    /// Kontener elementu nagłówka dokumentu XML deklaracji z namespaces, wygenerowany z informacji dostępnych
    /// w stringu z kontentem pliku.
    /// </summary>
    public class GeneralNamespaceEDeclarationDocumentHeaderContainer : BaseNamespaceEDeclarationDocumentHeaderContainer
    {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="documentPathNavigator">Nawigator dokumentu XML.</param>
        /// <param name="documentNamespaceManager">Manager namespaces dokumentu XML.</param>
        public GeneralNamespaceEDeclarationDocumentHeaderContainer(XPathNavigator documentPathNavigator, XmlNamespaceManager documentNamespaceManager) : base(documentPathNavigator, documentNamespaceManager)
        {
        }
    }
    // ===========================================================================

    /// <summary>
    /// Fabryka klas kontenerów nagłówka dokumentu XML deklaracji wygenerowanych z informacji dostępnych
    /// w stringu z kontentem pliku.
    /// </summary>
    public static class EDeclarationDocumentHeaderContainerFactory
    {
        /// <summary>
        /// Zwraca stworzony obiekt kontenera nagłówka dokumentu XML.
        /// </summary>
        /// <param name="fileContentEncodedString">Ciąg zakodowanych znaków XML z pliku import.</param>
        /// <returns>Stworzony obiekt kontenera nagłówka dokumentu XML.</returns>
        public static IEDeclarationDocumentHeaderContainer GetEDeclarationDocumentHeaderContainer(string fileContentEncodedString)
        {
			// The result stays null for a null or empty string, for a document with no form code,
			// and for any exception raised while parsing.
			IEDeclarationDocumentHeaderContainer result = null;
            if (!string.IsNullOrEmpty(fileContentEncodedString))
            {
                try
                {
                    // The argument is the XML text itself, not a path to a file. Malformed XML
                    // makes XPathDocument throw, and the catch below handles that.
                    using (TextReader streamReader = new StringReader(fileContentEncodedString))
                    {
                        XPathDocument xPathDocument = new XPathDocument(streamReader);
                        XPathNavigator documentPathNavigator = xPathDocument.CreateNavigator();
                        // This moves from the document node to the root element.
                        // GetNamespacesInScope and the later Prefix reads then see the root's
                        // declarations. The navigator handed to the containers stays on that
                        // element.
                        documentPathNavigator.MoveToFollowing(XPathNodeType.Element);
                        // ExcludeXml leaves out the built-in xml prefix. Passing that prefix to
                        // AddNamespace would throw.
                        IDictionary<string, string> namespaces = documentPathNavigator.GetNamespacesInScope(XmlNamespaceScope.ExcludeXml);
                        XmlNamespaceManager namespaceManager = new XmlNamespaceManager(documentPathNavigator.NameTable);
                        foreach (KeyValuePair<string, string> item in namespaces)
                        {
                            // This is a substring test, so any prefix containing "xsi" is skipped,
                            // not only the exact "xsi" prefix.
                            if (!item.Key.Contains("xsi"))
                            {
                                // HINT: Adding trick, Namespaces must have preffixes
                                if (string.IsNullOrEmpty(item.Key))
                                {
                                    // The default namespace arrives with an empty key. Adding it
                                    // under the empty prefix sets DefaultNamespace on the manager,
                                    // which the prefix lookups read. XPath 1.0 cannot match
                                    // default-namespace elements by unprefixed names, so the same
                                    // URI is also registered under a non-empty alias that paths
                                    // can use.
                                    namespaceManager.AddNamespace(item.Key, item.Value);
                                    namespaceManager.AddNamespace("defaultNamespacePrefix", item.Value);
                                }
                                else
                                {
                                    // Prefixed namespaces are registered under their own prefix,
                                    // so paths can use the prefixes found in the file.
                                    namespaceManager.AddNamespace(item.Key, item.Value);
                                }
                            }
                        }

                        string rootElementNamespacePrefix;
                        // The out value is the root element's prefix, or the prefix the manager
                        // gives the default namespace when the root has none. It stays empty only
                        // when neither yields a prefix. That emptiness selects the plain,
                        // unqualified containers below.
                        string declarationCode = NamespaceEDeclarationDocumentXmlNavigator.GetEDeclarationFormCode(documentPathNavigator, namespaceManager, out rootElementNamespacePrefix);

                        // An empty form code leaves result null, so the caller gets no container
                        // at all, not a general one.
                        if (!string.IsNullOrEmpty(declarationCode))
                        {
                            // The containers in this branch are given only the navigator, and
                            // their queries use unqualified paths.
                            if (string.IsNullOrEmpty(rootElementNamespacePrefix))
                            {
                                // Codes are compared exactly and case-sensitively against the raw
                                // KodFormularza text. A code with surrounding whitespace or
                                // different letter case falls to default.
                                switch (declarationCode)
                                {
                                    case "PIT-11":
                                    {
                                        result = new Special.Pit11(documentPathNavigator);
                                        break;
                                    }
                                    case "VAT-7":
                                    {
                                        result = new Special.Vat7(documentPathNavigator);
                                        break;
                                    }
                                    case "VAT-7K":
                                    {
                                        result = new Special.Vat7K(documentPathNavigator);
                                        break;
                                    }
                                    // VAT-7D shares the VatUE container with VAT-UE and VAT-UEK.
                                    case "VAT-UE":
                                    case "VAT-UEK":
                                    case "VAT-7D":
                                    {
                                        result = new Special.VatUE(documentPathNavigator);
                                        break;
                                    }
                                    // These codes are listed only for reference. They behave
                                    // exactly like default and get the general container.
                                    case "PIT-40":
                                    case "PIT-4R":
                                    case "PIT-8AR":
                                    default:
                                    {
                                        // The general container here returns null from GetYear
                                        // whatever the document holds.
                                        result = new GeneralEDeclarationDocumentHeaderContainer(documentPathNavigator);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // In this branch PIT-40 uses the Pit11_NS container. In the plain
                                // branch above, PIT-40 gets the general container.
                                switch (declarationCode)
                                {
                                    case "PIT-11":
                                    case "PIT-40":
                                    {
                                        // The namespace containers receive the same manager, so
                                        // the prefixes they build resolve against the mappings
                                        // registered above.
                                        result = new Special.Pit11_NS(documentPathNavigator, namespaceManager);
                                        break;
                                    }
                                    case "VAT-7":
                                    {
                                        result = new Special.Vat7_NS(documentPathNavigator, namespaceManager);
                                        break;
                                    }
                                    case "VAT-7K":
                                    {
                                        result = new Special.Vat7K_NS(documentPathNavigator, namespaceManager);
                                        break;
                                    }
                                    case "VAT-UE":
                                    case "VAT-UEK":
                                    case "VAT-7D":
                                    {
                                        result = new Special.VatUE_NS(documentPathNavigator, namespaceManager);
                                        break;
                                    }
                                    // These codes are listed only for reference. They behave
                                    // exactly like default and get the general namespace
                                    // container.
                                    case "PIT-4R":
                                    case "PIT-8AR":
                                    default:
                                    {
                                        result = new GeneralNamespaceEDeclarationDocumentHeaderContainer(documentPathNavigator, namespaceManager);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Every failure, whether malformed XML, an unresolvable prefix or a conversion
                    // error, is logged and turned into a null result. Callers must handle null.
                    Log.WriteError(exception);
                    result = null;
                }
            }

            return result;
        }
    }
}
