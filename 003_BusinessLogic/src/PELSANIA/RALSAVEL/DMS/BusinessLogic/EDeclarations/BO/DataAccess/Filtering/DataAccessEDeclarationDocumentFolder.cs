/*
 * The database-backed folder loads its identity from a folder table row and creates its child list
 * lazily as a DataAccess list. It caches the documents built from prefiltered rows and, while
 * document details are being observed, keeps its handler subscribed to the current list. It also
 * runs the import flow. The flow pauses the scheduler timer and asks for a source directory. It
 * then opens a preview form built over a file-access copy of the context, confirms the selection
 * and hands the chosen files to an import task handler.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Text;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess.Filtering
{
	[Serializable]
	public class DataAccessEDeclarationDocumentFolder : BaseEDeclarationDocumentFolder
	{
		/// <summary>
		/// These are the column names of a folder row. The row constructor reads only the ID,
		/// parent-ID and name columns.
		/// </summary>
		private static class FieldNames
		{
			public const string ID_FOLDERU_DOKUMENTU_EDEKLARACJA = "ID_FOLDERU_DOKUMENTU_EDEKLARACJA";
			public const string ID_NADRZEDNEGO_FOLDERU_DOKUMENTU_EDEKLARACJA = "ID_NADRZEDNEGO_FOLDERU_DOKUMENTU_EDEKLARACJA";
			public const string KOD = "KOD";
			public const string NAZWA = "NAZWA";
		}

		/// <summary>
		/// The child list is created on first access with this folder as its owner. Folders added
		/// through its name-based AddNewFolder therefore get this folder's ID as their parent ID.
		/// </summary>
		public override BaseEDeclarationDocumentFoldersList ChildrenFoldersList
		{
			get
			{
				if (childFoldersList == null)
				{
					childFoldersList = new DataAccessEDeclarationDocumentFoldersList(this.FoldersHolder, this);
				}

				return childFoldersList;
			}
		}

		public DataAccessEDeclarationDocumentFolder(BaseEDeclarationDocumentFoldersHolder foldersHolder, BaseEDeclarationDocumentFoldersList parentFoldersList, EnumEDeclarationDocumentFolder eDeclarationDocumentFolderID, EnumEDeclarationDocumentFolder? parentEDeclarationDocumentFolderID, string folderName)
			: base(foldersHolder, parentFoldersList, eDeclarationDocumentFolderID, parentEDeclarationDocumentFolderID, folderName)
		{
		}

		/// <summary>
		/// Maps one folder row to a folder. The ID column is required, the parent ID may be null (a
		/// root folder) and the name is taken as is. The parent list is passed through unchanged,
		/// and callers may set it later.
		/// </summary>
		public DataAccessEDeclarationDocumentFolder(BaseEDeclarationDocumentFoldersHolder foldersHolder, BaseEDeclarationDocumentFoldersList parentFoldersList, DataRow dataRow)
			: this(foldersHolder, parentFoldersList
				,	MsSqlHelper.GetStructAsEnumValue<int, EnumEDeclarationDocumentFolder>(dataRow[FieldNames.ID_FOLDERU_DOKUMENTU_EDEKLARACJA])
				,	MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumEDeclarationDocumentFolder>(dataRow[FieldNames.ID_NADRZEDNEGO_FOLDERU_DOKUMENTU_EDEKLARACJA])
				,	MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NAZWA])
				)
		{
		}

		#region Filtering subroutines
		/// <summary>
		/// DataAccessEDeclarationDocumentFoldersList.AddNewFolder calls this before adding, so a
		/// folder points at the list that actually holds it.
		/// </summary>
		internal void SetParentFoldersList(BaseEDeclarationDocumentFoldersList parentFoldersList)
		{
			this.ParentFoldersList = parentFoldersList;
		}

		internal override BaseEDeclarationDocumentsList GetFolderDocumentsList(List<DataRow> folderDataRows)
		{
			// The list is rebuilt from the given rows when observation is off or nothing is cached
			// yet. With observation on, the first list built is reused, and later calls ignore
			// folderDataRows.
			if (!DocumentsDetailsObservation || folderDocumentsList == null)
			{
				if (folderDocumentsList != null)
				{
					// The handler is detached from the old list before it is replaced, so a
					// dropped list can no longer raise this folder's ListChanged handling.
					folderDocumentsList.ListChanged -= this.FolderDocumentsList_ListChanged;
				}

				// The handler is attached only while observing. Together with the condition above,
				// this keeps at most one subscription, on the current list.
				folderDocumentsList = this.GetFolderDocumentsList(this.DocumentsDetailsObservation, folderDataRows);
				if (DocumentsDetailsObservation)
				{
					folderDocumentsList.ListChanged += this.FolderDocumentsList_ListChanged;
				}
			}

			return folderDocumentsList;
		}

		private BaseEDeclarationDocumentsList GetFolderDocumentsList(bool detailsObservation, List<DataRow> folderDataRows)
		{
			BaseEDeclarationDocumentsList folderDocumentsList;
			folderDocumentsList = DataAccessEDeclarationDocumentsList.GetRelatedFolderDocumentsList(this, detailsObservation, folderDataRows);
			return folderDocumentsList;
		}

		protected override void StartImportDocumentsTask(object sender, EventArgs e)
		{
			// The scheduler timer's state is remembered and switched off while the modal dialogs
			// are open. At the end it is switched back on only if it had been on, so a timer that
			// was already off stays off.
			bool schedulerTasksTimerEnabled = ((IHasSchedulerTasksTimerEnabled)FoldersHolder.ControlForBindingListChangedEvent).SchedulerTasksTimerEnabled;
			if (schedulerTasksTimerEnabled)
			{
				((IHasSchedulerTasksTimerEnabled)FoldersHolder.ControlForBindingListChangedEvent).SchedulerTasksTimerEnabled = false;
			}

			string directoryPath = FoldersHolder.ParentMainState.ViewsFactoryInstance.FileDialogHelperInstance.GetDirectoryPath("Wybierz folder źródłowy ze strukturą folderów plików e-Deklaracji do zaimportowania", FoldersHolder.ParentMainState.RestrictedContextInstanceClone.FullRootWorkingFolderDirectoryPath);
			// A null or empty path means no directory was chosen. The flow then goes straight to
			// restoring the timer.
			if (!string.IsNullOrEmpty(directoryPath))
			{
                // The preview runs over its own holder and main state. These are built from a
                // file-access clone of the current context in single-shot scheduler mode and
                // import-preview view mode, rooted at the chosen directory.
                FileAccessEDeclarationDocumentFoldersHolder fileAccessEDeclarationDocumentFoldersHolder = BaseEDeclarationDocumentFoldersHolder.GetNewInstance(MainState.GetNewInstance(FoldersHolder.ParentMainState.RestrictedContextInstanceClone.GetFileAccessClone(EnumWindowStartupMode.SchedulerSingleShot, EnumMainViewMode.EDeclarationDocumentsDataAccessImportPreview, directoryPath), FoldersHolder.ParentMainState.ViewsFactoryInstance)) as FileAccessEDeclarationDocumentFoldersHolder;
			    using (Form fileAccessEDeclarationDocumentsFoldersForm = fileAccessEDeclarationDocumentFoldersHolder.ParentMainState.ViewsFactoryInstance.CreateMainForm(fileAccessEDeclarationDocumentFoldersHolder.ParentMainState))
			    {
			        // The same form is shown again after each loop pass that neither breaks nor
			        // ends. Closing it with any result other than OK ends the flow.
			        while (fileAccessEDeclarationDocumentsFoldersForm.ShowDialog() == DialogResult.OK)
			        {
			            List<BaseEDeclarationDocument> fileAccessEDeclarationDocumentsToImportList = fileAccessEDeclarationDocumentFoldersHolder.GetTotalChildrenDocumentsList(true);
			            if (fileAccessEDeclarationDocumentsToImportList.Count > 0)
			            {
			                string messageCaption = "Zatwierdzanie przed zaimportowaniem plików e-Deklaracji do bazy danych";
			                string messageText;
			                {
			                    StringBuilder messageTextBuilder = new StringBuilder();

			                    messageTextBuilder.AppendFormat("Czy zaimportować zaznaczone pliki e-Deklaracji do bazy danych używając następujących parametrów?{0}{0}", Environment.NewLine);
			                    messageTextBuilder.AppendFormat("- liczba plików zaznaczonych do zaimportowania: [{1}]{0}", Environment.NewLine, fileAccessEDeclarationDocumentsToImportList.Count);
			                    messageTextBuilder.AppendFormat("- maszyna lokalna: [{1}]{0}", Environment.NewLine, Environment.MachineName);
			                    messageTextBuilder.AppendFormat("- użytkownik: [{1}]{0}", Environment.NewLine, Environment.UserName);
			                    messageTextBuilder.AppendFormat("- domena: [{1}]{0}", Environment.NewLine, Environment.UserDomainName);
			                    messageTextBuilder.AppendFormat("- folder źródłowy: [{1}]{0}", Environment.NewLine, directoryPath);

			                    messageText = messageTextBuilder.ToString();
			                }

			                // Only a Yes starts the import task. A No still leaves the loop
			                // through the break below, so the preview is not shown again.
			                if (fileAccessEDeclarationDocumentFoldersHolder.ShowMessage(messageText, messageCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			                {
			                    DataAccessImportDocumentsTaskHandler taskHandler = DataAccessImportDocumentsTaskHandler.GetNewInstance(FoldersHolder, fileAccessEDeclarationDocumentFoldersHolder, fileAccessEDeclarationDocumentsToImportList);
			                    taskHandler.StartTask();
			                }

			                // Once at least one document was selected, the loop ends whether or
			                // not the import was started.
			                break;
			            }

			            string noDocumentsToImportMessageCaption = "Nie zaznaczono plików e-Deklaracji";
			            string noDocumentsToImportMessageText;
			            {
			                StringBuilder noDocumentsToImportMessageTextBuilder = new StringBuilder();

			                noDocumentsToImportMessageTextBuilder.AppendFormat("Nie zaznaczono plików e-Deklaracji.{0}{0}Czy pokazać ponownie okno wyboru plików e-Deklaracji do zaimportowania?", Environment.NewLine);

			                noDocumentsToImportMessageText = noDocumentsToImportMessageTextBuilder.ToString();
			            }

			            // When nothing was selected, Yes reopens the preview form, and any other
			            // answer ends the flow.
			            if (fileAccessEDeclarationDocumentFoldersHolder.ShowMessage(noDocumentsToImportMessageText, noDocumentsToImportMessageCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			            {
			                break;
			            }
			        }
			    }
			}

			// This runs on every normal exit path: cancelled directory, cancelled form, declined
			// import or started import.
			if (schedulerTasksTimerEnabled)
			{
				((IHasSchedulerTasksTimerEnabled)FoldersHolder.ControlForBindingListChangedEvent).SchedulerTasksTimerEnabled = true;
			}
		}
		#endregion Filtering subroutines
	}
}
