/*
 * Decrypts an AES-encrypted file stream into a memory stream. A 32-byte key and then a 16-byte IV
 * are drawn, in that order, from Rfc2898DeriveBytes over the secret and a fixed salt. The
 * destination is rewound so it can be read at once.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    public static class EncryptDecrypt
    {
        private static readonly byte[] salt = Encoding.ASCII.GetBytes("PELSANIA.RALSAVEL.DMS");

        public static void DecryptFileStreamToMemoryStream(FileStream source, string secretKey, MemoryStream destination)
        {
            using (var keyBytes = new Rfc2898DeriveBytes(secretKey, salt))
            using (var aes = Aes.Create())
            {
                aes.Key = keyBytes.GetBytes(32);
                aes.IV = keyBytes.GetBytes(16);
                using (var cryptoStream = new CryptoStream(source, aes.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    cryptoStream.CopyTo(destination);
                }
            }
            destination.Position = 0;
        }
    }
}
