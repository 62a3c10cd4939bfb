/*
 * Runs file-mode folder operations that need no dialog: importing from the import directory and
 * validating the working folder. Each test writes its input files before starting the session,
 * runs one ribbon operation by its name through FileModeSession, then checks which folders hold
 * the documents, their paths and the header fields read from them.
 */
using System.IO;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Tests.Core;
using Xunit;
using static PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators.EnumEDeclarationDocumentFolder;

namespace PELSANIA.RALSAVEL.DMS.Tests.FileMode
{
    /// <summary>
    /// The collection puts these tests with the other FileModeSession tests, which run alone.
    /// </summary>
    [Collection(nameof(FileModeSession))]
    public class FileModeJobsTests
    {
        [Fact]
        public void ImportMovesTheXmlFilesOfTheImportFolderIntoTheWorkingFolderWithTheirHeader()
        {
            using (var session = new FileModeSession())
            {
                // The source sits in a subdirectory of the import directory; the test expects it
                // moved out, not copied.
                var source = Path.Combine(session.Import, "Fir1", "PIT-11.xml");
                Directory.CreateDirectory(Path.GetDirectoryName(source));
                File.Copy(TestCertificateSelector.DataFile("PIT-11.xml"), source);

                session.Run(s =>
                {
                    // Import runs without any selected documents.
                    s.Operate(WorkingFolder, "Importuj");

                    Assert.False(File.Exists(source));
                    var document = (FileAccessEDeclarationDocument)s.Folder(WorkingFolder).GetDocumentsList(false).Single();
                    Assert.Equal(Path.Combine(s.Root, "Wprowadzone", "Robocze"), Path.GetDirectoryName(document.FilePath));
                    // The imported file's name may hold only letters, digits, '_' and '-' before
                    // ".xml".
                    Assert.Matches("^[0-9a-zA-Z_-]+\\.xml$", document.FileName);
                    Assert.Equal("PIT-11", document.EDeclarationFormCode);
                    Assert.Equal(2023, document.Year);
                    Assert.Equal("5260250274", document.Subject1TaxID);
                });
            }
        }

        [Fact]
        public void ValidationMovesAValidDocumentToBeSignedAndAnInvalidOneToNotValidatedWithItsErrors()
        {
            using (var session = new FileModeSession())
            {
                var working = Path.Combine(session.Root, "Wprowadzone", "Robocze");
                // The valid file is the declaration unchanged; the invalid one has "rok" where the
                // data file has 2014, and the test expects an error naming Rok.
                FileModeSession.WriteDeclaration(Path.Combine(working, "valid.xml"), "<Rok>", "<Rok>");
                FileModeSession.WriteDeclaration(Path.Combine(working, "invalid.xml"), "<Rok>2014</Rok>", "<Rok>rok</Rok>");

                session.Run(s =>
                {
                    s.Operate(WorkingFolder, "Weryfikuj wszystkie");

                    Assert.Empty(s.Folder(WorkingFolder).GetDocumentsList(false));
                    Assert.Equal("valid.xml", s.Folder(ToSignFolder).GetDocumentsList(false).Single().FileName);
                    var invalid = (FileAccessEDeclarationDocument)s.Folder(ValidationErrorFolder).GetDocumentsList(false).Single();
                    Assert.Equal(Path.Combine(s.Root, "Wprowadzone", "Niezweryfikowane", "invalid.xml"), invalid.FilePath);
                    // A failed validation leaves an error file that the document points to.
                    Assert.True(File.Exists(invalid.ErrorFilePath));
                    Assert.Contains("Rok", invalid.GetLastValidationErrorMessage());
                    Assert.Equal("Pokaż błędy", invalid.UpoOrErrorsAction);
                });
            }
        }
    }
}
