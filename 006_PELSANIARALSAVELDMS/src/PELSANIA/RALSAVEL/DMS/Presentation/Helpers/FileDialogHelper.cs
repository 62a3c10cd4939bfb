/*
 * Wraps the standard open, save and folder dialogs behind one shared instance, letting callers
 * pick Windows Forms or WPF dialogs with a flag. The single-file and FileInfo methods all funnel
 * into GetFilePaths, which applies the default XML filter when none is given; the save overloads
 * funnel into one SaveFile that picks the dialog kind, writes the bytes if any, and records
 * whether any save produced a path. A cancelled dialog always yields null.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Helpers
{
    /// <summary>
    /// The FileDialogHelper  class.
    /// </summary>
    public class FileDialogHelper : IFileDialogHelper
    {
        #region Singleton
        /// <summary>
        /// Singleton (private constructor, private static readonly instance, static property with lazy instantiation).
        /// </summary>
        public static FileDialogHelper Instance
        {
            get
            {
                // The nested class's static field is initialised only when this getter first reads
                // it.
                return FileDialogHelperSingletonChild.ParentSingletonInstance;
            }
        }

        private class FileDialogHelperSingletonChild
        {
            private FileDialogHelperSingletonChild()
            {
            }
            /// <summary>
            /// Created once, on first access to Instance.
            /// </summary>
            internal static readonly FileDialogHelper ParentSingletonInstance = new FileDialogHelper();
        }

        private FileDialogHelper()
        {
        }
        #endregion Singleton

        /// <summary>
        /// Domyślny filtr dialogu wybierania plików.
        /// </summary>
        public readonly string DefaultOpenFileDialogFilter = @"Dokumenty XML (*.xml)|*.xml|Wszystkie pliki (*.*)|*.*";

        /// <summary>
        /// Domyślny filtr dialogu zapisywania plików.
        /// </summary>
        public readonly string DefaultSaveFileDialogFilter = @"Dokument XML (*.xml)|*.xml|Dowolny plik (*.*)|*.*";

        /// <summary>
        /// Dialog do wybierania folderu. Używa WindowsForms.
        /// </summary>
        /// <returns>Sciezka do wybranego folderu.</returns>
        public string GetDirectoryPath()
        {
            return this.GetDirectoryPath("Wybierz folder", null);
        }

        /// <summary>
        /// Dialog do wybierania folderu. Używa WindowsForms.
        /// </summary>
        /// <param name="folderBrowserDialogDescription">Tekst opisowy.</param>
        /// <param name="initDirectoryPath">Folder stanowiący widok startowy dialogu.</param>
        /// <returns>Sciezka do wybranego folderu.</returns>
        public string GetDirectoryPath(string folderBrowserDialogDescription, string initDirectoryPath)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.Description = folderBrowserDialogDescription;
            // Users can only choose existing folders; the new-folder button is hidden.
            folderBrowserDialog.ShowNewFolderButton = false;
            // A start folder that is empty or does not exist is ignored and the dialog opens at
            // its default location.
            if (!string.IsNullOrEmpty(initDirectoryPath) && System.IO.Directory.Exists(initDirectoryPath))
            {
                folderBrowserDialog.SelectedPath = initDirectoryPath;
            }
            string selectedDirectoryPath = null;
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                selectedDirectoryPath = folderBrowserDialog.SelectedPath;
            }
            return selectedDirectoryPath;
        }

        /// <summary>
        /// Dialog do wybierania pliku wg DefaultOpenFileDialogFilter. Używa WindowsForms lub WPF.
        /// </summary>
        /// <param name="useWindowsForms">Czy użyć WindowsForms.</param>
        /// <returns>Informacje o pliku (lub NULL gdy wybór był anulowany).</returns>
        public FileInfo GetFileInfo(bool useWindowsForms)
        {
            string selectedFileName = this.GetFilePath(useWindowsForms);
            // A null or empty path from a cancelled dialog becomes null instead of a FileInfo.
            if (!String.IsNullOrEmpty(selectedFileName))
            {
                return new FileInfo(selectedFileName);
            }
            return null;
        }

        /// <summary>
        /// Dialog do wybierania pliku wg DefaultOpenFileDialogFilter. Używa WindowsForms lub WPF.
        /// </summary>
        /// <param name="useWindowsForms">Czy użyć WindowsForms.</param>
        /// <returns>Sciezka do wybranego pliku.</returns>
        public string GetFilePath(bool useWindowsForms)
        {
            return this.GetFilePath(useWindowsForms, null);
        }

        /// <summary>
        /// Set to true the first time any SaveFile overload returns a path and never reset, since
        /// it is only OR-ed with new results; a path-only selection with no bytes also sets it.
        /// </summary>
        public bool SaveFileExecutedAtLeastOnce { get; private set; }

        public FileInfo GetFileInfoFromFilePath(string filePath)
        {
            // A null or empty path gives null, so cancellation passes straight through
            // GetFileInfo.
            return !String.IsNullOrEmpty(filePath) ? new FileInfo(filePath) : null;
        }

        public FileInfo GetFileInfo(bool useWindowsForms, string fileDialogFilter)
        {
            return this.GetFileInfoFromFilePath(this.GetFilePath(useWindowsForms, fileDialogFilter));
        }

        public string GetFilePath(bool useWindowsForms, string fileDialogFilter)
        {
            string[] filePaths = this.GetFilePaths(useWindowsForms, fileDialogFilter, false);
            // Multiselect is off, so at most one path comes back; null from a cancelled dialog
            // stays null.
            return filePaths != null && filePaths.Length > 0 ? filePaths[0] : null;
        }

        public string[] GetFilePaths(bool useWindowsForms, string fileDialogFilter, bool multiselect)
        {
            // False selects the WPF dialog from Microsoft.Win32, true the Windows Forms one; a
            // null filter falls back to the XML open filter.
            if (!useWindowsForms)
            {
                return this.GetFilePaths_WPF(fileDialogFilter ?? this.DefaultOpenFileDialogFilter, multiselect);
            }
            else
            {
                return this.GetFilePaths_WindowsForms(fileDialogFilter ?? this.DefaultOpenFileDialogFilter, multiselect);
            }
        }

        /// <summary>
        /// Dialog do wybierania plików. Używa WindowsForms.
        /// </summary>
        /// <returns>Sciezki do wybranych plików.</returns>
        private string[] GetFilePaths_WindowsForms(string fileDialogFilter, bool multiselect)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The filter uses the dialog format of description and pattern pairs separated by
            // bars, as in the default XML filter.
            openFileDialog.Filter = fileDialogFilter;
            openFileDialog.Multiselect = multiselect;
            // Only OK counts; any other result, such as Cancel, returns null.
            DialogResult dialogResult = openFileDialog.ShowDialog();
            string[] selectedFileNames = null;
            if (dialogResult == DialogResult.OK)
            {
                selectedFileNames = openFileDialog.FileNames;
            }
            return selectedFileNames;
        }

        /// <summary>
        /// Dialog do wybierania pliku wg DefaultOpenFileDialogFilter. Używa WPF.
        /// </summary>
        /// <returns>Sciezka do wybranego pliku.</returns>
        private string[] GetFilePaths_WPF(string fileDialogFilter, bool multiselect)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Filter = fileDialogFilter;
            openFileDialog.Multiselect = multiselect;
            // WPF ShowDialog returns a nullable bool; only true is treated as a choice, so false
            // and null both return null.
            bool? resultDialog = openFileDialog.ShowDialog();
            string[] selectedFileNames = null;
            if (resultDialog == true)
            {
                selectedFileNames = openFileDialog.FileNames;
            }
            return selectedFileNames;
        }

        /// <summary>
        /// Dialog do zapisywania pliku wg DefaultSaveFileDialogFilter. Używa WindowsForms lub WPF.
        /// </summary>
        /// <param name="useWindowsForms">Czy użyć WindowsForms</param>
        /// <param name="bytes">Dane pliku.</param>
        /// <param name="defaultFileName">Domyślna nazwa pliku.</param>
        /// <returns>Sciezka zapisanego pliku.</returns>
        public string SaveFile(bool useWindowsForms, byte[] bytes, string defaultFileName)
        {
            return this.SaveFile(useWindowsForms, bytes, defaultFileName, null);
        }

        public string SaveFile(bool useWindowsForms, byte[] bytes, string defaultFileName, string fileDialogFilter)
        {
            // Both branches return the chosen path or null; only the dialog kind differs.
            string selectedFileName;
            if (!useWindowsForms)
            {
                selectedFileName = this.SaveFile_WPF(bytes, defaultFileName, fileDialogFilter ?? this.DefaultSaveFileDialogFilter);
            }
            else
            {
                selectedFileName = this.SaveFile_WindowsForms(bytes, defaultFileName, fileDialogFilter ?? this.DefaultSaveFileDialogFilter);
            }
            // Cancelled dialogs return null and leave the flag as it was; e.g. true followed by a
            // cancel keeps it true.
            this.SaveFileExecutedAtLeastOnce |= selectedFileName != null;
            return selectedFileName;
        }

        /// <summary>
        /// Dialog wyboru ścieżki zapisywanego pliku (bez zapisu danych).
        /// </summary>
        public string SaveFile(bool useWindowsForms, string defaultFileName, string fileDialogFilter)
        {
            // Passing null bytes makes the dialog return the chosen path without writing any file.
            return this.SaveFile(useWindowsForms, null, defaultFileName, fileDialogFilter);
        }

        private string SaveFile_WindowsForms(byte[] bytes, string defaultFileName, string fileDialogFilter)
        {
            // zapisać plik z danymi
            string selectedFileName = null;
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                if (!string.IsNullOrEmpty(defaultFileName))
                {
                    saveFileDialog.FileName = defaultFileName;
                }
                saveFileDialog.Filter = fileDialogFilter;
                // With AddExtension set, a name typed without an extension gets one from the
                // selected filter, e.g. "report" with the XML filter becomes "report.xml".
                saveFileDialog.AddExtension = true;
                DialogResult dialogResult = saveFileDialog.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    selectedFileName = saveFileDialog.FileName;
                    // Null bytes skip writing; otherwise OpenFile creates or truncates the chosen
                    // file, so an empty array leaves an empty file and older content is replaced.
                    if (bytes != null)
                    using (Stream stream = saveFileDialog.OpenFile())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            return selectedFileName;
        }

        private string SaveFile_WPF(byte[] bytes, string defaultFileName, string fileDialogFilter)
        {
            // zapisać plik z danymi
            string selectedFileName = null;
            {
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                if (!string.IsNullOrEmpty(defaultFileName))
                {
                    saveFileDialog.FileName = defaultFileName;
                }
                saveFileDialog.Filter = fileDialogFilter;
                saveFileDialog.AddExtension = true;
                bool? resultDialog = saveFileDialog.ShowDialog();
                if (resultDialog == true)
                {
                    selectedFileName = saveFileDialog.FileName;
                    // Same write step as the Windows Forms version, run only after the dialog
                    // returns true.
                    if (bytes != null)
                    using (Stream stream = saveFileDialog.OpenFile())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            return selectedFileName;
        }
    }
}
