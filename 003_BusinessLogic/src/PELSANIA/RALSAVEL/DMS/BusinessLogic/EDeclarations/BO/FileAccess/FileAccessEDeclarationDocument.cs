/*
 * Keeps the state of an e-declaration document in the file system rather than in stored fields: a
 * prefix on the file name records whether the test gateway was used, a signed extension marks a
 * signed file, and a dot segment before ".xml" carries the reference id. Two companion files hold
 * the rest: a ".err" file next to the document keeps the validation error text, and "<refId>.xml"
 * in the Sent folder's UPO subdirectory keeps the UPO data. The Get...StatusData methods rebuild
 * status objects from these names and files, and the lazy status getters cache the results.
 * SetDocumentWorkflowStatus renames, moves or rewrites the file, then updates properties and
 * companion files from the request. FilePath must change before companion files are written,
 * because their paths are derived from it.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using Csla;
using System;
using System.IO;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess
{
    /// <summary>
    /// FileAccess Document
    /// </summary>
    [Serializable()]
    public class FileAccessEDeclarationDocument : BaseEDeclarationDocument
    {
        /// <summary>
        /// CSLA registration of the full path; the setter below derives FileName from it, so path
        /// and name stay in step.
        /// </summary>
        protected static PropertyInfo<string> propertyInfoFilePath = RegisterProperty<string>(typeof(FileAccessEDeclarationDocument), new PropertyInfo<string>("FilePath"));

        protected override EDeclarationDocumentValidationStatusData LastValidationStatus
        {
            get
            {
                // The validation status is rebuilt from disk only while the field is still absent.
                // If GetLastValidationStatusData returns null, nothing is loaded, so the next read
                // tries again.
                if (!FieldManager.FieldExists(propertyInfoLastValidationStatus))
                {
                    EDeclarationDocumentValidationStatusData fieldValue = GetLastValidationStatusData();
                    if (fieldValue != null)
                    {
                        LoadProperty(propertyInfoLastValidationStatus, fieldValue);
                    }
                }
                return base.LastValidationStatus;
            }
            set
            {
                base.LastValidationStatus = value;
            }
        }

        protected override EDeclarationDocumentSendStatusData LastSendStatus
        {
            get
            {
                // This lazy load works the same way as LastValidationStatus: the send status is
                // derived from the workflow status and the ref id in the file name, and it is only
                // loaded when non-null.
                if (!FieldManager.FieldExists(propertyInfoLastSendStatus))
                {
                    EDeclarationDocumentSendStatusData fieldValue = GetLastSendStatusData();
                    if (fieldValue != null)
                    {
                        LoadProperty(propertyInfoLastSendStatus, fieldValue);
                    }
                }
                return base.LastSendStatus;
            }
            set
            {
                base.LastSendStatus = value;
            }
        }

        /// <summary>
        /// Whether this document data was sent to test(or alpha) e-Declarations Gateway.
        /// </summary>
        public override bool? UseTestGate
        {
            get
            {
                // No stored flag exists: the answer comes only from the file-name prefix. The true
                // prefix is checked first, and a name with neither prefix gives null (unknown).
                bool? useTestGate = null;

                string fileName = FileName;
                if (Strings.IsTextStartedWithPrefix(fileName, DefaultUseTestGateTrueFilePrefix))
                {
                    useTestGate = true;
                }
                else if (Strings.IsTextStartedWithPrefix(fileName, DefaultUseTestGateFalseFilePrefix))
                {
                    useTestGate = false;
                }

                return useTestGate;
            }
        }

        public string FilePath
        {
            get
            {
                return GetProperty(propertyInfoFilePath);
            }
            protected set
            {
                // FileName is refreshed from the new path on each set. This keeps UseTestGate and
                // GetUpoFileName, which read the name or path, consistent with the file actually
                // on disk.
                ThreadSafeSetProperty(propertyInfoFilePath, value);
                FileName = PathHelper.GetFileName(value);
            }
        }

        /// <returns>True if document was moved(changed file path), then reload.</returns>
        public bool EnsureUseTestGateFromUpo()
        {
            bool isMoved = false;

            // Only documents in ProcessingCompletedCorrectlyStatus whose name has no test-gate
            // prefix yet are handled; every other document returns false without touching the
            // disk.
            if (EDeclarationDocumentWorkflowStatusTypeID == EnumEDeclarationDocumentWorkflowStatusType.ProcessingCompletedCorrectlyStatus && !UseTestGate.HasValue)
            {
                bool? useTestGate = GetUseTestGateFromUpo();
                if (useTestGate != null)
                {
                    string originalFilePath = FilePath;
                    string directoryPath = PathHelper.GetParentDirectoryPath(originalFilePath);
                    string fileName = PathHelper.GetFileName(originalFilePath);

                    // The prefix is prepended in the same directory. For example,
                    // "dir\abc.12347.xml" with a true answer becomes "dir\" +
                    // DefaultUseTestGateTrueFilePrefix + "abc.12347.xml". The ref id segment is
                    // untouched, so the UPO link survives.
                    fileName = (useTestGate.Value ? DefaultUseTestGateTrueFilePrefix : DefaultUseTestGateFalseFilePrefix) + fileName;

                    string destinationFilePath = PathHelper.CombineEx(directoryPath, fileName);

                    // FilePath is only updated when the move reports success, so a failed move
                    // leaves the object pointing at the old file.
                    if (FileHelper.DelayedEnsureFileMove(originalFilePath, destinationFilePath))
                    {
                        FilePath = destinationFilePath;
                        isMoved = true;
                    }
                }
            }

            return isMoved;
        }

        /// <summary>
        /// Cache for the UPO path. Null means not resolved yet. A path is cached only when the file
        /// exists, so a missing UPO is looked up again on each read.
        /// </summary>
        private string upoFilePath = null;

        public string UpoFilePath
        {
            get
            {
                if (upoFilePath == null)
                {
                    // This local shadows the field; the field is assigned explicitly through
                    // this.upoFilePath only after the existence check.
                    string upoFilePath = GetUpoFilePath();
                    if (!string.IsNullOrEmpty(upoFilePath) && File.Exists(upoFilePath))
                    {
                        this.upoFilePath = upoFilePath;
                    }
                }
                return upoFilePath;
            }
            protected set
            {
                upoFilePath = value;
            }
        }

        /// <summary>
        /// Cache for the ".err" companion path, with the same rule: null until an existing file is
        /// found, so a missing file is looked up again on every read.
        /// </summary>
        private string errorFilePath = null;

        public string ErrorFilePath
        {
            get
            {
                if (errorFilePath == null)
                {
                    // The path is FilePath plus ".err", resolved from whatever FilePath holds when
                    // the cache is first filled.
                    string errorFilePath = GetErrorFilePath(FilePath);
                    if (!string.IsNullOrEmpty(errorFilePath) && File.Exists(errorFilePath))
                    {
                        this.errorFilePath = errorFilePath;
                    }
                }
                return errorFilePath;
            }
            protected set
            {
                errorFilePath = value;
            }
        }

        public FileAccessEDeclarationDocument(BaseEDeclarationDocumentFoldersHolder foldersHolder)
            : base(foldersHolder)
        {
        }

        protected bool EnsureClearUpoOrErrorsAction()
        {
            // The UPO file is removed first. The error file is only attempted if that succeeded,
            // and the first failure ends the run with false.
            bool isSuccess = true;

            if (isSuccess && !string.IsNullOrEmpty(UpoFilePath))
            {
                isSuccess = FileHelper.DelayedEnsureFileDelete(UpoFilePath);
                // The cache is reset even when the delete failed. The getter then looks again, and
                // it re-caches the path if the file still exists.
                UpoFilePath = null;
            }

            if (isSuccess && !string.IsNullOrEmpty(ErrorFilePath))
            {
                isSuccess = FileHelper.DelayedEnsureFileDelete(ErrorFilePath);
                ErrorFilePath = null;
                // Without the error file the rebuilt validation status would lose its message, so
                // the cached status is also dropped and will be lazily rebuilt.
                LastValidationStatus = null;
            }

            return isSuccess;
        }

        public override bool DeleteDocument(bool deletePermanently)
        {
            // Companion files are only cleared after the main file was deleted, because &&
            // short-circuits.
            return FileHelper.DelayedEnsureFileDelete(FilePath)
                    && EnsureClearUpoOrErrorsAction();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public override bool SetDocumentWorkflowStatus(SetDocumentWorkflowStatusRequest request)
        {
            // Each missing input below (request, destination status, destination folder, its
            // holder, current status, current folder) makes the method return false with no file
            // touched.
            bool isSuccess = false;

            if (request != null)
            {
                BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType = request.DestinationEDeclarationDocumentWorkflowStatusType;
                if (destinationEDeclarationDocumentWorkflowStatusType != null)
                {
                    BaseEDeclarationDocumentFolder requestDestinationFolder = request.GetDestinationFolder(FoldersHolder);
                    if (requestDestinationFolder != null)
                    {
                        BaseEDeclarationDocumentFoldersHolder requestDestinationFoldersHolder = requestDestinationFolder.FoldersHolder;
                        if (requestDestinationFoldersHolder != null)
                        {
                            BaseEDeclarationDocumentWorkflowStatusType documentEDeclarationDocumentWorkflowStatusType = requestDestinationFoldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EDeclarationDocumentWorkflowStatusTypeID);

                            // The change goes ahead only when the current status is known to the
                            // destination holder, and either the status actually changes or the
                            // request is a change-sign action, which may keep the same status.
                            if (documentEDeclarationDocumentWorkflowStatusType != null
                            && (request.IsChangeSignAction || !documentEDeclarationDocumentWorkflowStatusType.Equals(destinationEDeclarationDocumentWorkflowStatusType)))
                            {
                                // This is the folder the document currently belongs to; it is used
                                // after success to remove the document from that folder's list.
                                BaseEDeclarationDocumentFolder documentFolder = requestDestinationFoldersHolder.GetFolderByEDeclarationDocumentWorkflowStatusTypeID(EDeclarationDocumentWorkflowStatusTypeID);
                                if (documentFolder != null)
                                {
                                    try
                                    {
                                        bool removeRefId = request.RemoveRefId;

                                        string originalFilePath = FilePath;

                                        string destinationFileName = null;
                                        string currentReferenceId = GetRefId();

                                        string wantedReferenceId = request.SendStatus == null ? null : request.SendStatus.RefId;
                                        if (request.RemoveRefId)
                                        {
                                            destinationFileName = FileName;
                                            if (!string.IsNullOrEmpty(currentReferenceId))
                                            {
                                                // Removing the ref id strips ".<refId>.xml" and then
                                                // any test-gate prefix, and marks the name as
                                                // signed. For example, with ref id 12347, TruePrefix
                                                // + "abc.12347.xml" becomes "abc" +
                                                // DefaultSignedDestinationFileExtension.
                                                destinationFileName = Strings.Replace(destinationFileName, "." + currentReferenceId + ".xml", "", StringComparison.InvariantCultureIgnoreCase); //example: xxx.12347.WAP === xxx.12347.xml
                                            }
                                            // || means the false prefix is only tried when no true
                                            // prefix was removed.
                                            bool removed = Strings.EnsureRemovePrefix(ref destinationFileName, DefaultUseTestGateTrueFilePrefix) || Strings.EnsureRemovePrefix(ref destinationFileName, DefaultUseTestGateFalseFilePrefix);
                                            destinationFileName += DefaultSignedDestinationFileExtension;
                                        }
                                        else if (!string.IsNullOrEmpty(wantedReferenceId) && (string.IsNullOrEmpty(currentReferenceId) || !wantedReferenceId.Equals(currentReferenceId, StringComparison.InvariantCultureIgnoreCase)))
                                        {
                                            // A new or different ref id (compared
                                            // case-insensitively) replaces the signed extension
                                            // with ".<refId>.xml". For example, "abc" + signed
                                            // extension with wanted id 555 becomes "abc.555.xml".
                                            // GetRefId reads the id back from exactly this shape.
                                            destinationFileName = Strings.Replace(FileName, DefaultSignedDestinationFileExtension, "", StringComparison.InvariantCultureIgnoreCase);
                                            destinationFileName = (destinationFileName + "." + wantedReferenceId + ".xml");
                                        }

                                        if (string.IsNullOrEmpty(destinationFileName)) //other options, and fallback to file without id.
                                        {
                                            // Name choice when no ref id rule applied: with no
                                            // sign status, or with both remove and sign set, the
                                            // name is kept; with remove-sign only, the signed
                                            // extension is stripped; otherwise the signed
                                            // extension is appended.
                                            destinationFileName = request.SignStatus == null || (request.IsRemoveSignAction && request.IsSignAction) ? FileName : (request.IsRemoveSignAction && !request.IsSignAction ?
                                                Strings.Replace(FileName, DefaultSignedDestinationFileExtension, "", StringComparison.InvariantCultureIgnoreCase) :
                                                (FileName + DefaultSignedDestinationFileExtension)
                                            );

                                            // A move to the outbox that carries a send status gets
                                            // the test-gate prefix. request.SendStatus.UseTestGate
                                            // must have a value here, and an exception would be
                                            // caught below and return false.
                                            if (request.SendStatus != null && destinationEDeclarationDocumentWorkflowStatusType.EDeclarationDocumentWorkflowStatusTypeID == EnumEDeclarationDocumentWorkflowStatusType.OutboxStatus)
                                            {
                                                destinationFileName = (request.SendStatus.UseTestGate.Value ? DefaultUseTestGateTrueFilePrefix : DefaultUseTestGateFalseFilePrefix) + destinationFileName;
                                            }
                                        }

                                        // The destination must be a file-access folder; its
                                        // directory becomes the new parent of the file.
                                        string destinationParentDirectoryPath = ((FileAccessEDeclarationDocumentFolder)requestDestinationFolder).DirectoryPath;
                                        string destinationFilePath = PathHelper.CombineEx(destinationParentDirectoryPath, destinationFileName);

                                        // With no sign status the file is just moved. With one,
                                        // the signed bytes are written to the destination and the
                                        // original is then deleted, unless it is the same path
                                        // compared case-insensitively, so the freshly written file
                                        // is not removed.
                                        isSuccess = request.SignStatus == null ? FileHelper.DelayedEnsureFileMove(originalFilePath, destinationFilePath)
                                                        : FileHelper.SaveFileContentBinaryData(destinationFilePath, request.SignStatus.GetUnchangedBinaryData()) && (originalFilePath.Equals(destinationFilePath, StringComparison.InvariantCultureIgnoreCase) || FileHelper.DelayedEnsureFileDelete(originalFilePath));

                                        if (isSuccess)
                                        {
                                            // The document leaves its old folder's list before its
                                            // properties change and is added to the destination
                                            // list at the end.
                                            documentFolder.FolderDocumentsList.RemoveDocument(this);

                                            // This runs while FilePath still names the old file,
                                            // so it finds the old ".err" file and the UPO for the
                                            // old ref id. Its result is not checked.
                                            EnsureClearUpoOrErrorsAction();

                                            if (!request.LeaveSelectionUnchanged)
                                            {
                                                Selected = false;
                                            }

                                            EDeclarationDocumentWorkflowStatusTypeID = destinationEDeclarationDocumentWorkflowStatusType.EDeclarationDocumentWorkflowStatusTypeID;
                                            FilePath = destinationFilePath; //Must be set after moving and before UPO!!!!

                                            // ModifiedDate is taken from the last write time of
                                            // the file at its new path.
                                            ModifiedDate = Strings.GetNullableUtcAsLocalTimeValue(File.GetLastWriteTimeUtc(FilePath)).Value;

                                            if (request.ValidationStatus != null)
                                            {
                                                if (!request.ValidationStatus.ValidationSuccess && !string.IsNullOrEmpty(request.ValidationStatus.ValidationMessage))
                                                {
                                                    // The error text is only written for a failed
                                                    // validation that has a message. It goes to "<new
                                                    // path>.err", which is why FilePath had to be
                                                    // updated first.
                                                    WriteDocumentValidationErrorMessage(request.ValidationStatus.ValidationMessage);
                                                }

                                                LastValidationStatus = request.ValidationStatus; 
                                            }

                                            // Removing the ref id clears the send status and skips
                                            // the UPO write; without a ref id there would be no
                                            // UPO file name.
                                            if (removeRefId)
                                            {
                                                LastSendStatus = null;
                                            }
                                            else
                                            {
                                                if (request.SendStatus != null)
                                                {
                                                    LastSendStatus = request.SendStatus;
                                                }

                                                if (request.UpoReceiveStatus != null)
                                                {
                                                    // The UPO file name comes from the ref id of the new
                                                    // FilePath, so the UPO lands under Sent\UPO as
                                                    // "<refId>.xml".
                                                    WriteDocumentUPOBinaryData(request.UpoReceiveStatus.GetUnchangedBinaryData());
                                                }
                                            }

                                            requestDestinationFolder.FolderDocumentsList.AddDocument(this);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any failure during the file work or the state update is
                                        // logged and reported as false; no rollback happens here.
                                        Log.WriteError(ex);
                                        isSuccess = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return isSuccess;
        }

        private byte[] GetFileContentBinaryData(out DateTime? createdDate)
        {
            // Reads the whole current file; the helper also reports the file's created date.
            return FileHelper.GetFileContentBytes(FilePath, out createdDate);
        }

        internal override string GetExtensionEnsuredForSaveFileName()
        {
            return EnsureSaveFileNameExtension(FileName);
        }

        internal override string GetExtensionEnsuredForSaveUpoFileName()
        {
            // The UPO save name is the ref id plus ".xml", so it is null for a document without a
            // ref id.
            return EnsureSaveFileNameExtension(GetUpoFileName());
        }

        public override string GetLastValidationErrorMessage()
        {
            // Builds the message from a freshly rebuilt status, not from the cached
            // LastValidationStatus.
            return GetValidationErrorMessage(GetLastValidationStatusData());
        }

        public override string GetRefId()
        {
            string refId = null;

            string filePath = FilePath;
            // Signed files carry no ref id: a name ending with the signed extension, or an empty
            // path, gives null.
            if (string.IsNullOrEmpty(filePath) || filePath.EndsWith(DefaultSignedDestinationFileExtension, StringComparison.InvariantCultureIgnoreCase))
            {
                refId = null;
            }
            else
            {
                // Only the last extension is dropped, so the ref id is the extension that remains.
                // For example, "C:\out\abc.12347.xml" gives "abc.12347" and then "12347".
                // "abc.xml" gives "abc", which has no extension, so the result is null.
                string destinationFileNameWithoutLastExtension = PathHelper.GetFileNameWithoutExtension(filePath); // xxx.12347
                if (!string.IsNullOrEmpty(destinationFileNameWithoutLastExtension) && Path.HasExtension(destinationFileNameWithoutLastExtension))
                {
                    refId = Path.GetExtension(destinationFileNameWithoutLastExtension).TrimStart('.'); // xxx.12347
                }
            }
            return refId;
        }

        private string GetUpoFileName()
        {
            string refId = GetRefId(); //RefId of File is equal to RefId of UPO
            // For example, ref id 12347 gives "12347.xml"; no ref id gives null.
            return string.IsNullOrEmpty(refId) ? null : (refId + ".xml");
        }

        private string GetUpoFilePath()
        {
            string path = null;
            string fileName = GetUpoFileName();
            // Null is returned when there is no ref id or no UPO directory.
            if (!string.IsNullOrEmpty(fileName))
            {
                string upoDirectoryPath = GetUpoDirectoryPath();
                if (!string.IsNullOrEmpty(upoDirectoryPath))
                {
                    path = PathHelper.CombineEx(upoDirectoryPath, fileName);
                }
            }
            return path;
        }

        private string GetUpoDirectoryPath()
        {
            // UPO files are always kept under the Sent folder's "UPO" subdirectory, whatever
            // folder the document is in now. The Sent folder is cast to a file-access folder to
            // get its directory.
            string path = PathHelper.CombineEx(((FileAccessEDeclarationDocumentFolder)FoldersHolder.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.SentFolder)).DirectoryPath, "UPO");
            return path;
        }

        private byte[] GetDocumentUpoBinaryData(out DateTime? createdDate)
        {
            // Both outputs are null when no UPO file exists.
            createdDate = null;
            byte[] documentUpoBinaryData = null;
            if (!string.IsNullOrEmpty(UpoFilePath))
            {
                documentUpoBinaryData = FileHelper.GetFileContentBytes(UpoFilePath, out createdDate);
            }

            return documentUpoBinaryData;
        }

        private bool WriteDocumentUPOBinaryData(byte[] upoBinaryData)
        {
            bool isSuccess = false;
            // Null data writes nothing and returns false.
            if (upoBinaryData != null)
            {
                try
                {
                    string upoFilePath = GetUpoFilePath();
                    string upoDirectoryPath = Path.GetDirectoryName(upoFilePath);
                    // The UPO subdirectory may not exist yet, so it is ensured before saving.
                    // Exceptions are logged and leave the result false.
                    PathHelper.EnsureDirectory(upoDirectoryPath);

                    isSuccess = FileHelper.SaveFileContentBinaryData(upoFilePath, upoBinaryData);
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                }
            }

            return isSuccess;
        }

        private string GetDocumentValidationErrorMessage(out DateTime? createdDate)
        {
            string message = null;

            createdDate = null;
            if (!string.IsNullOrEmpty(ErrorFilePath))
            {
                // The error file is read as text with
                // EDeclarationValidationMessageDefaultEncoding; its date is the file's last write
                // time, not a creation time.
                FileContent fileData = FileHelper.GetFileContentWithEncodedString(ErrorFilePath, false, EDeclarationValidationMessageDefaultEncoding, true, null, false);
                message = fileData?.EncodedString;

                if (fileData != null && fileData.Info != null)
                {
                    createdDate = fileData.Info.LastWriteTime;
                }
            }

            return message;
        }

        private bool WriteDocumentValidationErrorMessage(string errorMessage)
        {
            bool isSuccess = false;

            // An empty message writes no file and returns false.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                try
                {
                    isSuccess = FileHelper.SaveFileContentEncodedString(GetErrorFilePath(FilePath), errorMessage, EDeclarationValidationMessageDefaultEncoding);
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                }
            }

            return isSuccess;
        }

        private static string GetErrorFilePath(string filePath)
        {
            // The error file sits beside the document. For example, "C:\x\abc.xml" gives
            // "C:\x\abc.xml.err".
            return filePath + ".err";
        }

        internal static BaseEDeclarationDocument CreateDocumentMarkedAsChild(BaseEDeclarationDocumentFoldersHolder foldersHolder, EnumEDeclarationDocumentWorkflowStatusType? eDeclarationDocumentWorkflowStatusTypeID, string filePath)
        {
            // Factory for documents found on disk. The object is filled by the private fetch and
            // then marked as a CSLA child, so a parent collection manages it.
            FileAccessEDeclarationDocument result = new FileAccessEDeclarationDocument(foldersHolder);
            result.DataPortal_Fetch(eDeclarationDocumentWorkflowStatusTypeID, filePath);
            result.MarkAsChild();
            return result;
        }

        private void DataPortal_Fetch(EnumEDeclarationDocumentWorkflowStatusType? eDeclarationDocumentWorkflowStatusTypeID, string filePath)
        {
            // LoadProperty sets values without the CSLA rules or change tracking that a normal
            // property set would run.
            LoadProperty(propertyInfoModifiedDate, Strings.GetNullableUtcAsLocalTimeValue(File.GetLastWriteTimeUtc(filePath)).Value);
            LoadProperty(propertyInfoFilePath, filePath);
            LoadProperty(propertyInfoFileName, PathHelper.GetFileName(filePath));
            // FileName must already be loaded here, because UseTestGate reads it. With a test-gate
            // prefix the GUID is taken from the name as the second simple word, otherwise as the
            // first.
            LoadProperty(propertyInfoPrimitiveDocumentGuid, PathHelper.GetFileNameFirstOrSecondSimpleWord(filePath, UseTestGate != null));
            StatusName = EnsureStatusName(eDeclarationDocumentWorkflowStatusTypeID);
            LoadProperty(propertyInfoEDeclarationDocumentWorkflowStatusTypeID, eDeclarationDocumentWorkflowStatusTypeID);
        }

        internal override BinaryDataHolder GetFileContentDataHolder(Core.Helpers.XmlSigning.IXmlSigner signer)
        {
            byte[] data = null;
            EDeclarationDocumentSignStatusData lastSignStatusData = GetLastSignStatusData();
            // A signed document's file holds the signed XML, so the signature is stripped before
            // the bytes are returned. A new XadesSigner is used when no signer is passed; unsigned
            // documents return the raw file bytes.
            if (lastSignStatusData != null)
            {
                byte[] signedData = lastSignStatusData.GetUnchangedBinaryData();
                data = RemoveSignFromFileContentSignedBinaryData(signedData, signer ?? new BusinessLogic.Core.Helpers.XmlSigning.XadesSigner(null), false);
            }
            else
            {
                data = GetFileContentBinaryData(out _);
            }
            return new BinaryDataHolder()
            {
                BinaryData = data
            };
        }

        internal override EDeclarationDocumentValidationStatusData GetLastValidationStatusData()
        {
            // The validation result is derived from the workflow status alone: no status or
            // WorkingStatus gives null, ValidationErrorStatus gives a failure, and any other
            // status gives success.
            bool? hasSpecifiedStatusOrNull = null;
            if (EDeclarationDocumentWorkflowStatusTypeID.HasValue)
            {
                if (EnumEDeclarationDocumentWorkflowStatusType.WorkingStatus != EDeclarationDocumentWorkflowStatusTypeID)
                {
                    hasSpecifiedStatusOrNull = EnumEDeclarationDocumentWorkflowStatusType.ValidationErrorStatus != EDeclarationDocumentWorkflowStatusTypeID;
                }
            }

            EDeclarationDocumentValidationStatusData result = null;
            if (hasSpecifiedStatusOrNull.HasValue)
            {
                result = new EDeclarationDocumentValidationStatusData
                {
                    ValidationSuccess = hasSpecifiedStatusOrNull.Value
                };

                if (!result.ValidationSuccess)
                {
                    // Only failures read the ".err" file. Its text and date are attached only when
                    // the text is non-empty.
                    DateTime? createdDate = null;
                    string validationMessage = GetDocumentValidationErrorMessage(out createdDate);
                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        result.ValidationMessage = validationMessage;
                        result.CreatedDate = createdDate;
                    }
                }
            }

            return result;
        }

        internal override EDeclarationDocumentSignStatusData GetLastSignStatusData()
        {
            // When signed, the sign status's binary data is the whole current file content.
            bool isSignStatusSpecified = GetIsSignStatusSpecified();

            EDeclarationDocumentSignStatusData result = null;
            if (isSignStatusSpecified)
            {
                DateTime? createdDate;
                byte[] signatureBinaryData = GetFileContentBinaryData(out createdDate);

                result = new EDeclarationDocumentSignStatusData()
                {
                    CreatedDate = createdDate,
                    BinaryData = signatureBinaryData
                };
            }

            return result;
        }

        internal override EDeclarationDocumentSendStatusData GetLastSendStatusData()
        {
            /*
             * 1010400000	Przygotowano XML do wysyłki.
             * 1010500000	Wysłano kompletny XML do weryfikacji.
             * 1020000000	Odrzucony(zawiera UPO)
             * .
             * 1030100000	Potwierdzenie wstępne
             * 1030103000	Potwierdzenie przedstawienia…
             * 1030105000	POTWIERDZENIE ZŁOŻENIA
             * */

            EnumEDeclarationDocumentWorkflowStatusType? eDeclarationDocumentWorkflowStatusTypeID = EDeclarationDocumentWorkflowStatusTypeID;
            string refId = GetRefId();

            // A send status exists only when the workflow status is set and the document is either
            // rejected or has a ref id in its name.
            bool isSendStatusSpecified = eDeclarationDocumentWorkflowStatusTypeID != null && (EnumEDeclarationDocumentWorkflowStatusType.RejectedStatus == EDeclarationDocumentWorkflowStatusTypeID || !string.IsNullOrEmpty(refId));

            EDeclarationDocumentSendStatusData result = null;
            if (isSendStatusSpecified)
            {
                result = new EDeclarationDocumentSendStatusData();
                result.RefId = refId;
                // ExternalStatusID is null for Rejected and SendOk; for any other status it is the
                // integer value of the workflow status enum.
                result.ExternalStatusID = EnumEDeclarationDocumentWorkflowStatusType.RejectedStatus == EDeclarationDocumentWorkflowStatusTypeID || EnumEDeclarationDocumentWorkflowStatusType.SendOkStatus == EDeclarationDocumentWorkflowStatusTypeID ? (int?)null : (int)EDeclarationDocumentWorkflowStatusTypeID.Value; //1030105000 confirmation is file, and not exist in upo by e-Deklaracje.
            }

            return result;
        }

        internal override EDeclarationDocumentUpoReceiveStatusData GetLastUpoReceiveStatusData()
        {
            // Only ProcessingCompletedCorrectlyStatus yields UPO data. BinaryData and CreatedDate
            // stay null when the UPO file is missing.
            bool isUpoReceiveStatusSpecified = EDeclarationDocumentWorkflowStatusTypeID != null && EnumEDeclarationDocumentWorkflowStatusType.ProcessingCompletedCorrectlyStatus == EDeclarationDocumentWorkflowStatusTypeID;

            EDeclarationDocumentUpoReceiveStatusData result = null;
            if (isUpoReceiveStatusSpecified)
            {
                DateTime? createdDate;
                byte[] upoBinaryData = GetDocumentUpoBinaryData(out createdDate);
                result = new EDeclarationDocumentUpoReceiveStatusData()
                {
                    ExternalStatusID = (int)EDeclarationDocumentWorkflowStatusTypeID.Value,
                    CreatedDate = createdDate,
                    BinaryData = upoBinaryData
                };
            }

            return result;
        }
    }
}
