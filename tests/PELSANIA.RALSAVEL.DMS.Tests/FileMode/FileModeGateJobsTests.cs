using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;
using System.Xml;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Reports;
using PELSANIA.RALSAVEL.DMS.Tests.Api;
using PELSANIA.RALSAVEL.DMS.Tests.Core;
using Xunit;
using static PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators.EnumEDeclarationDocumentFolder;

namespace PELSANIA.RALSAVEL.DMS.Tests.FileMode
{
    /// <summary>Answers the certificate window of this process and starts its own gate stand-in.</summary>
    [Collection(nameof(FileModeSession))]
    public class FileModeGateJobsTests : IClassFixture<GateStandIn>
    {
        /// <summary>
        /// One fixture instance is shared by both tests of the class; only the second test reads
        /// its log.
        /// </summary>
        private readonly GateStandIn gate;

        public FileModeGateJobsTests(GateStandIn gate)
        {
            this.gate = gate;
            // DefaultInstance outlives each test, so these values stay set for later tests too;
            // UseTestGate is what the first test checks on the queued document.
            var settings = EDeclarationsUserSettings.DefaultInstance;
            settings.SendingConfirmationRequired = false;
            settings.UseTestGate = true;
            settings.SignatureType = EnumEDeclarationSignatureType.QualifiedCertificate;
            // the tax office dictionary the installer puts beside the program
            var dictionary = PathHelper.GetFullPath(@"%AppDirectory%\data\KodyUrzedowSkarbowych_v3-0.xsd");
            // File.Copy does not create the target directory, and overwrite is true because the
            // file copied before an earlier test is still there.
            Directory.CreateDirectory(Path.GetDirectoryName(dictionary));
            File.Copy(TestCertificateSelector.DataFile("KodyUrzedowSkarbowych.xsd"), dictionary, true);
        }

        private static FileAccessEDeclarationDocument Single(FileModeSession session, EnumEDeclarationDocumentFolder folderID)
        {
            // GetDocumentsList(false) lists every document, not only the selected ones, and Single
            // throws unless the folder holds exactly one, so this helper also asserts that count.
            return (FileAccessEDeclarationDocument)session.Folder(folderID).GetDocumentsList(false).Single();
        }

