/*
 * Represents one e-declaration document as a CSLA business object. It keeps the header values
 * parsed from the document XML and the current workflow status, and it leaves storage of the
 * unsigned content, signature, UPO and status changes to subclasses through abstract members.
 * Content bytes come either from the data holder (unsigned) or from the last sign status (signed),
 * are decoded to a string, and then go to the signer, the validator, the HTML builder or the
 * header parser; results come back through SetDocumentWorkflowStatus. Every property write goes
 * through ThreadSafeSetProperty, which relies on the FoldersHolder that the constructor requires.
 * Validation, sending and UPO receipt run on a delegate worker while the calling thread keeps
 * renewing a process lock.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.API;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlValidation;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ClientWS;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators;
using System.ComponentModel;
using Csla.Core;
using Csla;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common
{
    /// <summary>
    /// Repezentuje jeden dokument w systemie 'EDeklaracje'.
    /// </summary>
    [Serializable]
    public abstract class BaseEDeclarationDocument : BusinessBase
    {
        /// <summary>
        /// Suffix that GetExtensionEnsuredForSaveSignedFileName appends after the already ensured
        /// plain file name, so the signed copy's name starts with the plain one.
        /// </summary>
        public const string DefaultSignedDestinationFileExtension = ".signed.xml";

        /// <summary>
        /// One of these prefixes is picked by whether the document goes through the test gate: the
        /// T. prefix for true, the P. prefix for false.
        /// </summary>
        public const string DefaultUseTestGateTrueFilePrefix = "T.";
        public const string DefaultUseTestGateFalseFilePrefix = "P.";

        public const string DefaultUseTestGateTrueSubjectName = "e-Deklaracje - system testowy";
        public const string DefaultUseTestGateFalseSubjectName = "Ministerstwo Finansów";

        /// <summary>
        /// These labels are what UpoOrErrorsAction returns for its two recognised statuses.
        /// </summary>
        public const string UpoActionName = "Drukuj UPO";
        public const string ErrorsActionName = "Pokaż błędy";

        /// <summary>
        /// Read once, when the type is initialised, so every instance passes the same dialog choice
        /// to SaveFile for the rest of the process, even if the option changes later.
        /// </summary>
        private static readonly bool UseWindowsForms = AdvancedOption.UseWindowsFormsFileDialogs;

        /// <summary>
        /// UTF8Encoding(false) does not emit a byte order mark when encoding; this instance is the
        /// default for both turning UPO text into bytes and decoding UPO bytes.
        /// </summary>
        public static readonly Encoding EDeclarationUpoDefaultEncoding = new UTF8Encoding(false);
        public static readonly Encoding EDeclarationValidationMessageDefaultEncoding = new UTF8Encoding(false);

        /// <summary>
        /// Key under which BinaryDataKind looks up the dictionary entry that supplies the save
        /// dialog filter and the enforced file extension.
        /// </summary>
        public static readonly EnumBinaryDataKind EDeclarationBinaryDataKindID = EnumBinaryDataKind.XML;

        /// <summary>
        /// Each registration ties a CSLA property name to its storage; the string given here is the
        /// name reported in change notifications, so it must match the public property that reads
        /// it.
        /// </summary>
        protected static PropertyInfo<bool> propertyInfoSelected = RegisterProperty<bool>(typeof(BaseEDeclarationDocument), new PropertyInfo<bool>("Selected"));
        protected static PropertyInfo<EnumEDeclarationDocumentWorkflowStatusType?> propertyInfoEDeclarationDocumentWorkflowStatusTypeID = RegisterProperty<EnumEDeclarationDocumentWorkflowStatusType?>(typeof(BaseEDeclarationDocument), new PropertyInfo<EnumEDeclarationDocumentWorkflowStatusType?>("EDeclarationDocumentWorkflowStatusTypeID"));
        protected static PropertyInfo<string> propertyInfoEDeclarationFormCode = RegisterProperty<string>(typeof(BaseEDeclarationDocument), new PropertyInfo<string>("EDeclarationFormCode"));
        protected static PropertyInfo<string> propertyInfoFileName = RegisterProperty<string>(typeof(BaseEDeclarationDocument), new PropertyInfo<string>("FileName"));
        protected static PropertyInfo<string> propertyInfoPrimitiveDocumentGuid = RegisterProperty<string>(typeof(BaseEDeclarationDocument), new PropertyInfo<string>("PrimitiveDocumentGuid"));
        protected static PropertyInfo<DateTime> propertyInfoModifiedDate = RegisterProperty<DateTime>(typeof(BaseEDeclarationDocument), new PropertyInfo<DateTime>("ModifiedDate"));
        protected static PropertyInfo<DateTime?> propertyInfoDataAccessImportDate = RegisterProperty<DateTime?>(typeof(BaseEDeclarationDocument), new PropertyInfo<DateTime?>("DataAccessImportDate"));

        protected static PropertyInfo<int?> propertyInfoYear = RegisterProperty<int?>(typeof(BaseEDeclarationDocument), new PropertyInfo<int?>("Year"));
        protected static PropertyInfo<string> propertyInfoSubject1Name = RegisterProperty<string>(typeof(BaseEDeclarationDocument), new PropertyInfo<string>("Subject1Name"));
        protected static PropertyInfo<string> propertyInfoSubject1Role = RegisterProperty<string>(typeof(BaseEDeclarationDocument), new PropertyInfo<string>("Subject1Role"));
        protected static PropertyInfo<string> propertyInfoSubject1TaxID = RegisterProperty<string>(typeof(BaseEDeclarationDocument), new PropertyInfo<string>("Subject1TaxID"));
        protected static PropertyInfo<string> propertyInfoSubject2Name = RegisterProperty<string>(typeof(BaseEDeclarationDocument), new PropertyInfo<string>("Subject2Name"));
        protected static PropertyInfo<string> propertyInfoSubject2TaxID = RegisterProperty<string>(typeof(BaseEDeclarationDocument), new PropertyInfo<string>("Subject2TaxID"));
        protected static PropertyInfo<string> propertyInfoSubject2Role = RegisterProperty<string>(typeof(BaseEDeclarationDocument), new PropertyInfo<string>("Subject2Role"));
        protected static PropertyInfo<DateTime?> propertyInfoPeriodFrom = RegisterProperty<DateTime?>(typeof(BaseEDeclarationDocument), new PropertyInfo<DateTime?>("PeriodFrom"));
        protected static PropertyInfo<DateTime?> propertyInfoPeriodTo = RegisterProperty<DateTime?>(typeof(BaseEDeclarationDocument), new PropertyInfo<DateTime?>("PeriodTo"));
        protected static PropertyInfo<bool> propertyInfoIsCorrection = RegisterProperty<bool>(typeof(BaseEDeclarationDocument), new PropertyInfo<bool>("IsCorrection"));

        protected static PropertyInfo<EDeclarationDocumentValidationStatusData> propertyInfoLastValidationStatus = RegisterProperty<EDeclarationDocumentValidationStatusData>(typeof(BaseEDeclarationDocument), new PropertyInfo<EDeclarationDocumentValidationStatusData>("LastValidationStatus"));
        protected static PropertyInfo<EDeclarationDocumentSendStatusData> propertyInfoLastSendStatus = RegisterProperty<EDeclarationDocumentSendStatusData>(typeof(BaseEDeclarationDocument), new PropertyInfo<EDeclarationDocumentSendStatusData>("LastSendStatus"));

        /// <summary>
        /// Registered under the name RefId, which matches the public RefId property, even though
        /// the field name differs.
        /// </summary>
        protected static PropertyInfo<string> propertyInfoEDeclarationRefId = RegisterProperty<string>(typeof(BaseEDeclarationDocument), new PropertyInfo<string>("RefId"));
        protected static PropertyInfo<string> propertyInfoEDeclarationHtmlBody = RegisterProperty<string>(typeof(BaseEDeclarationDocument), new PropertyInfo<string>("EDeclarationHtmlBody"));

        /// <summary>
        /// Status, czy dokument jest zaznaczony w tabeli wszystkich rejestrowanych dokumentów?
        /// </summary>
        public bool Selected
        {
            get { return GetProperty<bool>(propertyInfoSelected); }
            // Like every setter here, it goes through ThreadSafeSetProperty, so a write from a
            // worker thread is run on the bound control's thread.
            set { this.ThreadSafeSetProperty(propertyInfoSelected, value); }
        }

        /// <summary>
        /// Status bieżący dokumentu.
        /// </summary>
        public EnumEDeclarationDocumentWorkflowStatusType? EDeclarationDocumentWorkflowStatusTypeID
        {
            get { return GetProperty<EnumEDeclarationDocumentWorkflowStatusType?>(propertyInfoEDeclarationDocumentWorkflowStatusTypeID); }
            set
            {
                // StatusName is resolved before the value is stored, so if EnsureStatusName throws
                // (no FoldersHolder) the status ID is left unchanged. StatusName is a plain field
                // and raises no CSLA change notification of its own.
                this.StatusName = this.EnsureStatusName(value);
                this.ThreadSafeSetProperty(propertyInfoEDeclarationDocumentWorkflowStatusTypeID, value);
            }
        }

        /// <summary>
        /// Kod formularza dokumentu.
        /// </summary>
        public string EDeclarationFormCode
        {
            get { return GetProperty<string>(propertyInfoEDeclarationFormCode); }
            set { this.ThreadSafeSetProperty(propertyInfoEDeclarationFormCode, value); }
        }

        /// <summary>
        /// Ciąg znaków dla tabeli HTML z danymi dokumentu.
        /// </summary>
        public string EDeclarationHtmlBody
        {
            get { return GetProperty<string>(propertyInfoEDeclarationHtmlBody); }
            set { this.ThreadSafeSetProperty(propertyInfoEDeclarationHtmlBody, value); }
        }

        /// <summary>
        /// Ciąg znaków z pełną nazwą fizycznego pliku na dysku.
        /// </summary>
        public string FileName
        {
            get { return GetProperty<string>(propertyInfoFileName); }
            // Only subclasses assign the file name; it is inserted as {0} into the error text
            // built in SafeSetDocumentWorkflowStatus.
            protected set { this.ThreadSafeSetProperty(propertyInfoFileName, value); }
        }

        /// <summary>
        /// Glob. unikalny identyfikator identyfikujący kilka dokumentów z różnych systemów, będący ich odpowiednikiem.
        /// </summary>
        public string PrimitiveDocumentGuid
        {
            get { return GetProperty<string>(propertyInfoPrimitiveDocumentGuid); }
            // Used as the second part of the suggested save file names and as the key for the
            // database header refresh.
            protected set { this.ThreadSafeSetProperty(propertyInfoPrimitiveDocumentGuid, value); }
        }

        /// <summary>
        /// Data ostatniej modyfikacji dokumentu.
        /// </summary>
        public DateTime ModifiedDate
        {
            get { return GetProperty<DateTime>(propertyInfoModifiedDate); }
            protected set { this.ThreadSafeSetProperty(propertyInfoModifiedDate, value); }
        }

        /// <summary>
        /// Data importu dokumentu do MS SQL-a (o ile dotyczy).
        /// </summary>
        public DateTime? DataAccessImportDate
        {
            get { return GetProperty<DateTime?>(propertyInfoDataAccessImportDate); }
            protected set { this.ThreadSafeSetProperty(propertyInfoDataAccessImportDate, value); }
        }

        #region Header

        /// <inheritdoc cref="IEDeclarationDocumentHeaderParser.GetYear" />
        public int? Year
        {
            get { return GetProperty<int?>(propertyInfoYear); }
            set { this.ThreadSafeSetProperty(propertyInfoYear, value); }
        }

        /// <inheritdoc cref="IEDeclarationDocumentHeaderParser.GetSubject1Name" />
        public string Subject1Name
        {
            get { return GetProperty<string>(propertyInfoSubject1Name); }
            set { this.ThreadSafeSetProperty(propertyInfoSubject1Name, value); }
        }

        /// <inheritdoc cref="IEDeclarationDocumentHeaderParser.GetSubject1Role" />
        public string Subject1Role
        {
            get { return GetProperty<string>(propertyInfoSubject1Role); }
            set { this.ThreadSafeSetProperty(propertyInfoSubject1Role, value); }
        }

        /// <inheritdoc cref="IEDeclarationDocumentHeaderParser.GetSubject1TaxID" />
        public string Subject1TaxID
        {
            get { return GetProperty<string>(propertyInfoSubject1TaxID); }
            set { this.ThreadSafeSetProperty(propertyInfoSubject1TaxID, value); }
        }

        /// <inheritdoc cref="IEDeclarationDocumentHeaderParser.GetSubject2Name" />
        public string Subject2Name
        {
            get { return GetProperty<string>(propertyInfoSubject2Name); }
            set { this.ThreadSafeSetProperty(propertyInfoSubject2Name, value); }
        }

        /// <inheritdoc cref="IEDeclarationDocumentHeaderParser.GetSubject2Role" />
        public string Subject2Role
        {
            get { return GetProperty<string>(propertyInfoSubject2Role); }
            set { this.ThreadSafeSetProperty(propertyInfoSubject2Role, value); }
        }

        /// <inheritdoc cref="IEDeclarationDocumentHeaderParser.GetSubject2TaxID" />
        public string Subject2TaxID
        {
            get { return GetProperty<string>(propertyInfoSubject2TaxID); }
            set { this.ThreadSafeSetProperty(propertyInfoSubject2TaxID, value); }
        }

        /// <inheritdoc cref="IEDeclarationDocumentHeaderParser.GetPeriodFrom" />
        public DateTime? PeriodFrom
        {
            get { return GetProperty<DateTime?>(propertyInfoPeriodFrom); }
            set { this.ThreadSafeSetProperty(propertyInfoPeriodFrom, value); }
        }

        /// <inheritdoc cref="IEDeclarationDocumentHeaderParser.GetPeriodTo" />
        public DateTime? PeriodTo
        {
            get { return GetProperty<DateTime?>(propertyInfoPeriodTo); }
            set { this.ThreadSafeSetProperty(propertyInfoPeriodTo, value); }
        }

        /// <inheritdoc cref="IEDeclarationDocumentHeaderParser.GetIsCorrection" />
        public bool IsCorrection
        {
            get { return GetProperty<bool>(propertyInfoIsCorrection); }
            set { this.ThreadSafeSetProperty(propertyInfoIsCorrection, value); }
        }

        #endregion Header
        #region Status

        /// <summary>
        /// Status weryfikacji dokumentu.
        /// </summary>
        protected virtual EDeclarationDocumentValidationStatusData LastValidationStatus
        {
            get { return GetProperty<EDeclarationDocumentValidationStatusData>(propertyInfoLastValidationStatus); }
            set { this.ThreadSafeSetProperty(propertyInfoLastValidationStatus, value); }
        }

        /// <summary>
        /// Status wysyłania dokumentu.
        /// </summary>
        protected virtual EDeclarationDocumentSendStatusData LastSendStatus
        {
            get { return GetProperty<EDeclarationDocumentSendStatusData>(propertyInfoLastSendStatus); }
            set { this.ThreadSafeSetProperty(propertyInfoLastSendStatus, value); }
        }

        #endregion Status
        #region Special properties

        /// <summary>
        /// Null means the gate is not known; SafeSetDocumentWorkflowStatus treats null like false,
        /// so such documents get the same guard as production documents.
        /// </summary>
        public abstract bool? UseTestGate { get; }

        #endregion Special properties
        #region Common properties

        /// <summary>
        /// Pobiera lub ustawia identyfikator dokumentu
        /// </summary>
        public string RefId
        {
            get { return GetProperty<string>(propertyInfoEDeclarationRefId); }
            set { this.ThreadSafeSetProperty(propertyInfoEDeclarationRefId, value); }
        }

        /// <summary>
        /// Unsigned content: it asks the subclass for the data holder with no signer and returns
        /// null when there is no holder.
        /// </summary>
        protected byte[] GetFileContentBinaryData()
        {
            BinaryDataHolder dataHolder = GetFileContentDataHolder(null);
            return dataHolder?.GetUnchangedBinaryData();
        }

        /// <summary>
        /// Signed content is taken from the last sign status rather than from the data holder; it
        /// is null while the document has no sign status.
        /// </summary>
        protected byte[] GetFileContentSignedBinaryData()
        {
            EDeclarationDocumentSignStatusData signStatusData = GetLastSignStatusData();
            return signStatusData?.GetUnchangedBinaryData();
        }

        #endregion Common properties
        #region BO Properties

        /// <summary>
        /// Subclasses supply the holder of the unsigned file content; the shown code always passes
        /// a null signer.
        /// </summary>
        internal abstract BinaryDataHolder GetFileContentDataHolder(IXmlSigner signer);

        internal abstract EDeclarationDocumentSignStatusData GetLastSignStatusData();
        internal abstract EDeclarationDocumentUpoReceiveStatusData GetLastUpoReceiveStatusData();

        /// <summary>
        /// Storage operations each subclass must provide; SetDocumentWorkflowStatus is the single
        /// point through which signing, sign removal and guarded status changes are applied.
        /// </summary>
        public abstract bool DeleteDocument(bool deletePermanently);

        public abstract bool SetDocumentWorkflowStatus(SetDocumentWorkflowStatusRequest request);

        public abstract string GetLastValidationErrorMessage();

        public abstract string GetRefId();

        #endregion BO Properties
        #region Properties

        /// <summary>
        /// Nazwa akcji dostępnej w UI dla dokumentu (wydruk UPO lub podgląd błędów).
        /// </summary>
        public virtual string UpoOrErrorsAction
        {
            // Only two statuses map to an action: a correctly completed document offers printing
            // the UPO, a validation error offers showing errors. Every other status, and a null
            // status, yields null, so no action is offered.
            get
            {
                string result = null;

                EnumEDeclarationDocumentWorkflowStatusType? eDeclarationDocumentWorkflowStatusTypeID = this.EDeclarationDocumentWorkflowStatusTypeID;
                switch (eDeclarationDocumentWorkflowStatusTypeID)
                {
                    case EnumEDeclarationDocumentWorkflowStatusType.ProcessingCompletedCorrectlyStatus:
                        result = UpoActionName;
                        break;
                    case EnumEDeclarationDocumentWorkflowStatusType.ValidationErrorStatus:
                        result = ErrorsActionName;
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// Backing field kept outside CSLA's managed properties; it is only assigned by the status
        /// setter (or by subclasses), so it follows the status ID only when the status is set
        /// through that setter.
        /// </summary>
        private string _statusName;

        public string StatusName
        {
            get { return _statusName; }
            protected set { _statusName = value; }
        }

        /// <summary>
        /// Looks up the status type object through FoldersHolder and returns its Name, or null when
        /// the lookup finds nothing. It throws ApplicationException when FoldersHolder is missing,
        /// which stops the status setter before it stores anything.
        /// </summary>
        protected string EnsureStatusName(EnumEDeclarationDocumentWorkflowStatusType? eDeclarationDocumentWorkflowStatusTypeID)
        {
            if (this.FoldersHolder == null) throw new ApplicationException("EnsureStatusName: FoldersHolder == null");
            BaseEDeclarationDocumentWorkflowStatusType documentWorkflowStatusType = this.FoldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(eDeclarationDocumentWorkflowStatusTypeID);
            return documentWorkflowStatusType?.Name;
        }

        /// <summary>
        /// Marked NonSerialized, so the holder is not part of the document's serialized state and
        /// has to be supplied again on any copy restored from it.
        /// </summary>
        [NonSerialized] private BaseEDeclarationDocumentFoldersHolder foldersHolder;

        public BaseEDeclarationDocumentFoldersHolder FoldersHolder
        {
            get { return this.foldersHolder; }
            private set { this.foldersHolder = value; }
        }

        /// <summary>
        /// Dereferences FoldersHolder directly, so it throws if the holder is missing;
        /// ThreadSafeSetProperty depends on it for every property write.
        /// </summary>
        protected ICombinedProgressViewFactoryEx ControlForBindingListChangedEvent => this.FoldersHolder.ControlForBindingListChangedEvent;

        #endregion Properties
        #region .ctor(s)

        /// <summary>
        /// FoldersHolder must be assigned before the first property write, because the
        /// EDeclarationFormCode setter reaches FoldersHolder through ThreadSafeSetProperty;
        /// swapping the two statements would throw NullReferenceException.
        /// </summary>
        public BaseEDeclarationDocument(BaseEDeclarationDocumentFoldersHolder foldersHolder)
        {
            if (foldersHolder == null) throw new ArgumentNullException(@"Argument foldersHolder jest wymagany.");
            this.FoldersHolder = foldersHolder;
            this.EDeclarationFormCode = @"...";
        }

        #endregion .ctor(s)
        #region IEDeclarationDocument

        /// <summary>
        /// When the bound control implements ISynchronizeInvoke and the caller is on another
        /// thread, Invoke runs CSLA's SetProperty on the control's thread and blocks until it
        /// finishes, so change notifications reach bound controls on their own thread. With no such
        /// control, or when already on its thread, the value is set directly.
        /// </summary>
        protected virtual void ThreadSafeSetProperty(IPropertyInfo propertyInfo, object newValue)
        {
            var syncObject = this.ControlForBindingListChangedEvent as ISynchronizeInvoke;
            if (syncObject != null && syncObject.InvokeRequired)
            {
                syncObject.Invoke(new Action(() => this.SetProperty(propertyInfo, newValue)), null);
            }
            else
            {
                this.SetProperty(propertyInfo, newValue);
            }
        }

        /// <inheritdoc cref="EDeclarationDocumentHelper.GetLastValidationStatusData" />
        internal virtual EDeclarationDocumentValidationStatusData GetLastValidationStatusData()
        {
            // Overridable accessor over the stored validation status; subclasses may return it
            // from their own storage instead.
            return LastValidationStatus;
        }

        /// <inheritdoc cref="EDeclarationDocumentHelper.GetLastSendStatusData" />
        internal virtual EDeclarationDocumentSendStatusData GetLastSendStatusData()
        {
            return LastSendStatus;
        }

        /// <summary>
        /// True only when a status is set and it is none of the three signing statuses (signature
        /// creation, to sign, signature verification). This decides whether the status-driven
        /// readers use the signed copy: ToSignStatus gives false and the unsigned bytes,
        /// OutboxStatus gives true and the signed bytes. A null status gives false.
        /// </summary>
        public virtual bool GetIsSignStatusSpecified()
        {
            return this.EDeclarationDocumentWorkflowStatusTypeID.HasValue
                && EnumEDeclarationDocumentWorkflowStatusType.SignatureCreationStatus != this.EDeclarationDocumentWorkflowStatusTypeID.Value
                && EnumEDeclarationDocumentWorkflowStatusType.ToSignStatus != this.EDeclarationDocumentWorkflowStatusTypeID.Value
                && EnumEDeclarationDocumentWorkflowStatusType.SignatureVerificationStatus != this.EDeclarationDocumentWorkflowStatusTypeID.Value
                ;
        }

        /// <summary>
        /// The base version reports success without any other action; subclasses that keep a real
        /// lock override it, and KeepSettingDocumentProcessLock calls it on each renewal.
        /// </summary>
        public virtual bool SetDocumentProcessLock(SetDocumentProcessLockRequest processLockRequest)
        {
            bool result;
            result = true;
            return result;
        }

        /// <summary>
        /// Blocks until the wait handle is signalled and renews the lock each time half of its
        /// duration passes with no signal. For example, a duration of 60000 ms waits 30000 ms per
        /// round, so a renewal comes before the previous lock would run out. It returns false when
        /// either argument is null (without waiting) or when any renewal failed, even if later ones
        /// succeeded.
        /// </summary>
        public bool KeepSettingDocumentProcessLock(WaitHandle asyncWaitHandle, SetDocumentProcessLockRequest processLockRequest)
        {
            bool result = false;
            if (asyncWaitHandle != null && processLockRequest != null)
            {
                int timeoutMilliseconds = processLockRequest.ProcessLockDurationMiliseconds / 2;
                // Sets ProcessLock on the caller's own request object, so each renewal asks for
                // the lock to be held, not released.
                processLockRequest.ProcessLock = true;
                result = true;
                bool setProcessLockSuccess = true;
                while (!asyncWaitHandle.WaitOne(timeoutMilliseconds))
                {
                    setProcessLockSuccess = SetDocumentProcessLock(processLockRequest);
                    if (!setProcessLockSuccess)
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <inheritdoc cref="ISafeEDeclarationDocument.SafeSetDocumentWorkflowStatus(SetDocumentWorkflowStatusRequest, string, IProgressView)" />
        public bool SafeSetDocumentWorkflowStatus(SetDocumentWorkflowStatusRequest request, string progressStatusErrorMessageFormat, IProgressView progressView)
        {
            // Runs a status change without throwing: a guard or any exception turns into an error
            // message, and the method then returns false. The message is written to the log only
            // when there was an exception, and shown on the progress view when one is given.
            bool result = false;
            string errorMessage = null;
            Exception exception = null;

            try
            {
                // Guard only for requests that remove the reference ID: a document not on the test
                // gate (false or null) with one of the four listed statuses is refused. For
                // example, a production document in PreProcessedStatus gets a message and
                // SetDocumentWorkflowStatus is never called.
                if (request.RemoveRefId)
                {
                    bool? useTestGate = this.UseTestGate;
                    if (!(useTestGate ?? false) && this.EDeclarationDocumentWorkflowStatusTypeID.HasValue)
                    {
                        EnumEDeclarationDocumentWorkflowStatusType[] declarationDocumentWorkflowStatusTypes = new[] { EnumEDeclarationDocumentWorkflowStatusType.ProcessedInStatus
                                                               , EnumEDeclarationDocumentWorkflowStatusType.PreProcessedStatus
                                                               , EnumEDeclarationDocumentWorkflowStatusType.SignatureVerificationStatus
                                                               , EnumEDeclarationDocumentWorkflowStatusType.ProcessingCompletedCorrectlyStatus
                        };
                        if (declarationDocumentWorkflowStatusTypes.Any(x => x.Equals(this.EDeclarationDocumentWorkflowStatusTypeID.Value)))
                        {
                            errorMessage = string.Format("Nie można cofnąć do Podpisanych dokumentu wysłanego na serwer produkcyjny Ministerstwa Finansów "
                                                       + "o ile ma status, który nie określa błędu. Bieżącym statusem dokumentu "
                                                       + "jest \"{0}\".", this.StatusName);
                        }
                    }
                }

                // Runs only when the guard produced no message; an exception thrown by the
                // subclass is caught below.
                if (errorMessage == null)
                {
                    result = this.SetDocumentWorkflowStatus(request);
                }
            }
            catch (ApplicationException appEx)
            {
                // An ApplicationException's message is used as it stands; any other exception,
                // including a NullReferenceException from a null request, gets a generic prefix.
                exception = appEx;
                errorMessage = string.Format("{0}", exception.Message);
            }
            catch (Exception ex)
            {
                exception = ex;
                errorMessage = string.Format("Wyjątek ogólny: {0}", exception.Message);
            }

            if (errorMessage != null)
            {
                // The caller's format receives the file name as {0}, then the details are
                // appended. For example, the format "Error for {0}" with file name a.xml and
                // message boom gives "Error for a.xml. Szczegóły: boom".
                string statusErrorMessage = string.Format(progressStatusErrorMessageFormat, this.FileName);
                statusErrorMessage = string.Format("{0}. Szczegóły: {1}", statusErrorMessage, errorMessage);
                if (exception != null)
                {
                    Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", statusErrorMessage, exception);
                }
                if (progressView != null)
                {
                    progressView.DoSetProgressDescription(statusErrorMessage);
                    // The pause after showing the error comes only with a progress view, giving
                    // the message time to be seen before the task goes on.
                    TaskProgressHelper.AfterErrorSleep();
                }
            }

            return result;
        }

        /// <inheritdoc cref="EDeclarationDocumentHelper.SignDocument(IXmlSigner, BaseEDeclarationDocumentWorkflowStatusType, bool)" />
        public virtual bool SignDocument(IXmlSigner signer, BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType, bool useTestGate)
        {
            // Always signs the unsigned content, whatever the current status. It returns false,
            // and changes nothing, when the signer or the destination is null or when signing
            // fails.
            bool result = false;
            if (signer != null && destinationEDeclarationDocumentWorkflowStatusType != null)
            {
                Encoding encoding = null;
                // The encoding variable is passed by reference while decoding and then handed to
                // the signer together with the text.
                string signingString = GetFileContentEncodedString(false, ref encoding);

                string signedXml = null;
                if (signer.SignXmlText(signingString, encoding, out signedXml))
                {
                    // The signed XML is stored as bytes in the signed XML default encoding. A send
                    // status carrying the gate choice is added only when the destination is
                    // OutboxStatus; any other destination gets no send status.
                    result = this.SetDocumentWorkflowStatus(new SetDocumentWorkflowStatusRequest
                    {
                        DestinationEDeclarationDocumentWorkflowStatusType = destinationEDeclarationDocumentWorkflowStatusType,
                        IsSignAction = true,
                        SignStatus = new EDeclarationDocumentSignStatusData
                        {
                            BinaryData = Strings.GetEncodedStringBytes(signedXml, XadesSigner.SignedXmlDefaultEncoding, true)
                        }
                        ,
                        SendStatus = destinationEDeclarationDocumentWorkflowStatusType.EDeclarationDocumentWorkflowStatusTypeID == EnumEDeclarationDocumentWorkflowStatusType.OutboxStatus
                                    ? new EDeclarationDocumentSendStatusData
                                    {
                                        UseTestGate = useTestGate
                                    }
                                    : null
                    });
                }
            }
            return result;
        }

        /// <inheritdoc cref="EDeclarationDocumentHelper.RemoveSignFromDocument(IXmlSigner, BaseEDeclarationDocumentWorkflowStatusType, bool)" />
        public virtual bool RemoveSignFromDocument(IXmlSigner signer, BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType, bool isSignAction)
        {
            // Takes the current signed content, has the signer strip the signature, and stores the
            // result as a new sign status flagged as a removal. A null signer or a failed removal
            // yields no bytes, so no status change happens and the method returns false.
            bool result = false;
            if (destinationEDeclarationDocumentWorkflowStatusType != null)
            {
                byte[] resultBinaryData = RemoveSignFromFileContentSignedBinaryData(GetFileContentBinaryData(true), signer, isSignAction);
                if (resultBinaryData != null)
                {
                    result = this.SetDocumentWorkflowStatus(new SetDocumentWorkflowStatusRequest
                    {
                        DestinationEDeclarationDocumentWorkflowStatusType = destinationEDeclarationDocumentWorkflowStatusType,
                        IsSignAction = isSignAction,
                        IsRemoveSignAction = true,
                        SignStatus = new EDeclarationDocumentSignStatusData
                        {
                            BinaryData = resultBinaryData
                        }
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Decodes the signed bytes with the unsigned XML default encoding as the fallback, strips
        /// the signature, and encodes the result in the signed XML default encoding. It returns
        /// null when the signer is null or when removal reports failure.
        /// </summary>
        protected static byte[] RemoveSignFromFileContentSignedBinaryData(byte[] fileContentSignedBinaryData, IXmlSigner signer, bool isSignAction)
        {
            byte[] result = null;

            if (signer != null)
            {
                Encoding encoding = null;
                string signedXml = GetFileContentBinaryDataEncodedString(fileContentSignedBinaryData, ref encoding);

                string xml = null;

                if (signer.RemoveSignFromXmlText(signedXml, encoding, out xml, isSignAction))
                    result = Strings.GetEncodedStringBytes(xml, XadesSigner.SignedXmlDefaultEncoding, true);
            }

            return result;
        }

        /// <inheritdoc cref="EDeclarationDocumentXmlParser.GetDocumentHtmlStyle" />
        public void GetHtmlBody()
        {
            // The HTML is built only while EDeclarationHtmlBody is null or empty, so later calls
            // reuse it; clearing the property makes the next call rebuild it. Both the schema
            // location and the HTML are taken from the unsigned content.
            Encoding encoding = null;
            if (string.IsNullOrEmpty(this.EDeclarationHtmlBody))
                this.EDeclarationHtmlBody = EDeclarationDocumentXmlParser.GetDocumentHtmlStyle(GetValidateDocumenSchemaLocation(), GetFileContentEncodedString(false, ref encoding), this.RefId);
        }
        protected virtual string GetValidateDocumenSchemaLocation()
        {
            // Reads the unsigned content and asks XmlValidator for the schema location, with null
            // for the first and third arguments.
            Encoding encoding = null;
            string fileContentEncodedString = GetFileContentEncodedString(false, ref encoding);
            return XmlValidator.EnsureSchemaLocation(null, fileContentEncodedString, null);
        }
        protected virtual IXmlValidator ValidateDocument()
        {
            // Validates the unsigned content. When called through ValidateDocumentAsync it runs on
            // a delegate worker thread, not on the caller's thread.
            Encoding encoding = null;
            string fileContentEncodedString = GetFileContentEncodedString(false, ref encoding);
            return EDeklaracje_NET.ValidateXmlFileContentEncodedString(fileContentEncodedString, null);
        }

        /// <inheritdoc cref="EDeklaracje_NET.ValidateXmlFileContentEncodedString" />
        public IXmlValidator ValidateDocumentAsync(SetDocumentProcessLockRequest processLockRequest)
        {
            // A null lock request is replaced by one made with
            // SetDocumentProcessLockRequest.Create(true).
            if(processLockRequest == null)
                processLockRequest = SetDocumentProcessLockRequest.Create(true);

            ValidateDocumentAsyncCaller caller = ValidateDocument;
            // BeginInvoke starts validation on a worker; the calling thread then stays in
            // KeepSettingDocumentProcessLock until it finishes. EndInvoke returns the validator or
            // rethrows any exception ValidateDocument threw.
            IAsyncResult asyncResult = caller.BeginInvoke(null, null);
            bool success = KeepSettingDocumentProcessLock(asyncResult.AsyncWaitHandle, processLockRequest);
            IXmlValidator result = caller.EndInvoke(asyncResult);

            return result;
        }

        /// <inheritdoc cref="GateServiceHolder.SendDocument" />
        public SendDocumentResult SendDocumentAsync(SetDocumentProcessLockRequest processLockRequest, SendDocumentRequest request)
        {
            // A null lock request is replaced by one made with
            // SetDocumentProcessLockRequest.Create(true).
            if (processLockRequest == null)
                processLockRequest = SetDocumentProcessLockRequest.Create(true);

            // Same pattern as validation: the gate service call runs on a worker while this thread
            // renews the lock, and EndInvoke gives back its result or rethrows its exception.
            SendDocumentAsyncCaller caller = GateServiceHolder.Instance.SendDocument;
            IAsyncResult asyncResult = caller.BeginInvoke(request, null, null);
            bool success = KeepSettingDocumentProcessLock(asyncResult.AsyncWaitHandle, processLockRequest);
            SendDocumentResult result = caller.EndInvoke(asyncResult);

            return result;
        }

        /// <inheritdoc cref="ReceiveUpoResponse" />
        public ReceiveUpoResponseResult ReceiveUpoResponseAsync(SetDocumentProcessLockRequest processLockRequest, ReceiveUpoResponseRequest request)
        {
            // A null lock request is replaced by one made with
            // SetDocumentProcessLockRequest.Create(true).
            if (processLockRequest == null)
                processLockRequest = SetDocumentProcessLockRequest.Create(true);

            // Receiving the UPO follows the same worker-plus-lock pattern as sending.
            ReceiveUpoResponseAsyncCaller caller = GateServiceHolder.Instance.ReceiveUpoResponse;
            IAsyncResult asyncResult = caller.BeginInvoke(request, null, null);
            bool success = KeepSettingDocumentProcessLock(asyncResult.AsyncWaitHandle, processLockRequest);
            ReceiveUpoResponseResult result = caller.EndInvoke(asyncResult);

            return result;
        }

        /// <summary>
        /// Always starts from the signed copy, whatever the status, and passes it through
        /// Strings.EnsureEncodedStringBytes with the signed XML default encoding before returning
        /// it; it is null when there is no sign status.
        /// </summary>
        public byte[] GetFileContentSignedBinaryDataWithoutBom()
        {
            byte[] binaryData = GetFileContentBinaryData(true);
            binaryData = Strings.EnsureEncodedStringBytes(binaryData, XadesSigner.SignedXmlDefaultEncoding);
            return binaryData;
        }

        /// <summary>
        /// Either branch may return null: signed when there is no sign status, unsigned when there
        /// is no data holder.
        /// </summary>
        internal byte[] GetFileContentBinaryData(bool signed)
        {
            return signed ? GetFileContentSignedBinaryData() : GetFileContentBinaryData();
        }

        /// <summary>
        /// Picks signed or unsigned content from the current workflow status via
        /// GetIsSignStatusSpecified.
        /// </summary>
        internal string GetFileContentEncodedString(ref Encoding encoding)
        {
            return GetFileContentEncodedString(GetIsSignStatusSpecified(), ref encoding);
        }

        protected string GetFileContentEncodedString(bool signed, ref Encoding encoding)
        {
            return GetFileContentBinaryDataEncodedString(GetFileContentBinaryData(signed), ref encoding);
        }

        /// <summary>
        /// The unsigned XML default encoding is the fallback for decoding; the caller's encoding
        /// variable is passed through by reference.
        /// </summary>
        protected static string GetFileContentBinaryDataEncodedString(byte[] fileContentBinaryData, ref Encoding encoding)
        {
            return Strings.GetEncodedString(fileContentBinaryData, XadesSigner.UnsignedXmlDefaultEncoding, ref encoding);
        }

        /// <summary>
        /// Looked up again on every access, through FoldersHolder, its ParentMainState and the
        /// dictionaries holder, all of which must be present.
        /// </summary>
        protected BaseBinaryDataKind BinaryDataKind
        {
            get
            {
                return this.FoldersHolder.ParentMainState.DictionariesHolder.GetBinaryDataKindByBinaryDataKindID(EDeclarationBinaryDataKindID);
            }
        }

        protected string GetSaveFileDialogFilter()
        {
            return this.BinaryDataKind.GetFileDialogFilter();
        }

        protected string EnsureSaveFileNameExtension(string fileNameOrPath)
        {
            return this.BinaryDataKind.EnsureSaveFileNameExtension(fileNameOrPath);
        }

        internal virtual string GetExtensionEnsuredForSaveFileName()
        {
            // Form code and document GUID are joined with a dot, for example ABC and g1 give
            // ABC.g1, and then the binary data kind's extension is ensured.
            string fileNameOrPath = Strings.Join(".", new[] { this.EDeclarationFormCode, this.PrimitiveDocumentGuid });
            return EnsureSaveFileNameExtension(fileNameOrPath);
        }

        internal virtual string GetExtensionEnsuredForSaveUpoFileName()
        {
            // Same as the plain name, with the literal UPO and the subclass's reference ID added
            // as further dot-separated parts.
            string fileNameOrPath = Strings.Join(".", new[] { this.EDeclarationFormCode, this.PrimitiveDocumentGuid, "UPO", GetRefId() });
            return EnsureSaveFileNameExtension(fileNameOrPath);
        }

        internal virtual string GetExtensionEnsuredForSaveSignedFileName()
        {
            // The signed suffix is appended after the already ensured plain name, and the result
            // is passed through the extension check once more.
            return EnsureSaveFileNameExtension(GetExtensionEnsuredForSaveFileName() + DefaultSignedDestinationFileExtension);
        }

        /// <inheritdoc cref="IEDeclarationDocument.WriteFileContentBinaryData()"/>
        public string WriteFileContentBinaryData()
        {
            // The signed or unsigned copy is chosen from the status. Only when the user actually
            // saved it (a non-empty path came back) is the UPO offered for saving as well, so a
            // cancelled first dialog skips the second.
            string result = WriteFileContentBinaryData(GetIsSignStatusSpecified());
            if (!string.IsNullOrEmpty(result))
            {
                WriteLastUpoFileContentBinaryData();
            }
            return result;
        }

        /// <inheritdoc cref="IEDeclarationDocument.WriteFileContentBinaryData()"/>
        public string WriteFileContentBinaryData(bool signed)
        {
            // The dialog helper gets the bytes, the suggested name and the filter; its return
            // value is passed straight back, and callers treat null or empty as nothing saved.
            return this.FoldersHolder.ParentMainState.ViewsFactoryInstance.FileDialogHelperInstance.SaveFile(
                UseWindowsForms,
                GetFileContentBinaryData(signed), 
                GetExtensionEnsuredForSaveFileName(),
                GetSaveFileDialogFilter()
                );
        }

        /// <inheritdoc cref="IEDeclarationDocument.WriteLastUpoFileContentBinaryData" />
        public string WriteLastUpoFileContentBinaryData()
        {
            // The dialog opens only when UPO bytes exist; otherwise the method returns null
            // without asking the user.
            string result = null;

            byte[] binaryData = this.GetLastUpoBinaryData();
            if (binaryData != null)
            {
                result = this.FoldersHolder.ParentMainState.ViewsFactoryInstance.FileDialogHelperInstance.SaveFile(
                    UseWindowsForms,
                    binaryData, 
                    GetExtensionEnsuredForSaveUpoFileName(),
                    GetSaveFileDialogFilter()
                    );
            }

            return result;
        }

        protected static string GetValidationErrorMessage(EDeclarationDocumentValidationStatusData validationStatus)
        {
            // Null for a missing status or a successful validation; otherwise the creation time,
            // as an invariant-culture string to the second, followed by the validation message on
            // the next line.
            string errorMessage = validationStatus != null && !validationStatus.ValidationSuccess
                                      ? Strings.ToInvariantCultureDateTimeSecondsString(validationStatus.CreatedDate) + Environment.NewLine + validationStatus.ValidationMessage
                                      : null;
            return errorMessage;
        }

        /// <inheritdoc cref="EDeclarationDocumentHelper.GetLastUpo" />
        public virtual string GetLastUpo()
        {
            // Null when there is no UPO receive status; otherwise the UPO bytes are decoded with
            // UTF-8 without a byte order mark as the default.
            string result = null;

            byte[] upoBinaryData = this.GetLastUpoBinaryData();
            if (upoBinaryData != null)
            {
                result = GetUpoEncodedString(upoBinaryData);
            }

            return result;
        }

        /// <inheritdoc cref="EDeclarationDocumentHelper.GetLastUpoBinaryData" />
        public byte[] GetLastUpoBinaryData()
        {
            // Combines the subclass's last UPO receive status with the null-tolerant static
            // extractor below.
            return GetUpoBinaryData(GetLastUpoReceiveStatusData());
        }

        /// <inheritdoc cref="EDeclarationDocumentHelper.GetUseTestGateFromUpo" />
        public virtual bool? GetUseTestGateFromUpo()
        {
            // Null when there is no UPO; the parser is disposed as soon as the flag has been read.
            bool? result = null;

            using (UpoXmlParser upoXmlParser = GetUpoXmlParser())
            {
                if (upoXmlParser != null)
                {
                    result = upoXmlParser.GetUseTestGate();
                }
            }

            return result;
        }

        /// <inheritdoc cref="UpoXmlParser" />
        public virtual UpoXmlParser GetUpoXmlParser()
        {
            // Builds a new parser each call from the decoded UPO; callers must dispose it, as
            // GetUseTestGateFromUpo does. An empty or missing UPO gives null.
            string upo = GetLastUpo();
            return string.IsNullOrEmpty(upo)
                       ? null
                       : new UpoXmlParser(upo, this.FoldersHolder);
        }

        /// <inheritdoc cref="EDeclarationDocumentHelper.GetUpoBinaryData(string)" />
        public static byte[] GetUpoBinaryData(string upo)
        {
            // Encodes UPO text with the no-BOM UTF-8 default, passing false as the third argument
            // where the signed paths pass true.
            return Strings.GetEncodedStringBytes(upo, EDeclarationUpoDefaultEncoding, false);
        }

        protected static string GetUpoEncodedString(byte[] upoBinaryData)
        {
            Encoding encoding = null;
            return Strings.GetEncodedString(upoBinaryData, EDeclarationUpoDefaultEncoding, ref encoding);
        }

        protected static byte[] GetUpoBinaryData(EDeclarationDocumentUpoReceiveStatusData upoReceiveStatus)
        {
            // Null-tolerant: a missing receive status gives null instead of throwing.
            return upoReceiveStatus != null ? upoReceiveStatus.GetUnchangedBinaryData() : null;
        }

        /// <inheritdoc cref="EDeclarationDocumentHelper.GetXmlBody" />
        public string GetXmlBody(bool formatXml, out string fileContentEncodedString)
        {
            // Content is chosen by status (signed or unsigned). The same string is written to the
            // out parameter and returned; it is pretty-printed only when requested and non-empty.
            Encoding encoding = null;
            fileContentEncodedString = GetFileContentEncodedString(ref encoding);
            if (formatXml && !string.IsNullOrEmpty(fileContentEncodedString))
            {
                fileContentEncodedString = FileHelper.FormatXml(fileContentEncodedString);
            }
            return fileContentEncodedString;
        }

        /// <inheritdoc cref="IEDeclarationDocumentHeaderParser.GetSignatureType"/>
        public EnumEDeclarationSignatureType GetSignatureType()
        {
            // Falls back to None when the document has no content or the factory returns no parser
            // for it.
            EnumEDeclarationSignatureType result = EnumEDeclarationSignatureType.None;

            string xml = null;
            GetXmlBody(false, out xml);
            if (!string.IsNullOrEmpty(xml))
            {
                using (IEDeclarationDocumentHeaderParser xmlParser = EDeclarationDocumentHeaderParserFactory.GetEDeclarationDocumentHeaderParser(xml))
                {
                    if (xmlParser != null)
                        result = xmlParser.GetSignatureType();
                }
            }

            return result;
        }

        /// <inheritdoc cref="IEDeclarationDocumentHeaderParser.GetAuthorizationData"/>
        public AuthorizationData GetAuthorizationData()
        {
            // Returns null when there is no content or no parser.
            AuthorizationData result = null;

            string xml = null;
            GetXmlBody(false, out xml);
            if (!string.IsNullOrEmpty(xml))
            {
                using (IEDeclarationDocumentHeaderParser xmlParser = EDeclarationDocumentHeaderParserFactory.GetEDeclarationDocumentHeaderParser(xml))
                {
                    if (xmlParser != null)
                        result = xmlParser.GetAuthorizationData();
                }
            }

            return result;
        }

        /// <summary>
        /// Metoda odczyta ciąg znaków z wartościami pojedynczymi nagłówka dokumentu.
        /// </summary>
        public void ParseFileContentEncodedString()
        {
            // A null parser from the factory is tolerated, because
            // SetPropertiesFromParsedContentEncodedString ignores null.
            Encoding encoding = null;
            string fileContentEncodedString = GetFileContentEncodedString(ref encoding);
            if (!string.IsNullOrEmpty(fileContentEncodedString))
            {
                using (IEDeclarationDocumentHeaderParser eDeclarationDocumentHeaderParser = EDeclarationDocumentHeaderParserFactory.GetEDeclarationDocumentHeaderParser(fileContentEncodedString))
                {
                    SetPropertiesFromParsedContentEncodedString(eDeclarationDocumentHeaderParser);
                }
            }
        }

        /// <inheritdoc cref="EDeclarationDocumentDbHelper.RefreshEDeclarationDocumentHeader" />
        public void RefreshHeader()
        {
            // With a server and database, the header is first refreshed in the database and the
            // object's properties change only when that call reports success. In no-server,
            // no-database mode the values are copied straight from the parser.
            string xml = null;
            GetXmlBody(false, out xml);
            if (!string.IsNullOrEmpty(xml))
            {
                using (IEDeclarationDocumentHeaderParser xmlParser = EDeclarationDocumentHeaderParserFactory.GetEDeclarationDocumentHeaderParser(xml))
                {
                    if (xmlParser != null)
                    {
                        if (!this.FoldersHolder.ParentMainState.RestrictedContextInstanceClone.IsNoServerNoDatabaseMode)
                        {
                            if (EDeclarationDocumentDbHelper.ResreshEDeclarationDocumentHeader(
                                                                this.FoldersHolder.ParentMainState.RestrictedContextInstanceClone,
                                                                xmlParser,
                                                                this.PrimitiveDocumentGuid))
                            {
                                SetPropertiesFromParsedContentEncodedString(xmlParser);
                            }
                        }
                        else
                        {
                            SetPropertiesFromParsedContentEncodedString(xmlParser);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Metoda odczyta ciąg znaków z wartościami pojedynczymi nagłówka dokumentu.
        /// </summary>
        /// <param name="eDeclarationDocumentHeaderParser">Parser nagłówka pliku xml z informacjami o dokumencie.</param>
        protected void SetPropertiesFromParsedContentEncodedString(IEDeclarationDocumentHeaderParser eDeclarationDocumentHeaderParser)
        {
            // Each parsed value overwrites the current one even when the parser returns null. Each
            // assignment goes through its own setter, so each may be marshalled to the UI thread
            // separately.
            if (eDeclarationDocumentHeaderParser != null)
            {
                this.EDeclarationFormCode = eDeclarationDocumentHeaderParser.GetEDeclarationFormCode();
                this.Subject1Name = eDeclarationDocumentHeaderParser.GetSubject1Name();
                this.Subject1Role = eDeclarationDocumentHeaderParser.GetSubject1Role();
                this.Subject1TaxID = eDeclarationDocumentHeaderParser.GetSubject1TaxID();
                this.Subject2Name = eDeclarationDocumentHeaderParser.GetSubject2Name();
                this.Subject2Role = eDeclarationDocumentHeaderParser.GetSubject2Role();
                this.Subject2TaxID = eDeclarationDocumentHeaderParser.GetSubject2TaxID();
                this.Year = eDeclarationDocumentHeaderParser.GetYear();
                this.PeriodFrom = eDeclarationDocumentHeaderParser.GetPeriodFrom();
                this.PeriodTo = eDeclarationDocumentHeaderParser.GetPeriodTo();
                this.IsCorrection = eDeclarationDocumentHeaderParser.GetIsCorrection();
            }
        }

        #endregion IEDeclarationDocument
    }
}
