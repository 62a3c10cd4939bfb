/*
 * Two data holders describe one file read: FileContentRequest carries the caller's options, and
 * FileContent carries the results, whose internal setters let only code in this assembly fill
 * them.
 */
using System;
using System.Text;
using System.IO;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    public class FileContent
    {
        public FileInfo Info { get; internal set; }
        public String Hash { get; internal set; }
        public Byte[] Bytes { get; internal set; }
        public Encoding Encoding { get; internal set; }
        public String EncodedString { get; internal set; }
        public FileContent() { }
    }

    public class FileContentRequest
    {
        public FileInfo Info { get; set; }
        public Boolean GetHash { get; set; }
        public Boolean GetBytes { get; set; }
        public Boolean ZipBytes { get; set; }
        public Boolean DetectEncoding { get; set; }
        public Boolean TryDetectEncodingFromXmlBinaryData { get; set; }
        public Encoding DefaultEncoding { get; set; }
        public String EncryptSecretKey { get; set; }
        public Boolean GetEncodedString { get; set; }
        public Boolean TryReadFileEvenIfFileNotExist { get; set; }
        public Boolean StripBomIfExist { get; set; }
        public FileContentRequest()
        {
            // Only this option starts true; every other flag starts false, and the file info,
            // default encoding and key start null until the caller sets them.
            TryDetectEncodingFromXmlBinaryData = true;
        }
    }
}
