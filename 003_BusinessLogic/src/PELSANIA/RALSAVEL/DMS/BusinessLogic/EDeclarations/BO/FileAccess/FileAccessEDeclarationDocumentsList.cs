/*
 * Builds the document list for a disk-backed folder by scanning that folder's directory for
 * top-level *.xml files and wrapping each one as a child document. Add, remove and clear all take
 * thisSyncLockObject. Add and remove also re-invoke themselves on the thread that owns
 * ControlForBindingListChangedEvent when needed, so bound controls only see changes on their own
 * thread. The folder class obtains a list through GetRelatedFolderDocumentsList, which loads with
 * change events switched off and then sends one reset notification. When DetailsObservation is
 * set, ReadDetails also runs after the load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering;
using Csla;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess
{
    /// <summary>
    /// FileAccessEDeclarationDocumentsList.
    /// </summary>
    [Serializable()]
    public class FileAccessEDeclarationDocumentsList : BaseEDeclarationDocumentsList
    {
        #region Constructors

        public FileAccessEDeclarationDocumentsList(BaseEDeclarationDocumentFolder relatedFolder)
            : base(relatedFolder)
        {
        }
        #endregion

        /// <summary>
        /// DetailsObservation is set before the fetch because DataPortal_Fetch reads it at the end
        /// to decide whether ReadDetails runs.
        /// </summary>
        internal static BaseEDeclarationDocumentsList GetRelatedFolderDocumentsList(BaseEDeclarationDocumentFolder relatedFolder, bool detailsObservation)
        {
            FileAccessEDeclarationDocumentsList result = new FileAccessEDeclarationDocumentsList(relatedFolder) { DetailsObservation = detailsObservation };
            // False stops per-item ListChanged events while files are added, null is passed
            // because this list reads the disk and not data rows, and true asks for one reset
            // notification once loading ends.
            result.DataPortal_Fetch( /*raiseListChangedEvents:*/ false, null, true);
            return result;
        }
        #region DataPortal partial methods

        /// <summary>
        /// When the caller is on another thread than the one owning
        /// ControlForBindingListChangedEvent, the method re-invokes itself there with the same
        /// arguments, so the whole load runs on that thread.
        /// </summary>
        protected override void DataPortal_Fetch(bool raiseListChangedEvents, List<DataRow> folderDataRows, bool callListChangedResetHandler)
        {
            ISynchronizeInvoke synchronizeInvokeInstance = ControlForBindingListChangedEvent;

            if ((synchronizeInvokeInstance != null) && synchronizeInvokeInstance.InvokeRequired)
            {
                synchronizeInvokeInstance.Invoke(new Action<bool, List<DataRow>, bool>(DataPortal_Fetch), new object[] { raiseListChangedEvents, folderDataRows, callListChangedResetHandler });
            }
            else
            {
                RaiseListChangedEvents = raiseListChangedEvents;
                AddDocumentsFromRelatedFolder();
                // Events are restored only when the caller suppressed them, and then at most one
                // reset is sent, so bound views refresh once rather than once per file.
                if (!RaiseListChangedEvents)
                {
                    RaiseListChangedEvents = true;
                    if (callListChangedResetHandler)
                    {
                        CallListChangedResetHandler();
                    }
                }
                if (DetailsObservation)
                {
                    ReadDetails();
                }
            }
        }
        #endregion

        /// <summary>
        /// A missing directory leaves the list empty. Subdirectories are not searched. The cast
        /// assumes RelatedFolder is a FileAccessEDeclarationDocumentFolder.
        /// </summary>
        private void AddDocumentsFromRelatedFolder()
        {
            ClearItems();
            string directoryPath = ((FileAccessEDeclarationDocumentFolder)RelatedFolder).DirectoryPath;

            if (Directory.Exists(directoryPath))
            {
                string[] filePaths = Directory.GetFiles(directoryPath, /*searchPattern:*/ "*.xml", SearchOption.TopDirectoryOnly);

                foreach (string filePath in filePaths)
                {
                    // No content is parsed per file here; DataPortal_Fetch decides afterwards
                    // whether ReadDetails runs for the whole list.
                    AddDocumentFromFilePath(filePath, /*detailsObservation:*/ false);
                }
            }
        }
        public BaseEDeclarationDocument AddDocumentFromFilePath(string filePath, bool detailsObservation)
        {
            // The workflow status comes from the name of the file's parent directory, looked up in
            // FoldersHolder, and may be null.
            Enumerators.EnumEDeclarationDocumentWorkflowStatusType? statusTypeID = FoldersHolder.GetEDeclarationDocumentWorkflowStatusTypeIDByFolderName(PELSANIA.RALSAVEL.DMS.Common.Helpers.PathHelper.GetParentDirectoryName( filePath ));
            BaseEDeclarationDocument result = FileAccessEDeclarationDocument.CreateDocumentMarkedAsChild(FoldersHolder, statusTypeID, filePath);
            ((FileAccessEDeclarationDocument)result).EnsureUseTestGateFromUpo();
            // Adding goes through the override, so the thread re-invocation and the lock also
            // apply to files added one at a time.
            AddDocument(result);

            if (detailsObservation)
            {
                result.ParseFileContentEncodedString();
            }
            return result;
        }

        /// <summary>
        /// thisSyncLockObject is shared with RemoveDocument and ClearItems, so none of the three
        /// interleave on the underlying list.
        /// </summary>
        public override void AddDocument(BaseEDeclarationDocument document)
        {
            ISynchronizeInvoke synchronizeInvokeInstance = ControlForBindingListChangedEvent;

            if ((synchronizeInvokeInstance != null) && synchronizeInvokeInstance.InvokeRequired)
            {
                synchronizeInvokeInstance.Invoke(new Action<BaseEDeclarationDocument>(AddDocument), new object[] { document });

            }
            else
            {
                lock (thisSyncLockObject)
                {
                    base.AddDocument(document);
                }
            }
        }
        public override void RemoveDocument(BaseEDeclarationDocument document)
        {
            ISynchronizeInvoke synchronizeInvokeInstance = ControlForBindingListChangedEvent;

            if ((synchronizeInvokeInstance != null) && synchronizeInvokeInstance.InvokeRequired)
            {
                synchronizeInvokeInstance.Invoke(new Action<BaseEDeclarationDocument>(RemoveDocument), new object[] { document });
            }
            else
            {
                lock (thisSyncLockObject)
                {
                    base.RemoveDocument(document);
                }
            }
        }
        /// <summary>
        /// Only locks and does not re-invoke. In the fetch path it is called from
        /// AddDocumentsFromRelatedFolder, which already runs on the owning thread.
        /// </summary>
        protected override void ClearItems()
        {
            lock (thisSyncLockObject)
            {
                base.ClearItems();
            }
        }
    }
}
