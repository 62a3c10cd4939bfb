/*
 * Builds namespace-aware XPath queries over a declaration XML document to read the form code and,
 * for the first or second subject, its name, role and tax identifier. The constructor stores the
 * namespace manager and then derives the prefixes once. Each query method puts a prefix before a
 * path step only when that prefix is non-empty, so the same element names match whether the
 * document uses a prefixed or a default namespace. The root, header and subject steps take the
 * root prefix, and the person elements under a subject take the types-definitions prefix. The
 * static form-code method needs no instance: it works out the root prefix itself and returns it
 * through an out parameter, so a caller can choose a container before this navigator exists.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Reports.Invoices;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
    /// <summary>
    /// Nawigator dokumentu XML deklaracji wygenerowany z informacji dostępnych
    /// w stringu z kontentem pliku.
	/// </summary>
    public class NamespaceEDeclarationDocumentXmlNavigator : EDeclarationDocumentXmlNavigator
	{
		#region Public properties
        /// <summary>
        /// Manager namespaces nawigowanego dokumentu.
        /// </summary>
        public XmlNamespaceManager DocumentNamespaceManager { get; private set; }
		/// <summary>
		/// Defaultowy prefix namespace dokumentu.
		/// </summary>
		public string DefaultNamespacePrefix { get; private set; }
		/// <summary>
		/// Prefix namespace znakówek dokumentu.
		/// </summary>
		public string RootElementNamespacePrefix { get; private set; }
		/// <summary>
		/// Prefix namespace definicji typów dokumentu.
		/// </summary>
		public string TypesDefinitionsNamespacePrefix { get; private set; }
		#endregion
		#region Constructors
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="documentPathNavigator">Nawigator dokumentu XML.</param>
        /// <param name="documentNamespaceManager">Nawigator namespaces dokumentu XML.</param>
        public NamespaceEDeclarationDocumentXmlNavigator(XPathNavigator documentPathNavigator, XmlNamespaceManager documentNamespaceManager)
            : base(documentPathNavigator)
        {
            DocumentNamespaceManager = documentNamespaceManager;
            // Must run after the manager is assigned, because it reads the manager's default
            // namespace and looks up prefixes in it.
            InitNamespacePrefixes();
		}
		#endregion
		#region Private methods
		/// <summary>
		/// Inicjuje pola namespaces.
		/// </summary>
        private void InitNamespacePrefixes()
		{
            // XPath 1.0 cannot match default-namespace elements without a prefix, so this asks the
            // manager for a prefix bound to the default namespace URI; the result can be null or
            // empty.
            DefaultNamespacePrefix = DocumentNamespaceManager.LookupPrefix(DocumentNamespaceManager.DefaultNamespace);
            // Prefix of the node the navigator stands on; the factory moves it to the first
            // element, so this is the root element's prefix, empty when the root uses the default
            // namespace.
            RootElementNamespacePrefix = DocumentPathNavigator.Prefix;

			if (string.IsNullOrEmpty(RootElementNamespacePrefix))
			{
				// An unprefixed root falls back to the default-namespace prefix so paths still
				// carry a usable prefix.
				RootElementNamespacePrefix = DefaultNamespacePrefix;
			}

			// Prefix bound to a fixed type-definitions namespace URI; null when the document does
			// not declare it, and then the person-level steps stay unprefixed.
			TypesDefinitionsNamespacePrefix = DocumentNamespaceManager.LookupPrefix("http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2011/06/21/eD/DefinicjeTypy/");
		}
		#endregion
		#region Public methods
		/// <summary>
		/// Zwraca kod deklaracji
		/// </summary>
		/// <returns>Kod deklaracji.</returns>
        public static string GetEDeclarationFormCode(XPathNavigator documentPathNavigator, XmlNamespaceManager documentNamespaceManager, out string rootElementNamespacePrefix)
		{
			// Same prefix choice as InitNamespacePrefixes, repeated here because this static
			// method has no instance state.
			rootElementNamespacePrefix = documentPathNavigator.Prefix;
			if (string.IsNullOrEmpty(rootElementNamespacePrefix))
			{
				string prefix = documentNamespaceManager.LookupPrefix(documentNamespaceManager.DefaultNamespace);
				rootElementNamespacePrefix = prefix;
			}

			// Example: with prefix "ns" the path becomes
			// "/ns:Deklaracja/ns:Naglowek/ns:KodFormularza"; with no prefix it is
			// "/Deklaracja/Naglowek/KodFormularza".
			StringBuilder path = new StringBuilder("/");
			if (!string.IsNullOrEmpty(rootElementNamespacePrefix))
			{
				path.AppendFormat("{0}:", rootElementNamespacePrefix);
			}

			path.Append("Deklaracja/");
			if (!string.IsNullOrEmpty(rootElementNamespacePrefix))
			{
				path.AppendFormat("{0}:", rootElementNamespacePrefix);
			}

			path.Append("Naglowek/");
			if (!string.IsNullOrEmpty(rootElementNamespacePrefix))
			{
				path.AppendFormat("{0}:", rootElementNamespacePrefix);
			}

			path.Append("KodFormularza");
            XPathNavigator node = documentPathNavigator.SelectSingleNode(path.ToString(), documentNamespaceManager);
			// A missing form code yields an empty string, not null, and the factory then creates
			// no container.
			if (node == null)
			{
				return string.Empty;
			}

            return node.Value;
		}
		/// <summary>
		/// Zwraca kod deklaracji
		/// </summary>
		/// <returns>Kod deklaracji.</returns>
        public override string GetEDeclarationFormCode()
		{
            // NamespaceEDeclarationDocumentXmlNavigator implementation.
            string rootElementNamespacePrefix;
            // The out prefix is discarded; it is worked out the same way as
            // RootElementNamespacePrefix.
            return GetEDeclarationFormCode(DocumentPathNavigator, DocumentNamespaceManager, out rootElementNamespacePrefix);
		}
        /// <summary>
        /// Zwraca nazwę podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <param name="firstSubject">Flaga informująca, czy chodzi o pierwszy podmiot.</param>
        /// <returns>Nazwa podmiotu, którego dotyczy deklaracja.</returns>
        public override string GetSubjectName(bool firstSubject)
        {
            // NamespaceEDeclarationDocumentXmlNavigator implementation.
            StringBuilder path = new StringBuilder("/");
            if (!string.IsNullOrEmpty(RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", RootElementNamespacePrefix);
            }

            path.Append("Deklaracja/");
            if (!string.IsNullOrEmpty(RootElementNamespacePrefix))
            {
                path.AppendFormat("{0}:", RootElementNamespacePrefix);
            }

            path.AppendFormat("{0}/", GetSubjectNodeName(firstSubject));

            // Person elements take the types-definitions prefix instead of the root prefix.
            // Example with root "ns" and types "td" for the first subject:
            // "/ns:Deklaracja/ns:Podmiot1/td:OsobaFizyczna/td:Nazwisko".
            if (!string.IsNullOrEmpty(TypesDefinitionsNamespacePrefix))
            {
                path.AppendFormat("{0}:", TypesDefinitionsNamespacePrefix);
            }

            path.Append("OsobaFizyczna/");
            if (!string.IsNullOrEmpty(TypesDefinitionsNamespacePrefix))
            {
                path.AppendFormat("{0}:", TypesDefinitionsNamespacePrefix);
            }
            
            path.Append("Nazwisko");

            // Szukanie w węźle osoby fizycznej.
            XPathNavigator node = DocumentPathNavigator.SelectSingleNode(path.ToString(), DocumentNamespaceManager);
            if (node != null)
            {
                // Only the last step is renamed, so the prefixes already in the path are kept; the
                // surname comes first, followed by the first name with a space separator, and the
                // surname alone is returned when there is no first name.
                path.Replace("Nazwisko", "ImiePierwsze");
                XPathNavigator firstNameNode = DocumentPathNavigator.SelectSingleNode(path.ToString(), DocumentNamespaceManager);
                return (firstNameNode != null) ? Strings.Join<string>(" ", new string[] { node.Value, firstNameNode.Value }) : node.Value;
            }

            // Szukanie w węźle osoby nie fizycznej.
            path.Replace("OsobaFizyczna", "OsobaNiefizyczna");
            // Together with the previous replace, this switches to the full-name element of a
            // non-natural person; an empty string is returned when neither form is found.
            path.Replace("Nazwisko", "PelnaNazwa");
            node = DocumentPathNavigator.SelectSingleNode(path.ToString(), DocumentNamespaceManager);
            if (node != null)
            {
                return node.Value;
            }

            return string.Empty;
        }
		/// <summary>
		/// Zwraca rolę podmiotu, którego dotyczy deklaracja.
		/// </summary>
		/// <param name="firstSubject">Flaga informująca, czy chodzi o pierwszy podmiot.</param>
		/// <returns>Rola podmiotu, którego dotyczy deklaracja.</returns>
        public override string GetSubjectRole(bool firstSubject)
		{
            // NamespaceEDeclarationDocumentXmlNavigator implementation.
            StringBuilder path = new StringBuilder("/");
			if (!string.IsNullOrEmpty(RootElementNamespacePrefix))
			{
				path.AppendFormat("{0}:", RootElementNamespacePrefix);
			}

			path.Append("Deklaracja/");
			if (!string.IsNullOrEmpty(RootElementNamespacePrefix))
			{
				path.AppendFormat("{0}:", RootElementNamespacePrefix);
			}

			path.AppendFormat("{0}/", GetSubjectNodeName(firstSubject));
			// The attribute step gets no prefix, because unprefixed attributes belong to no
			// namespace, and a prefix would stop the match.
			path.Append("@rola");

            XPathNavigator node = DocumentPathNavigator.SelectSingleNode(path.ToString(), DocumentNamespaceManager);
			if (node != null)
			{
				return node.Value;
			}

            return string.Empty;
		}
		/// <summary>
		/// Zwraca NIP.
		/// </summary>
		/// <param name="firstSubject">Flaga informująca, czy chodzi o pierwszy podmiot.</param>
		/// <returns>NIP.</returns>
        public override string GetSubjectTaxID(bool firstSubject)
		{
            // NamespaceEDeclarationDocumentXmlNavigator implementation.
            StringBuilder path = new StringBuilder("/");
			if (!string.IsNullOrEmpty(RootElementNamespacePrefix))
			{
				path.AppendFormat("{0}:", RootElementNamespacePrefix);
			}


			path.Append("Deklaracja/");
			if (!string.IsNullOrEmpty(RootElementNamespacePrefix))
			{
				path.AppendFormat("{0}:", RootElementNamespacePrefix);
			}

			path.AppendFormat("{0}/", GetSubjectNodeName(firstSubject));
			// As in GetSubjectName, the person-level steps use the types-definitions prefix.
			if (!string.IsNullOrEmpty(TypesDefinitionsNamespacePrefix))
			{
				path.AppendFormat("{0}:", TypesDefinitionsNamespacePrefix);
			}

			path.Append("OsobaFizyczna/");
			if (!string.IsNullOrEmpty(TypesDefinitionsNamespacePrefix))
			{
				path.AppendFormat("{0}:", TypesDefinitionsNamespacePrefix);
			}

			path.Append("NIP");

            XPathNavigator node = DocumentPathNavigator.SelectSingleNode(path.ToString(), DocumentNamespaceManager);
			if (node != null)
			{
				return node.Value;
			}

            // NIP Change to PESEL
            path.Replace("NIP", "PESEL");
            node = DocumentPathNavigator.SelectSingleNode(path.ToString(), DocumentNamespaceManager);
            if (node != null)
            {
                return node.Value;
            }

			// Swap NIP and PESEL and change node name.
            path.Replace("PESEL", "NIP");
	        // Lookup order is: natural-person NIP, then natural-person PESEL, then non-natural
	        // NIP. The first match wins, and an empty string is returned when none matches.
	        path.Replace("OsobaFizyczna", "OsobaNiefizyczna");
            node = DocumentPathNavigator.SelectSingleNode(path.ToString(), DocumentNamespaceManager);
			if (node != null)
			{
				return node.Value;
			}

            return string.Empty;
		}
		#endregion
	}
}
