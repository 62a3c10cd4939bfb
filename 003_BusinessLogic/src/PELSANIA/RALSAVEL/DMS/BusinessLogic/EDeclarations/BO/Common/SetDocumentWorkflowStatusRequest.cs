/*
 * Carries the inputs for moving an e-declaration document to another workflow status: the target
 * status, an optional process lock request, flags for reference-id removal and signing, per-aspect
 * status data (validation, sign, send, UPO receive) and a selection flag. Every field is a plain
 * get/set property with no validation or cross-checks, so the caller sets whatever combination it
 * needs. Two members compute values: IsChangeSignAction combines the two sign flags, and
 * GetDestinationFolder resolves the target status to a folder.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common
{
    public class SetDocumentWorkflowStatusRequest
    {
        #region State

        /// <summary>
        /// Stays null unless the caller assigns ProcessLockRequest.
        /// </summary>
        private SetDocumentProcessLockRequest processLockRequest;
        private BaseEDeclarationDocumentWorkflowStatusType destinationWorkflowStatusType;
        private bool removeRefId;
        /// <summary>
        /// The sign and remove-sign flags are independent and may both be true; that pairing is
        /// what IsChangeSignAction reports.
        /// </summary>
        private bool isSignAction;
        private bool isRemoveSignAction;
        private EDeclarationDocumentValidationStatusData validationStatus;
        private EDeclarationDocumentSignStatusData signStatus;
        private EDeclarationDocumentSendStatusData sendStatus;
        private EDeclarationDocumentUpoReceiveStatusData upoReceiveStatus;
        private bool leaveSelectionUnchanged;

        #endregion

        #region Ctoring

        /// <summary>
        /// Leaves every reference null and every flag false, so callers fill the request through
        /// the properties after construction.
        /// </summary>
        public SetDocumentWorkflowStatusRequest() { }

        #endregion

        #region IO

        public SetDocumentProcessLockRequest ProcessLockRequest
        {
            get
            {
                return this.processLockRequest;
            }
            set
            {
                this.processLockRequest = value;
            }
        }

        /// <summary>
        /// Returns null without calling the holder when no destination status was set or the holder
        /// is null; otherwise the result is whatever the holder's lookup returns for that status.
        /// </summary>
        public BaseEDeclarationDocumentFolder GetDestinationFolder(BaseEDeclarationDocumentFoldersHolder foldersHolder)
        {
            if (this.DestinationEDeclarationDocumentWorkflowStatusType == null || foldersHolder == null)
                return null;
            return
                foldersHolder.GetFolderByEDeclarationDocumentWorkflowStatusType(
                    this.DestinationEDeclarationDocumentWorkflowStatusType);
        }

        public BaseEDeclarationDocumentWorkflowStatusType DestinationEDeclarationDocumentWorkflowStatusType
        {
            get
            {
                return this.destinationWorkflowStatusType;
            }
            set
            {
                this.destinationWorkflowStatusType = value;
            }
        }

        public bool RemoveRefId
        {
            get
            {
                return this.removeRefId;
            }
            set
            {
                this.removeRefId = value;
            }
        }

        public bool IsSignAction
        {
            get
            {
                return this.isSignAction;
            }
            set
            {
                this.isSignAction = value;
            }
        }

        public bool IsRemoveSignAction
        {
            get
            {
                return this.isRemoveSignAction;
            }
            set
            {
                this.isRemoveSignAction = value;
            }
        }

        /// <summary>
        /// Read-only and backed by no field: for IsSignAction true and IsRemoveSignAction false
        /// this yields false, and only both true yields true.
        /// </summary>
        public bool IsChangeSignAction
        {
            get
            {
                return this.IsSignAction && this.IsRemoveSignAction;
            }
        }

        /// <summary>
        /// The four status data properties default to null and are stored exactly as assigned, with
        /// nothing checking them against the sign flags.
        /// </summary>
        public EDeclarationDocumentValidationStatusData ValidationStatus
        {
            get
            {
                return this.validationStatus;
            }
            set
            {
                this.validationStatus = value;
            }
        }

        public EDeclarationDocumentSignStatusData SignStatus
        {
            get
            {
                return this.signStatus;
            }
            set
            {
                this.signStatus = value;
            }
        }

        public EDeclarationDocumentSendStatusData SendStatus
        {
            get
            {
                return this.sendStatus;
            }
            set
            {
                this.sendStatus = value;
            }
        }

        public EDeclarationDocumentUpoReceiveStatusData UpoReceiveStatus
        {
            get
            {
                return this.upoReceiveStatus;
            }
            set
            {
                this.upoReceiveStatus = value;
            }
        }

        /// <summary>
        /// Defaults to false when the caller does not set it.
        /// </summary>
        public bool LeaveSelectionUnchanged
        {
            get
            {
                return this.leaveSelectionUnchanged;
            }
            set
            {
                this.leaveSelectionUnchanged = value;
            }
        }
        
        #endregion
    }
}
