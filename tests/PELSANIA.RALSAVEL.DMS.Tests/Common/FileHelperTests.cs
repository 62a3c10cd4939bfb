/*
 * Tests three things: FileHelper decoding XML files in the encoding their declaration names,
 * FileHelper decrypting and then zipping an encrypted file, and enum description lookup. Each file
 * test writes its fixtures into a TestFolder that is disposed at the end. The zip test uses
 * ZipHelper to unpack the result before comparing.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.Common
{
    public class FileHelperTests
    {
        [Fact]
        public void ReadsContentWithoutBomInTheEncodingOfTheXmlDeclaration()
        {
            using (var folder = new TestFolder())
            {
                var utf8File = folder.File("utf8.xml");
                // UTF8Encoding(true) writes a byte order mark, so the expected string shows the
                // mark is stripped.
                File.WriteAllText(utf8File, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><a>Zażółć</a>", new UTF8Encoding(true));
                var cp1250File = folder.File("cp1250.xml");
                File.WriteAllBytes(cp1250File, Encoding.GetEncoding(1250).GetBytes("<?xml version=\"1.0\" encoding=\"windows-1250\"?><a>Zażółć</a>"));

                // Each file gets the other encoding as the argument, so passing shows the
                // declaration, not that argument, picks the decoding.
                var utf8 = FileHelper.GetFileContentWithEncodedString(utf8File, false, Encoding.GetEncoding(1250), true, null, true);
                var cp1250 = FileHelper.GetFileContentWithEncodedString(cp1250File, false, Encoding.UTF8, true, null, true);

                Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\"?><a>Zażółć</a>", utf8.EncodedString);
                Assert.Equal(Encoding.UTF8.CodePage, utf8.Encoding.CodePage);
                Assert.Equal("<?xml version=\"1.0\" encoding=\"windows-1250\"?><a>Zażółć</a>", cp1250.EncodedString);
                Assert.Equal(1250, cp1250.Encoding.CodePage);
            }
        }

        [Fact]
        public void AnEncryptedFileIsDecryptedBeforeItsContentIsZipped()
        {
            using (var folder = new TestFolder())
            {
                var content = Encoding.UTF8.GetBytes("<a>Zażółć</a>");
                var encryptedFile = folder.File("a.xml");
                // The two GetBytes calls read consecutive bytes of one derived stream, so the IV
                // is the 16 bytes after the 32-byte key.
                using (var keyBytes = new Rfc2898DeriveBytes("klucz", Encoding.ASCII.GetBytes("PELSANIA.RALSAVEL.DMS")))
                using (var aes = Aes.Create())
                {
                    aes.Key = keyBytes.GetBytes(32);
                    aes.IV = keyBytes.GetBytes(16);
                    File.WriteAllBytes(encryptedFile, aes.CreateEncryptor().TransformFinalBlock(content, 0, content.Length));
                }

                // Bytes must unpack to the plaintext, proving decryption happens before zipping
                // rather than after.
                var fileContent = FileHelper.GetFileContent(new FileContentRequest { Info = new FileInfo(encryptedFile), GetBytes = true, EncryptSecretKey = "klucz", ZipBytes = true });

                Assert.Equal(content, ZipHelper.UnpackSingleEntryZipBytesToBytes(fileContent.Bytes));
            }
        }

        [Fact]
        public void EnumHelperReturnsTheDescription()
        {
            Assert.Equal("RALSAVEL Kaper", EnumWFProgram.KaPeR.GetEnumDescription());
            Assert.Equal("Błąd", StatusMessageType.Error.GetEnumDescription());
        }
    }
}
