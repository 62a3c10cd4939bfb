/*
 * Interactive helpers for picking files, reading them into FileContent, saving bytes back to disk,
 * and storing or loading files as primitive documents in the database, plus two e-declaration
 * signing utilities. GetFileContent is the core: it loops over file dialogs until a file within
 * the configured size limit is read or the user gives up. GetFileBytes and the dialog-based
 * SaveFileToDb overload build on it. Database inserts go SaveFileToDb to SaveFileContentToDb to
 * PrimitivesAPI_NET.InsertPrimitiveDocument. Dialogs and message boxes go through the shared
 * ViewsFactory.Instance and LogEx.Instance.
 */
using System;

using System.Collections.Generic;

using System.IO;

using System.Linq;

using System.Text;

using System.Windows.Forms;



using PELSANIA.RALSAVEL.DMS.Common.Helpers;

using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlSigning;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;



namespace PELSANIA.RALSAVEL.DMS.Presentation.Tests

{

    public static class TestFilesClass_NET

    {

        #region GetFileContent

        /// <summary>
        /// Returns the chosen file's bytes and hash, or null when no file is chosen, when the user
        /// declines to pick again after an oversized file, or when the file cannot be read.
        /// </summary>
        public static FileContent GetFileContent(bool useWindowsForms)

        {

            FileContent fileContentInstance = null;

            System.IO.FileInfo fileInfoInstance = PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance.FileDialogHelperInstance.GetFileInfo(useWindowsForms, null);

            // The loop runs only while a file is selected. Success or a null read ends it with
            // break, and an oversized file either reopens the dialog or clears fileInfoInstance.
            while (fileInfoInstance != null)

            {

                // The limit is read from app settings on each pass, defaulting to 104857600 bytes.
                // A file of exactly the limit is accepted, and one byte more leads to the re-pick
                // prompt.
                long maxFileLengthInBytes = PELSANIA.RALSAVEL.DMS.Common.Helpers.NameValueCollectionExtensions.GetInt32(PELSANIA.RALSAVEL.DMS.Common.Helpers.NameValueCollectionExtensions.ConfigurationAppSettings, "TestFilesClass_NET.GetFileContent.MaxFileLengthInBytes", 104857600);

                if (fileInfoInstance.Length <= maxFileLengthInBytes)

                {

                    fileContentInstance = PELSANIA.RALSAVEL.DMS.Common.Helpers.FileHelper.GetFileContent(

                        new FileContentRequest

                        {

                            Info = fileInfoInstance,

                            GetBytes = true,

                            GetHash = true

                        });

                    if (fileContentInstance == null)

                    {

                        // Plik chwilowo niedostępny - Po prostu nie znalazło pliku, tak się nie powinno zdarzyć, bo nie pozwalamy wcześniej wybrać pliku, którego nie ma...

                        break;

                    }

                    // Records the hash, byte count and full path of the file that was read.
                    PELSANIA.RALSAVEL.DMS.Common.Helpers.Log.WriteStatus(string.Format(

                        "TestFilesClass_NET.GetFileContent - fileContent.Hash: {0}; fileContent.Bytes.Length: {1}; fileInfo.FullName: {2};",

                        fileContentInstance.Hash,

                        fileContentInstance.Bytes.Length,

                        fileInfoInstance.FullName));

                    break;

                }

                else

                {

                    const string title = "Rozmiar pliku większy niż ograniczenie";

                    // {0} is the newline, used twice to put a blank line before the question. For
                    // example, a 200000000-byte file against the default limit reports
                    // fileInfo.Length (200000000 bytes) > MAX (104857600 bytes).
                    string message = string.Format("fileInfo.Length ({1} bytes) > MAX ({2} bytes); filePath = [{3}];{0}{0}Czy wybrać inny plik?",

                    Environment.NewLine,

                    fileInfoInstance.Length,

                    maxFileLengthInBytes,

                    fileInfoInstance.FullName);

                    DialogResult r = PELSANIA.RALSAVEL.DMS.Presentation.Helpers.LogEx.Instance.ShowMessage(message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    // Only Yes reopens the dialog; No or Cancel clears the file so the loop ends
                    // with a null result, and the answer is logged.
                    if (r == DialogResult.Yes)

                    {

                        fileInfoInstance = PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance.FileDialogHelperInstance.GetFileInfo(useWindowsForms, null);

                    }

                    else

                    {

                        fileInfoInstance = null;

                        PELSANIA.RALSAVEL.DMS.Common.Helpers.Log.WriteStatus(string.Format("TestFilesClass_NET.GetFileContent - Too large file - Try again with another file? - {0}", r));

                    }

                }

            }

            return fileContentInstance;

        }

        #endregion



        #region GetFileBytes

        /// <summary>
        /// Bytes of the chosen file, or null in every case where GetFileContent returns null.
        /// </summary>
        public static byte[] GetFileBytes(bool useWindowsForms)

        {

            FileContent fileContentInstance = GetFileContent(useWindowsForms);

            if (fileContentInstance == null)

            {

                return null;

            }

            return fileContentInstance.Bytes;

        }

        #endregion



        #region SaveBytesToFile

        /// <summary>
        /// Opens a save dialog with defaultFileName suggested and returns the string from
        /// FileDialogHelper's SaveFile unchanged.
        /// </summary>
        public static string SaveBytesToFile(bool useWindowsForms, byte[] bytes, string defaultFileName)

        {

            return PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance.FileDialogHelperInstance.SaveFile(useWindowsForms, bytes, defaultFileName, null);

        }

        #endregion



        #region RemoveSignFromEDeclarationFiles

        [Obsolete("TODO: RemoveSignFromEDeclarationFiles to tylko metoda testowa.")]

        public static void RemoveSignFromEDeclarationFiles()

        {

            // A null or empty folder path skips all work.
            string sourceDirectoryPath = PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance.FileDialogHelperInstance.GetDirectoryPath();

            if (!string.IsNullOrEmpty(sourceDirectoryPath))

            {

                List<string> filesPaths = Directory.GetFiles(sourceDirectoryPath, "*.xml").ToList();

                string separatedFilesNames = GetSeparatedFilesNames(filesPaths);

                if (!string.IsNullOrEmpty(separatedFilesNames))

                {

                    string sourceSignedFilesDirectoryPath = sourceDirectoryPath;

                    // Source and destination are the same folder, and SignerHelper also receives
                    // the suffix argument .sign-removed.xml.
                    string signRemovedFilesDirectoryPath = sourceDirectoryPath;

                    SignerHelper.RemoveSignFromEDeclarationFiles(PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance, separatedFilesNames, ".sign-removed.xml", sourceSignedFilesDirectoryPath, signRemovedFilesDirectoryPath);

                }

            }

        }

        /// <summary>
        /// Joins the bare file names (directories stripped) with '?' and drops the trailing
        /// separator; e.g. C:\x\a.xml and C:\x\b.xml give a.xml?b.xml. A null or empty list gives
        /// null, which RemoveSignFromEDeclarationFiles treats as nothing to process.
        /// </summary>
        [Obsolete("TODO: GetSeparatedFilesNames to tylko metoda testowa.")]

        public static string GetSeparatedFilesNames(List<string> filesPaths)

        {

            string separatedFilesNames = null;

            if (filesPaths != null && filesPaths.Any())

            {

                StringBuilder strBld = new StringBuilder();

                foreach (string filePath in filesPaths)

                {

                    strBld.Append(System.IO.Path.GetFileName(filePath));

                    strBld.Append('?');

                }

                separatedFilesNames = strBld.ToString(0, strBld.Length - 1);

            }

            return separatedFilesNames;

        }

        #endregion



        #region ShowRootImportAndRootWorkingFolders

        /// <summary>
        /// Shows each root folder as stored and as resolved by PathHelper.GetFullPath, with a blank
        /// line between the import and working groups. restrictedContextInstance must not be null
        /// because its properties are read directly.
        /// </summary>
        public static void ShowRootImportAndRootWorkingFolders(RestrictedContext restrictedContextInstance)

        {

            System.Text.StringBuilder strBld = new System.Text.StringBuilder();

            // Here {0} closes each line, so the text ends with a newline rather than starting with
            // one.
            strBld.AppendFormat("RootImportFolderDirectoryPath: {1}{0}", Environment.NewLine, restrictedContextInstance.RootImportFolderDirectoryPath);

            strBld.AppendFormat("PathHelper.GetFullPath(RootImportFolderDirectoryPath): {1}{0}", Environment.NewLine, PathHelper.GetFullPath(restrictedContextInstance.RootImportFolderDirectoryPath));

            strBld.AppendLine();

            strBld.AppendFormat("RootWorkingFolderDirectoryPath: {1}{0}", Environment.NewLine, restrictedContextInstance.RootWorkingFolderDirectoryPath);

            strBld.AppendFormat("PathHelper.GetFullPath(RootWorkingFolderDirectoryPath): {1}{0}", Environment.NewLine, PathHelper.GetFullPath(restrictedContextInstance.RootWorkingFolderDirectoryPath));

            PELSANIA.RALSAVEL.DMS.Presentation.Helpers.LogEx.Instance.ShowMessage(strBld.ToString(), "barButtonItemTest_ItemClick", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }

        #endregion



        #region SignEDeclarationFiles

        /// <summary>
        /// Signs a fixed pair of files in a fixed folder, listed with the same '?' separator that
        /// GetSeparatedFilesNames produces, then shows and returns SignerHelper's result message.
        /// </summary>
        public static string TestSignEDeclarationFiles()

        {

            string sourceDirectoryPath = "C:\\TEMP_SignEDeclarationFiles";

            string separatedFilesNames = "VAT7_01.xml?VAT7_02.xml";

            string signedFilesSearchPattern = ".signed.xml";

            string message = SignerHelper.SignEDeclarationFiles(PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance, separatedFilesNames, signedFilesSearchPattern, sourceDirectoryPath, null);

            PELSANIA.RALSAVEL.DMS.Presentation.Helpers.LogEx.Instance.ShowMessage(message, "TestSignEDeclarationFiles", MessageBoxButtons.OK, MessageBoxIcon.Information);

            return message;

        }

        #endregion



        #region SaveEDeclarationsFromDirectoryToDb

        public static void SaveEDeclarationsFromDirectoryToDb(RestrictedContext restrictedContextInstance, decimal? firmID, decimal? shareholderID)

        {

            // Picks a folder and stores every *.xml file in it as an EDeclaration document; a null
            // or empty folder path stores nothing.
            SaveFilesToDb(restrictedContextInstance, PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance.FileDialogHelperInstance.GetDirectoryPath(), "*.xml", EnumPrimitiveDocumentKind.EDeclaration, firmID, shareholderID);

        }

        public static void SaveFilesToDb(RestrictedContext restrictedContextInstance, string sourceDirectoryPath, string searchPattern, EnumPrimitiveDocumentKind primitiveDocumentKindID, decimal? firmID, decimal? shareholderID)

        {

            if (!string.IsNullOrEmpty(sourceDirectoryPath))

            {

                // Directory.GetFiles without a SearchOption reads only the top folder, not
                // subfolders. Files are stored one by one, and the returned document IDs are not
                // collected.
                List<string> paths = Directory.GetFiles(sourceDirectoryPath, searchPattern).ToList();

                foreach (string path in paths)

                {

                    SaveFileToDb(restrictedContextInstance, path, primitiveDocumentKindID, firmID, shareholderID);

                }

            }

        }

        /// <summary>
        /// Returns -1 when there is no content or no FileInfo, otherwise the ID from
        /// InsertPrimitiveDocument. The kind enum is passed as its int value, and only the file
        /// name, not the full path, is stored.
        /// </summary>
        public static long SaveFileContentToDb(RestrictedContext restrictedContextInstance, FileContent fileContent, EnumPrimitiveDocumentKind primitiveDocumentKindID, decimal? firmID, decimal? shareholderID)

        {

            long primitiveDocumentID = -1;

            if (fileContent != null && fileContent.Info != null)

            {

                primitiveDocumentID = PELSANIA.RALSAVEL.DMS.BusinessLogic.API.PrimitivesAPI_NET.InsertPrimitiveDocument(PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance, restrictedContextInstance, (int)primitiveDocumentKindID, -1, -1, fileContent.Bytes, fileContent.Info.Name, null, null);

            }

            return primitiveDocumentID;

        }

        public static long SaveFileToDb(RestrictedContext restrictedContextInstance, string filePath, EnumPrimitiveDocumentKind primitiveDocumentKindID, decimal? firmID, decimal? shareholderID)

        {

            // Reads the given path with bytes and hash requested; a null result becomes -1 in
            // SaveFileContentToDb.
            FileContent fileContent = PELSANIA.RALSAVEL.DMS.Common.Helpers.FileHelper.GetFileContent(

                new FileContentRequest

                {

                    Info = new System.IO.FileInfo(filePath),

                    GetBytes = true,

                    GetHash = true

                });

            return SaveFileContentToDb(restrictedContextInstance, fileContent, primitiveDocumentKindID, firmID, shareholderID);

        }

        public static long SaveFileToDb(RestrictedContext restrictedContextInstance, bool useWindowsForms, EnumPrimitiveDocumentKind primitiveDocumentKindID, decimal? firmID, decimal? shareholderID)

        {

            // Dialog-driven variant: any path where GetFileContent yields null ends in -1.
            FileContent fileContent = GetFileContent(useWindowsForms);

            return SaveFileContentToDb(restrictedContextInstance, fileContent, primitiveDocumentKindID, firmID, shareholderID);

        }

        /// <summary>
        /// The ref kind changes only when askForKind is true and the user answers Yes, in which
        /// case the caller also sees EDeclaration. With askForKind false, no question is shown and
        /// the passed kind is used. Both IDs are sent as null.
        /// </summary>
        public static long SaveFileToDbEx(RestrictedContext restrictedContextInstance, bool useWindowsForms, ref EnumPrimitiveDocumentKind primitiveDocumentKindID, bool askForKind)

        {

            if (askForKind && PELSANIA.RALSAVEL.DMS.Presentation.Helpers.LogEx.Instance.ShowMessage("Czy zapisać plik jako e-Deklarację?", "SaveFileToDbEx", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)

            {

                primitiveDocumentKindID = EnumPrimitiveDocumentKind.EDeclaration;

            }

            return SaveFileToDb(restrictedContextInstance, useWindowsForms, primitiveDocumentKindID, null, null);

        }

        #endregion



        #region GetFileFromDb

        public static string GetFileFromDb(RestrictedContext restrictedContextInstance, bool useWindowsForms, long primitiveDocumentID)

        {

            string fileName;

            // Loads the stored bytes and file name for the ID, then offers them in a save dialog
            // with that name suggested.
            byte[] bytes = PrimitiveDocumentDbHelper.GetPrimitiveDocumentBinaryData(restrictedContextInstance, primitiveDocumentID, out fileName);

            return PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance.FileDialogHelperInstance.SaveFile(useWindowsForms, bytes, fileName, null);

        }

        #endregion

    }

}
