/*
 * Imports e-Declaration files into the working folder as a scheduler task. OnBeforeStartTaskEx
 * collects the paths into filesToImportPaths and reports whether any exist. Run then feeds each
 * path to the working folder under a progress view before handing over to the base Run. A failure
 * on one file is logged and shown, and the loop moves on to the next file.
 */
using System;
using System.Collections.Generic;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess;
using PELSANIA.RALSAVEL.DMS.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler
{
	public class FileAccessImportDocumentsTaskHandler : BaseSchedulerTaskHandler<BaseEDeclarationDocumentFoldersHolder>
	{
		/// <summary>
		/// The constructor is private, so this factory is the only way to create an instance.
		/// </summary>
		public static FileAccessImportDocumentsTaskHandler GetNewInstance(BaseEDeclarationDocumentFoldersHolder foldersHolder)
		{
			return new FileAccessImportDocumentsTaskHandler(foldersHolder);
		}

		/// <summary>
		/// Filled by OnBeforeStartTaskEx and read by Run; while it is null or empty, Run imports
		/// nothing.
		/// </summary>
		private List<String> filesToImportPaths = null;

		private FileAccessImportDocumentsTaskHandler(BaseEDeclarationDocumentFoldersHolder foldersHolder)
			: base(foldersHolder)
		{
		}

		private void DoFileAccessImportDocumentsTask()
		{
			if (filesToImportPaths != null && filesToImportPaths.Any())
			{
				ProgressView.DoSetProgressCaption("Proszę czekać trwa importowanie e-Deklaracji ...");
				// One step per path, so for example 5 paths give 5 increments, whether each import
				// succeeds or fails.
				ProgressView.DoSetProgressMaximum(filesToImportPaths.Count);
				FileAccessEDeclarationDocumentFolder folder = ModelSection.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.WorkingFolder) as FileAccessEDeclarationDocumentFolder;

				foreach (String filePath in filesToImportPaths)
				{
					// Cancellation is checked before each file, so a file already being added
					// finishes. The caption and maximum are still reset after the break.
					if (ProgressView.IsCanceled())
						break;

					Boolean success = false;

					try
					{
						folder.AddDocumentFromFilePathToWorkingFolder(filePath);
						success = true;
					}
					catch (Exception e)
					{
						String text = String.Format("Wystąpił błąd podczas importowania dokumentu rodzaju e-Deklaracje \"{0}\". Szczegóły: {1}", filePath, e.Message);
						Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", text, e);
						ProgressView.DoSetProgressDescription(text);
						TaskProgressHelper.AfterErrorSleep();
					}

					TaskProgressHelper.TemporaryTestSleep();
					// Every file advances the progress, with the success flag passed along.
					ProgressView.DoIncrementProgress(success);
				}

				ProgressView.DoSetProgressCaption("");
				ProgressView.DoSetProgressMaximum(0);
			}
		}

		public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
		{
			get { return EnumSchedulerTaskHandlerKinds.ImportDocumentsTask; }
		}

		protected override Boolean OnBeforeStartTaskEx()
		{
			filesToImportPaths = FileAccessEDeclarationDocumentFolder.GetFilesToImportPaths(ModelSection.ParentMainState.RestrictedContextInstanceClone, ModelSection.ParentMainState.ViewsFactoryInstance);
			// Returns false when no paths are found.
			return filesToImportPaths != null && filesToImportPaths.Any();
		}

		public override void Run()
		{
			DoFileAccessImportDocumentsTask();
			base.Run();
		}
	}
}
