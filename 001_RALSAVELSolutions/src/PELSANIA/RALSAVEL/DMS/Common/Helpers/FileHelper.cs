/*
 * Wraps System.IO and System.Xml work: moving and deleting files with bounded retries, reading a
 * file into a FileContent, formatting XML text, saving strings or bytes, and merging many files
 * into one. Reading can include decryption, hashing, encoding detection, zipping and decoding.
 * Reads go from the request-based entry points through GetFileContentEx, which opens the file via
 * GetFileStreamRead, hands the stream to GetFileContentExEx and decodes text afterwards. All
 * writes end in SaveFileContentBinaryData. The class holds no state, and the caller must dispose
 * the streams and readers returned by GetFileStreamRead and GetXmlTextReader.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    public static class FileHelper
    {
        /// <summary>
        /// Moves with the defaults: up to six attempts one second apart. Before the move, the
        /// source's attributes are replaced by Archive alone, which also clears ReadOnly.
        /// </summary>
        public static bool DelayedEnsureFileMove(string sourceFilePath, string destinationFilePath)
        {
            return DelayedEnsureFileMove(sourceFilePath, destinationFilePath, 5, 1000, FileAttributes.Archive);
        }

        /// <summary>
        /// Retries the move until it succeeds, the source is gone, or the failure budget runs out.
        /// count starts at maxTries and drops on each failure. A failure is logged and retried
        /// while count stays at or above zero, and the one that takes it below zero throws
        /// ApplicationException wrapping the last error. With maxTries 5 that is five logged
        /// failures, then the sixth throws. A negative maxTries throws on the first failure.
        /// Whenever the method returns, the result is true.
        /// </summary>
        public static bool DelayedEnsureFileMove(string sourceFilePath, string destinationFilePath, int maxTries, int delayMilisecondsForTry, FileAttributes? fileAttributesToSet)
        {
            var result = false;
            var count = maxTries;
            do
            {
                try
                {
                    // A missing source counts as success, so repeating a move that already
                    // completed returns true instead of failing.
                    if (File.Exists(sourceFilePath))
                    {
                        if (fileAttributesToSet != null)
                        {
                            // SetAttributes replaces the whole attribute set rather than adding to
                            // it.
                            File.SetAttributes(sourceFilePath, fileAttributesToSet.Value);
                        }

                        // This File.Move overload throws if the destination already exists, and
                        // that error goes through the retry path like any other;
                        // MoveFileWithOverwriting removes the destination beforehand.
                        File.Move(sourceFilePath, destinationFilePath);
                        result = true;
                    }
                    else
                    {
                        result = true; //_if_file_missing_return_true
                    }
                }
                catch (Exception ex)
                {
                    // Only a positive budget is decremented, so with maxTries 0 count stays at
                    // zero and failures are logged and retried without end.
                    if (maxTries > 0)
                    {
                        count--;
                    }

                    if (!(count < 0))
                    {
                        //jeżeli maxTries jestw edług zak³¹¿eñ to wylogowujê a nie wyj¹tkujê
                        Log.WriteError(ex);
                        // A zero or negative delay retries at once.
                        if (delayMilisecondsForTry > 0)
                        {
                            System.Threading.Thread.Sleep(delayMilisecondsForTry);
                        }
                    }
                    else
                    {
                        //maxTries osi¹gniête - wyj¹tek
                        throw new ApplicationException(string.Format("Nie udało się usunąć pliku \"{1}\".{0}{0}Komunikat wyjątku:{0}{2}",
                                                                     Environment.NewLine, sourceFilePath, ex.Message), ex);
                    }
                }
            } while (!result && maxTries >= 0);
            return result;
        }

        /// <summary>
        /// Deletes with the defaults: five retries one second apart, six attempts at most.
        /// </summary>
        public static bool DelayedEnsureFileDelete(string filePath)
        {
            return DelayedEnsureFileDelete(filePath, 5, 1000);
        }

        /// <summary>
        /// Uses the same retry scheme as DelayedEnsureFileMove: failures are logged and retried
        /// while count is at or above zero, the failure that drives it below zero throws, and
        /// maxTries 0 retries without end. A file that is already gone counts as deleted, and any
        /// return is true.
        /// </summary>
        public static bool DelayedEnsureFileDelete(string filePath, int maxTries, int delayMilisecondsForTry)
        {
            var result = false;
            var count = maxTries;
            do
            {
                try
                {
                    if (File.Exists(filePath))
                    {
                        var att = File.GetAttributes(filePath);
                        // File.Delete refuses read-only files, so the ReadOnly flag is cleared
                        // first by resetting all attributes to Normal.
                        if ((att & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            File.SetAttributes(filePath, FileAttributes.Normal);
                        }
                        File.Delete(filePath);
                        result = true;
                    }
                    else
                    {
                        result = true; //_if_file_missing_return_true
                    }
                }
                catch (Exception ex)
                {
                    if (maxTries > 0)
                    {
                        count--;
                    }

                    if (!(count < 0))
                    {
                        //jeżeli maxTries jestw edług zak³¹¿eñ to wylogowujê a nie wyj¹tkujê
                        Log.WriteError(ex);
                        if (delayMilisecondsForTry > 0)
                        {
                            System.Threading.Thread.Sleep(delayMilisecondsForTry);
                        }
                    }
                    else
                    {
                        //maxTries osi¹gniête - wyj¹tek
                        throw new ApplicationException(string.Format("Nie udało się usunąć pliku \"{1}\".{0}{0}Komunikat wyjątku:{0}{2}",
                                                                     Environment.NewLine, filePath, ex.Message), ex);
                    }
                }
            } while (!result && maxTries >= 0);
            return result;
        }

        /// <summary>
        /// Deletes the destination, then moves the source onto it, both with the default retries.
        /// Either step throws once its retries run out. The delete step decides the returned value,
        /// and the move's own result is not checked.
        /// </summary>
        public static bool MoveFileWithOverwriting(string sourceFilePath, string destinationFilePath)
        {
            if (FileHelper.DelayedEnsureFileDelete(destinationFilePath))
            {
                FileHelper.DelayedEnsureFileMove(sourceFilePath, destinationFilePath);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hashes the file's bytes through Strings.GetHash. The share flags let other processes
        /// read or delete the file while it is open, and the stream is closed before returning.
        /// </summary>
        public static string GetHash(string filePath)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete))
            {
                return Strings.GetHash(fs);
            }
        }

        /// <summary>
        /// Reads the whole file as raw bytes and fills createdDate from the file's LastWriteTime,
        /// not its creation time.
        /// </summary>
        public static byte[] GetFileContentBytes(string filePath, out DateTime? createdDate)
        {
            return GetFileContentBytes(filePath, true, out createdDate);
        }

        /// <summary>
        /// Reads the whole file as raw bytes and discards the date.
        /// </summary>
        public static byte[] GetFileContentBytes(string filePath)
        {
            DateTime? createdDate = null;
            return GetFileContentBytes(filePath, false, out createdDate);
        }

        /// <summary>
        /// Only GetBytes and the read-even-if-missing flag are set on the request. With that flag
        /// set, a missing file is not skipped: opening it with FileMode.Open throws, so callers get
        /// an exception rather than null bytes.
        /// </summary>
        private static byte[] GetFileContentBytes(string filePath, bool getCreatedDate, out DateTime? createdDate)
        {
            var fileContent = GetFileContent(new FileContentRequest { Info = new FileInfo(filePath), TryReadFileEvenIfFileNotExist = true, GetBytes = true });
            createdDate = null;
            if (getCreatedDate && fileContent.Info != null)
            {
                createdDate = fileContent.Info.LastWriteTime;
            }
            return fileContent.Bytes;
        }

        /// <summary>
        /// This is the public entry point for reads. It checks the request and its Info, then
        /// passes each request property on as a separate argument. It returns null only when the
        /// file is absent and TryReadFileEvenIfFileNotExist is false.
        /// </summary>
        public static FileContent GetFileContent(FileContentRequest fileContentRequest)
        {
            if (fileContentRequest == null)
            {
                throw new ArgumentNullException("fileContentRequest");
            }
            if (fileContentRequest.Info == null)
            {
                throw new ArgumentNullException("fileContentRequest.Info");
            }
            return GetFileContentEx(fileContentRequest.Info, fileContentRequest.TryReadFileEvenIfFileNotExist, fileContentRequest.GetHash, fileContentRequest.GetBytes, fileContentRequest.DetectEncoding, fileContentRequest.DefaultEncoding, fileContentRequest.EncryptSecretKey, fileContentRequest.GetEncodedString, fileContentRequest.StripBomIfExist, fileContentRequest.TryDetectEncodingFromXmlBinaryData, fileContentRequest.ZipBytes);
        }

        private static FileContent GetFileContentEx(FileInfo fileInfo, bool tryReadFileEvenIfFileNotExist, bool getHash, bool getBytes, bool detectEncoding, Encoding defaultEncoding, string encryptSecretKey, bool getEncodedString, bool stripBomIfExist, bool tryDetectEncodingFromXmlBinaryData, bool zipBinary)
        {
            if (fileInfo == null)
            {
                throw new ArgumentNullException("fileInfo");
            }
            FileContent fileContent = null;
            // With tryReadFileEvenIfFileNotExist false, an absent file yields null. With it true,
            // the open below decides, and a missing file throws.
            if (tryReadFileEvenIfFileNotExist || fileInfo.Exists)
            {
                var fileLengthAsInt32 = 0;
                using (FileStream fileStream = GetFileStreamRead(fileInfo.FullName, out fileLengthAsInt32))
                {
                    // A non-null key makes the file be decrypted into a MemoryStream. Hashing,
                    // encoding detection and byte reading then work on that decrypted data rather
                    // than on the file on disk.
                    if (encryptSecretKey != null)
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            EncryptDecrypt.DecryptFileStreamToMemoryStream(fileStream, encryptSecretKey, memoryStream);
                            fileContent = GetFileContentExEx(memoryStream, getHash, getBytes, detectEncoding, defaultEncoding, tryDetectEncodingFromXmlBinaryData, zipBinary, fileInfo);
                        }
                    }
                    else
                    {
                        fileContent = GetFileContentExEx(fileStream, getHash, getBytes, detectEncoding, defaultEncoding, tryDetectEncodingFromXmlBinaryData, zipBinary, fileInfo);
                    }
                }
                if (fileContent != null)
                {
                    fileContent.Info = fileInfo;
                    // Decoding needs the bytes, so GetEncodedString has no effect unless GetBytes
                    // was also requested. The detected encoding is passed by ref through a local
                    // copy, so whatever Strings.GetEncodedString settles on is not written back to
                    // fileContent.Encoding.
                    if (getEncodedString && fileContent.Bytes != null)
                    {
                        Encoding encodingTmp = fileContent.Encoding;
                        fileContent.EncodedString = Strings.GetEncodedString(fileContent.Bytes, ref encodingTmp, false, defaultEncoding, stripBomIfExist);
                    }
                }
            }
            return fileContent;
        }

        /// <summary>
        /// Formats with one tab per nesting level, no encoding override and no cleanup flags,
        /// through the XmlTextWriter path.
        /// </summary>
        public static string FormatXml(string unformattedXmlText)
        {
            return FormatXml(unformattedXmlText, null, 1, FormatXmlMethod.None);
        }

        /// <summary>
        /// Null or empty text comes back unchanged. Otherwise the optional cleanup runs before
        /// parsing, and the WithXmlWriterSettings flag picks which of the two writers produces the
        /// output. Malformed XML makes LoadXml throw XmlException.
        /// </summary>
        public static string FormatXml(string unformattedXmlText, Encoding encoding, int indentation, FormatXmlMethod formatXmlMethod)
        {
            string result = null;
            if (string.IsNullOrEmpty(unformattedXmlText))
            {
                result = unformattedXmlText;
            }
            else
            {
                XmlDocument xmlDocument = new XmlDocument();
                if ((formatXmlMethod & FormatXmlMethod.RemoveInvisibleCharacters) == FormatXmlMethod.RemoveInvisibleCharacters)
                {
                    unformattedXmlText = Strings.RemoveInvisibleCharacters(unformattedXmlText);
                }
                if ((formatXmlMethod & FormatXmlMethod.RemoveEODsAndNewLines) == FormatXmlMethod.RemoveEODsAndNewLines)
                {
                    unformattedXmlText = unformattedXmlText.Replace("\u001A", string.Empty).Replace("\r", string.Empty).Replace("\n", string.Empty);
                }
                xmlDocument.LoadXml(unformattedXmlText);

                if ((formatXmlMethod & FormatXmlMethod.WithXmlWriterSettings) == FormatXmlMethod.WithXmlWriterSettings)
                {
                    result = FormatXmlWithXmlWriterSettings(xmlDocument, encoding, indentation);
                }
                else
                {
                    result = FormatXml(xmlDocument, encoding, indentation);
                }
            }
            return result;
        }


        /// <summary>
        /// Writes the document with XmlTextWriter into a StringBuilder. A negative indentation
        /// gives unindented output. Zero or more turns indenting on with that many tabs per level,
        /// so 2 puts two tabs before a child and four before a grandchild.
        /// </summary>
        public static string FormatXml(XmlDocument xmlDocument, Encoding encoding, int indentation)
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            using (XmlTextWriter xw = new XmlTextWriter(sw))
            {
                // The encoding is applied only when the writer exposes a Settings object.
                if (!(encoding == null) && !(xw.Settings == null))
                {
                    xw.Settings.Encoding = encoding;
                }
                if (indentation < 0)
                {
                    xw.Formatting = System.Xml.Formatting.None;
                }
                else
                {
                    xw.Formatting = System.Xml.Formatting.Indented;
                    xw.IndentChar = '\t';
                    xw.Indentation = indentation;
                }
                xmlDocument.WriteTo(xw);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Produces the same kind of output through XmlWriter.Create and XmlWriterSettings. Here
        /// indentation only switches indenting on or off: IndentChars is always a single tab, so 3
        /// still gives one tab per level, while -1 leaves the output unindented.
        /// </summary>
        public static string FormatXmlWithXmlWriterSettings(XmlDocument xmlDocument, Encoding encoding, int indentation)
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            XmlWriterSettings settings = new XmlWriterSettings();


            settings.OmitXmlDeclaration = false;
            if (!(encoding == null))
            {
                settings.Encoding = encoding;
            }
            bool indent = indentation >= 0;
            if (indent)
            {
                settings.Indent = indent;
                settings.IndentChars = "\t";
            }
            using (XmlWriter writer = XmlWriter.Create(sw, settings))
            {
                xmlDocument.WriteTo(writer);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A null or empty path makes the reader read the given string instead of a file. The
        /// reader is returned open, and the caller must dispose it.
        /// </summary>
        public static XmlTextReader GetXmlTextReader(string filePath, string fileContentEncodedString)
        {
            return string.IsNullOrEmpty(filePath) ? new XmlTextReader(new StringReader(fileContentEncodedString)) : new XmlTextReader(filePath);
        }

        /// <summary>
        /// Builds a FileContent from the whole stream. The size check repeats the one in
        /// GetFileStreamRead because a decrypted MemoryStream may differ in length from the file on
        /// disk.
        /// </summary>
        private static FileContent GetFileContentExEx(Stream stream, bool getHash, bool getBytes, bool detectEncoding, Encoding defaultEncoding, bool tryDetectEncodingFromXmlBinaryData, bool zipBinary, FileInfo fileInfo)
        {
            if (stream.Length > int.MaxValue)
            {
                throw new ArgumentException("Too large file to call GetFileContent. Up to 2^31-1 bytes of data (Int32.MaxValue) (~2047,99MB)");
            }
            var fileLengthAsInt32 = (int)stream.Length;
            var result = new FileContent();
            if (getHash)
            {
                result.Hash = Strings.GetHash(stream);
                // Hashing reads the stream through, so it is rewound before encoding detection and
                // byte reading.
                stream.Position = 0;
            }
            if (detectEncoding)
            {
                // When no default is supplied, detection falls back to code page 1250, the
                // Windows-1250 encoding that MergeDirectoryFiles also uses.
                result.Encoding = Strings.DetectEncoding(stream, fileLengthAsInt32, defaultEncoding ?? Encoding.GetEncoding(1250), tryDetectEncodingFromXmlBinaryData);
            }
            if (getBytes)
            {
                // Plain mode fills a buffer of exactly the stream's length with one Read call. Zip
                // mode instead stores the archive that ZipHelper builds from the stream and
                // fileInfo.
                if (!zipBinary)
                {
                    result.Bytes = new byte[fileLengthAsInt32];
                    stream.Read(result.Bytes, 0, fileLengthAsInt32);
                }
                else
                    result.Bytes = ZipHelper.CreateZipFromFileStreamToBytes(stream, fileInfo);
            }
            return result;
        }

        /// <summary>
        /// Lists every file under the directory, recursing when searchOption asks, then keeps those
        /// whose extension is in the list, ignoring case. Extensions need the leading dot that
        /// Path.GetExtension returns: {".sql"} keeps "a.SQL", but {"sql"} keeps nothing. A null or
        /// empty list keeps all files, and a missing directory makes GetFiles throw.
        /// </summary>
        public static string[] GetInputFilePaths(string inputDirectory, string[] extensions, SearchOption searchOption)
        {
            string[] path = System.IO.Directory.GetFiles(inputDirectory, "*.*", searchOption);
            if (extensions != null && extensions.Length > 0 && path.Length > 0)
            {
                path = path.Where<string>(P => extensions.Contains<string>(Path.GetExtension(P), StringComparer.OrdinalIgnoreCase)).ToArray<string>();
            }

            return path;
        }

        /// <summary>
        /// Checks that each file's detected encoding matches the expected one in both code page and
        /// name. Detection runs with no default, so an undetectable file counts as a mismatch and
        /// is reported as (null). Returns one line per mismatching file, or null when all match or
        /// the array is empty.
        /// </summary>
        internal static string DetectEncodingOfInputFiles(string[] inputFilePaths, Encoding expectedEncoding, bool tryDetectEncodingFromXmlBinaryData)
        {
            if (inputFilePaths == null)
            {
                throw new ArgumentNullException("inputFilePaths");
            }
            if (expectedEncoding == null)
            {
                throw new ArgumentNullException("expectedEncoding");
            }
            StringBuilder sbMessage = new StringBuilder();
            foreach (var inputFilePath in inputFilePaths)
            {
                var fileStreamLength =0;
                using (Stream input = GetFileStreamRead(inputFilePath, out fileStreamLength))
                {
                    var currentInputFileEncoding = Strings.DetectEncoding(input, fileStreamLength, null, tryDetectEncodingFromXmlBinaryData);
                    if (currentInputFileEncoding == null || expectedEncoding.CodePage != currentInputFileEncoding.CodePage || expectedEncoding.EncodingName != currentInputFileEncoding.EncodingName)
                    {
                        sbMessage.AppendFormat("W pliku [{0}] nie wykryto odpowiedniego kodowania - wykryte kodowanie {1}.{2}", inputFilePath, currentInputFileEncoding == null ? "(null)" : string.Format("{{CodePage: {0}; EncodingName: \"{1}\"}}", currentInputFileEncoding.CodePage, currentInputFileEncoding.EncodingName), Environment.NewLine);
                    }
                }
            }
            return sbMessage.Length > 0 ? sbMessage.ToString() : null;
        }

        /// <summary>
        /// Opens the file for reading while letting others read or delete it, and reports its
        /// length as an int. The caller owns the returned stream and must dispose it. Files over
        /// Int32.MaxValue bytes are rejected with ArgumentException.
        /// </summary>
        internal static FileStream GetFileStreamRead(string inputFilePath, out int fileStreamLength)
        {
            var fileStream = new FileStream(inputFilePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);
            if (fileStream.Length > int.MaxValue)
            {
                throw new ArgumentException("Too large file to call GetFileStreamAndDetectedEncodingBOM. Up to 2^31-1 bytes of data (Int32.MaxValue) (~2047,99MB)");
            }
            fileStreamLength = (int)fileStream.Length;
            return fileStream;
        }

        /// <summary>
        /// Reads the file in one pass, decrypting when a key is given, then detects its encoding
        /// and decodes it. It returns the text and writes the detected encoding to encoding, whose
        /// incoming value is ignored. Both come back null when the file is absent and
        /// tryReadFileEvenIfFileNotExist is false.
        /// </summary>
        public static string GetFileContentEncodedString(string filePath, bool tryReadFileEvenIfFileNotExist, Encoding defaultEncoding, bool stripBomIfExist, string encryptSecretKey, bool tryDetectEncodingFromXmlBinaryData, ref Encoding encoding)
        {
            var fileContent = GetFileContentWithEncodedString(filePath, tryReadFileEvenIfFileNotExist, defaultEncoding, stripBomIfExist, encryptSecretKey, tryDetectEncodingFromXmlBinaryData);
            encoding = fileContent != null ? fileContent.Encoding : null;
            string result = fileContent != null ? fileContent.EncodedString : null;
            return result;
        }

        /// <summary>
        /// Asks for bytes, encoding detection and a decoded string on one request.
        /// </summary>
        public static FileContent GetFileContentWithEncodedString(string filePath, bool tryReadFileEvenIfFileNotExist, Encoding defaultEncoding, bool stripBomIfExist, string encryptSecretKey, bool tryDetectEncodingFromXmlBinaryData)
        {
            var fileContent = GetFileContent(new FileContentRequest { Info = new FileInfo(filePath), TryReadFileEvenIfFileNotExist = tryReadFileEvenIfFileNotExist, GetBytes = true, DetectEncoding = true, TryDetectEncodingFromXmlBinaryData = tryDetectEncodingFromXmlBinaryData, DefaultEncoding = defaultEncoding, EncryptSecretKey = encryptSecretKey, GetEncodedString = true, StripBomIfExist = stripBomIfExist });
            return fileContent;
        }

        /// <summary>
        /// Combines directory and name through PathHelper, then reads and decodes as above,
        /// discarding the detected encoding.
        /// </summary>
        public static string GetFileContentEncodedString(string fileDirectory, string fileName, bool tryReadFileEvenIfFileNotExist, Encoding defaultEncoding, bool stripBomIfExist, string encryptSecretKey, bool tryDetectEncodingFromXmlBinaryData)

        {
            string filePath = PathHelper.GetNormalizedFullPath(fileDirectory, fileName);
            Encoding encoding = null;
            return GetFileContentEncodedString(filePath, tryReadFileEvenIfFileNotExist, defaultEncoding, stripBomIfExist, encryptSecretKey, tryDetectEncodingFromXmlBinaryData, ref encoding);
        }

        /// <summary>
        /// Saves with no explicit encoding and with a byte order mark, leaving the choice of
        /// encoding to Strings.GetEncodedStringBytes.
        /// </summary>
        public static bool SaveFileContentEncodedString(string filePath, string fileContentStringToSave)
        {
            return SaveFileContentEncodedString(filePath, fileContentStringToSave, null);
        }

        /// <summary>
        /// Writes a byte order mark by default.
        /// </summary>
        public static bool SaveFileContentEncodedString(string filePath, string fileContentStringToSave, Encoding encoding)
        {
            return SaveFileContentEncodedString(filePath, fileContentStringToSave, encoding, true);
        }

        /// <summary>
        /// Converts the text to bytes first. If the conversion yields no bytes, an empty file is
        /// saved and the method returns false.
        /// </summary>
        public static bool SaveFileContentEncodedString(string filePath, string fileContentStringToSave, Encoding encoding, bool writeBom)
        {
            return SaveFileContentBinaryData(filePath, Strings.GetEncodedStringBytes(fileContentStringToSave, encoding, writeBom));
        }

        /// <summary>
        /// Combines directory and name through PathHelper, then saves with a byte order mark.
        /// </summary>
        public static bool SaveFileContentEncodedString(string fileDirectory, string fileName, string fileContentStringToSave, Encoding encoding)
        {
            string filePath = PathHelper.GetNormalizedFullPath(fileDirectory, fileName);
            return SaveFileContentEncodedString(filePath, fileContentStringToSave, encoding);
        }

        /// <summary>
        /// FileMode.Create creates or truncates the file before the data check. Null or empty data
        /// therefore still leaves an empty file on disk, while the method returns false; true means
        /// bytes were written.
        /// </summary>
        public static bool SaveFileContentBinaryData(string filePath, byte[] fileContentBinaryData)
        {
            bool result = false;
            using (FileStream fs = new FileStream(filePath, FileMode.Create))
            {
                if (fileContentBinaryData != null && fileContentBinaryData.Length > 0)
                {
                    fs.Write(fileContentBinaryData, 0, fileContentBinaryData.Length);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Saves the bytes under the directory, creating it if needed, then opens the saved file
        /// through SystemHelper.ProcessStart. Save errors are logged. With a status delegate they
        /// are also reported through it and the method goes on; without one they are rethrown. If
        /// the save wrote no data or failed, nothing is opened and the method returns false.
        /// Otherwise it returns what ProcessStart returns.
        /// </summary>
        public static bool SaveAndOpenFileContentBinaryData(RestrictedContext restrictedContextInstance, string destinationDirectoryPath, string destinationFileName, byte[] fileContentBinaryData, SetStatusMessageDelegateEx setStatusMessageDelegate)
        {
            var result = false;
            // Holds whether the save wrote data, not a path.
            var filePath = false;
            string destinationFilePath = null;
            try
            {
                destinationDirectoryPath = PathHelper.GetFullPath(destinationDirectoryPath);
                if (PathHelper.EnsureDirectory(destinationDirectoryPath))
                {
                    destinationFilePath = PathHelper.GetNormalizedFullPath(destinationDirectoryPath, destinationFileName);

                    filePath = FileHelper.SaveFileContentBinaryData(destinationFilePath, fileContentBinaryData);
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                if (setStatusMessageDelegate != null)
                {
                    // Format slot 2 names the full destination path when it was built before the
                    // failure, and the bare file name otherwise. Slot 0 is a newline and slot 1 is
                    // the exception text.
                    setStatusMessageDelegate(restrictedContextInstance, StatusMessageType.Error, "Błąd podczas próby zapisania pliku \"{2}\". {0}{0}Komunikat wyjątku:{0}{0}{1}", Environment.NewLine, ex.Message, destinationFilePath ?? destinationFileName);

                }
                else
                {
                    throw;
                }

            }
            if (filePath)
            {
                result = SystemHelper.ProcessStart(restrictedContextInstance, destinationFilePath, setStatusMessageDelegate);
            }

            return result;
        }

        /// <summary>
        /// Merges the directory's matching files without an encoding check, using Windows-1250 for
        /// reading and writing, and ignores whether the save succeeded.
        /// </summary>
        public static void MergeDirectoryFiles(string inputDirectory, string[] extensions, SearchOption searchOption, string outputFilePath, string separatorFormat)
        
        {
            var inputFilePaths = GetInputFilePaths(inputDirectory, extensions, searchOption);
            MergeDirectoryFiles(inputDirectory, inputFilePaths, outputFilePath, separatorFormat, false, null, null);
        }

        /// <summary>
        /// Concatenates the given files into outputFilePath as text. Passing an expected input
        /// encoding checks every file before anything is written, and any mismatch throws
        /// ApplicationException with the per-file report. Passing null skips the check and uses
        /// Windows-1250 as the default for detection. Returns false when no paths are given or the
        /// save writes nothing.
        /// </summary>
        public static bool MergeDirectoryFiles(string inputDirectory, string[] inputFilePaths, string outputFilePath, string separatorFormat, bool tryDetectEncodingFromXmlBinaryData, Encoding expectedInputEncoding, Encoding outputEncoding)
        {
            var sucess = false;
            if (inputFilePaths != null && inputFilePaths.Length > 0)
            {
                if (expectedInputEncoding == null)
                {
                    expectedInputEncoding = Encoding.GetEncoding("windows-1250");
                }
                else
                {
                    var inputFilesEncodingDetect = DetectEncodingOfInputFiles(inputFilePaths, expectedInputEncoding, tryDetectEncodingFromXmlBinaryData);
                    if (!string.IsNullOrEmpty(inputFilesEncodingDetect))
                    {
                        throw new ApplicationException(string.Format("Błąd podczas łączenia plików - łączenie plików nie zostało wykonane. Aby zachować 100% zgodności po połączniu plików wymagane jest odpowiednie kodowanie plików {0}. Należy zmienić kodowanie plików na odpowiednie i wykonać łączenie ponownie. Szczegóły:{1}{1}{2}", string.Format("{{CodePage: {0}; EncodingName: \"{1}\"}}", expectedInputEncoding.CodePage, expectedInputEncoding.EncodingName), Environment.NewLine, inputFilesEncodingDetect));
                    }
                }
                var scriptFilesDirectory = Path.GetDirectoryName(outputFilePath);
                // The output directory is created up front so the save below does not fail on a
                // missing folder.
                PathHelper.EnsureDirectory(scriptFilesDirectory);
                DateTime? dtSetLastWriteTimeTo = null;
                var sbScript = new StringBuilder();
                foreach (var inputFilePath in inputFilePaths)
                {
                    if (!string.IsNullOrEmpty(separatorFormat))
                    {
                        // The separator is a format string with the file name as {0} and a newline
                        // as {1}. For example, "-- {0}{1}" writes "-- a.sql" on its own line
                        // before that file's text.
                        sbScript.AppendFormat(separatorFormat, Path.GetFileName(inputFilePath), Environment.NewLine);
                    }
                    // Each file is read with its byte order mark stripped, so marks do not land in
                    // the middle of the merged text. A newline follows each file's content.
                    sbScript.Append(GetFileContentEncodedString(inputDirectory, inputFilePath, true, expectedInputEncoding, true, null, tryDetectEncodingFromXmlBinaryData));
                    sbScript.Append(Environment.NewLine);
                    var fileInfo = new FileInfo(inputFilePath);
                    // Tracks the newest LastWriteTime among the inputs: if the files were last
                    // written at 10:00 and 11:30, the output is stamped 11:30.
                    if (!dtSetLastWriteTimeTo.HasValue || dtSetLastWriteTimeTo.Value < fileInfo.LastWriteTime)
                    {
                        dtSetLastWriteTimeTo = fileInfo.LastWriteTime;
                    }
                }
                if (outputEncoding == null)
                {
                    outputEncoding = Encoding.GetEncoding("windows-1250");
                }
                // The merged text is saved with a byte order mark, in Windows-1250 unless
                // outputEncoding says otherwise.
                sucess = SaveFileContentEncodedString(outputFilePath, sbScript.ToString(), outputEncoding);
                if (sucess && dtSetLastWriteTimeTo.HasValue)
                {
                    var fileInfo = new FileInfo(outputFilePath);
                    // Setting the timestamp after the write makes the output carry its newest
                    // source's time instead of the time of the merge. This step is skipped when
                    // nothing was written.
                    fileInfo.LastWriteTime = dtSetLastWriteTimeTo.Value;
                }
            }
            return sucess;
        }

    }
}
