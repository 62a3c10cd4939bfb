/*
 * Test helpers that move file bytes between file dialogs, the signing helper and the database,
 * plus helpers that hand byte arrays to native callbacks. GetFileContent drives an interactive
 * file pick with a size limit; GetFileBytes and the dialog overload of SaveFileToDb build on it,
 * while the path overload reads the file directly. Every database insert passes through
 * SaveFileContentToDb, and GetFileFromDb reverses it through a save dialog. The callback helpers
 * pin a managed array only for the duration of one callback and release the pin in a finally
 * block.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers.ViewModel;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Tests
{
    public static class TestFilesClass_NET
    {
        /// <summary>
        /// Returns the content of one user-picked file, or null when the picker is cancelled, the
        /// file cannot be read, or the user declines to pick again after an oversized file.
        /// </summary>
        public static FileContent GetFileContent(bool useWindowsForms)
        {
            FileContent fileContent = null;

            // If the first dialog yields null, the loop body never runs and null is returned.
            FileInfo fileInfo = FileDialogHelper.GetFileInfo(useWindowsForms);
            while (fileInfo != null)
            {
                // The limit is re-read from app settings on every pass; the default 104857600
                // equals 100 * 1024 * 1024 bytes.
                long maxFileLengthInBytes = NameValueCollectionExtensions.ConfigurationAppSettings.GetInt32("TestFilesClass_NET.GetFileContent.MaxFileLengthInBytes",
                    104857600); // = 100 MB
                // Example: a 157286400-byte file (150 MB) fails this test against the default and
                // leads to the prompt below.
                if (fileInfo.Length <= maxFileLengthInBytes)
                {
                    // Both bytes and hash are requested because the log line below and
                    // SaveFileContentToDb use them.
                    fileContent = FileHelper
                        .GetFileContent(new FileContentRequest { Info = fileInfo, GetBytes = true, GetHash = true });
                    // A null read ends the loop without a retry prompt, so the caller sees null.
                    if (fileContent == null)
                    {
                        break;
                    }
                    Log.WriteStatus($"TestFilesClass_NET.GetFileContent - fileContent.Hash: {fileContent.Hash}; fileContent.Bytes.Length: {fileContent.Bytes.Length}; fileInfo.FullName: {fileInfo.FullName};");
                    break;
                }
                else
                {
                    string messageCaption = "Rozmiar pliku większy niż ograniczenie";
                    messageCaption = $"{AssemblyHelper.AssemblyTitle} - {messageCaption}";
                    string messageText = $"fileInfo.Length ({fileInfo.Length} bytes) > MAX ({maxFileLengthInBytes} bytes); filePath = [{fileInfo.FullName}];{Environment.NewLine}{Environment.NewLine}Czy wybrać inny plik?";
                    // Yes, No and Cancel are offered, but only Yes leads to another pick; No and
                    // Cancel both end the loop.
                    DialogResult dialogResult = LogEx.Instance.ShowMessage(messageText, messageCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dialogResult == DialogResult.Yes)
                    {
                        // Loop again with the new pick; a cancelled dialog gives null and ends the
                        // while condition, returning null.
                        fileInfo = FileDialogHelper.GetFileInfo(useWindowsForms);
                    }
                    else
                    {
                        // fileContent is still null here, so the method returns null.
                        fileInfo = null;
                        Log.WriteStatus($"TestFilesClass_NET.GetFileContent - Too large file - Try again with another file? - {dialogResult}");
                        break;
                    }
                }
            }

            return fileContent;
        }

        /// <summary>
        /// Thin wrapper that returns only the bytes and keeps GetFileContent's null result for
        /// every failure case.
        /// </summary>
        public static byte[] GetFileBytes(bool useWindowsForms)
        {
            FileContent fileContent = GetFileContent(useWindowsForms);
            if (fileContent == null)
            {
                return null;
            }
            return fileContent.Bytes;
        }

        public static string SaveBytesToFile(bool useWindowsForms, byte[] bytes, string defaultFileName)
        {
            return FileDialogHelper.SaveFile(useWindowsForms, bytes, defaultFileName);
        }

        /// <summary>
        /// Picks a directory, collects the names of its top-level .xml files and asks SignerHelper
        /// to write copies with the signature removed, with the extension ".sign-removed.xml", into
        /// the same directory.
        /// </summary>
        [Obsolete("TODO: RemoveSignFromEDeclarationFiles to tylko metoda testowa.")]
        public static void RemoveSignFromEDeclarationFiles()
        {
            string directoryPath = FileDialogHelper.GetDirectoryPath();
            if (string.IsNullOrEmpty(directoryPath) == false)
            {
                // Directory.GetFiles without a SearchOption searches only the top level, not
                // subfolders.
                var filesPaths = Directory.GetFiles(directoryPath, "*.xml").ToList();
                // Only bare file names are passed; the directory itself goes in separately as the
                // working and output path.
                string separatedFilesNames = GetSeparatedFilesNames(filesPaths);
                // An empty directory yields null, so SignerHelper is not called.
                if (string.IsNullOrEmpty(separatedFilesNames) == false)
                {
                    string outputDirectoryPath = directoryPath;
                    string workingDirectoryPath = directoryPath;

                    SignerHelper.RemoveSignFromEDeclarationFiles(unpopularCertificates: null, separatedFilesPaths: separatedFilesNames, 
                        outputFileNameExtension: ".sign-removed.xml", outputDirectoryPath: outputDirectoryPath, workingDirectoryPath: workingDirectoryPath);
                }
            }
        }

        /// <summary>
        /// Joins the file-name part of each path with '?', a character Windows forbids in file
        /// names, so the separator cannot collide with a name.
        /// </summary>
        [Obsolete("TODO: GetSeparatedFilesNames to tylko metoda testowa.")]
        public static string GetSeparatedFilesNames(List<string> filesPaths)
        {
            string separatedFilesNames = null;

            // A null or empty list returns null rather than an empty string.
            if (filesPaths != null && filesPaths.Any())
            {
                var sb = new StringBuilder();
                foreach (string filePath in filesPaths)
                {
                    sb.Append(Path.GetFileName(filePath));
                    sb.Append('?');
                }
                // Drops the trailing '?': for ["C:\a\x.xml", "C:\a\y.xml"] the builder holds
                // "x.xml?y.xml?", and the result is "x.xml?y.xml".
                separatedFilesNames = sb.ToString(0, sb.Length - 1);
            }

            return separatedFilesNames;
        }

        /// <summary>
        /// Shows each root folder both as stored and after PathHelper normalization, so the two
        /// forms can be compared.
        /// </summary>
        public static void ShowRootImportAndRootWorkingFolders(RestrictedContext restrictedContextInstance)
        {
            StringBuilder sb = new StringBuilder();
            // The format places the value ({1}) first and the newline ({0}) after it, giving one
            // line per entry.
            sb.AppendFormat("RootImportFolderDirectoryPath: {1}{0}", Environment.NewLine, restrictedContextInstance.RootImportFolderDirectoryPath);
            sb.AppendFormat("PathHelper.GetNormalizedFullPathFromPartialPath(RootImportFolderDirectoryPath): {1}{0}", Environment.NewLine, PathHelper.GetNormalizedFullPathFromPartialPath(restrictedContextInstance.RootImportFolderDirectoryPath));
            sb.AppendLine();
            sb.AppendFormat("RootWorkingFolderDirectoryPath: {1}{0}", Environment.NewLine, restrictedContextInstance.RootWorkingFolderDirectoryPath);
            sb.AppendFormat("PathHelper.GetNormalizedFullPathFromPartialPath(RootWorkingFolderDirectoryPath): {1}{0}", Environment.NewLine, PathHelper.GetNormalizedFullPathFromPartialPath(restrictedContextInstance.RootWorkingFolderDirectoryPath));
            LogEx.Instance.ShowMessage(sb.ToString(), $"{AssemblyHelper.AssemblyTitle} - barButtonItemTest_ItemClick",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Signs two fixed file names into a fixed output directory, shows the helper's result
        /// string and returns it; the names use the same '?'-separated form that
        /// GetSeparatedFilesNames builds.
        /// </summary>
        public static string TestSignEDeclarationFiles()
        {
            string outputDirectoryPath = "C:\\TEMP_SignEDeclarationFiles";
            string separatedFilesNames = "VAT7_01.xml?VAT7_02.xml";
            string outputFileNameExtension = ".signed.xml";
            string result = SignerHelper.SignEDeclarationFiles(
                unpopularCertificates: null, 
                separatedFilesPaths: separatedFilesNames, 
                outputFileNameExtension: outputFileNameExtension, 
                outputDirectoryPath: outputDirectoryPath, 
                workingDirectoryPath: null);
            LogEx.Instance.ShowMessage(result, $"{AssemblyHelper.AssemblyTitle} - TestSignEDeclarationFiles",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return result;
        }



        /// <summary>
        /// Saves every .xml file of a user-picked directory as an e-declaration document.
        /// </summary>
        public static void SaveEDeclarationsFromDirectoryToDb(RestrictedContext restrictedContextInstance, decimal? firmID, decimal? shareholderID)
        {
            SaveFilesToDb(restrictedContextInstance, FileDialogHelper.GetDirectoryPath(), "*.xml", EnumPrimitiveDocumentKind.EDeclaration, firmID, shareholderID);
        }

        public static void SaveFilesToDb(RestrictedContext restrictedContextInstance, string sourceDirectoryPath, string searchPattern, EnumPrimitiveDocumentKind primitiveDocumentKindID, decimal? firmID, decimal? shareholderID)
        {
            // A null or empty path, for example from a cancelled picker, skips the whole save.
            if (string.IsNullOrEmpty(sourceDirectoryPath) == false)
            {
                List<string> filesPaths = Directory.GetFiles(sourceDirectoryPath, searchPattern).ToList();
                // Each file is inserted on its own and the returned IDs are discarded, so a
                // failing file leaves earlier inserts in place.
                foreach (string filePath in filesPaths)
                {
                    SaveFileToDb(restrictedContextInstance, filePath, primitiveDocumentKindID, firmID, shareholderID);
                }
            }
        }

        /// <summary>
        /// Central insert used by both SaveFileToDb overloads; returns the new document ID, or -1
        /// when there is no content or no file info.
        /// </summary>
        public static long SaveFileContentToDb(RestrictedContext restrictedContextInstance, FileContent fileContent, EnumPrimitiveDocumentKind primitiveDocumentKindID,
            decimal? firmID, decimal? shareholderID)
        {
            long primitiveDocumentID = -1;
            if (fileContent != null && fileContent.Info != null)
            {
                // Only Info.Name, the file name without its directory, is stored next to the bytes
                // and the hash.
                primitiveDocumentID = PrimitiveDocumentDbHelper.InsertPrimitiveDocument(restrictedContextInstance,
                        primitiveDocumentKindID, fileContent.Bytes, fileContent.Hash, fileContent.Info.Name, firmID, shareholderID);
            }
            return primitiveDocumentID;
        }

        public static long SaveFileToDb(RestrictedContext restrictedContextInstance, string filePath, EnumPrimitiveDocumentKind primitiveDocumentKindID, decimal? firmID, decimal? shareholderID)
        {
            // Reads the given path directly, with no length check, unlike the dialog-driven
            // GetFileContent.
            FileContent fileContent = FileHelper.GetFileContent(new FileContentRequest { Info = new FileInfo(filePath), GetBytes = true, GetHash = true });
            return SaveFileContentToDb(restrictedContextInstance, fileContent, primitiveDocumentKindID, firmID, shareholderID);
        }

        /// <summary>
        /// Dialog-driven overload: inherits the size limit and retry prompt of GetFileContent, and
        /// a cancelled pick yields -1.
        /// </summary>
        public static long SaveFileToDb(RestrictedContext restrictedContextInstance, bool useWindowsForms, EnumPrimitiveDocumentKind primitiveDocumentKindID, decimal? firmID, decimal? shareholderID)
        {
            FileContent fileContent = GetFileContent(useWindowsForms);
            return SaveFileContentToDb(restrictedContextInstance, fileContent, primitiveDocumentKindID, firmID, shareholderID);
        }

        /// <summary>
        /// Loads a stored document by ID and offers it in a save dialog under its stored file name;
        /// the return value is whatever FileDialogHelper.SaveFile returns.
        /// </summary>
        public static string GetFileFromDb(RestrictedContext restrictedContextInstance, bool useWindowsForms, long primitiveDocumentID)
        {
            string fileName;
            byte[] bytes = PrimitiveDocumentDbHelper.GetPrimitiveDocumentBinaryData(restrictedContextInstance, primitiveDocumentID, out fileName);

            return FileDialogHelper.SaveFile(useWindowsForms, bytes, fileName);
        }
    }

    #region TestFilesClass_DllExported

    /// <summary>
    /// Native-facing callback that receives an address and a byte count; the address is valid only
    /// while the call runs.
    /// </summary>
    public delegate void CallbackToPassByteArray(IntPtr binaryDataAddress, int binaryDataLength);

    /// <summary>
    /// The text is marshalled as LPStr, a null-terminated ANSI string, for native callers.
    /// </summary>
    public delegate void CallbackToPassByteArrayAndText(
        IntPtr binaryDataAddress,
        int binaryDataLength,
        [MarshalAs(UnmanagedType.LPStr)]string text);

    public static class TestFilesClass_DllExported_Helpers
    {
        /// <summary>
        /// Length reported to callbacks when the array is null, matching the 0 set in
        /// GetPinnedBinaryDataAddress.
        /// </summary>
        public const int NullBinaryDataLength = 0;

        public static IntPtr GetPinnedBinaryDataAddress(byte[] binaryData, out int binaryDataLength)
        {
            GCHandle binaryDataHandle;
            return GetPinnedBinaryDataAddress(binaryData, out binaryDataLength, out binaryDataHandle);
        }

        /// <summary>
        /// Pins the array so the garbage collector cannot move it while native code reads the
        /// address; null input gives IntPtr.Zero, length 0 and a default handle.
        /// </summary>
        private static IntPtr GetPinnedBinaryDataAddress(byte[] binaryData, out int binaryDataLength, out GCHandle binaryDataHandle)
        {
            IntPtr binaryDataAddress = IntPtr.Zero;

            binaryDataLength = 0;
            // A default GCHandle reports IsAllocated as false, which lets the callers' finally
            // blocks skip Free for null input.
            binaryDataHandle = default(GCHandle);
            if (binaryData != null)
            {
                // Example: a 3-byte array gives the address of its first element and a length of
                // 3.
                binaryDataHandle = GCHandle.Alloc(binaryData, GCHandleType.Pinned);
                binaryDataAddress = binaryDataHandle.AddrOfPinnedObject();
                binaryDataLength = binaryData.Length;
            }

            return binaryDataAddress;
        }

        /// <summary>
        /// Pins the data, invokes the callback once, then unpins it; a null callback returns at
        /// once without pinning.
        /// </summary>
        public static void DoCallbackToPassByteArray(CallbackToPassByteArray callbackToPassByteArray, byte[] binaryData)
        {
            if (callbackToPassByteArray != null)
            {
                int binaryDataLength;
                GCHandle binaryDataHandle;
                IntPtr binaryDataAddress = GetPinnedBinaryDataAddress(binaryData, out binaryDataLength, out binaryDataHandle);
                // The finally block frees the pin even when the callback throws, so the array is
                // never left pinned after this call.
                try
                {
                    callbackToPassByteArray(binaryDataAddress, binaryDataLength);
                }
                finally
                {
                    if (binaryDataHandle.IsAllocated)
                    {
                        binaryDataHandle.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Same pin, call and unpin sequence as DoCallbackToPassByteArray, with the text passed
        /// through to the callback.
        /// </summary>
        public static void DoCallbackToPassByteArrayAndText(CallbackToPassByteArrayAndText callbackToPassByteArrayAndText, byte[] binaryData, string text)
        {
            if (callbackToPassByteArrayAndText != null)
            {
                int binaryDataLength;
                GCHandle binaryDataHandle;
                IntPtr binaryDataAddress = GetPinnedBinaryDataAddress(binaryData, out binaryDataLength, out binaryDataHandle);
                try
                {
                    callbackToPassByteArrayAndText(binaryDataAddress, binaryDataLength, text);
                }
                finally
                {
                    if (binaryDataHandle.IsAllocated)
                    {
                        binaryDataHandle.Free();
                    }
                }
            }
        }
    }
    #endregion
}
