/*
 * Drives the signing, validation, sending and UPO calls of EDeklaracje_DllExported_Deprecated end
 * to end, with the certificate prompt answered automatically. CertificateWindowAnswer polls the
 * open forms for a visible SelWinCertForm, picks the test certificate in it and counts each
 * answer, so a test can tell how many prompts a call raised. Results are checked on disk:
 * signatures through SignedXml on a copy that keeps its whitespace, and unsigned copies by
 * comparing their root elements. The send and UPO replies are read as pipe-separated key=value
 * text through Parse. Each test disposes its TestFolder and its answerer, which stops the timer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;
using System.Xml;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.API;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Forms;
using PELSANIA.RALSAVEL.DMS.Library.API;
using PELSANIA.RALSAVEL.DMS.Presentation.Helpers;
using PELSANIA.RALSAVEL.DMS.Tests.Core;
using SBX509;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.Api
{
    /// <summary>Runs alone: it answers the certificate window of this process and starts its own gate stand-in.</summary>
    [CollectionDefinition(nameof(ApiTests), DisableParallelization = true)]
    public class ApiTestsCollection { }

    /// <summary>Answers each certificate window (SelWinCertForm) that shows by choosing the test certificate.</summary>
    internal sealed class CertificateWindowAnswer : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that pumps its messages, so the handler
        /// runs only while that thread runs a message loop, such as the one of a window shown
        /// modally; 50 ms keeps the wait for an answer short.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 50 };
        /// <summary>
        /// Number of windows answered so far; the tests assert it to prove that a call prompted
        /// exactly once, or did not prompt again.
        /// </summary>
        public int Answered;

        public CertificateWindowAnswer()
        {
            var thumbprint = TestCertificateSelector.Certificate.Thumbprint;
            timer.Tick += (s, e) =>
            {
                // ToList copies the matching forms first, because clicking the accept button can
                // close a form and change Application.OpenForms while it is being enumerated,
                // which would throw.
                foreach (var form in Application.OpenForms.OfType<SelWinCertForm>().Where(f => f.Visible).ToList())
                {
                    // Single and First throw if the window does not hold exactly one list view or
                    // lists no certificate with the test thumbprint; each item's Tag must hold a
                    // TElX509Certificate for the cast to succeed.
                    form.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>()
                        .First(i => ((TElX509Certificate)i.Tag).ToX509Certificate2(false).Thumbprint == thumbprint).Selected = true;
                    ((Button)form.AcceptButton).PerformClick();
                    Answered++;
                }
            };
            timer.Start();
        }

        public void Dispose() { timer.Dispose(); }
    }

    [Collection(nameof(ApiTests))]
    public class ApiTests : IClassFixture<GateStandIn>
    {
        /// <summary>
        /// A namespace and a file URI separated by a space, the form of an xsi:schemaLocation pair,
        /// here pairing the test namespace with the absolute file URI of the local Deklaracja.xsd.
        /// </summary>
        private static readonly string SchemaLocation = "http://crd.gov.pl/wzor/test/ " + new Uri(TestCertificateSelector.DataFile("Deklaracja.xsd")).AbsoluteUri;

        private static Dictionary<string, string> Parse(string result)
        {
            // Splits a reply such as status=301|refId=ab=c into status:301 and refId:ab=c; each
            // part is split at its first '=' only, so a value holding '=' (an XML document, say)
            // stays whole, and empty parts are skipped. A duplicate key, or a part without '=',
            // throws.
            return result.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]);
        }

        private static XmlDocument Load(string path)
        {
            // PreserveWhitespace keeps the text exactly as it was signed; dropping whitespace
            // nodes would change what is digested and make CheckSignature fail.
            var document = new XmlDocument { PreserveWhitespace = true };
            document.Load(path);
            return document;
        }

        private static string Text(string path)
        {
            // Whitespace is not preserved and only the root element is taken, so two files compare
            // equal when their content matches even if their indentation or XML declaration
            // differ.
            var document = new XmlDocument();
            document.Load(path);
            return document.DocumentElement.OuterXml;
        }

        private static void AssertSignedByTheTestCertificate(string path)
        {
            var signed = Load(path);
            var signedXml = new SignedXml(signed);
            // Takes the first XML-DSig Signature element anywhere in the document; a file without
            // one fails here.
            signedXml.LoadXml((XmlElement)signed.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
            // With verifySignatureOnly set to true the signature is checked against the test
            // certificate's public key without building or validating its chain.
            Assert.True(signedXml.CheckSignature(TestCertificateSelector.Certificate, true));
        }

        [Fact]
        public void TheWfKaperApiSignsValidatesSendsAndReceivesTheUpo()
        {
            using (var folder = new TestFolder())
            using (var answer = new CertificateWindowAnswer())
            {
                var signed = folder.File("Deklaracja.xml.sig");

                // Signing the sample declaration must raise exactly one certificate prompt,
                // answered with the test certificate.
                EDeklaracje_DllExported_Deprecated.PodpisPlik(TestCertificateSelector.DataFile("Deklaracja.xml"), signed);
                Assert.Equal(1, answer.Answered);
                AssertSignedByTheTestCertificate(signed);

                // The test expects null from a signed file that validates against SchemaLocation.
                Assert.Null(EDeklaracje_DllExported_Deprecated.WalidujPlik(signed, SchemaLocation));

                // 301 is the status expected after a send; the refId from the same reply is then
                // used to ask for the UPO.
                var sent = Parse(EDeklaracje_DllExported_Deprecated.WysljiPlik(signed, "0", 30000));
                Assert.Equal("301", sent["status"]);

                var upo = Parse(EDeklaracje_DllExported_Deprecated.OdbierzUPO(sent["refId"], "0", 30000));
                Assert.Equal("200", upo["status"]);
                var receipt = new XmlDocument();
                // The upo value holds a whole XML document, kept intact by Parse, and its
                // NumerReferencyjny must repeat the refId of the send.
                receipt.LoadXml(upo["upo"]);
                Assert.Equal(sent["refId"], receipt.SelectSingleNode("/Potwierdzenie/NumerReferencyjny").InnerText);
            }
        }

        [Fact]
        public void TheRememberedCertificateSignsWithoutAskingAgain()
        {
            using (var folder = new TestFolder())
            using (var answer = new CertificateWindowAnswer())
            {
                // Choosing the certificate up front must raise exactly one prompt.
                EDeklaracje_DllExported_Deprecated.WybierzCertifycat();
                Assert.Equal(1, answer.Answered);

                var signed = folder.File("Deklaracja.xml.sig");
                EDeklaracje_DllExported_Deprecated.PodpisPlikZapamietajCert(TestCertificateSelector.DataFile("Deklaracja.xml"), signed);

                // Answered still being 1 shows that PodpisPlikZapamietajCert used the certificate
                // chosen above instead of prompting again.
                Assert.Equal(1, answer.Answered);
                AssertSignedByTheTestCertificate(signed);
            }
        }

        [Fact]
        public void SignerHelperSignsTheFilesOfAFolderAndRemovesTheirSignatures()
        {
            using (var folder = new TestFolder())
            using (var answer = new CertificateWindowAnswer())
            using (var factory = ViewsFactory.GetNewInstance())
            {
                // Each file is first signed with authorization data into a .ad copy, which the
                // removal step below uses; since Answered is 1 only after the certificate signing,
                // this step raises no prompt.
                var authorization = new TestCertificateSelector { Authorization = new AuthorizationData { TaxIdentType = TaxIdentificationType.NIP, Number = "1234563218", FirstName = "Żaneta", LastName = "Łącka" } };
                foreach (var name in new[] { "PIT-11.xml", "VAT-7.xml" })
                {
                    File.Copy(TestCertificateSelector.DataFile(name), folder.File(name));
                    EDeklaracje_NET.SignEDeclarationFileUsingAuthorizationData(authorization, folder.File(name), folder.File(name + ".ad"));
                }

                // Names are passed joined by '?' with the new extension sig, and the result lists
                // each name with =1, joined the same way; both files together raise a single
                // prompt.
                Assert.Equal("PIT-11.xml=1?VAT-7.xml=1", SignerHelper.SignEDeclarationFiles(factory, "PIT-11.xml?VAT-7.xml", "sig", folder.Path, null));
                Assert.Equal(1, answer.Answered);
                AssertSignedByTheTestCertificate(folder.File("PIT-11.xml.sig"));
                AssertSignedByTheTestCertificate(folder.File("VAT-7.xml.sig"));

                // the certificate signature of one file and the authorization data of the other
                Assert.Equal("PIT-11.xml.sig=1?VAT-7.xml.ad=1", SignerHelper.RemoveSignFromEDeclarationFiles(factory, "PIT-11.xml.sig?VAT-7.xml.ad", "xml", folder.Path, null));
                // Removing a signature writes the input name plus .xml, e.g. PIT-11.xml.sig gives
                // PIT-11.xml.sig.xml, whose content must equal the unsigned original.
                Assert.Equal(Text(folder.File("PIT-11.xml")), Text(folder.File("PIT-11.xml.sig.xml")));
                Assert.Equal(Text(folder.File("VAT-7.xml")), Text(folder.File("VAT-7.xml.ad.xml")));
            }
        }

        [Fact]
        public void TheTestClassesHandTheirValuesBack()
        {
            // Polish letters check that text comes back unchanged; long.MinValue checks the lowest
            // Int64 value.
            Assert.Equal("Zażółć gęślą jaźń", PELSANIA.RALSAVEL.DMS.Presentation.Tests.TestClass_NET.Test1("Zażółć gęślą jaźń"));
            Assert.True(PELSANIA.RALSAVEL.DMS.Common.Tests.TestClass_NET.SetStaticText("Łódź"));
            Assert.True(PELSANIA.RALSAVEL.DMS.Common.Tests.TestClass_NET.SetStaticInt64(long.MinValue));
            Assert.Equal("Łódź", PELSANIA.RALSAVEL.DMS.Common.Tests.TestClass_NET.GetStaticText());
            Assert.Equal(long.MinValue, PELSANIA.RALSAVEL.DMS.Common.Tests.TestClass_NET.GetStaticInt64());
        }
    }
}
