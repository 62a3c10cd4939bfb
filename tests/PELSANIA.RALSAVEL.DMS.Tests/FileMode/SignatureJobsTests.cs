/*
 * Exercises the bulk signature jobs on Podpisane: removing signatures and re-signing, each after a
 * confirmation dialog. Signed fixtures are made by signing test data files straight into the
 * folder's directory on disk. Each job therefore refreshes the folder first, then selects
 * everything and clicks the ribbon caption. Results are read back through the folder holder and
 * either compared with the source data or verified as XML signatures against the test certificate.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Xml;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.API;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.Tests.Api;
using PELSANIA.RALSAVEL.DMS.Tests.Core;
using Xunit;
using static PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators.EnumEDeclarationDocumentFolder;

namespace PELSANIA.RALSAVEL.DMS.Tests.FileMode
{
    public class SignatureJobsTests
    {
        /// <summary>
        /// Returns the root element markup after parsing without preserved whitespace, so the XML
        /// declaration and insignificant formatting do not affect comparisons between files.
        /// </summary>
        private static string Text(string path)
        {
            var document = new XmlDocument();
            document.Load(path);
            return document.DocumentElement.OuterXml;
        }

        /// <summary>Puts into Podpisane the test declaration signed with the test certificate, or with authorization data if given.</summary>
        private static string PutSigned(FileModeMainWindow window, string name, string dataFile, AuthorizationData authorization = null)
        {
            // Focusing the folder returns its object, and only the file-access implementation
            // exposes the directory the signed file is written into.
            var directory = ((FileAccessEDeclarationDocumentFolder)window.Focus(SignedFolder)).DirectoryPath;
            var selector = new TestCertificateSelector { Authorization = authorization };
            // Without authorization data the file carries a certificate signature; with it, the
            // authorization-data variant of signing is used.
            if (authorization == null)
            {
                EDeklaracje_NET.SignEDeclarationFile(selector, TestCertificateSelector.DataFile(dataFile), Path.Combine(directory, name));
            }
            else
            {
                EDeklaracje_NET.SignEDeclarationFileUsingAuthorizationData(selector, TestCertificateSelector.DataFile(dataFile), Path.Combine(directory, name));
            }
            return Path.Combine(directory, name);
        }

        private static void SelectAllAndClick(FileModeMainWindow window, string caption)
        {
            // Refresh first so that files created on disk behind the folder's back are listed
            // before everything is selected.
            window.Run("Odśwież folder");
            window.Run("Zaznacz wszystkie");
            window.Click(caption);
        }

        [Fact]
        public void RemovingTheSignatureAfterConfirmationReturnsCertificateAndAuthorizationSignedDocumentsUnsignedToToSign()
        {
            using (var folder = new TestFolder())
            using (var window = new FileModeMainWindow(folder))
            {
                // There is one fixture per signing kind, so a single run of the job must handle
                // both.
                PutSigned(window, "a1b2c3d4.xml.signed.xml", "PIT-11.xml");
                PutSigned(window, "e5f6a7b8.xml.signed.xml", "VAT-7.xml", new AuthorizationData { TaxIdentType = TaxIdentificationType.NIP, Number = "1234563218", FirstName = "Żaneta", LastName = "Łącka" });
                SelectAllAndClick(window, "Usuń podpis zaznaczonych");
                // Answer confirms the dialog and returns its text, which must identify it as the
                // removal confirmation.
                Assert.Contains("Zatwierdzanie przed usunięciem podpisu podpisanych dokumentów", window.Answer("Yes"));
                var signed = window.Focus(SignedFolder);
                window.WaitFor(() => signed.GetDocumentsList(false).Count == 0);
                window.WaitIdle();

                // Sorting by file name puts the PIT-11 source at index 0 and the VAT-7 one at
                // index 1. Each name loses its .signed.xml suffix, so a1b2c3d4.xml.signed.xml
                // becomes a1b2c3d4.xml.
                var toSign = window.Ui(() => window.Holder.GetFolderByEDeclarationDocumentFolderID(ToSignFolder).GetDocumentsList(false).Cast<FileAccessEDeclarationDocument>().OrderBy(d => d.FileName).ToList());
                Assert.Equal(new[] { "a1b2c3d4.xml", "e5f6a7b8.xml" }, toSign.Select(d => d.FileName));
                Assert.Equal(Text(TestCertificateSelector.DataFile("PIT-11.xml")), Text(toSign[0].FilePath));
                Assert.Equal(Text(TestCertificateSelector.DataFile("VAT-7.xml")), Text(toSign[1].FilePath));
            }
        }

        [Fact]
        public void ChangingTheSignatureAfterConfirmationSignsTheDocumentAgainWithTheCertificateChosenInTheWindow()
        {
            using (var folder = new TestFolder())
            using (var window = new FileModeMainWindow(folder))
            {
                var oldSignature = Text(PutSigned(window, "a1b2c3d4.xml.signed.xml", "PIT-11.xml"));
                var signed = window.Focus(SignedFolder);
                // The answer is created before the click so it is already in place when the
                // certificate window opens. Answered reaching 1 marks that the window was
                // answered.
                var answer = window.Ui(() => new CertificateWindowAnswer());
                SelectAllAndClick(window, "Zmień podpis zaznaczonych");
                Assert.Contains("Zatwierdzanie przed zmianą podpisu podpisanych dokumentów", window.Answer("Yes"));
                window.WaitFor(() => answer.Answered == 1);
                window.WaitIdle();
                window.Ui(() => { answer.Dispose(); return true; });

                var path = window.Ui(() => ((FileAccessEDeclarationDocument)signed.GetDocumentsList(false).Single()).FilePath);
                // Re-signing keeps the file in place under the same name in Podpisane.
                Assert.Equal(Path.Combine(window.Root, "Wprowadzone", "Podpisane", "a1b2c3d4.xml.signed.xml"), path);
                // Whitespace must be preserved, because reformatting would change the signed
                // content and make the digest check fail.
                var document = new XmlDocument { PreserveWhitespace = true };
                document.Load(path);
                var signatures = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
                var signedXml = new SignedXml(document);
                signedXml.LoadXml((XmlElement)Assert.Single(signatures.Cast<XmlElement>()));
                // Passing true as the second argument checks the signature value only, without
                // validating the certificate chain.
                Assert.True(signedXml.CheckSignature(TestCertificateSelector.Certificate, true));
                // Comparing with the fixture's markup shows that the signature was actually
                // replaced and not left as it was.
                Assert.NotEqual(oldSignature, document.DocumentElement.OuterXml);
            }
        }
    }
}
