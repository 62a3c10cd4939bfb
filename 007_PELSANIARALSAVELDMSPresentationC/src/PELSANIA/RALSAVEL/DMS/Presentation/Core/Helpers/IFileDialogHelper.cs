/*
 * Contracts for file and folder dialogs: picking a directory, one or several file paths or a
 * FileInfo, and saving a file with or without given bytes, with a useWindowsForms switch on most
 * calls.
 */
using System.IO;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers {
    public interface IFileDialogHelper {
        bool SaveFileExecutedAtLeastOnce { get; }

        string GetDirectoryPath();
        string GetDirectoryPath(string folderBrowserDialogDescription, string initDirectoryPath);
        FileInfo GetFileInfoFromFilePath(string filePath);
        FileInfo GetFileInfo(bool useWindowsForms, string fileDialogFilter);
        string GetFilePath(bool useWindowsForms, string fileDialogFilter);
        string[] GetFilePaths(bool useWindowsForms, string fileDialogFilter, bool multiselect);
        string SaveFile(bool useWindowsForms, byte[] bytes, string defaultFileName, string fileDialogFilter);
        string SaveFile(bool useWindowsForms, string defaultFileName, string fileDialogFilter);
    }
}
