/*
 * This scheduler task prints the UPO report for each document of a source folder and shows
 * progress. The document list is fetched from the folder once and cached, so the check before
 * start and the run use the same list. The task will not start when that list is empty. Run prints
 * through the folders holder's views factory and then calls the base Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler
{
	public class PrintSelectedEDeclarationUpoTaskHandler : BaseSchedulerTaskHandler<BaseEDeclarationDocumentFoldersHolder>
	{

		private BaseEDeclarationDocumentFolder sourceFolder;
		private bool useFilteredDataFactory;

		public static PrintSelectedEDeclarationUpoTaskHandler GetNewInstance(
			BaseEDeclarationDocumentFoldersHolder foldersHolder,
			BaseEDeclarationDocumentFolder sourceFolder,
			Boolean selected)
		{
			return (new PrintSelectedEDeclarationUpoTaskHandler(foldersHolder, sourceFolder));
		}

		protected PrintSelectedEDeclarationUpoTaskHandler(
			BaseEDeclarationDocumentFoldersHolder foldersHolder,
			BaseEDeclarationDocumentFolder sourceFolder)
			: base(foldersHolder)
		{
			if (sourceFolder == null)
			{
				throw (new ArgumentNullException("Argument sourceFolder jest wymagany."));
			}
			SourceFolder = sourceFolder;
		}

		protected BaseEDeclarationDocumentFolder SourceFolder
		{
			get { return sourceFolder; }
			private set { sourceFolder = value; }
		}

		protected bool UseFilteredDataFactory
		{
			get { return useFilteredDataFactory; }
			private set { useFilteredDataFactory = value; }
		}

		private List<BaseEDeclarationDocument> documentsList;
		private List<BaseEDeclarationDocument> DocumentsList
		{
			get { return documentsList; }
			set { documentsList = value; }
		}

		/// <summary>
		/// The first call fetches the list from the folder and keeps it, so documents added to the
		/// folder after the start check are not printed.
		/// </summary>
		protected virtual List<BaseEDeclarationDocument> GetDocumentsListForTask()
		{
			if (DocumentsList == null)
			{
				DocumentsList = SourceFolder.GetDocumentsList(true);
			}
			return DocumentsList;
		}

		private void DoSelectedPrintTask()
		{
			List<BaseEDeclarationDocument> selectedList = GetDocumentsListForTask();

			// A null or empty list skips printing but still resets the caption and maximum below.
			if (selectedList != null && selectedList.Any())
			{
				this.ProgressView.DoSetProgressCaption("Proszę czekać trwa wydruk UPO dla zaznaczonych dokumentów ...");
				this.ProgressView.DoSetProgressMaximum(selectedList.Count);

				Boolean success = true;

				foreach (BaseEDeclarationDocument document in selectedList)
				{
					// Cancellation is checked before each document, so reports already sent stay
					// printed and the remaining ones are skipped.
					if (this.ProgressView.IsCanceled())
					{
						break;
					}
					// Each report goes through the folders holder's parent main state, so the
					// folder must stay attached to a holder while the task runs.
					SourceFolder.FoldersHolder.ParentMainState.ViewsFactoryInstance.PrintUpoReport(document);
					TaskProgressHelper.TemporaryTestSleep();
					this.ProgressView.DoIncrementProgress(success);
				}
			}

			// Caption and maximum are reset on every path that reaches here, including a cancelled
			// loop.
			this.ProgressView.DoSetProgressCaption("");
			this.ProgressView.DoSetProgressMaximum(0);
		}

		#region BaseSchedulerTaskHandler Item

		public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
		{
			get { return EnumSchedulerTaskHandlerKinds.None; }
		}

		/// <summary>
		/// Returning false refuses the start when no documents are available.
		/// </summary>
		protected override Boolean OnBeforeStartTaskEx()
		{
			List<BaseEDeclarationDocument> selectedList = GetDocumentsListForTask();
			Boolean workingResult = selectedList != null && selectedList.Any();
			return workingResult;
		}

		#endregion BaseSchedulerTaskHandler Item

		#region BaseTaskHandler Item

		/// <summary>
		/// Printing finishes before base.Run is called.
		/// </summary>
		public override void Run()
		{
			DoSelectedPrintTask();
			base.Run();
		}

		#endregion BaseTaskHandler Item
	}
}
