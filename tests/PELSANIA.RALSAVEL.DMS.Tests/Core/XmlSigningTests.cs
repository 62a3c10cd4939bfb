/*
 * Checks the XAdES signing paths of EDeklaracje_NET on the Data/Deklaracja.xml sample using
 * TestCertificateSelector. The signature is verified with the framework's SignedXml, then removed
 * by hand to show that the declaration content is unchanged, and removed again with
 * XadesSigner.RemoveSignFromXmlFile. A missing source must fail before any output is written.
 * Signing with authorization data must add a DaneAutoryzujace block in the Podpis namespace
 * holding the selector's values.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Xml;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.API;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.Core
{
    public class XmlSigningTests
    {
        private const string PodpisNamespace = "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/";

        private static XmlDocument Load(string path)
        {
            // Whitespace is kept because it is part of the signed content's digest and of the
            // OuterXml comparisons below.
            var document = new XmlDocument { PreserveWhitespace = true };
            document.Load(path);
            return document;
        }

        [Fact]
        public void SignsADeclarationFileWithAXadesSignatureThatVerifies()
        {
            using (var folder = new TestFolder())
            {
                var source = TestCertificateSelector.DataFile("Deklaracja.xml");
                var destination = folder.File("Deklaracja.xml.sig");

                EDeklaracje_NET.SignEDeclarationFile(new TestCertificateSelector(), source, destination);

                var signed = Load(destination);
                var signature = (XmlElement)signed.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0];
                var signedXml = new SignedXml(signed);
                signedXml.LoadXml(signature);
                // The first check verifies the signature value against the known certificate only
                // (true means no chain validation). The second lets SignedXml take the key from
                // the signature's KeyInfo, so the certificate must be embedded there.
                Assert.True(signedXml.CheckSignature(TestCertificateSelector.Certificate, true));
                Assert.True(signedXml.CheckSignature());
                // A XAdES signature must sign its SignedProperties as one of its references, and
                // exactly one SigningCertificate element must be present.
                Assert.Contains(signedXml.SignedInfo.References.Cast<Reference>(), r => r.Type == "http://uri.etsi.org/01903#SignedProperties");
                Assert.Equal(1, signed.GetElementsByTagName("SigningCertificate", "http://uri.etsi.org/01903/v1.3.2#").Count);

                // With the Signature element removed, the rest of the document must match the
                // source's OuterXml exactly, so the signature was added inside the document and
                // nothing else was altered.
                signature.ParentNode.RemoveChild(signature);
                Assert.Equal(Load(source).DocumentElement.OuterXml, signed.DocumentElement.OuterXml);

                var unsigned = folder.File("Deklaracja.unsigned.xml");
                Assert.True(new XadesSigner(null).RemoveSignFromXmlFile(destination, unsigned, false));
                Assert.Equal(Load(source).DocumentElement.OuterXml, Load(unsigned).DocumentElement.OuterXml);
            }
        }

        [Fact]
        public void SigningAMissingFileThrowsAndWritesNothing()
        {
            using (var folder = new TestFolder())
            {
                var destination = folder.File("out.xml");

                Assert.Throws<FileNotFoundException>(() => EDeklaracje_NET.SignEDeclarationFile(new TestCertificateSelector(), folder.File("missing.xml"), destination));
                // No destination file may be left behind when the source does not exist.
                Assert.False(File.Exists(destination));
            }
        }

        [Fact]
        public void AuthorizationDataSigningAppendsTheAuthorizationDataBlock()
        {
            using (var folder = new TestFolder())
            {
                var destination = folder.File("Deklaracja.xml.sig");
                var selector = new TestCertificateSelector
                {
                    Authorization = new AuthorizationData
                    {
                        TaxIdentType = TaxIdentificationType.NIP, Number = "1234563218", FirstName = "Żaneta", LastName = "Łącka",
                        BirthDate = new DateTime(1980, 1, 2), AmountOfTax = 1234.56m
                    }
                };

                EDeklaracje_NET.SignEDeclarationFileUsingAuthorizationData(selector, TestCertificateSelector.DataFile("Deklaracja.xml"), destination);

                var signed = Load(destination);
                var names = new XmlNamespaceManager(signed.NameTable);
                names.AddNamespace("d", "http://crd.gov.pl/wzor/test/");
                names.AddNamespace("podp", PodpisNamespace);
                var data = signed.SelectSingleNode("/d:Deklaracja/podp:DaneAutoryzujace", names);
                Assert.NotNull(data);
                Assert.Equal("1234563218", data.SelectSingleNode("podp:NIP", names).InnerText);
                Assert.Equal("Żaneta", data.SelectSingleNode("podp:ImiePierwsze", names).InnerText);
                Assert.Equal("Łącka", data.SelectSingleNode("podp:Nazwisko", names).InnerText);
                // The birth date is written as yyyy-MM-dd, and the amount 1234.56m is written with
                // a point as the decimal separator.
                Assert.Equal("1980-01-02", data.SelectSingleNode("podp:DataUrodzenia", names).InnerText);
                Assert.Equal("1234.56", data.SelectSingleNode("podp:Kwota", names).InnerText);
                Assert.Equal("Łącka", signed.SelectSingleNode("/d:Deklaracja/d:Podmiot1/d:Nazwisko", names).InnerText);
            }
        }
    }
}
