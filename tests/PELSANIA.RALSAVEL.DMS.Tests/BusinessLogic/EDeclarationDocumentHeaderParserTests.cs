/*
 * Checks that the header parser picked by EDeclarationDocumentHeaderParserFactory reads the form
 * code, year, period, subjects and correction flag from declaration XML. Two tests read sample
 * files from the test data, while the theories build small declarations with Declaration, varying
 * the header elements, the namespace prefix and the namespace declaration. ReadHeader requires the
 * factory to give a parser and disposes it once the header has been read. The last theory requires
 * the factory to return null, not throw, for input without a usable form code.
 */
using System;
using System.IO;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing;
using PELSANIA.RALSAVEL.DMS.Tests.Core;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.BusinessLogic
{
    public class EDeclarationDocumentHeaderParserTests
    {
        /// <summary>
        /// Dispose runs only after GetEDeclarationDocumentHeader has returned, so the header is
        /// used after its parser has been disposed.
        /// </summary>
        private static IEDeclarationDocumentHeader ReadHeader(string xml)
        {
            var parser = EDeclarationDocumentHeaderParserFactory.GetEDeclarationDocumentHeaderParser(xml);
            Assert.NotNull(parser);
            using (parser)
            {
                return parser.GetEDeclarationDocumentHeader();
            }
        }

        /// <summary>
        /// Builds a declaration whose form code fills both the kodSystemowy attribute and the
        /// element text, with a fixed first subject (NIP 5260250274, name Spółka); an empty
        /// namespaceDeclaration leaves the document in no namespace.
        /// </summary>
        private static string Declaration(string formCode, string headerElements, string prefix = "", string namespaceDeclaration = "xmlns=\"http://crd.gov.pl/wzor/2020/05/08/9393/\"")
        {
            // The two Replace calls put the prefix on every header element: with tns:,
            // <Rok>2024</Rok> becomes <tns:Rok>2024<tns:/Rok> after the first and
            // <tns:Rok>2024</tns:Rok> after the second, while an empty prefix leaves the text as
            // it is.
            return string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\"?><{0}Deklaracja {1}><{0}Naglowek><{0}KodFormularza kodSystemowy=\"{2}\">{2}</{0}KodFormularza>{3}</{0}Naglowek>"
                + "<{0}Podmiot1 rola=\"Podatnik\"><{0}OsobaNiefizyczna><{0}NIP>5260250274</{0}NIP><{0}PelnaNazwa>Spółka</{0}PelnaNazwa></{0}OsobaNiefizyczna></{0}Podmiot1></{0}Deklaracja>",
                prefix, namespaceDeclaration, formCode, headerElements.Replace("<", "<" + prefix).Replace("<" + prefix + "/", "</" + prefix));
        }

        [Fact]
        public void ReadsTheHeaderOfAPit11()
        {
            var header = ReadHeader(File.ReadAllText(TestCertificateSelector.DataFile("PIT-11.xml")));

            Assert.Equal("PIT-11", header.EDeclarationFormCode);
            Assert.Equal(2023, header.Year);
            Assert.Equal(new DateTime(2023, 1, 1), header.PeriodFrom);
            Assert.Equal(new DateTime(2023, 12, 31), header.PeriodTo);
            Assert.Equal("5260250274", header.Subject1TaxID);
            Assert.Equal("Przykładowa Spółka z o.o.", header.Subject1Name);
            Assert.Equal("Płatnik", header.Subject1Role);
            Assert.Equal("85010112345", header.Subject2TaxID);
            Assert.Equal("Kowalski Jan", header.Subject2Name);
            Assert.False(header.IsCorrection);
        }

        [Fact]
        public void ReadsTheHeaderOfAVat7Correction()
        {
            var header = ReadHeader(File.ReadAllText(TestCertificateSelector.DataFile("VAT-7.xml")));

            Assert.Equal("VAT-7", header.EDeclarationFormCode);
            Assert.Equal(2024, header.Year);
            Assert.Equal(new DateTime(2024, 2, 1), header.PeriodFrom);
            // 2024 is a leap year, so the February period ends on the 29th.
            Assert.Equal(new DateTime(2024, 2, 29), header.PeriodTo);
            Assert.Equal("5260250274", header.Subject1TaxID);
            Assert.Equal("Przykładowa Spółka z o.o.", header.Subject1Name);
            // A declaration without a second subject gives an empty string, not null.
            Assert.Equal(string.Empty, header.Subject2TaxID);
            Assert.True(header.IsCorrection);
        }

        /// <summary>
        /// Rows cover each way to give a period: OkresOd and OkresDo directly, Rok with Kwartal
        /// (quarter 3 of 2024 gives July 1 to September 30), Rok with Miesiac (month 5 gives May 1
        /// to 31), or Rok alone for the whole year. VAT-UEK is expected as a correction with
        /// CelZlozenia 1, and VAT-27 with CelZlozenia 2.
        /// </summary>
        [Theory]
        [InlineData("PIT-11", "<WariantFormularza>17</WariantFormularza><CelZlozenia>1</CelZlozenia><OkresOd>2009-01-01</OkresOd><OkresDo>2009-12-31</OkresDo>", 2009, "2009-01-01", "2009-12-31", false)]
        [InlineData("VAT-7K", "<CelZlozenia>1</CelZlozenia><Rok>2024</Rok><Kwartal>3</Kwartal>", 2024, "2024-07-01", "2024-09-30", false)]
        [InlineData("VAT-UEK", "<CelZlozenia>1</CelZlozenia><Rok>2024</Rok><Miesiac>5</Miesiac>", 2024, "2024-05-01", "2024-05-31", true)]
        [InlineData("VAT-27", "<CelZlozenia>2</CelZlozenia><Rok>2024</Rok><Miesiac>11</Miesiac>", 2024, "2024-11-01", "2024-11-30", true)]
        [InlineData("PIT-8C", "<CelZlozenia>1</CelZlozenia><Rok>2023</Rok>", 2023, "2023-01-01", "2023-12-31", false)]
        [InlineData("ZAW-FA", "<CelZlozenia>1</CelZlozenia><OkresOd>2022-03-01</OkresOd><OkresDo>2022-03-31</OkresDo>", 2022, "2022-03-01", "2022-03-31", false)]
        public void TheParserChosenForTheFormCodeReadsItsPeriod(string formCode, string headerElements, int year, string from, string to, bool isCorrection)
        {
            var header = ReadHeader(Declaration(formCode, headerElements));

            Assert.Equal(formCode, header.EDeclarationFormCode);
            Assert.Equal(year, header.Year);
            Assert.Equal(DateTime.Parse(from), header.PeriodFrom);
            Assert.Equal(DateTime.Parse(to), header.PeriodTo);
            Assert.Equal(isCorrection, header.IsCorrection);
        }

        /// <summary>
        /// Rows cover a default namespace, a prefixed namespace and no namespace at all, and each
        /// must give the same header values.
        /// </summary>
        [Theory]
        [InlineData("", "xmlns=\"http://crd.gov.pl/wzor/2020/05/08/9393/\"")]
        [InlineData("tns:", "xmlns:tns=\"http://crd.gov.pl/wzor/2020/05/08/9393/\"")]
        [InlineData("", "")]
        public void ReadsTheHeaderWhateverTheNamespaceOfTheDocument(string prefix, string namespaceDeclaration)
        {
            var header = ReadHeader(Declaration("VAT-7", "<CelZlozenia>1</CelZlozenia><Rok>2024</Rok><Miesiac>2</Miesiac>", prefix, namespaceDeclaration));

            Assert.Equal("VAT-7", header.EDeclarationFormCode);
            Assert.Equal(new DateTime(2024, 2, 1), header.PeriodFrom);
            Assert.Equal("5260250274", header.Subject1TaxID);
            Assert.Equal("Spółka", header.Subject1Name);
        }

        /// <summary>
        /// An empty string, a header without KodFormularza and a cut-off document must each give
        /// null rather than an exception.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("<Deklaracja><Naglowek><Rok>2024</Rok></Naglowek></Deklaracja>")]
        [InlineData("<Deklaracja><Naglowek>")]
        public void GivesNoParserForADocumentWithoutAFormCode(string xml)
        {
            Assert.Null(EDeclarationDocumentHeaderParserFactory.GetEDeclarationDocumentHeaderParser(xml));
        }
    }
}
