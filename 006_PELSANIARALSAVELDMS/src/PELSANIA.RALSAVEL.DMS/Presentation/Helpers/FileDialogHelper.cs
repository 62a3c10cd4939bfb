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
                return FileDialogHelperSingletonChild.ParentSingletonInstance;
            }
        }

        private class FileDialogHelperSingletonChild
        {
            private FileDialogHelperSingletonChild()
            {
            }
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
            folderBrowserDialog.ShowNewFolderButton = false;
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
            if (!useWindowsForms)
            {
                return this.GetFilePath_WPF();
            }
            else
            {
                return this.GetFilePath_WindowsForms();
            }
        }
        /// <summary>
        /// Dialog do wybierania pliku wg DefaultOpenFileDialogFilter. Używa WindowsForms.
        /// </summary>
        /// <returns>Sciezka do wybranego pliku.</returns>
        private string GetFilePath_WindowsForms()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = this.DefaultOpenFileDialogFilter;
            DialogResult dialogResult = openFileDialog.ShowDialog();
            string selectedFileName = null;
            if (dialogResult == DialogResult.OK)
            {
                selectedFileName = openFileDialog.FileName;
            }
            return selectedFileName;
        }

        /// <summary>
        /// Dialog do wybierania pliku wg DefaultOpenFileDialogFilter. Używa WPF.
        /// </summary>
        /// <returns>Sciezka do wybranego pliku.</returns>
        private string GetFilePath_WPF()
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Filter = this.DefaultOpenFileDialogFilter;
            bool? resultDialog = openFileDialog.ShowDialog();
            string selectedFileName = null;
            if (resultDialog == true)
            {
                selectedFileName = openFileDialog.FileName;
            }
            return selectedFileName;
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
            if (!useWindowsForms)
            {
                return this.SaveFile_WPF(bytes, defaultFileName);
            }
            else
            {
                return this.SaveFile_WindowsForms(bytes, defaultFileName);
            }
        }

        private string SaveFile_WindowsForms(byte[] bytes, string defaultFileName)
        {
            // zapisać plik z danymi
            string selectedFileName = null;
            if (bytes != null)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                if (!string.IsNullOrEmpty(defaultFileName))
                {
                    saveFileDialog.FileName = defaultFileName;
                }
                saveFileDialog.Filter = this.DefaultSaveFileDialogFilter;
                saveFileDialog.AddExtension = true;
                DialogResult dialogResult = saveFileDialog.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    selectedFileName = saveFileDialog.FileName;
                    using (Stream stream = saveFileDialog.OpenFile())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            return selectedFileName;
        }

        private string SaveFile_WPF(byte[] bytes, string defaultFileName)
        {
            // zapisać plik z danymi
            string selectedFileName = null;
            if (bytes != null)
            {
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                if (!string.IsNullOrEmpty(defaultFileName))
                {
                    saveFileDialog.FileName = defaultFileName;
                }
                saveFileDialog.Filter = this.DefaultSaveFileDialogFilter;
                saveFileDialog.AddExtension = true;
                bool? resultDialog = saveFileDialog.ShowDialog();
                if (resultDialog == true)
                {
                    selectedFileName = saveFileDialog.FileName;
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
