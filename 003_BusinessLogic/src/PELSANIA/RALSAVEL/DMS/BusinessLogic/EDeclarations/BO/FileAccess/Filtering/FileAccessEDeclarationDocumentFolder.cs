/*
 * Maps a document folder onto a directory on disk and brings external files into it. DirectoryPath
 * is resolved lazily: a child folder's directory lies under its parent's DirectoryPath, and a
 * top-level folder's lies under the working root from the restricted context.
 * GetFolderDocumentsList builds the folder's document list by scanning that directory through
 * FileAccessEDeclarationDocumentsList. AddDocumentFromFilePathToWorkingFolder moves a file in and
 * appends it to that list. Static helpers resolve an import root from configuration or
 * operating-system defaults, create the expected subdirectories and collect *.xml files to import.
 * The resolve and ensure helpers log errors and show a message instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering
{
    /// <summary>
    /// FileAccessEDeclarationDocumentFolder (read only object).
    /// </summary>
    [Serializable()]
    public class FileAccessEDeclarationDocumentFolder : BaseEDeclarationDocumentFolder
    {
        #region Attributes

        /// <summary>
        /// Cached result of DirectoryPath; null until first read.
        /// </summary>
        private string directoryPath = null;
        #endregion

        #region Properties

        public string DirectoryPath
        {
            get
            {
                // Computed on first read and then cached. The parent's path is resolved
                // recursively up the folder chain, so a root "W", a parent folder "In" and this
                // folder "Sent" give W, In and Sent joined by CombineEx. A later change to the
                // context root does not affect the cached value.
                if (string.IsNullOrEmpty(directoryPath))
                {
                    string parentDirectoryPath = (ParentFoldersList != null) && (ParentFoldersList.RelatedFolder != null) ? ((FileAccessEDeclarationDocumentFolder)ParentFoldersList.RelatedFolder).DirectoryPath : FoldersHolder.ParentMainState.RestrictedContextInstanceClone.FullRootWorkingFolderDirectoryPath;
                    directoryPath = PELSANIA.RALSAVEL.DMS.Common.Helpers.PathHelper.CombineEx(parentDirectoryPath, FolderName);

                    // In read-only mode the directory is not created, so it may not exist; the
                    // document list then loads empty.
                    if (!FoldersHolder.ParentMainState.RestrictedContextInstanceClone.IsReadOnlyMode)
                    {
                        PELSANIA.RALSAVEL.DMS.Common.Helpers.PathHelper.EnsureDirectory(directoryPath);
                    }

                }

                return directoryPath;
            }
        }

        public override BaseEDeclarationDocumentFoldersList ChildrenFoldersList
        {
            get
            {
                if (childFoldersList == null)
                {
                    // Created once with this folder as parent, so each child's DirectoryPath
                    // resolves beneath this one.
                    childFoldersList = new FileAccessEDeclarationDocumentFoldersList(FoldersHolder, this);
                }
                return childFoldersList;
            }
        }
        #endregion
        #region Constructors

        public FileAccessEDeclarationDocumentFolder(BaseEDeclarationDocumentFoldersHolder foldersHolder, BaseEDeclarationDocumentFoldersList parentFoldersList, EnumEDeclarationDocumentFolder eDeclarationDocumentFolderID, EnumEDeclarationDocumentFolder? parentEDeclarationDocumentFolderID, string folderName)
            : base(foldersHolder, parentFoldersList, eDeclarationDocumentFolderID, parentEDeclarationDocumentFolderID, folderName)
        {
        }
        #endregion

        internal override BaseEDeclarationDocumentsList GetFolderDocumentsList(List<DataRow> folderDataRows)
        {
            // With details observation off, the list is re-read from disk on every call. With it
            // on, the list is built only the first time. Reading DirectoryPath in the condition
            // can itself create the directory. folderDataRows is not used.
            if (!DocumentsDetailsObservation || (folderDocumentsList == null && !string.IsNullOrEmpty(DirectoryPath)))
            {
                if (folderDocumentsList != null)
                {
                    // The old handler is detached so a discarded list no longer raises
                    // FolderDocumentsList_ListChanged on this folder.
                    folderDocumentsList.ListChanged -= FolderDocumentsList_ListChanged;
                }
                folderDocumentsList = GetFolderDocumentsList(DocumentsDetailsObservation);
                if (DocumentsDetailsObservation)
                {
                    folderDocumentsList.ListChanged += FolderDocumentsList_ListChanged;
                }
            }
            return folderDocumentsList;
        }

        private BaseEDeclarationDocumentsList GetFolderDocumentsList(bool detailsObservation)
        {
            return FileAccessEDeclarationDocumentsList.GetRelatedFolderDocumentsList(this, detailsObservation);
        }
        /// <summary>
        /// The file gets a fresh short-form GUID name with a .xml extension, and its original name
        /// is not kept. It is added, with its content parsed at once, only when
        /// DelayedEnsureFileMove reports success. The cast assumes FolderDocumentsList is the
        /// file-access list type.
        /// </summary>
        public void AddDocumentFromFilePathToWorkingFolder(string fileToImportPath)
        {
            var foldersListItem = this;
            string filePath = PELSANIA.RALSAVEL.DMS.Common.Helpers.PathHelper.CombineEx(foldersListItem.DirectoryPath, Strings.GetNewGuidInShortestFormat() + ".xml");
            if (FileHelper.DelayedEnsureFileMove(fileToImportPath, filePath))
            {
                ((FileAccessEDeclarationDocumentsList)foldersListItem.FolderDocumentsList).AddDocumentFromFilePath(filePath, /*detailsObservation:*/ true);
            }
        }
        /// <summary>
        /// Default import root when none is configured. The plain Windows value gives a folder
        /// under the personal directory named after the program's enum description, plus an extra
        /// subfolder for every program except one. The 64-bit Windows value gives the parent of the
        /// application directory. Any other value throws, and GetFilesToImportDirectoryPath catches
        /// that.
        /// </summary>
        private static string GetFilesToImportDirectoryPathEx(RestrictedContext restrictedContextInstance)
        {
            string filesToImportDirectoryPath = null;
            if (restrictedContextInstance.WFProgramPK.WFProgramOperatingSystemID == EnumWFProgramOperatingSystem.MicrosoftWindows)
            {
                filesToImportDirectoryPath = PELSANIA.RALSAVEL.DMS.Common.Helpers.PathHelper.CombineEx(PELSANIA.RALSAVEL.DMS.Common.Helpers.PathHelper.GetPersonalDirectory(), string.Format("Pliki programu {0}", EnumHelper.GetEnumDescription(restrictedContextInstance.WFProgramPK.WFProgramID)));
                if (restrictedContextInstance.WFProgramPK.WFProgramID != EnumWFProgram.Rewizor)
                {
                    filesToImportDirectoryPath = PELSANIA.RALSAVEL.DMS.Common.Helpers.PathHelper.CombineEx(filesToImportDirectoryPath, "e-deklaracje");
                }

            }
            else if (restrictedContextInstance.WFProgramPK.WFProgramOperatingSystemID == EnumWFProgramOperatingSystem.MicrosoftWindows64)
            {
                filesToImportDirectoryPath = PELSANIA.RALSAVEL.DMS.Common.Helpers.PathHelper.GetAppDirectoryParentPath();
            }
            else
            {
                throw new ArgumentException("Unexpected restrictedContextInstance.WFProgramPK.WFProgramOperatingSystemID value.");
            }

            return filesToImportDirectoryPath;
        }
        private static string GetFilesToImportDirectoryPath(RestrictedContext restrictedContextInstance, IViewsFactory viewsFactoryInstance)
        {
            // A configured root wins and is turned into a full path; the default is used only when
            // the setting is null or empty.
            string filesToImportDirectoryPath = restrictedContextInstance.RootImportFolderDirectoryPath;

            try
            {
                if (string.IsNullOrEmpty(filesToImportDirectoryPath))
                {
                    filesToImportDirectoryPath = GetFilesToImportDirectoryPathEx(restrictedContextInstance);
                }
                else
                {
                    filesToImportDirectoryPath = PELSANIA.RALSAVEL.DMS.Common.Helpers.PathHelper.GetFullPath(filesToImportDirectoryPath);
                }
            }
            catch (Exception exceptionInstance)
            {
                Log.WriteError(exceptionInstance);
                string message = "Błąd wykonania metody GetFilesToImportDirectoryPath";

                string logCrmMessage = null;

                // The inner try keeps a failure while building the detail text from replacing the
                // original error; logCrmMessage then stays null.
                try
                {
                    System.Text.StringBuilder logCrmMessageBuilder = new System.Text.StringBuilder();

                    logCrmMessageBuilder.AppendFormat("{0}filesToImportDirectoryPath: \"{1}\"", Environment.NewLine, (filesToImportDirectoryPath));

                    logCrmMessageBuilder.AppendFormat("{0}Szczegóły wyjątku:{0}{1}", Environment.NewLine, exceptionInstance);
                    logCrmMessage = logCrmMessageBuilder.ToString();
                }
                catch { }

                viewsFactoryInstance.LogExInstance.LogByShowMessage(logCrmMessage, message, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return filesToImportDirectoryPath;
        }
        private static void EnsureFilesToImportDirectoriesEx(RestrictedContext restrictedContextInstance, IViewsFactory viewsFactoryInstance)
        {
            string filesToImportDirectoryPath = GetFilesToImportDirectoryPath(restrictedContextInstance, viewsFactoryInstance);

            try
            {
                // The import root is always created. Only one program value also gets an
                // Export\Pit subfolder inside every subdirectory whose name starts with "Fir".
                PELSANIA.RALSAVEL.DMS.Common.Helpers.PathHelper.EnsureDirectory(filesToImportDirectoryPath);

                switch (restrictedContextInstance.WFProgramPK.WFProgramID)
                {
                    case EnumWFProgram.Rewizor:
                        {
                            string[] filesToImportDirectoryPaths = System.IO.Directory.GetDirectories(filesToImportDirectoryPath, "Fir*");
                            foreach (string item in filesToImportDirectoryPaths)
                            {
                                string filesToImportPitDirectoryPath = PELSANIA.RALSAVEL.DMS.Common.Helpers.PathHelper.CombineEx(item, @"Export\Pit");
                                PELSANIA.RALSAVEL.DMS.Common.Helpers.PathHelper.EnsureDirectory(filesToImportPitDirectoryPath);
                            }

                        }
                        break;
                }
            }
            catch (Exception exceptionInstance)
            {
                Log.WriteError(exceptionInstance);
                string message = "Błąd wykonania metody EnsureFilesToImportDirectoriesEx(RestrictedContext restrictedContextInstance)";

                string logCrmMessage = null;

                try
                {
                    System.Text.StringBuilder logCrmMessageBuilder = new System.Text.StringBuilder();
                    // The null checks let the detail text be built even when no context was
                    // passed.
                    logCrmMessageBuilder.AppendFormat("{0}wfProgramID: {1}", Environment.NewLine, (restrictedContextInstance == null ? (EnumWFProgram?)null : restrictedContextInstance.WFProgramPK.WFProgramID));
                    logCrmMessageBuilder.AppendFormat("{0}wfProgramOperatingSystemID: {1}", Environment.NewLine, (restrictedContextInstance == null ? (EnumWFProgramOperatingSystem?)null : restrictedContextInstance.WFProgramPK.WFProgramOperatingSystemID));
                    logCrmMessageBuilder.AppendFormat("{0}filesToImportDirectoryPath: {1}", Environment.NewLine, (filesToImportDirectoryPath));

                    logCrmMessageBuilder.AppendFormat("{0}Szczegóły wyjątku:{0}{1}", Environment.NewLine, exceptionInstance);
                    logCrmMessage = logCrmMessageBuilder.ToString();
                }
                catch { }

                viewsFactoryInstance.LogExInstance.LogByShowMessage(logCrmMessage, message, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        public static void EnsureFilesToImportDirectories(RestrictedContext restrictedContextInstance, IViewsFactory viewsFactoryInstance)
        {
            try
            {
                // Catches anything that escapes the inner method, including an exception thrown by
                // its own error reporting.
                EnsureFilesToImportDirectoriesEx(restrictedContextInstance, viewsFactoryInstance);
            }
            catch (Exception exceptionInstance)
            {
                Log.WriteError(exceptionInstance);
                string message = "Błąd wykonania metody EnsureFilesToImportDirectories";

                string logCrmMessage = null;

                try
                {
                    System.Text.StringBuilder logCrmMessageBuilder = new System.Text.StringBuilder();
                    logCrmMessageBuilder.AppendFormat("{0}Szczegóły wyjątku:{0}{1}", Environment.NewLine, exceptionInstance);
                    logCrmMessage = logCrmMessageBuilder.ToString();
                }
                catch { }

                viewsFactoryInstance.LogExInstance.LogByShowMessage(logCrmMessage, message, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Lists *.xml files inside each "Fir*" subdirectory of the import root, not in the root
        /// itself. For the same program value as above, it looks in each subdirectory's Export\Pit
        /// instead. Missing folders are skipped. This method has no try block, so errors from
        /// GetDirectories reach the caller.
        /// </summary>
        public static List<string> GetFilesToImportPaths(RestrictedContext restrictedContextInstance, IViewsFactory viewsFactoryInstance)
        {
            List<string> filesToImportPaths = new List<string>();
            string[] filesToImportDirectoryPaths = System.IO.Directory.GetDirectories(GetFilesToImportDirectoryPath(restrictedContextInstance, viewsFactoryInstance), "Fir*");

            foreach (string item in filesToImportDirectoryPaths)
            {
                string filesToImportDirectoryPath = item;

                if (restrictedContextInstance.WFProgramPK.WFProgramID == EnumWFProgram.Rewizor)
                {
                    filesToImportDirectoryPath = PELSANIA.RALSAVEL.DMS.Common.Helpers.PathHelper.CombineEx(item, @"Export\Pit");
                }
                if (System.IO.Directory.Exists(filesToImportDirectoryPath))
                {
                    filesToImportPaths.AddRange(System.IO.Directory.GetFiles(filesToImportDirectoryPath, "*.xml"));
                }
            }
            return filesToImportPaths;
        }
    }
}
