/*
 * Runs the e-declaration folder holder in file mode against a TestFolder and checks what it
 * creates and lists on disk. NewFileModeHolder passes launch switches that name no server and no
 * database and point /rw and /ri at folders inside the test folder, then builds the holder from a
 * MainState on the same context. One test checks the created folder tree and that a file copied
 * into Wprowadzone/Robocze is listed after a refresh. The other checks that a sent file with a UPO
 * beside it is renamed with a mark for its gate.
 */
using System.IO;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Presentation.Helpers;
using PELSANIA.RALSAVEL.DMS.Tests.Core;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.BusinessLogic
{
    public class FileAccessFoldersHolderTests
    {
        private static BaseEDeclarationDocumentFoldersHolder NewFileModeHolder(TestFolder folder)
        {
            var context = RestrictedContext.InstanceForThread;
            string reason;
            // The launch must be accepted before a holder is built; on refusal the reason becomes
            // the assertion message.
            Assert.True(ApplicationLauncher.CanApplicationLaunch(context, new[] { "\x01\x02", "/cs", RestrictedContext.NO_SERVER, "/cd", RestrictedContext.NO_DATABASE,
                "/rw", Path.Combine(folder.Path, "root"), "/ri", Path.Combine(folder.Path, "import") }, false, out reason), reason);
            return BaseEDeclarationDocumentFoldersHolder.GetNewInstance(MainState.GetNewInstance(context, ViewsFactory.GetNewInstance()));
        }

        [Fact]
        public void FileModeCreatesTheFolderTreeAndListsADocumentPlacedInTheWorkingFolder()
        {
            using (var folder = new TestFolder())
            {
                var holder = NewFileModeHolder(folder);
                var root = Path.Combine(folder.Path, "root");

                Assert.IsType<FileAccessEDeclarationDocumentFoldersHolder>(holder);
                // A fresh tree lists no documents, and by this point the holder has created the
                // folder tree, including the nested folders under Wysłane.
                Assert.Empty(holder.GetTotalChildrenDocumentsList(false));
                Assert.True(Directory.Exists(Path.Combine(root, "Wprowadzone", "Robocze")));
                Assert.True(Directory.Exists(Path.Combine(root, "Wysłane", "W trakcie przetwarzania", "Błędy serwera", "Wyślij powtórnie żądanie UPO")));
                Assert.True(Directory.Exists(Path.Combine(root, "Wysłane", "Poprawne")));

                // The file is copied after the holder has listed its folders, so the working
                // folder must be refreshed before it shows the new document, which must then be
                // the only one and carry the working status.
                var filePath = Path.Combine(root, "Wprowadzone", "Robocze", "a1b2c3d4.xml");
                File.Copy(TestCertificateSelector.DataFile("PIT-11.xml"), filePath);
                var workingFolder = holder.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.WorkingFolder);
                workingFolder.EnsureRefreshFolderContent(null, false, false);
                var document = Assert.Single(workingFolder.GetDocumentsList(false));

                Assert.Equal(filePath, ((FileAccessEDeclarationDocument)document).FilePath);
                Assert.Equal(EnumEDeclarationDocumentWorkflowStatusType.WorkingStatus, document.EDeclarationDocumentWorkflowStatusTypeID);
            }
        }

        [Theory]
        [InlineData("e-Deklaracje - system testowy", "T.a1b2c3d4.0123abcd.xml", true)]
        [InlineData("Ministerstwo Finansów", "P.a1b2c3d4.0123abcd.xml", false)]
        public void ASentDocumentIsMarkedWithTheGateNamedInItsUpo(string receiverName, string markedFileName, bool useTestGate)
        {
            using (var folder = new TestFolder())
            {
                var holder = NewFileModeHolder(folder);
                var sent = Path.Combine(folder.Path, "root", "Wysłane");
                // The sent file is named a1b2c3d4.<refId>.xml and its UPO is UPO/<refId>.xml;
                // listing reads the receiver name from the UPO and renames the file, e.g. to
                // T.a1b2c3d4.0123abcd.xml for the test system or P.a1b2c3d4.0123abcd.xml for
                // Ministerstwo Finansów.
                folder.File(Path.Combine(sent, "Poprawne", "a1b2c3d4.0123abcd.xml"), File.ReadAllText(TestCertificateSelector.DataFile("VAT-7.xml")));
                folder.File(Path.Combine(sent, "UPO", "0123abcd.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><Potwierdzenie><NazwaPodmiotuPrzyjmujacego>" + receiverName
                    + "</NazwaPodmiotuPrzyjmujacego><NumerReferencyjny>0123abcd</NumerReferencyjny></Potwierdzenie>");

                var document = (FileAccessEDeclarationDocument)Assert.Single(holder.GetTotalChildrenDocumentsList(false));

                // The document then points at the renamed file, which must exist, and its refId is
                // the middle part 0123abcd.
                Assert.Equal(Path.Combine(sent, "Poprawne", markedFileName), document.FilePath);
                Assert.True(File.Exists(document.FilePath));
                Assert.Equal(useTestGate, document.UseTestGate);
                Assert.Equal("0123abcd", document.GetRefId());
            }
        }
    }
}
