/*
 * Holds the signer's authorization data and turns it into an XML fragment with no XML declaration.
 * Each instance creates its own XmlSerializer and namespace set on first read. SerializbleToString
 * uses both, so the elements are written under the podp prefix.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.Security.Cryptography.X509Certificates;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning
{
    [Serializable]
    [XmlRoot("DaneAutoryzujace", Namespace = schemaName)]
    public class AuthorizationData
    {
        const string schemaName = "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/";
        const string schemaPrefix = "podp";

        public AuthorizationData()
        {
            // Defaults to the current date so a birth date that is never set still serializes.
            // DataType date writes only the date part.
            BirthDate = DateTime.Today;
        }

        [XmlIgnore]
        public TaxIdentificationType TaxIdentType { get; set; }
        /// <summary>
        /// The Order values fix the element sequence: number, first name, last name, birth date,
        /// then amount.
        /// </summary>
        [XmlElement("NIP", Namespace = schemaName, Order = 1)]
        [XmlChoiceIdentifier("TaxIdentType")]
        [XmlElement("PESEL", Namespace = schemaName, Order = 1)]
        public string Number { get; set; }
        [XmlElement("ImiePierwsze", Namespace = schemaName, Order = 2)]
        public string FirstName { get; set; }
        [XmlElement("Nazwisko", Namespace = schemaName, Order = 3)]
        public string LastName { get; set; }
        [XmlElement("DataUrodzenia", Namespace = schemaName, Order = 4, DataType = "date")]
        public DateTime BirthDate { get; set; }
        [XmlElement("Kwota", Namespace = schemaName, Order = 5, DataType = "decimal")]
        public decimal AmountOfTax { get; set; }

        /// <summary>
        /// Created on the first read of Namespaces, so the prefix mapping is added once per
        /// instance.
        /// </summary>
        XmlSerializerNamespaces namespaces = null;
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces Namespaces
        {
            get
            {
                if (namespaces == null)
                {
                    namespaces = new XmlSerializerNamespaces();
                    namespaces.Add(schemaPrefix, schemaName);
                }

                return namespaces;
            }
        }

        XmlSerializer serializer = null;
        [XmlIgnore]
        public XmlSerializer Serializer
        {
            get
            {
                if (serializer == null)
                    serializer = new XmlSerializer(typeof(AuthorizationData));
                return serializer;
            }
        }

        /// <summary>
        /// Serializes this instance with the cached serializer and namespace set into a
        /// StringBuilder. Because the declaration is omitted, the string starts directly with the
        /// DaneAutoryzujace root element.
        /// </summary>
        public string SerializbleToString()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;

            StringBuilder output = new StringBuilder();
            using (XmlWriter xmlWriter = XmlWriter.Create(output, settings))
            {
                Serializer.Serialize(xmlWriter, this, Namespaces);
                return output.ToString();
            }
        }
    }
}
