/*
 * Validates the Deklaracja.xml sample against Deklaracja.xsd through XmlValidator directly and
 * through EDeklaracje_NET.ValidateXmlFile. WriteDeclaration copies the sample into a temporary
 * folder and can corrupt one element on the way.
 */
using System;
using System.IO;
using System.Text;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.API;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlValidation;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.Core
{
    public class XmlValidatorTests
    {
        private static string WriteDeclaration(TestFolder folder, string oldText, string newText)
        {
            var encoding = Encoding.GetEncoding("windows-1250");
            // The file is read and written as windows-1250, so the copy keeps the encoding that
            // its declaration names. The relative schemaLocation entry ' Deklaracja.xsd"' is
            // replaced with an absolute file URI, so the copy still finds the schema.
            var text = File.ReadAllText(TestCertificateSelector.DataFile("Deklaracja.xml"), encoding)
                .Replace(" Deklaracja.xsd\"", " " + new Uri(TestCertificateSelector.DataFile("Deklaracja.xsd")).AbsoluteUri + "\"")
                .Replace(oldText, newText);
            var path = folder.File("Deklaracja.xml");
            File.WriteAllText(path, text, encoding);
            return path;
        }

        [Fact]
        public void AcceptsADocumentMatchingTheSchemaNamedByItsSchemaLocation()
        {
            using (var folder = new TestFolder())
            {
                var validator = new XmlValidator(null);

                // Replacing <Rok> with itself leaves the document valid, and after a success the
                // last validation message must be null.
                Assert.True(validator.ValidateXml(WriteDeclaration(folder, "<Rok>", "<Rok>"), null), validator.GetLastValidationMessage());
                Assert.Null(validator.GetLastValidationMessage());
                Assert.EndsWith("Deklaracja.xsd", validator.SchemaLocation);
            }
        }

        [Fact]
        public void ReportsTheErrorLineOfADocumentNotMatchingTheSchema()
        {
            using (var folder = new TestFolder())
            {
                var message = EDeklaracje_NET.ValidateXmlFile(WriteDeclaration(folder, "<Rok>2014</Rok>", "<Rok>rok</Rok>"), null);

                Assert.NotNull(message);
                Assert.Contains("Rok", message);
                // The message must name the element and give its position as 'Linia 5,', the line
                // where Rok sits in the copy.
                Assert.Contains("Linia 5,", message);
            }
        }
    }
}
