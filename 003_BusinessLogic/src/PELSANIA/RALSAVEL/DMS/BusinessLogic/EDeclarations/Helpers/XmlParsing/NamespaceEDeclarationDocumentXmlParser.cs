/*
 * Reads values from an e-declaration XML document whose elements live in XML namespaces. XPath 1.0
 * steps without a prefix match only elements that have no namespace, so each query is assembled
 * step by step, and each step gets a prefix registered in DocumentNamespaceManager. The
 * constructor stores the manager and then works out three prefixes once: the default-namespace
 * prefix, the root-element prefix and the types-definitions prefix. GetSubjectName and
 * GetSubjectTaxID then build a path and edit it in place with StringBuilder.Replace, trying one
 * element layout after another until a node is found. The static GetEDeclarationFormCode needs no
 * parser instance, so it can be called before one is created.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.XPath;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
    /// <summary>
    /// Klasa zawiera metody wyszukują¹ce poszczególne informacje o pliku deklaracji ¿¹danego formularza dla dokumentu xml z przestrzeni¹ nazw.
    /// </summary>
    public class NamespaceEDeclarationDocumentXmlParser : EDeclarationDocumentXmlParser
    {
        #region private fields

        /// <summary>
        /// Set only through the private property setters, and only from the constructor and
        /// InitNamespacePrefixes, so all four stay fixed for the life of the parser.
        /// </summary>
        private XmlNamespaceManager documentNamespaceManager;
        private string defaultNamespacePrefix;
        private string rootElementNamespacePrefix;
        private string typesDefinitionsNamespacePrefix;

        #endregion

        #region public properties

        /// <summary>
        /// Resolves every prefix written into the queries below; a prefix missing from this manager
        /// makes SelectSingleNode fail rather than simply find nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1019:DefineAccessorsForAttributeArguments")]
        public XmlNamespaceManager DocumentNamespaceManager
        {
            get { return this.documentNamespaceManager; }
            private set { this.documentNamespaceManager = value; }
        }

        [SuppressMessage("Microsoft.Design", "CA1019:DefineAccessorsForAttributeArguments")]
        public string DefaultNamespacePrefix
        {
            get { return this.defaultNamespacePrefix; }
            private set { this.defaultNamespacePrefix = value; }
        }

        /// <summary>
        /// Prefix of the document's root element, or the default-namespace prefix when the root has
        /// none; when empty, the Deklaracja-level steps are written without a prefix.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1019:DefineAccessorsForAttributeArguments")]
        public string RootElementNamespacePrefix
        {
            get { return this.rootElementNamespacePrefix; }
            private set { this.rootElementNamespacePrefix = value; }
        }

        /// <summary>
        /// Prefix elementów root'a zawieraj¹cych definicje/typy danych. 
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1019:DefineAccessorsForAttributeArguments")]
        public string TypesDefinitionsNamespacePrefix
        {
            get { return this.typesDefinitionsNamespacePrefix; }
            private set { this.typesDefinitionsNamespacePrefix = value; }
        }

        #endregion

        #region ctors

        /// <summary>
        /// The manager must be assigned before InitNamespacePrefixes runs, because that method
        /// reads it. It also reads DocumentPathNavigator from the base class, and the base
        /// constructor always runs before this body.
        /// </summary>
        public NamespaceEDeclarationDocumentXmlParser(XmlStringNavigator xmlStringNavigator, XmlNamespaceManager documentNamespaceManager)
            : base(xmlStringNavigator)
        {
            this.DocumentNamespaceManager = documentNamespaceManager;

            this.InitNamespacePrefixes();
        }

        #endregion

        #region private methods

        private void InitNamespacePrefixes()
        {
            // Kept separately from RootElementNamespacePrefix; it is also the fallback used when
            // the root element has no prefix.
            this.DefaultNamespacePrefix = this.DocumentNamespaceManager.LookupPrefix(this.DocumentNamespaceManager.DefaultNamespace);
            this.RootElementNamespacePrefix = this.DocumentPathNavigator.Prefix;

            if (string.IsNullOrEmpty(this.RootElementNamespacePrefix))
            {
                RootElementNamespacePrefix = this.DefaultNamespacePrefix;
            }

            // Prefix that the manager maps to the fixed types-definitions namespace URI; if no
            // prefix is mapped, LookupPrefix returns null and the OsobaFizyczna/OsobaNiefizyczna
            // steps are written without a prefix.
            this.TypesDefinitionsNamespacePrefix = this.DocumentNamespaceManager.LookupPrefix("http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2011/06/21/eD/DefinicjeTypy/");
        }

        #endregion

        #region static methods

        /// <summary>
        /// Builds /p:Deklaracja/p:Naglowek/p:KodFormularza and returns that node's value, or
        /// string.Empty when there is no such node. For example, prefix "d" gives
        /// "/d:Deklaracja/d:Naglowek/d:KodFormularza", and an empty prefix gives
        /// "/Deklaracja/Naglowek/KodFormularza". The out parameter returns the prefix that was
        /// used, so a caller can reuse it.
        /// </summary>
        public static string GetEDeclarationFormCode(XPathNavigator documentPathNavigator, XmlNamespaceManager documentNamespaceManager, out string rootElementNamespacePrefix)
        {
            rootElementNamespacePrefix = documentPathNavigator.Prefix;

            // Same fallback as InitNamespacePrefixes, repeated here because this method works
            // without an instance.
            if (string.IsNullOrEmpty(rootElementNamespacePrefix))
            {
                rootElementNamespacePrefix = documentNamespaceManager.LookupPrefix(documentNamespaceManager.DefaultNamespace);
            }

            var selectQuery = new StringBuilder("/");

            if (!string.IsNullOrEmpty(rootElementNamespacePrefix))
            {
                selectQuery.AppendFormat("{0}:", rootElementNamespacePrefix);
            }

            selectQuery.Append("Deklaracja/");

            if (!string.IsNullOrEmpty(rootElementNamespacePrefix))
            {
                selectQuery.AppendFormat("{0}:", rootElementNamespacePrefix);
            }

            selectQuery.Append("Naglowek/");

            if (!string.IsNullOrEmpty(rootElementNamespacePrefix))
            {
                selectQuery.AppendFormat("{0}:", rootElementNamespacePrefix);
            }

            selectQuery.Append("KodFormularza");

            var formCodePathNavigator = documentPathNavigator.SelectSingleNode(selectQuery.ToString(), documentNamespaceManager);

            return formCodePathNavigator != null 
                   ? formCodePathNavigator.Value 
                   : string.Empty;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Delegates to the static version with this instance's navigator and manager; the prefix
        /// it returns is discarded because the instance keeps its own in
        /// RootElementNamespacePrefix.
        /// </summary>
        public override string GetEDeclarationFormCode()
        {
            string rootElementNamespacePrefix;
            return GetEDeclarationFormCode(this.DocumentPathNavigator, this.DocumentNamespaceManager, out rootElementNamespacePrefix);
        }

        /// <summary>
        /// Builds /r:Deklaracja/r:S/t:OsobaFizyczna/t:Nazwisko, where r is the root prefix, t is
        /// the types prefix and S is the node name from GetSubjectNodeName. It then rewrites the
        /// OsobaFizyczna step until a surname is found. On success it returns the surname followed
        /// by the first name; otherwise it returns OsobaNiefizyczna/PelnaNazwa, or string.Empty if
        /// that is also missing.
        /// </summary>
        public override string GetSubjectName(bool firstSubject)
        {
            var selectQuery = new StringBuilder("/");

            if (!string.IsNullOrEmpty(this.RootElementNamespacePrefix))
            {
                selectQuery.AppendFormat("{0}:", this.RootElementNamespacePrefix);
            }

            selectQuery.Append("Deklaracja/");

            if (!string.IsNullOrEmpty(this.RootElementNamespacePrefix))
            {
                selectQuery.AppendFormat("{0}:", this.RootElementNamespacePrefix);
            }

            // The subject node itself is in the root namespace; its children use the
            // types-definitions prefix.
            selectQuery.AppendFormat("{0}/", EDeclarationDocumentXmlParser.GetSubjectNodeName(firstSubject));

            if (!string.IsNullOrEmpty(this.TypesDefinitionsNamespacePrefix))
            {
                selectQuery.AppendFormat("{0}:", this.TypesDefinitionsNamespacePrefix);
            }

            selectQuery.Append("OsobaFizyczna/");

            if (!string.IsNullOrEmpty(this.TypesDefinitionsNamespacePrefix))
            {
                selectQuery.AppendFormat("{0}:", this.TypesDefinitionsNamespacePrefix);
            }

            selectQuery.Append("Nazwisko");

            var subjectNamePathNavigator = this.DocumentPathNavigator.SelectSingleNode(selectQuery.ToString(), this.DocumentNamespaceManager);
            // First fallback: moves OsobaFizyczna into the root namespace while leaving Nazwisko
            // under t, e.g. "t:OsobaFizyczna" becomes "r:OsobaFizyczna". When r and t are equal,
            // this query is the same as the first one.
            if (subjectNamePathNavigator == null)
            {
                var oldSelectWord = String.Format("{0}OsobaFizyczna",
                    string.IsNullOrEmpty(this.RootElementNamespacePrefix) ? null : String.Format("{0}:", this.RootElementNamespacePrefix));
                var newSelectWord = String.Format("{0}OsobaFizyczna",
                        string.IsNullOrEmpty(this.TypesDefinitionsNamespacePrefix) ? null : String.Format("{0}:", this.TypesDefinitionsNamespacePrefix));
                selectQuery.Replace(newSelectWord, oldSelectWord);
                subjectNamePathNavigator = this.DocumentPathNavigator.SelectSingleNode(selectQuery.ToString(), this.DocumentNamespaceManager);
                if (subjectNamePathNavigator == null)
                {
                    // Restores the types-prefixed word; without this, the next fallback's Replace
                    // would find nothing to rewrite.
                    selectQuery.Replace(oldSelectWord, newSelectWord);   
                }
            }
            // Second fallback: the same rewrite, but to a root-prefixed OsobaFizZagr element.
            if (subjectNamePathNavigator == null)
            {
                var oldSelectWord = String.Format("{0}OsobaFizZagr",
                    string.IsNullOrEmpty(this.RootElementNamespacePrefix) ? null : String.Format("{0}:", this.RootElementNamespacePrefix));
                var newSelectWord = String.Format("{0}OsobaFizyczna",
                        string.IsNullOrEmpty(this.TypesDefinitionsNamespacePrefix) ? null : String.Format("{0}:", this.TypesDefinitionsNamespacePrefix));
                selectQuery.Replace(newSelectWord, oldSelectWord);
                subjectNamePathNavigator = this.DocumentPathNavigator.SelectSingleNode(selectQuery.ToString(), this.DocumentNamespaceManager);
                if (subjectNamePathNavigator == null)
                {
                    selectQuery.Replace(oldSelectWord, newSelectWord);   
                }
            }
            if(subjectNamePathNavigator != null)
            {
                // The query now holds whichever layout matched, so the first name is looked up
                // next to the surname that was found. If the first name is present, the two are
                // joined with a space, surname first.
                selectQuery.Replace("Nazwisko", "ImiePierwsze");

                var subjectNameFirstPathNavigator = this.DocumentPathNavigator.SelectSingleNode(selectQuery.ToString(), this.DocumentNamespaceManager);
                return subjectNameFirstPathNavigator != null 
                       ? Strings.Join(" ", new []{subjectNamePathNavigator.Value, subjectNameFirstPathNavigator.Value}) 
                       : subjectNamePathNavigator.Value;
            }

            // Every failed fallback was restored, so the query again has
            // t:OsobaFizyczna/t:Nazwisko, which becomes t:OsobaNiefizyczna/t:PelnaNazwa.
            selectQuery.Replace("OsobaFizyczna", "OsobaNiefizyczna");
            selectQuery.Replace("Nazwisko", "PelnaNazwa");

            subjectNamePathNavigator = this.DocumentPathNavigator.SelectSingleNode(selectQuery.ToString(), this.DocumentNamespaceManager);
            if (subjectNamePathNavigator != null)
            {
                    return subjectNamePathNavigator.Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the rola attribute of the subject node, or string.Empty if it is missing.
        /// </summary>
        public override string GetSubjectRole(bool firstSubject)
        {
            var selectQuery = new StringBuilder("/");

            if (!string.IsNullOrEmpty(this.RootElementNamespacePrefix))
            {
                selectQuery.AppendFormat("{0}:", this.RootElementNamespacePrefix);
            }

            selectQuery.Append("Deklaracja/");

            if (!string.IsNullOrEmpty(this.RootElementNamespacePrefix))
            {
                selectQuery.AppendFormat("{0}:", this.RootElementNamespacePrefix);
            }

            selectQuery.AppendFormat("{0}/", EDeclarationDocumentXmlParser.GetSubjectNodeName(firstSubject));
            // The attribute step has no prefix, because unprefixed attributes are in no namespace
            // and the XPath must match them that way.
            selectQuery.Append("@rola");

            var subjectRolePathNavigator = this.DocumentPathNavigator.SelectSingleNode(selectQuery.ToString(), this.DocumentNamespaceManager);
            if (subjectRolePathNavigator != null)
            {
                return subjectRolePathNavigator.Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Tries paths in a fixed order and returns the first match: t:OsobaFizyczna/t:NIP, then
        /// t:OsobaFizyczna/t:PESEL, then r:OsobaFizZagr/r:NrId, then t:OsobaNiefizyczna/t:NIP, then
        /// r:OsobaFizyczna/t:NIP, then r:OsobaFizyczna/t:PESEL. It returns string.Empty when none
        /// of them match.
        /// </summary>
        public override string GetSubjectTaxID(bool firstSubject)
        {
            var selectQuery = new StringBuilder("/");

            if (!string.IsNullOrEmpty(this.RootElementNamespacePrefix))
            {
                selectQuery.AppendFormat("{0}:", this.RootElementNamespacePrefix);
            }

            selectQuery.Append("Deklaracja/");

            if (!string.IsNullOrEmpty(this.RootElementNamespacePrefix))
            {
                selectQuery.AppendFormat("{0}:", this.RootElementNamespacePrefix);
            }

            selectQuery.AppendFormat("{0}/", EDeclarationDocumentXmlParser.GetSubjectNodeName(firstSubject));

            if (!string.IsNullOrEmpty(this.TypesDefinitionsNamespacePrefix))
            {
                selectQuery.AppendFormat("{0}:", this.TypesDefinitionsNamespacePrefix);
            }

            selectQuery.Append("OsobaFizyczna/");

            if (!string.IsNullOrEmpty(this.TypesDefinitionsNamespacePrefix))
            {
                selectQuery.AppendFormat("{0}:", this.TypesDefinitionsNamespacePrefix);
            }

            selectQuery.Append("NIP");
            var subjectNIPPathNavigator = this.DocumentPathNavigator.SelectSingleNode(selectQuery.ToString(), this.DocumentNamespaceManager);

            if (subjectNIPPathNavigator != null)
            {
                return subjectNIPPathNavigator.Value;
            }
            // Same person element; only the final step changes.
            selectQuery.Replace("NIP", "PESEL");

            var subjectPESELPathNavigator = this.DocumentPathNavigator.SelectSingleNode(selectQuery.ToString(), this.DocumentNamespaceManager);

            if (subjectPESELPathNavigator != null)
            {
                return subjectPESELPathNavigator.Value;
            }
            
            // Both words in this third attempt move to the root namespace: for example,
            // "t:OsobaFizyczna/t:PESEL" becomes "r:OsobaFizZagr/r:NrId".
            var oldSelectWord = String.Format("{0}OsobaFizZagr",
                string.IsNullOrEmpty(this.RootElementNamespacePrefix) ? null : String.Format("{0}:", this.RootElementNamespacePrefix));
            var newSelectWord = String.Format("{0}OsobaFizyczna",
                    string.IsNullOrEmpty(this.TypesDefinitionsNamespacePrefix) ? null : String.Format("{0}:", this.TypesDefinitionsNamespacePrefix));
            selectQuery.Replace(newSelectWord, oldSelectWord);

            var oldSelectWordPesel = String.Format("{0}NrId",
                string.IsNullOrEmpty(this.RootElementNamespacePrefix) ? null : String.Format("{0}:", this.RootElementNamespacePrefix));
            var newSelectWordPesel = String.Format("{0}PESEL",
                    string.IsNullOrEmpty(this.TypesDefinitionsNamespacePrefix) ? null : String.Format("{0}:", this.TypesDefinitionsNamespacePrefix));
            selectQuery.Replace(newSelectWordPesel, oldSelectWordPesel);

            var subjectPESELoldPathNavigator = this.DocumentPathNavigator.SelectSingleNode(selectQuery.ToString(), this.DocumentNamespaceManager);
            
            if (subjectPESELoldPathNavigator != null)
            {
                return subjectPESELoldPathNavigator.Value;
            }

            // The two prefixed replacements are undone first; only then can the plain "PESEL" and
            // "OsobaFizyczna" replacements find their targets.
            selectQuery.Replace(oldSelectWord, newSelectWord);
            selectQuery.Replace(oldSelectWordPesel, newSelectWordPesel);
            selectQuery.Replace("PESEL", "NIP");
            selectQuery.Replace("OsobaFizyczna", "OsobaNiefizyczna");

            subjectNIPPathNavigator = this.DocumentPathNavigator.SelectSingleNode(selectQuery.ToString(), this.DocumentNamespaceManager);

            if (subjectNIPPathNavigator != null)
            {
                return subjectNIPPathNavigator.Value;
            }

            // Back to a person element, now prefixed with the root prefix while NIP keeps the
            // types prefix.
            selectQuery.Replace("OsobaNiefizyczna", "OsobaFizyczna");
            var oldSelectWordFiz = String.Format("{0}OsobaFizyczna",
                string.IsNullOrEmpty(this.RootElementNamespacePrefix) ? null : String.Format("{0}:", this.RootElementNamespacePrefix));
            var newSelectWordFiz = String.Format("{0}OsobaFizyczna",
                    string.IsNullOrEmpty(this.TypesDefinitionsNamespacePrefix) ? null : String.Format("{0}:", this.TypesDefinitionsNamespacePrefix));
            selectQuery.Replace(newSelectWordFiz, oldSelectWordFiz);

            subjectNIPPathNavigator = this.DocumentPathNavigator.SelectSingleNode(selectQuery.ToString(), this.DocumentNamespaceManager);

            if (subjectNIPPathNavigator != null)
            {
                return subjectNIPPathNavigator.Value;
            }

            // Last attempt, on the same root-prefixed person element.
            selectQuery.Replace("NIP", "PESEL");

            subjectPESELPathNavigator = this.DocumentPathNavigator.SelectSingleNode(selectQuery.ToString(), this.DocumentNamespaceManager);

            if (subjectPESELPathNavigator != null)
            {
                return subjectPESELPathNavigator.Value;
            }

            selectQuery.Replace(oldSelectWordFiz, newSelectWordFiz);

            return string.Empty;
        }
        #endregion

    }
}
