/*
 * Runs XML signing and signature removal for e-Declarations. It works either on a list of
 * documents bound for a destination workflow status, or on a set of file names with source and
 * destination directories and a destination file extension. Each public entry point fixes the
 * action flags and forwards to one of four private runners. Each runner checks its inputs, builds
 * a RunSignXMLActionRequest, starts it with a modal progress view and reads back its
 * ResultMessage. The certificate runners obtain a certificate first and stop if none is returned,
 * while the AuthorizationData runners start the request without that check. The document runners
 * also return StartTask's Boolean and can place the request at the front of a caller's task list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using Csla;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlSigning
{
	/// <summary>
	/// Holds no fields, so calls share no state here; every member is static.
	/// </summary>
	public static class SignerHelper
	{
		/// <summary>
		/// Signs with a certificate, passing useStaticCertificate as false to EnsureCertificate.
		/// Returns false with a null resultMessage when the list is null or empty, when the status
		/// type is null, or when no certificate is obtained; otherwise it returns StartTask's
		/// result.
		/// </summary>
		public static Boolean SignEDeclarationDocuments(BaseEDeclarationDocumentFoldersHolder foldersHolder, ICombinedProgressViewFactory combinedProgressViewFactory, List<BaseEDeclarationDocument> documentsList, BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType, Boolean? useTestGate, out String resultMessage, List<ITaskHandler> tasksFifo = null)
		{
			return RunSignXMLActionOnEDeclarationDocuments(foldersHolder, combinedProgressViewFactory, true,
				false, documentsList, destinationEDeclarationDocumentWorkflowStatusType, false, useTestGate, out resultMessage, tasksFifo);
		}

		/// <summary>
		/// Always sets isRemoveSignAction and also forwards the caller's isSignAction. When that is
		/// true, a certificate must be obtained before anything runs, and the request receives both
		/// flags set. useTestGate is passed as null.
		/// </summary>
		public static Boolean RemoveSignFromEDeclarationDocuments(BaseEDeclarationDocumentFoldersHolder foldersHolder, ICombinedProgressViewFactory combinedProgressViewFactory, Boolean isSignAction, List<BaseEDeclarationDocument> documentsList, BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType, out String resultMessage, List<ITaskHandler> tasksFifo = null)
		{
			return RunSignXMLActionOnEDeclarationDocuments(foldersHolder, combinedProgressViewFactory, isSignAction, true,
				documentsList, destinationEDeclarationDocumentWorkflowStatusType, false, null, out resultMessage, tasksFifo);
		}

		private static Boolean RunSignXMLActionOnEDeclarationDocuments(BaseEDeclarationDocumentFoldersHolder foldersHolder, ICombinedProgressViewFactory combinedProgressViewFactory, Boolean isSignAction, Boolean isRemoveSignAction, List<BaseEDeclarationDocument> documentsList, BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType, Boolean useStaticCertificate, Boolean? useTestGate, out String resultMessage, List<ITaskHandler> tasksFifo = null)
		{
			// Both outputs start at their failure values and are overwritten only when the request
			// actually runs.
			bool result = false;
			resultMessage = null;

			// Example: an empty documentsList, or both flags false, skips everything, so the
			// method returns false with resultMessage still null.
			if ((isSignAction || isRemoveSignAction) && destinationEDeclarationDocumentWorkflowStatusType != null && documentsList != null && documentsList.Any())
			{
				// Only a signing action needs a certificate; for removal alone the holder stays
				// null and is handed to the request as null.
				CertificateHolder certificateHolder = isSignAction ? new CertificateHolder(combinedProgressViewFactory.ViewsFactoryInstance) : null;

				// The short-circuit keeps EnsureCertificate from being called on a null holder
				// when isSignAction is false. A null return from EnsureCertificate abandons the
				// action with false and a null message.
				if (!isSignAction || (certificateHolder.EnsureCertificate(useStaticCertificate) != null))
				{
					RunSignXMLActionRequest request = new RunSignXMLActionRequest(foldersHolder, isSignAction, isRemoveSignAction, certificateHolder, useTestGate, documentsList, destinationEDeclarationDocumentWorkflowStatusType);
					request.ShowProgressViewParentAsModalDialog = true;

					// Index 0 puts this request at the head of the caller's list, which StartTask
					// then receives; without a list, null is passed.
					if (tasksFifo != null)
						tasksFifo.Insert(0, request);

					result = request.StartTask(ProgressViewHelper.CreateProgressView(combinedProgressViewFactory), tasksFifo);
					// A Result of any other type, or a null one, leaves resultMessage null even
					// when StartTask reported success.
					RunSignXMLActionResult runSignXMLActionResult = request.Result as RunSignXMLActionResult;
					resultMessage = (runSignXMLActionResult != null) ? runSignXMLActionResult.ResultMessage : null;
				}
			}

			return result;
		}

		/// <summary>
		/// Builds a fresh file-access folders holder from the views factory and uses that same
		/// factory as the progress view factory, so callers need no holder of their own.
		/// </summary>
		public static String SignEDeclarationFiles(IViewsFactory viewsFactoryInstance, String separatedFilesNames, String destinationFileExtension, String sourceDirectoryPath, String destinationDirectoryPath)
		{
			return SignEDeclarationFiles(BaseEDeclarationDocumentFoldersHolder.GetNewFileAccessNoMainViewInstance(viewsFactoryInstance), viewsFactoryInstance, separatedFilesNames, destinationFileExtension, sourceDirectoryPath, destinationDirectoryPath);
		}

		private static String SignEDeclarationFiles(BaseEDeclarationDocumentFoldersHolder foldersHolder, ICombinedProgressViewFactory combinedProgressViewFactory, String separatedFilesNames, String destinationFileExtension, String sourceDirectoryPath, String destinationDirectoryPath)
		{
			return RunSignXMLActionOnEDeclarationFiles(foldersHolder, combinedProgressViewFactory, true,
				false, separatedFilesNames, destinationFileExtension, sourceDirectoryPath, destinationDirectoryPath, false);
		}

		/// <summary>
		/// Mirror of SignEDeclarationFiles with the flags reversed: removal only, and no
		/// certificate is requested.
		/// </summary>
		public static String RemoveSignFromEDeclarationFiles(IViewsFactory viewsFactoryInstance, String separatedFilesNames, String destinationFileExtension, String sourceDirectoryPath, String destinationDirectoryPath)
		{
			return RemoveSignFromEDeclarationFiles(BaseEDeclarationDocumentFoldersHolder.GetNewFileAccessNoMainViewInstance(viewsFactoryInstance), viewsFactoryInstance, separatedFilesNames, destinationFileExtension, sourceDirectoryPath, destinationDirectoryPath);
		}

		private static String RemoveSignFromEDeclarationFiles(BaseEDeclarationDocumentFoldersHolder foldersHolder, ICombinedProgressViewFactory combinedProgressViewFactory, String separatedFilesNames, String destinationFileExtension, String sourceDirectoryPath, String destinationDirectoryPath)
		{
			return RunSignXMLActionOnEDeclarationFiles(foldersHolder, combinedProgressViewFactory, false,
				true, separatedFilesNames, destinationFileExtension, sourceDirectoryPath, destinationDirectoryPath, false);
		}

		/// <summary>
		/// Returns only the message: StartTask's Boolean is discarded and no task list is passed,
		/// so a null return covers skipped input, a missing certificate and a missing result alike.
		/// </summary>
		private static String RunSignXMLActionOnEDeclarationFiles(BaseEDeclarationDocumentFoldersHolder foldersHolder, ICombinedProgressViewFactory combinedProgressViewFactory, Boolean isSignAction, Boolean isRemoveSignAction, String separatedFilesNames, String destinationFileExtension, String sourceDirectoryPath, String destinationDirectoryPath, Boolean useStaticCertificate)
		{
			String resultMessage = null;


			// A null or empty separatedFilesNames returns null before any certificate is
			// requested.
			if ((isSignAction || isRemoveSignAction) && !String.IsNullOrEmpty(separatedFilesNames))
			{
				CertificateHolder certificateHolder = isSignAction ? new CertificateHolder(combinedProgressViewFactory.ViewsFactoryInstance) : null;

				if (!isSignAction || (certificateHolder.EnsureCertificate(useStaticCertificate) != null))
				{
					RunSignXMLActionRequest request = new RunSignXMLActionRequest(foldersHolder, isSignAction, isRemoveSignAction, certificateHolder, separatedFilesNames, destinationFileExtension, sourceDirectoryPath, destinationDirectoryPath);
					request.ShowProgressViewParentAsModalDialog = true;
					request.StartTask(ProgressViewHelper.CreateProgressView(combinedProgressViewFactory), null);
					RunSignXMLActionResult runSignXMLActionResult = request.Result as RunSignXMLActionResult;
					resultMessage = (runSignXMLActionResult != null) ? runSignXMLActionResult.ResultMessage : null;
				}
			}

			return resultMessage;
		}
        #region Signing Using AuthorizationData

		/// <summary>
		/// Same flow as SignEDeclarationDocuments, but the request carries an
		/// AuthorizationDataHolder in place of a certificate holder.
		/// </summary>
		public static Boolean SignEDeclarationDocumentsUsingAuthorizationData(BaseEDeclarationDocumentFoldersHolder foldersHolder, ICombinedProgressViewFactory combinedProgressViewFactory,
			List<BaseEDeclarationDocument> documentsList, BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType,
			Boolean? useTestGate, out String resultMessage, List<ITaskHandler> tasksFifo = null)
		{
			return RunSignXMLUsingAuthorizationDataActionOnEDeclarationDocuments(foldersHolder, combinedProgressViewFactory, true,
				false, documentsList, destinationEDeclarationDocumentWorkflowStatusType, false, useTestGate, out resultMessage, tasksFifo);
		}

		/// <summary>
		/// As with RemoveSignFromEDeclarationDocuments, the caller's isSignAction is forwarded
		/// alongside the fixed removal flag. When it is true, an AuthorizationDataHolder is created
		/// as well.
		/// </summary>
		public static Boolean RemoveSignAuthorizationDataFromEDeclarationDocuments(BaseEDeclarationDocumentFoldersHolder foldersHolder, ICombinedProgressViewFactory combinedProgressViewFactory, Boolean isSignAction, List<BaseEDeclarationDocument> documentsList, BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType, out String resultMessage, List<ITaskHandler> tasksFifo = null)
		{
			return RunSignXMLUsingAuthorizationDataActionOnEDeclarationDocuments(foldersHolder, combinedProgressViewFactory, isSignAction, true,
				documentsList, destinationEDeclarationDocumentWorkflowStatusType, false, null, out resultMessage, tasksFifo);
		}

		/// <summary>
		/// Unlike the certificate runner, nothing is checked on the holder: once the inputs pass
		/// the guard, the request is built and started, so the outcome rests entirely on StartTask
		/// and the request's Result.
		/// </summary>
		private static Boolean RunSignXMLUsingAuthorizationDataActionOnEDeclarationDocuments(BaseEDeclarationDocumentFoldersHolder foldersHolder, ICombinedProgressViewFactory combinedProgressViewFactory, Boolean isSignAction, Boolean isRemoveSignAction, List<BaseEDeclarationDocument> documentsList, BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType, Boolean useStaticCertificate, Boolean? useTestGate, out String resultMessage, List<ITaskHandler> tasksFifo = null)
		{
			bool result = false;
			resultMessage = null;

			if ((isSignAction || isRemoveSignAction) && destinationEDeclarationDocumentWorkflowStatusType != null && documentsList != null && documentsList.Any())
			{
				// The AuthorizationDataHolder goes into the same request constructor the
				// certificate path uses; for removal alone it is null.
				AuthorizationDataHolder certificateHolder = isSignAction ? new AuthorizationDataHolder(combinedProgressViewFactory.ViewsFactoryInstance) : null;
				RunSignXMLActionRequest request = new RunSignXMLActionRequest(foldersHolder, isSignAction, isRemoveSignAction, certificateHolder, useTestGate, documentsList, destinationEDeclarationDocumentWorkflowStatusType);
				request.ShowProgressViewParentAsModalDialog = true;

				// Same queueing rule as the certificate runner: the request heads the caller's
				// list before StartTask receives it.
				if (tasksFifo != null)
					tasksFifo.Insert(0, request);

				result = request.StartTask(ProgressViewHelper.CreateProgressView(combinedProgressViewFactory), tasksFifo);
				RunSignXMLActionResult runSignXMLActionResult = request.Result as RunSignXMLActionResult;
				resultMessage = (runSignXMLActionResult != null) ? runSignXMLActionResult.ResultMessage : null;
			}

			return result;
		}

		/// <summary>
		/// Creates its own file-access folders holder, as SignEDeclarationFiles does, and reuses
		/// the views factory for progress.
		/// </summary>
		public static String SignEDeclarationFilesUsingAuthorizationData(IViewsFactory viewsFactoryInstance, String separatedFilesNames,
			String destinationFileExtension, String sourceDirectoryPath, String destinationDirectoryPath)
		{
			return SignUsingAuthorizationDataEDeclarationFiles(BaseEDeclarationDocumentFoldersHolder.GetNewFileAccessNoMainViewInstance(viewsFactoryInstance),
				viewsFactoryInstance, separatedFilesNames, destinationFileExtension, sourceDirectoryPath, destinationDirectoryPath);
		}

		private static String SignUsingAuthorizationDataEDeclarationFiles(BaseEDeclarationDocumentFoldersHolder foldersHolder, ICombinedProgressViewFactory combinedProgressViewFactory,
			String separatedFilesNames, String destinationFileExtension, String sourceDirectoryPath, String destinationDirectoryPath)
		{
			return RunSignXMLUsingAuthorizationDataActionOnEDeclarationFiles(foldersHolder, combinedProgressViewFactory, true,
				false, separatedFilesNames, destinationFileExtension, sourceDirectoryPath, destinationDirectoryPath, true);
		}

		public static String RemoveAuthorizationDataFromEDeclarationFiles(IViewsFactory viewsFactoryInstance, String separatedFilesNames,
			String destinationFileExtension, String sourceDirectoryPath, String destinationDirectoryPath)
		{
			return RemoveAuthorizationDataFromEDeclarationFiles(BaseEDeclarationDocumentFoldersHolder.GetNewFileAccessNoMainViewInstance(viewsFactoryInstance),
				viewsFactoryInstance, separatedFilesNames, destinationFileExtension, sourceDirectoryPath, destinationDirectoryPath);
		}

		private static String RemoveAuthorizationDataFromEDeclarationFiles(BaseEDeclarationDocumentFoldersHolder foldersHolder, ICombinedProgressViewFactory combinedProgressViewFactory,
			String separatedFilesNames, String destinationFileExtension, String sourceDirectoryPath, String destinationDirectoryPath)
		{
			return RunSignXMLUsingAuthorizationDataActionOnEDeclarationFiles(foldersHolder, combinedProgressViewFactory, false,
				true, separatedFilesNames, destinationFileExtension, sourceDirectoryPath, destinationDirectoryPath, false);
		}

		/// <summary>
		/// File-based counterpart of the AuthorizationData document runner: returns just the
		/// ResultMessage, ignores StartTask's Boolean and passes no task list.
		/// </summary>
		private static String RunSignXMLUsingAuthorizationDataActionOnEDeclarationFiles(BaseEDeclarationDocumentFoldersHolder foldersHolder, ICombinedProgressViewFactory combinedProgressViewFactory, Boolean isSignAction, Boolean isRemoveSignAction, String separatedFilesNames, String destinationFileExtension, String sourceDirectoryPath, String destinationDirectoryPath, Boolean useStaticCertificate)
		{
			String resultMessage = null;

			// A null or empty separatedFilesNames returns null without creating any holder or
			// request.
			if ((isSignAction || isRemoveSignAction) && !String.IsNullOrEmpty(separatedFilesNames))
			{
				AuthorizationDataHolder certificateHolder = isSignAction ? new AuthorizationDataHolder(combinedProgressViewFactory.ViewsFactoryInstance) : null;
				RunSignXMLActionRequest request = new RunSignXMLActionRequest(foldersHolder, isSignAction, isRemoveSignAction, certificateHolder, separatedFilesNames, destinationFileExtension, sourceDirectoryPath, destinationDirectoryPath);
				request.ShowProgressViewParentAsModalDialog = true;
				request.StartTask(ProgressViewHelper.CreateProgressView(combinedProgressViewFactory), null);
				RunSignXMLActionResult runSignXMLActionResult = request.Result as RunSignXMLActionResult;
				resultMessage = (runSignXMLActionResult != null) ? runSignXMLActionResult.ResultMessage : null;
			}

			return resultMessage;
		}
        #endregion
	}
}
