/*
 * Wraps folder, open-file and save-file dialogs so callers get a path back, or null when the user
 * cancels. The useWindowsForms flag picks either the System.Windows.Forms dialogs or the
 * Microsoft.Win32 (WPF) ones. Both families share the same filter strings. The save methods also
 * write the given bytes to the chosen file before returning its path.
 */
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers
{
	using System.Collections.Generic;
	using System.IO;
	using System.Windows.Forms;

	public static class FileDialogHelper
	{
		/// <summary>
		/// The filter is made of description|pattern pairs: XML files first, then all files.
		/// </summary>
		public static readonly string DefaultOpenFileDialogFilter = "Dokumenty XML (*.xml)|*.xml|Wszystkie pliki (*.*)|*.*";

		public static readonly string DefaultSaveFileDialogFilter = "Dokument XML (*.xml)|*.xml|Dowolny plik (*.*)|*.*";

		public static string GetDirectoryPath()
		{
			return GetDirectoryPath("Wybierz folder", null);
		}

		public static string GetDirectoryPath(string folderBrowserDialogDescription, string initDirectoryPath)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.Description = folderBrowserDialogDescription;
			// Users can pick only folders that already exist.
			dialog.ShowNewFolderButton = false;
			// A start folder is applied only if it exists; otherwise the dialog opens at its own
			// default location.
			if (!string.IsNullOrEmpty(initDirectoryPath) && Directory.Exists(initDirectoryPath))
			{
				dialog.SelectedPath = initDirectoryPath;
			}

			string result = null;
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				result = dialog.SelectedPath;
			}

			return result;
		}

		/// <summary>
		/// Returns null when the dialog is cancelled, because GetFilePath then gives null.
		/// </summary>
		public static FileInfo GetFileInfo(bool useWindowsForms)
		{
			string path = GetFilePath(useWindowsForms);
			if (!string.IsNullOrEmpty(path))
			{
				return new FileInfo(path);
			}

			return null;
		}

		/// <summary>
		/// Passing false selects the Microsoft.Win32 dialog, and true selects the Windows Forms
		/// one.
		/// </summary>
		public static string GetFilePath(bool useWindowsForms)
		{
			if (!useWindowsForms)
			{
				return GetFilePath_WPF();
			}
			else
			{
				return GetFilePath_WindowsForms();
			}
		}

		public static string GetFilePath_WindowsForms()
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = DefaultOpenFileDialogFilter;
			DialogResult result = dialog.ShowDialog();
			string path = null;
			if (result == DialogResult.OK)
			{
				path = dialog.FileName;
			}

			return path;
		}

		public static string GetFilePath_WPF()
		{
			Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
			dialog.Filter = DefaultOpenFileDialogFilter;
			bool? result = dialog.ShowDialog();
			string path = null;
			// ShowDialog returns bool? here, so both false and null count as a cancel and leave
			// path null.
			if (result.GetValueOrDefault() == true && result.HasValue)
			{
				path = dialog.FileName;
			}

			return path;			
		}

		/// <summary>
		/// Returns null without showing any dialog when bytes is null, and also returns null when
		/// the user cancels.
		/// </summary>
		public static string SaveFile(bool useWindowsForms, byte[] bytes, string defaultFileName)
		{
			if (!useWindowsForms)
			{
				return SaveFile_WPF(bytes, defaultFileName);
			}
			else
			{
				return SaveFile_WindowsForms(bytes, defaultFileName);
			}
		}

		private static string SaveFile_WindowsForms(byte[] bytes, string defaultFileName)
		{
			string path = null;
			if (bytes != null)
			{
				SaveFileDialog dialog = new SaveFileDialog();
				if (!string.IsNullOrEmpty(defaultFileName))
				{
					dialog.FileName = defaultFileName;
				}

				dialog.Filter = DefaultSaveFileDialogFilter;
				dialog.AddExtension = true;

				DialogResult result = dialog.ShowDialog();
				if (result == DialogResult.OK)
				{
					path = dialog.FileName;
					// The using block closes the file before the path is returned, so the caller
					// can open it straight away.
					using (Stream stream = dialog.OpenFile())
					{
						stream.Write(bytes, 0, bytes.Length);
					}
				}
			}

			return path;
		}

		private static string SaveFile_WPF(byte[] bytes, string defaultFileName)
		{
			string path = null;
			if (bytes != null)
			{
				Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
				if (!string.IsNullOrEmpty(defaultFileName))
				{
					dialog.FileName = defaultFileName;
				}

				dialog.Filter = DefaultSaveFileDialogFilter;
				dialog.AddExtension = true;

				bool? result = dialog.ShowDialog();
				// As on the open side, only an explicit true from ShowDialog leads to writing the
				// file.
				if (result.GetValueOrDefault() == true && result.HasValue)
				{
					path = dialog.FileName;
					using (Stream stream = dialog.OpenFile())
					{
						stream.Write(bytes, 0, bytes.Length);
					}
				}
			}

			return path;
		}
	}
}
