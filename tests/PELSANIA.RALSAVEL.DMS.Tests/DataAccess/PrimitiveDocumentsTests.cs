/*
 * Exercises the archive's binary-data and transfer code up to the point where it needs SQL Server.
 * BinaryDataHolder switches a document between unchanged and zipped storage, keeps the hash of the
 * unchanged bytes, and rejects bytes that do not match that hash.
 * PrimitiveDocumentTransferHelper.ImportXmlData reads an export-result daneMZD file whose
 * eDokument entries point at zipped binary files and checks each file against its hash before the
 * database step. ExportXmlData reads export parameters, creates a result folder named after the
 * export action and then turns to the database. Contexts come from
 * DatabaseModeTests.LaunchContext, with a server the tests expect to fail.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataTransfer;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.DataAccess
{
    /// <summary>The document archive ("dokumenty podstawowe") where its code does not need the server.</summary>
    public class PrimitiveDocumentsTests
    {
        /// <summary>
        /// These are the unchanged document bytes; every hash compared below is the hash of these
        /// bytes, and the zipped forms are built from them.
        /// </summary>
        private static readonly byte[] DocumentBytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><Deklaracja><Pozycja>123</Pozycja></Deklaracja>");

        [Fact]
        public void BinaryDataHolderZipsDocumentBytesAndGivesBackTheOriginal()
        {
            var entryDate = new DateTime(2024, 3, 15, 10, 20, 30);
            var holder = new BinaryDataHolder { BinaryData = DocumentBytes, BinaryDataStoringMethodID = EnumBinaryDataStoringMethod.UnchangedData };

            // Converting to ZippedData replaces BinaryData with a zip whose first entry is named
            // after the file name of the path. BinaryDataHash stays the hash of the unzipped
            // bytes.
            holder.EnsureBinaryDataProperties(EnumBinaryDataStoringMethod.ZippedData, @"C:\Dokumenty\PIT-11.xml", entryDate);

            Assert.Equal(EnumBinaryDataStoringMethod.ZippedData, holder.BinaryDataStoringMethodID);
            Assert.Equal(Strings.GetHash(DocumentBytes), holder.BinaryDataHash);
            // A ZIP local file header ("PK\x03\x04") whose entry is named after the file, without its folder.
            Assert.Equal(new byte[] { (byte)'P', (byte)'K', 3, 4 }, holder.BinaryData.Take(4).ToArray());
            // In a ZIP local file header the name length is the 16-bit little-endian value at
            // offset 26, and the name starts at offset 30, right after the fixed part of the
            // header.
            Assert.Equal("PIT-11.xml", Encoding.ASCII.GetString(holder.BinaryData, 30, BitConverter.ToUInt16(holder.BinaryData, 26)));
            // GetUnchangedBinaryData unzips back to the original bytes, and CheckBinaryDataHash
            // returns the stored hash when the unzipped bytes match it.
            Assert.Equal(DocumentBytes, holder.GetUnchangedBinaryData());
            Assert.Equal(holder.BinaryDataHash, holder.CheckBinaryDataHash());

            // Converting back to UnchangedData restores the raw bytes, and the hash is the same
            // for both storage methods.
            holder.EnsureBinaryDataProperties(EnumBinaryDataStoringMethod.UnchangedData, "PIT-11.xml", entryDate);
            Assert.Equal(DocumentBytes, holder.BinaryData);
            Assert.Equal(EnumBinaryDataStoringMethod.UnchangedData, holder.BinaryDataStoringMethodID);
            Assert.Equal(Strings.GetHash(DocumentBytes), holder.BinaryDataHash);
        }

        [Fact]
        public void BinaryDataHolderRefusesBytesThatDoNotMatchTheHash()
        {
            // The zip holds the real document but the hash is that of {1, 2, 3}, so the check must
            // throw ArgumentException instead of returning a hash.
            var holder = new BinaryDataHolder
            {
                BinaryData = ZipHelper.CreateZipFromBytesToBytes(DocumentBytes, "a.xml", DateTime.Now),
                BinaryDataHash = Strings.GetHash(new byte[] { 1, 2, 3 }),
                BinaryDataStoringMethodID = EnumBinaryDataStoringMethod.ZippedData
            };

            Assert.Throws<ArgumentException>(() => holder.CheckBinaryDataHash());
        }

        /// <summary>
        /// Writes an export-result file for export action G-1 that references a single document,
        /// D-1, with the given hash. writeBinaryData decides whether its zipped file
        /// daneBinarne/D-1 exists in the same folder.
        /// </summary>
        private static string ImportFile(TestFolder folder, string hash, bool writeBinaryData)
        {
            if (writeBinaryData)
            {
                File.WriteAllBytes(folder.File("daneBinarne/D-1"), ZipHelper.CreateZipFromBytesToBytes(DocumentBytes, "PIT-11.xml", DateTime.Now));
            }
            // skrotDanychBinarnych carries the given hash, and zrodloDanychBinarnych carries the
            // relative path of the zipped file.
            return folder.File("wynikEksportu.xml",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<daneMZD xmlns=\"http://www.vendor.example/daneMZD/wynikEksportu/04\">\n" +
                "  <parametryEksportu guidAkcjiEksportu=\"G-1\"><eDokument idDokumentuPodstawowego=\"7\" /></parametryEksportu>\n" +
                "  <wynikEksportu guidAkcjiEksportu=\"G-1\">\n" +
                "    <eDokument guidDokumentuPodstawowego=\"D-1\" idRodzajuDokumentuPodstawowego_D=\"1\" nazwaDokumentu=\"PIT-11\" nazwaPliku=\"PIT-11.xml\" idRodzajuDanychBinarnych=\"1\"" +
                " idMetodyPrzechowaniaDanychBinarnych=\"1\" skrotDanychBinarnych=\"" + hash + "\" zrodloDanychBinarnych=\"daneBinarne/D-1\" />\n" +
                "  </wynikEksportu>\n" +
                "</daneMZD>\n");
        }

        [Fact]
        public void ImportReadsTheDocumentsAndTheirBinaryDataBeforeStoringThemInTheDatabase()
        {
            using (var folder = new TestFolder())
            {
                var context = DatabaseModeTests.LaunchContext("/cs", "127.0.0.1", "/cd", "DMS_NO_SUCH_DATABASE", "/cu", "wf", "/cp", "tajne");
                var importFile = ImportFile(folder, Strings.GetHash(DocumentBytes), true);

                // The file is read, the zipped bytes match the hash; the next step is [dbo].[ZD_sp_ImportujDokumentPodstawowy], and there is no server here.
                var exception = Assert.ThrowsAny<Exception>(() => PrimitiveDocumentTransferHelper.ImportXmlData(context, 1, 2m, 3, importFile, null, Path.Combine(folder.Path, "wynik")));
                Assert.Contains("MS SQL", exception.Message);
                // Even though the database step throws, exactly one result file matching
                // wynikImportu.*.G-1.xml, named after the export action, must be in the wynik
                // folder passed as the last argument.
                Assert.Single(Directory.GetFiles(Path.Combine(folder.Path, "wynik"), "wynikImportu.*.G-1.xml"));
            }
        }

        [Fact]
        public void ImportRefusesADocumentWhoseBinaryDataDoNotMatchItsHash()
        {
            using (var folder = new TestFolder())
            {
                var context = DatabaseModeTests.LaunchContext("/cs", "127.0.0.1", "/cd", "DMS_NO_SUCH_DATABASE");
                // The zip is valid but the hash is that of {1}, so the import stops with
                // ArgumentException at the hash check.
                var importFile = ImportFile(folder, Strings.GetHash(new byte[] { 1 }), true);

                var exception = Assert.Throws<ArgumentException>(() => PrimitiveDocumentTransferHelper.ImportXmlData(context, 1, 2m, 3, importFile, null, null));
                Assert.Contains("skrótu", exception.Message);
            }
        }

        [Fact]
        public void ImportRefusesADocumentWhoseBinaryDataFileIsMissing()
        {
            using (var folder = new TestFolder())
            {
                var context = DatabaseModeTests.LaunchContext("/cs", "127.0.0.1", "/cd", "DMS_NO_SUCH_DATABASE");
                // daneBinarne/D-1 is not written, so the message must name the path, resolved
                // under the import file's folder. Backslashes are turned into '/' so the
                // comparison holds on both Windows and Mono.
                var importFile = ImportFile(folder, Strings.GetHash(DocumentBytes), false);

                var exception = Assert.Throws<ArgumentException>(() => PrimitiveDocumentTransferHelper.ImportXmlData(context, 1, 2m, 3, importFile, null, null));
                Assert.Contains(Path.Combine(folder.Path, "daneBinarne"), exception.Message.Replace('\\', '/'));
            }
        }

        [Fact]
        public void ImportReadsEveryDocumentOfXmlWrittenWithoutWhitespace()
        {
            using (var folder = new TestFolder())
            {
                var context = DatabaseModeTests.LaunchContext("/cs", "127.0.0.1", "/cd", "DMS_NO_SUCH_DATABASE");
                // The whole file is on one line, so the two eDokument elements sit directly next
                // to each other with no whitespace between them.
                var importFile = folder.File("wynikEksportu.xml",
                    "<daneMZD><parametryEksportu guidAkcjiEksportu=\"G-1\"><eDokument idDokumentuPodstawowego=\"7\" /></parametryEksportu>" +
                    "<wynikEksportu guidAkcjiEksportu=\"G-1\"><eDokument guidDokumentuPodstawowego=\"D-1\" zrodloDanychBinarnych=\"daneBinarne/D-1\" /><eDokument nazwaDokumentu=\"PIT-11\" /></wynikEksportu></daneMZD>");

                // The second document, right after the first, is read too: it has no guidDokumentuPodstawowego.
                var exception = Assert.Throws<ArgumentException>(() => PrimitiveDocumentTransferHelper.ImportXmlData(context, 1, 2m, 3, importFile, null, null));
                Assert.Contains("guidDokumentuPodstawowego", exception.Message);
            }
        }

        [Fact]
        public void ExportMakesTheResultFolderOfTheGivenExportActionThenAsksTheDatabaseForTheDocuments()
        {
            using (var folder = new TestFolder())
            {
                var context = DatabaseModeTests.LaunchContext("/cs", "127.0.0.1", "/cd", "DMS_NO_SUCH_DATABASE");
                // Export action E-1 asks for documents 7 and 8.
                var parameters = "<daneMZD><parametryEksportu guidAkcjiEksportu=\"E-1\"><eDokument idDokumentuPodstawowego=\"7\" /><eDokument idDokumentuPodstawowego=\"8\" /></parametryEksportu></daneMZD>";

                // The document list and the binary data come from [dbo].[ZD_sp_GenerujWynikEksportu]: no server here.
                var exception = Assert.ThrowsAny<Exception>(() => PrimitiveDocumentTransferHelper.ExportXmlData(context, null, parameters, folder.Path));
                Assert.Contains("MS SQL", exception.Message);
                // Before the database call fails, the export has already created exactly one
                // subfolder, whose name ends with '.E-1' after the export action.
                var resultFolder = Directory.GetDirectories(folder.Path).Single();
                Assert.EndsWith(".E-1", resultFolder);
            }
        }

        [Fact]
        public void ExportOfParametersWithoutAnExportActionWritesNothing()
        {
            using (var folder = new TestFolder())
            {
                var context = DatabaseModeTests.LaunchContext("/cs", "127.0.0.1", "/cd", "DMS_NO_SUCH_DATABASE");

                // A daneMZD without parametryEksportu yields null and leaves the folder empty. A
                // root with some other child element is refused with ArgumentException.
                Assert.Null(PrimitiveDocumentTransferHelper.ExportXmlData(context, null, "<daneMZD />", folder.Path));
                Assert.Empty(Directory.GetFileSystemEntries(folder.Path));
                Assert.Throws<ArgumentException>(() => PrimitiveDocumentTransferHelper.ExportXmlData(context, null, "<daneMZD><inny /></daneMZD>", folder.Path));
            }
        }
    }
}
