using System;
using System.IO;
using System.Xml.XPath;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
    /// <summary>
    /// Nawigator dokumentu XML utworzony z tekstu XML.
    /// </summary>
    public class XmlStringNavigator : IDisposable
    {
        /// <summary>
        /// Tekst XML dokumentu.
        /// </summary>
        public string XmlString { get; private set; }

        /// <summary>
        /// Nawigator dokumentu XML.
        /// </summary>
        public XPathNavigator DocumentPathNavigator { get; private set; }

        public XmlStringNavigator(string xmlString)
        {
            XmlString = xmlString;
            // XPathDocument loads the whole text into memory, so the reader can be closed here and
            // the navigator stays usable.
            using (TextReader reader = new StringReader(xmlString))
            {
                DocumentPathNavigator = new XPathDocument(reader).CreateNavigator();
            }
        }

        /// <summary>
        /// Only drops references; the navigator holds no open reader.
        /// </summary>
        public void Dispose()
        {
            DocumentPathNavigator = null;
            XmlString = null;
        }
    }
}
