/*
 * Checks what UpoXmlParser reads from a UPO receipt built by Upo, a fixed receipt in which only
 * the receiver name and the tax identifier elements change. The tests cover the reference number,
 * the dates, the structure name and the first subject, the gate told from the receiver name, and
 * which identifier of the first subject is taken.
 */
using System;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.BusinessLogic
{
    public class UpoXmlParserTests
    {
        /// <summary>
        /// taxIds goes between DataWplyniecia and KodUrzedu, so a row can put PESEL1, NIP1, NIP2 or
        /// nothing there.
        /// </summary>
        private static string Upo(string receiverName, string taxIds)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><Potwierdzenie><NazwaPodmiotuPrzyjmujacego>" + receiverName + "</NazwaPodmiotuPrzyjmujacego>"
                + "<NumerReferencyjny>d5a1c0e2f3b4a5968778695a4b3c2d1e</NumerReferencyjny><SkrotZlozonejStruktury>3q2+7w==</SkrotZlozonejStruktury>"
                + "<NazwaStrukturyLogicznej>VAT-7 (21)</NazwaStrukturyLogicznej><KodFormularza kodSystemowy=\"VAT-7 (21)\">VAT-7</KodFormularza>"
                + "<DataWplyniecia>2024-03-20T10:15:30</DataWplyniecia>" + taxIds + "<KodUrzedu>1471</KodUrzedu>"
                + "<StempelCzasu>MjAyNC0wMy0yMFQxMDoxNTozMA==</StempelCzasu></Potwierdzenie>";
        }

        [Fact]
        public void ReadsTheReferenceIdAndReceiptOfAUpo()
        {
            using (var parser = new UpoXmlParser(Upo("e-Deklaracje - system testowy", "<NIP1>5260250274</NIP1>"), null))
            {
                Assert.Equal("d5a1c0e2f3b4a5968778695a4b3c2d1e", parser.IdentyfikatorDokumentu);
                Assert.Equal(new DateTime(2024, 3, 20, 10, 15, 30), parser.DataWplyniecia);
                Assert.Equal("VAT-7 (21)", parser.NazwaStrukturyLogicznej);
                Assert.Equal("5260250274", parser.Subject1TaxID);
                // DataWystawieniaDokumentu is expected to equal DataWplyniecia, the only date in
                // the receipt.
                Assert.Equal(new DateTime(2024, 3, 20, 10, 15, 30), parser.DataWystawieniaDokumentu);
                Assert.True(parser.GetUseTestGate());
            }
        }

        /// <summary>
        /// GetUseTestGate returns a nullable value: true for the test system name, false for the
        /// ministry name and null for any other receiver.
        /// </summary>
        [Theory]
        [InlineData("e-Deklaracje - system testowy", true)]
        [InlineData("Ministerstwo Finansów", false)]
        [InlineData("Inny odbiorca", null)]
        public void TellsTheGateFromTheReceiverName(string receiverName, bool? useTestGate)
        {
            using (var parser = new UpoXmlParser(Upo(receiverName, ""), null))
            {
                Assert.Equal(useTestGate, parser.GetUseTestGate());
            }
        }

        /// <summary>
        /// PESEL1 is taken before NIP1 when both are present; a receipt with only NIP2 gives empty
        /// strings for both the identifier and its type.
        /// </summary>
        [Theory]
        [InlineData("<PESEL1>85010112345</PESEL1><NIP1>5260250274</NIP1>", "85010112345", "PESEL")]
        [InlineData("<NIP1>5260250274</NIP1>", "5260250274", "NIP")]
        [InlineData("<NIP2>5260250274</NIP2>", "", "")]
        public void TakesThePeselBeforeTheNipOfTheFirstSubject(string taxIds, string taxId, string taxIdType)
        {
            using (var parser = new UpoXmlParser(Upo("Ministerstwo Finansów", taxIds), null))
            {
                Assert.Equal(taxId, parser.Subject1TaxID);
                Assert.Equal(taxIdType, parser.TypeOfSubject1TaxID);
            }
        }
    }
}
