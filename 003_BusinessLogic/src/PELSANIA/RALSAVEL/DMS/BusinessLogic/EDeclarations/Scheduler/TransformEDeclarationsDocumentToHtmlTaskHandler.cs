/*
 * This scheduler task turns one e-declaration document into HTML by calling its GetHtmlBody while
 * a caption is shown. It starts only when a document was given, and Run works only on that
 * document. The source folder and the cached document list are kept the same way as in the UPO
 * print task.
 */
using System;
using System.Collections.Generic;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler
{
	public class TransformEDeclarationsDocumentToHtmlTaskHandler : BaseSchedulerTaskHandler<BaseEDeclarationDocumentFoldersHolder>
	{
		private BaseEDeclarationDocumentFolder sourceFolder;
		private bool useFilteredDataFactory;

		public static TransformEDeclarationsDocumentToHtmlTaskHandler GetNewInstance(
			BaseEDeclarationDocumentFoldersHolder foldersHolder,
			BaseEDeclarationDocumentFolder sourceFolder,
			BaseEDeclarationDocument document,
			Boolean selected)
		{
			return (new TransformEDeclarationsDocumentToHtmlTaskHandler(foldersHolder, sourceFolder, document));
		}

		protected TransformEDeclarationsDocumentToHtmlTaskHandler(
			BaseEDeclarationDocumentFoldersHolder foldersHolder,
			BaseEDeclarationDocumentFolder sourceFolder,
			BaseEDeclarationDocument document)
			: base(foldersHolder)
		{
			// No argument is checked here, so SourceFolder may be null, and
			// GetDocumentsListForTask must not be called in that case.
			SourceFolder = sourceFolder;
			Document = document;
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

		private BaseEDeclarationDocument document;
		private BaseEDeclarationDocument Document
		{
			get { return document; }
			set { document = value; }
		}

		protected virtual List<BaseEDeclarationDocument> GetDocumentsListForTask()
		{
			if (DocumentsList == null)
			{
				DocumentsList = SourceFolder.GetDocumentsList(true);
			}
			return DocumentsList;
		}

		/// <summary>
		/// Exposes the progress view's cancel state to code outside the task.
		/// </summary>
		public Boolean IsCanceled
		{
			get { return this.ProgressView.IsCanceled(); }
		}
		
		private void DoTransformTask()
		{
			if (Document != null)
			{
				this.ProgressView.DoSetProgressCaption("Proszę czekać trwa transformacja deklaracji do postaci graficznej ...");
				this.ProgressView.DoSetProgressMaximum(0);

				Boolean success = true;

				// Cancellation is checked once, before the transformation. Returning here skips
				// the caption and maximum reset at the end of the method.
				if (this.ProgressView.IsCanceled())
				{
					return;
				}
				Document.GetHtmlBody();
				TaskProgressHelper.TemporaryTestSleep();
				this.ProgressView.DoIncrementProgress(success);
			}

			this.ProgressView.DoSetProgressCaption("");
			this.ProgressView.DoSetProgressMaximum(0);
		}

		#region BaseSchedulerTaskHandler Item

		public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
		{
			get { return EnumSchedulerTaskHandlerKinds.None; }
		}

		/// <summary>
		/// The document is the only precondition for starting.
		/// </summary>
		protected override Boolean OnBeforeStartTaskEx()
		{
			Boolean workingResult = Document != null;
			return workingResult;
		}

		#endregion BaseSchedulerTaskHandler Item

		#region BaseTaskHandler Item

		public override void Run()
		{
			DoTransformTask();
			base.Run();
		}

		#endregion BaseTaskHandler Item
	}
}