        [Fact]
        public void SigningWithTheCertificateChosenInTheWindowMakesASignedDocumentThatIsQueuedForTheTestGate()
        {
            using (var session = new FileModeSession())
            {
                // Replacing "<Rok>" with itself writes the test declaration unchanged.
                FileModeSession.WriteDeclaration(Path.Combine(session.Root, "Wprowadzone", "Do podpisania", "a1b2c3d4.xml"), "<Rok>", "<Rok>");

                session.Run(s =>
                {
                    using (var answer = new CertificateWindowAnswer())
                    {
                        // The answer object counts the certificate windows it answered while in
                        // scope; exactly one is expected for one document.
                        s.Operate(ToSignFolder, "Podpisz zaznaczone", Single(s, ToSignFolder));
                        Assert.Equal(1, answer.Answered);
                    }
                    var signed = Single(s, SignedFolder);
                    Assert.Equal(Path.Combine(s.Root, "Wprowadzone", "Podpisane", "a1b2c3d4.xml.signed.xml"), signed.FilePath);
                    // Whitespace is kept so the loaded nodes match what the signature's digest
                    // covers; otherwise CheckSignature could fail on a correctly signed file.
                    var document = new XmlDocument { PreserveWhitespace = true };
                    document.Load(signed.FilePath);
                    var signedXml = new SignedXml(document);
                    signedXml.LoadXml((XmlElement)document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
                    // With true as the second argument, only the signature value is checked
                    // against the certificate's key, not its chain.
                    Assert.True(signedXml.CheckSignature(TestCertificateSelector.Certificate, true));

                    s.Operate(SignedFolder, "Wyślij zaznaczone", signed);

                    Assert.Empty(s.Folder(SignedFolder).GetDocumentsList(false));
                    var queued = Single(s, OutboxFolder);
                    // Queuing for the test gate adds the "T." prefix, e.g.
                    // "a1b2c3d4.xml.signed.xml" becomes "T.a1b2c3d4.xml.signed.xml".
                    Assert.Equal(Path.Combine(s.Root, "Skrzynka nadawcza", "T.a1b2c3d4.xml.signed.xml"), queued.FilePath);
                    Assert.True(queued.UseTestGate);
                });
            }
        }

        [Fact]
        public void SignAndSendEndsInTheCorrectFolderWithTheUpoFileAndItsPrintPreview()
        {
            using (var session = new FileModeSession())
            {
                var toSign = Path.Combine(session.Root, "Wprowadzone", "Do podpisania", "a1b2c3d4.xml");
                Directory.CreateDirectory(Path.GetDirectoryName(toSign));
                // The session root is new for each test, so Copy without overwrite cannot meet an
                // existing file.
                File.Copy(TestCertificateSelector.DataFile("PIT-11.xml"), toSign);

                session.Run(s =>
                {
                    using (new CertificateWindowAnswer())
                    {
                        s.Operate(ToSignFolder, "Podpisz i wyślij zaznaczone", Single(s, ToSignFolder));
                    }

                    gate.AssertLogged(" sendDocument: 301");
                    gate.AssertLogged(" requestUPO: 200");
                    Assert.Empty(s.Folder(OutboxFolder).GetDocumentsList(false));
                    var sent = Single(s, ProcessingCompletedCorrectlyFolder);
                    // Both expected paths derive from the reference number, e.g. "0123abcd" gives
                    // "T.a1b2c3d4.xml.0123abcd.xml" in Wysłane/Poprawne and "0123abcd.xml" in
                    // Wysłane/UPO.
                    var refId = sent.GetRefId();
                    Assert.Equal(Path.Combine(s.Root, "Wysłane", "Poprawne", "T.a1b2c3d4.xml." + refId + ".xml"), sent.FilePath);
                    Assert.Equal(Path.Combine(s.Root, "Wysłane", "UPO", refId + ".xml"), sent.UpoFilePath);
                    var upo = new XmlDocument();
                    upo.Load(sent.UpoFilePath);
                    Assert.Equal(refId, upo.SelectSingleNode("/Potwierdzenie/NumerReferencyjny").InnerText);
                    Assert.Equal("Drukuj UPO", sent.UpoOrErrorsAction);

                    Assert.True(UpoReport.ShowReport(sent, true, false, true));
                    // OwnForms keeps only forms of this session thread, and Single expects exactly
                    // one preview.
                    var preview = FileModeSession.OwnForms<PrintPreviewDialog>().Single();
                    Assert.Equal("UPO " + sent.FileName, preview.Document.DocumentName);
                    using (var page = new Bitmap(850, 1100))
                    using (var graphics = Graphics.FromImage(page))
                    {
                        // the page the preview draws (Mono's own preview asks for an installed printer)
                        graphics.Clear(Color.White);
                        // Margin bounds 100,100 to 750,1000 inside an 850 by 1100 page.
                        var printPage = new PrintPageEventArgs(graphics, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
                        // OnPrintPage is protected, so reflection invokes it to let the document's
                        // print handler draw onto the bitmap.
                        typeof(PrintDocument).GetMethod("OnPrintPage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(preview.Document, new object[] { printPage });
                        // The preview is closed before the assertions, so a failing one does not
                        // leave it open on the session thread.
                        preview.Close();
                        Assert.False(printPage.HasMorePages);
                        // Range(100, 900) scans y from 100 to 999 at x = 110; the page was cleared
                        // to white (R = 255), so any pixel with R below 128 shows the report drew
                        // something there.
                        Assert.Contains(Enumerable.Range(100, 900).Select(y => page.GetPixel(110, y)), p => p.R < 128);
                    }
                });
            }
        }
    }
}
