/*
 * Drives the main window started in file mode (FileModeMainWindow) rather than a bare session.
 * Each test drops files into folder directories from outside, clicks ribbon items by caption,
 * answers the modal dialogs they open and reads folder contents through Ui on the window's thread.
 * Click only posts the click to that thread, so the tests wait with WaitFor or WaitIdle before
 * asserting. The assembly attribute in FileModeMainWindow.cs keeps these tests from running in
 * parallel.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Tests.Core;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.FileMode
{
    public class FolderOperationsTests
    {
        /// <summary>
        /// Copies a data file into the folder's directory under the given name and returns its
        /// path; the cast needs a file-access folder, and File.Copy throws if the name already
        /// exists.
        /// </summary>
        private static string Put(BaseEDeclarationDocumentFolder folder, string name, string dataFile = "PIT-11.xml")
        {
            var path = Path.Combine(((FileAccessEDeclarationDocumentFolder)folder).DirectoryPath, name);
            File.Copy(TestCertificateSelector.DataFile(dataFile), path);
            return path;
        }

        /// <summary>
        /// Reads the folder on the window's thread; with onlySelected true only selected documents
        /// count.
        /// </summary>
        private static int Count(FileModeMainWindow window, BaseEDeclarationDocumentFolder folder, bool onlySelected = false)
        {
            return window.Ui(() => folder.GetDocumentsList(onlySelected).Count);
        }

        [Fact]
        public void RefreshShowsAFilePutIntoAFolderFromOutside()
        {
            using (var folder = new TestFolder())
            using (var window = new FileModeMainWindow(folder))
            {
                var working = window.Focus(EnumEDeclarationDocumentFolder.WorkingFolder);
                var toSign = window.Ui(() => window.Holder.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.ToSignFolder));
                Put(working, "a1.xml");
                Put(toSign, "a2.xml");
                // Waits until the holder reports no running task before the first click.
                window.WaitIdle();

                window.Click("Odśwież folder");
                // Refreshing the focused folder finds the file dropped into Robocze, while the
                // to-sign folder stays empty until everything is refreshed.
                window.WaitFor(() => working.GetDocumentsList(false).Count == 1);
                Assert.Equal(0, Count(window, toSign));
                window.WaitIdle();

                window.Click("Odśwież wszystko");
                window.WaitFor(() => toSign.GetDocumentsList(false).Count == 1);
                // Only error log files whose names carry this process's id are searched.
                Assert.DoesNotContain("zamknięcia edytora", string.Concat(Directory.GetFiles(Log.LogsPath, "log_Error_*_" + Process.GetCurrentProcess().Id + ".txt").Select(File.ReadAllText)));
            }
        }

        [Fact]
        public void SelectAllThenDeletePermanentlyAfterConfirmationRemovesTheFiles()
        {
            using (var folder = new TestFolder())
            using (var window = new FileModeMainWindow(folder))
            {
                var working = window.Focus(EnumEDeclarationDocumentFolder.WorkingFolder);
                // Two documents from different data files, so that one can go while the other
                // stays.
                var paths = new[] { Put(working, "a1.xml"), Put(working, "a2.xml", "VAT-7.xml") };
                window.Run("Odśwież folder");
                Assert.Equal(2, window.Ui(() => working.GetDocumentsList(false).Count));

                window.Run("Zaznacz wszystkie");
                Assert.Equal(2, window.Ui(() => working.GetDocumentsList(true).Count));
                window.Run("Odznacz wszystkie");
                Assert.Equal(0, window.Ui(() => working.GetDocumentsList(true).Count));

                // Selection is set directly on the first document instead of through the ribbon.
                window.Ui(() => working.GetDocumentsList(false)[0].Selected = true);
                window.Click("Trwale usuń zaznaczone");
                // Answer returns the dialog's texts and clicks its "Yes" button.
                Assert.Contains("Zatwierdzanie przed trwałym usunięciem dokumentów", window.Answer("Yes"));
                window.WaitFor(() => working.GetDocumentsList(false).Count == 1);
                window.WaitIdle();
                Assert.Equal(1, window.Ui(() => working.GetDocumentsList(false).Count));
                // Exactly one of the two files is left on disk; which one is not checked.
                Assert.Single(paths.Where(File.Exists));
            }
        }
        [Fact]
        public void SaveSelectedWritesTheDocumentToThePathChosenInTheDialog()
        {
            using (var folder = new TestFolder())
            using (var window = new FileModeMainWindow(folder))
            {
                var working = window.Focus(EnumEDeclarationDocumentFolder.WorkingFolder);
                var source = Put(working, "a1.xml");
                window.Run("Odśwież folder");
                window.Ui(() => working.GetDocumentsList(false)[0].Selected = true);
                var target = folder.File("saved.xml");

                window.Click("Zapisz zaznaczone");
                var dialog = window.WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != window.Form && f.Visible && f.Modal));
                // The test expects the file name box to hold "a1.xml" and types the full target
                // path over it.
                window.Ui(() => FileModeMainWindow.Find<ComboBox>(dialog).First(c => c.Text == "a1.xml").Text = target);
                window.Answer("Save");

                window.WaitFor(() => File.Exists(target));
                // The saved file must be a byte-for-byte copy of the document's file.
                Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(target));
            }
        }

        [Fact]
        public void MoveBackOfATestGateDocumentAfterConfirmationReturnsItToSignedWithoutItsReference()
        {
            using (var folder = new TestFolder())
            using (var window = new FileModeMainWindow(folder))
            {
                var correct = window.Focus(EnumEDeclarationDocumentFolder.ProcessingCompletedCorrectlyFolder);
                // The name carries the reference number "0123abcd" after the document's base name,
                // matching the UPO file written next.
                Put(correct, "a1b2c3d4.0123abcd.xml", "VAT-7.xml");
                // The UPO written under Wysłane/UPO holds the same reference number.
                folder.File(Path.Combine(window.Root, "Wysłane", "UPO", "0123abcd.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><Potwierdzenie><NazwaPodmiotuPrzyjmujacego>"
                    + "e-Deklaracje - system testowy</NazwaPodmiotuPrzyjmujacego><NumerReferencyjny>0123abcd</NumerReferencyjny></Potwierdzenie>");
                window.Run("Odśwież folder");
                window.Ui(() => correct.GetDocumentsList(false)[0].Selected = true);

                window.Click("Cofnij zaznaczone do Podpisanych");
                Assert.Contains("Zatwierdzanie przed przed zmianą statusu wysłanych dokumentów", window.Answer("Yes"));
                window.WaitFor(() => correct.GetDocumentsList(false).Count == 0);
                window.WaitIdle();

                var signed = window.Ui(() => window.Holder.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.SignedFolder).GetDocumentsList(false));
                Assert.Empty(window.Ui(() => correct.GetDocumentsList(false)));
                // Assert.Single also requires that exactly one document reached the signed folder.
                Assert.Null(Assert.Single(signed).GetRefId());
                Assert.True(File.Exists(((FileAccessEDeclarationDocument)signed[0]).FilePath));
            }
        }
    }
}
