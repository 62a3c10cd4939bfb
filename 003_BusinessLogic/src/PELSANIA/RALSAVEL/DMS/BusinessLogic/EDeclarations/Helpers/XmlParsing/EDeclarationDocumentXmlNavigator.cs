using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Reports.Invoices;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

using System.Xml.XPath;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
	/// <summary>
    /// Nawigator dokumentu XML deklaracji wygenerowany z informacji dostępnych
    /// w stringu z kontentem pliku.
	/// </summary>
    public class EDeclarationDocumentXmlNavigator
	{
		#region Public properties
		/// <summary>
		/// Dokument nawigowany.
		/// </summary>
        public XPathNavigator DocumentPathNavigator { get; private set; }
		#endregion
		#region Constructors
		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="documentPathNavigator">Dokument nawigowany.</param>
        public EDeclarationDocumentXmlNavigator(XPathNavigator documentPathNavigator)
        {
            // The navigator is stored without copying or repositioning. All queries use absolute
            // paths, so its current position does not affect them.
            DocumentPathNavigator = documentPathNavigator;
		}
		#endregion
		#region Public methods
		/// <summary>
		/// Zwraca kod deklaracji
		/// </summary>
		/// <returns>Kod deklaracji.</returns>
        public static string GetEDeclarationFormCode(XPathNavigator documentPathNavigator)
		{
			var result = string.Empty;
            // The path is absolute and unqualified, so a document whose elements carry a namespace
            // yields an empty code here.
            XPathNavigator node = documentPathNavigator.SelectSingleNode("/Deklaracja/Naglowek/KodFormularza");
			if (node != null)
			{
                result = node.Value;
			}

            return result;
		}
        /// <summary>
        /// Zwraca suffix nazwy węzła z danym podmiotem (pierwszy/drugi).
        /// </summary>
        /// <param name="firstSubject">Flaga informująca o przynależności podmiotu do węzła.</param>
        /// <returns>Suffix węzła podmiotu.</returns>
        public static string GetSubjectNodeNameSuffix(bool firstSubject)
        { 
            // true gives "1" and false gives "2". GetSubjectNodeName turns these into "Podmiot1"
            // and "Podmiot2".
            return (!firstSubject) ? "2" : "1";
        }
        /// <summary>
        /// Zwraca nazwę węzła z danym podmiotem (pierwszy/drugi).
        /// </summary>
        /// <param name="firstSubject">Flaga informująca o przynależności podmiotu do węzła.</param>
        /// <returns>Nazwa węzła podmiotu.</returns>
        public static string GetSubjectNodeName(bool firstSubject)
        { 
            return string.Format("Podmiot{0}", GetSubjectNodeNameSuffix(firstSubject));
        }

		/// <summary>
		/// Zwraca kod deklaracji
		/// </summary>
		/// <returns>Kod deklaracji.</returns>
        public virtual string GetEDeclarationFormCode()
		{
            // EDeclarationDocumentXmlNavigator implementation.
            return GetEDeclarationFormCode(DocumentPathNavigator);
		}
        /// <summary>
        /// Zwraca nazwę podmiotu, którego dotyczy deklaracja.
        /// </summary>
        /// <param name="firstSubject">Flaga informująca, czy chodzi o pierwszy podmiot.</param>
        /// <returns>Nazwa podmiotu, którego dotyczy deklaracja.</returns>
        public virtual string GetSubjectName(bool firstSubject)
        {
            // EDeclarationDocumentXmlNavigator implementation.
            StringBuilder path = new StringBuilder("/");
            path.Append("Deklaracja/");
            path.AppendFormat("{0}/", GetSubjectNodeName(firstSubject));
            path.Append("OsobaFizyczna/");
            path.Append("Nazwisko");

            // Example path: "/Deklaracja/Podmiot1/OsobaFizyczna/Nazwisko".
            XPathNavigator node = DocumentPathNavigator.SelectSingleNode(path.ToString());
            if (node != null)
            {
                // Osoba fizyczna.
                path.Replace("Nazwisko", "ImiePierwsze");
                // Replace changes every occurrence in the path. This is correct only because
                // "Nazwisko" appears once. The result puts the surname first, then a space and the
                // first name, or the surname alone when the first name is missing.
                XPathNavigator firstNameNode = DocumentPathNavigator.SelectSingleNode(path.ToString());
                return (firstNameNode != null) ? Strings.Join<string>(" ", new string[] { node.Value, firstNameNode.Value }) : node.Value;
            }

            // Osoba nie fizyczna.
            path.Replace("OsobaFizyczna", "OsobaNiefizyczna");
            // If there is no natural-person surname, the full name of the non-natural person is
            // used. The method returns an empty string, never null, when neither is present.
            path.Replace("Nazwisko", "PelnaNazwa");
            node = DocumentPathNavigator.SelectSingleNode(path.ToString());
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
        public virtual string GetSubjectRole(bool firstSubject)
		{
            // EDeclarationDocumentXmlNavigator implementation.
            StringBuilder path = new StringBuilder("/");
			path.Append("Deklaracja/");
            path.AppendFormat("{0}/", GetSubjectNodeName(firstSubject));
			// rola is an attribute of the Podmiot1 or Podmiot2 element itself, not of a child
			// element.
			path.Append("@rola");

            XPathNavigator node = DocumentPathNavigator.SelectSingleNode(path.ToString());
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
        public virtual string GetSubjectTaxID(bool firstSubject)
		{
            // EDeclarationDocumentXmlNavigator implementation.
            StringBuilder path = new StringBuilder("/");
			path.Append("Deklaracja/");
			path.AppendFormat("{0}/", GetSubjectNodeName(firstSubject));
			path.Append("OsobaFizyczna/");
			path.Append("NIP");

            // The first match wins, in this order: natural-person NIP, then natural-person PESEL,
            // then non-natural-person NIP. An empty string is returned when none is present.
            XPathNavigator node = DocumentPathNavigator.SelectSingleNode(path.ToString());
			if (node != null)
			{
                return node.Value;
			}

            // NIP Change to PESEL
            path.Replace("NIP", "PESEL");
            node = DocumentPathNavigator.SelectSingleNode(path.ToString());
            if (node != null)
            {
                return node.Value;
            }

			// Swap NIP and PESEL and change node name.
            path.Replace("PESEL", "NIP");
	        // The first Replace must run before this one so that the path ends in NIP again before
	        // the person element is switched.
	        path.Replace("OsobaFizyczna", "OsobaNiefizyczna");
            node = DocumentPathNavigator.SelectSingleNode(path.ToString());
			if (node != null)
			{
                return node.Value;
			}

            return string.Empty;
		}
		#endregion
	}
}
