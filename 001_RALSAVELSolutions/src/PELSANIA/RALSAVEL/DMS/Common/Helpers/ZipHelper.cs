/*
 * Builds single-entry ZIP archives in memory from a file stream or a byte array, reads the single
 * entry back out, and zips a directory to disk. Both public builders funnel into
 * CreateZipFromStreamToBytes, which names and time-stamps the entry.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    public static class ZipHelper
    {
        public static byte[] CreateZipFromFileStreamToBytes(Stream stream, FileInfo fileInfo)
        {
            // The entry time comes from the file on disk, not from the stream, so both must refer
            // to the same file.
            return CreateZipFromStreamToBytes(stream, fileInfo.Name, File.GetLastWriteTime(fileInfo.FullName));
        }

        public static byte[] CreateZipFromBytesToBytes(byte[] data, string entryName, DateTime entryDateTime)
        {
            using (var input = new MemoryStream(data))
            {
                return CreateZipFromStreamToBytes(input, entryName, entryDateTime);
            }
        }

        public static byte[] UnpackSingleEntryZipBytesToBytes(byte[] zipBytes)
        {
            using (var zip = new ZipArchive(new MemoryStream(zipBytes), ZipArchiveMode.Read))
            using (var entryStream = zip.Entries.Single().Open())
            using (var output = new MemoryStream())
            {
                entryStream.CopyTo(output);
                return output.ToArray();
            }
        }

        public static void ZipDirectory(string directoryPath, string zipFilePath)
        {
            ZipFile.CreateFromDirectory(directoryPath, zipFilePath);
        }

        private static byte[] CreateZipFromStreamToBytes(Stream input, string entryName, DateTime entryDateTime)
        {
            using (var output = new MemoryStream())
            {
                // leaveOpen is true so output stays readable once the archive is disposed; the
                // archive must be disposed first because that writes the central directory, so
                // ToArray comes after this block.
                using (var zip = new ZipArchive(output, ZipArchiveMode.Create, true))
                {
                    // Keeps only the text after the last slash or backslash: "x/y\\a.xml" gives
                    // "a.xml"; with no separator LastIndexOfAny returns -1, so the whole name is
                    // kept.
                    var entry = zip.CreateEntry(entryName.Substring(entryName.LastIndexOfAny(new[] { '\\', '/' }) + 1));
                    entry.LastWriteTime = entryDateTime;
                    using (var entryStream = entry.Open())
                    {
                        input.CopyTo(entryStream);
                    }
                }
                return output.ToArray();
            }
        }
    }
}
