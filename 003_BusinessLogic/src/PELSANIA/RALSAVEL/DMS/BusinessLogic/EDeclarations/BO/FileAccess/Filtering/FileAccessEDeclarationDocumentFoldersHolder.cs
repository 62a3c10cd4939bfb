/*
 * Builds the fixed folder tree for e-declaration documents and links each workflow status to the
 * folder that holds documents in that status. The constructor first lets the base class take the
 * parent state, then makes sure the import directories exist.
 * GetEDeclarationDocumentWorkflowStatusTypesList pairs every status with a folder.
 * GetRootFoldersList builds the tree only once per instance. It fills the folder-by-ID map from
 * that tree, then fills the folder-name-to-status map from the base class's status dictionary. It
 * can then ask each folder for its documents through EnsureGetFoldersDocuments.
 */
using System;
using System.Collections.Generic;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using Csla;
using System.Data.SqlClient;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering
{
    /// <summary>
    /// File-access variant of the folder holder: it supplies the concrete status-to-folder pairs
    /// and the concrete folder tree that the base class works with, and it is marked Serializable
    /// like the other business objects it derives from.
    /// </summary>
    [Serializable]
    public class FileAccessEDeclarationDocumentFoldersHolder : BaseEDeclarationDocumentFoldersHolder
    {
        #region Constructors

        /// <summary>
        /// Runs the base constructor with the parent state first, so whatever the base class sets
        /// up from parentMainState is ready before the import directories are checked.
        /// </summary>
        internal FileAccessEDeclarationDocumentFoldersHolder(MainState parentMainState)
            : base(parentMainState)
        {
            // Dereferences parentMainState for its restricted context clone and views factory, so
            // a null parent state fails here at the latest; the directories are ensured every time
            // a holder is created, not only when folders are first listed.
            FileAccessEDeclarationDocumentFolder.EnsureFilesToImportDirectories(parentMainState.RestrictedContextInstanceClone, parentMainState.ViewsFactoryInstance);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Funkcja tworzy odwzorowanie dla standardowych statusów elektronicznej deklaracji. Musi uzupełniać ID statusu oraz ID folderu.
        /// </summary>
        /// <returns></returns>
        protected override List<BaseEDeclarationDocumentWorkflowStatusType> GetEDeclarationDocumentWorkflowStatusTypesList()
        {
            // Each of the 34 entries pairs a status with the folder of the same stem, and they
            // match exactly the 34 leaf folders built in GetRootFoldersList; the grouping folders
            // Entered, Sent, DuringProcessing, ServerErrors and Rejected have no status of their
            // own, so adding a leaf folder there needs a matching entry here.
            return new List<BaseEDeclarationDocumentWorkflowStatusType>()
            {
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.WorkingStatus, EnumEDeclarationDocumentFolder.WorkingFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.ValidationErrorStatus, EnumEDeclarationDocumentFolder.ValidationErrorFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.ToSignStatus, EnumEDeclarationDocumentFolder.ToSignFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.SignedStatus, EnumEDeclarationDocumentFolder.SignedFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.OutboxStatus, EnumEDeclarationDocumentFolder.OutboxFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.ProcessedInStatus, EnumEDeclarationDocumentFolder.ProcessedInFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.PreProcessedStatus, EnumEDeclarationDocumentFolder.PreProcessedFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.SignatureVerificationStatus, EnumEDeclarationDocumentFolder.SignatureVerificationFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.InvalidSOAPMessageStatus, EnumEDeclarationDocumentFolder.InvalidSOAPMessageFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.SendDocumentAgainStatus, EnumEDeclarationDocumentFolder.SendDocumentAgainFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.SendRequestUPOAgainStatus, EnumEDeclarationDocumentFolder.SendRequestUPOAgainFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.UnknownExternalStatusIDStatus, EnumEDeclarationDocumentFolder.UnknownExternalStatusIDFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.MissingDocumentStatus, EnumEDeclarationDocumentFolder.MissingDocumentFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.CompletedProcessingErrorStatus, EnumEDeclarationDocumentFolder.CompletedProcessingErrorFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.InconsistentWithSchemaStatus, EnumEDeclarationDocumentFolder.InconsistentWithSchemaFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.MissingCurrentAttorneyStatus, EnumEDeclarationDocumentFolder.MissingCurrentAttorneyFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.IncorrectSignatureDocumentStatus, EnumEDeclarationDocumentFolder.IncorrectSignatureDocumentFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.InvalidCertificateStatus, EnumEDeclarationDocumentFolder.InvalidCertificateFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.RevokedCertificateStatus, EnumEDeclarationDocumentFolder.RevokedCertificateFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.UnsupportedCertifiedDocumentProviderStatus, EnumEDeclarationDocumentFolder.UnsupportedCertifiedDocumentProviderFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.WrongPathCertifiedDocumentStatus, EnumEDeclarationDocumentFolder.WrongPathCertifiedDocumentFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.UnprocessableStatus, EnumEDeclarationDocumentFolder.UnprocessableFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.WrongNumberOfElementsStatus, EnumEDeclarationDocumentFolder.WrongNumberOfElementsFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.CorrectionWithoutSignatureStatus, EnumEDeclarationDocumentFolder.CorrectionWithoutSignatureFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.TaxIDHasAlreadyFiledDocumentStatus, EnumEDeclarationDocumentFolder.TaxIDHasAlreadyFiledDocumentFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.InconsistencyOfDataInformationStatus, EnumEDeclarationDocumentFolder.InconsistencyOfDataInformationFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.LackOfCertificateAttributesStatus, EnumEDeclarationDocumentFolder.LackOfCertificateAttributesFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.IdentifyingDataErrorStatus, EnumEDeclarationDocumentFolder.IdentifyingDataErrorFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.AttachmentContentInconsistentWithDeclaredListStatus, EnumEDeclarationDocumentFolder.AttachmentContentInconsistentWithDeclaredListFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.BinaryAttachmentIsNotAllowedStatus, EnumEDeclarationDocumentFolder.BinaryAttachmentIsNotAllowedFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.VatRefPositionRequiredStatus, EnumEDeclarationDocumentFolder.VatRefPositionRequiredFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.QualifiedSignatureRequiredStatus, EnumEDeclarationDocumentFolder.QualifiedSignatureRequiredFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.MissingCorrectionReasonOrJustificationStatus, EnumEDeclarationDocumentFolder.MissingCorrectionReasonOrJustificationFolder),
                new FileAccessEDeclarationDocumentWorkflowStatusType(EnumEDeclarationDocumentWorkflowStatusType.ProcessingCompletedCorrectlyStatus, EnumEDeclarationDocumentFolder.ProcessingCompletedCorrectlyFolder)
            };
        }

        /// <summary>
        /// Zwraca listę folderów potrzebnych do obsługiwania funkji elektronicznych deklaracji; zawiera on wszystkie preinstalowane folder; uzupełnia słownik EDeclarationDocumentFoldersByEDeclarationDocumentFolderID.
        /// </summary>
        /// <returns></returns>
        public override BaseEDeclarationDocumentFoldersList GetRootFoldersList(bool getFoldersDocuments)
        {
            // The tree is built lazily and cached in rootFoldersList; once it exists, later calls
            // return it unchanged and skip both map rebuilds and the document loading, even when
            // getFoldersDocuments is true on a later call.
            if (this.rootFoldersList == null)
            {
                // The new list gets this holder as its first argument, so the folders created
                // through it can reach the holder's maps.
                this.rootFoldersList = new FileAccessEDeclarationDocumentFoldersList(this, null);
                // AddNewFolder returns the folder it created, and nesting is done by calling
                // AddNewFolder on that folder's ChildrenFoldersList; the string is the Polish
                // display label of the folder.
                BaseEDeclarationDocumentFolder enteredFolder = this.rootFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.EnteredFolder, "Wprowadzone");
                // Entered groups the four folders for documents still being prepared: working, not
                // verified, to sign and signed.
                enteredFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.WorkingFolder, "Robocze");
                enteredFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.ValidationErrorFolder, "Niezweryfikowane");
                enteredFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.ToSignFolder, "Do podpisania");
                enteredFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.SignedFolder, "Podpisane");
                // Outbox sits directly at the root as a leaf, between the Entered and Sent groups,
                // so it is not nested under either of them.
                this.rootFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.OutboxFolder, "Skrzynka nadawcza");

                // Sent has three children: DuringProcessing, Rejected and
                // ProcessingCompletedCorrectly, which are added further down in that order.
                BaseEDeclarationDocumentFolder sentFolder = this.rootFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.SentFolder, "Wysłane");
                // DuringProcessing collects documents still being handled after sending: three
                // direct leaf folders plus the ServerErrors group.
                BaseEDeclarationDocumentFolder duringProcessingFolder = sentFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.DuringProcessingFolder, "W trakcie przetwarzania");
                duringProcessingFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.ProcessedInFolder, "Przetwarzane");
                duringProcessingFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.PreProcessedFolder, "Wstępnie przetworzone");
                duringProcessingFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.SignatureVerificationFolder, "Weryfikacja podpisu");
                // ServerErrors is nested under DuringProcessing, so its four leaves sit three
                // levels below Sent's parent list: Sent, then DuringProcessing, then ServerErrors.
                BaseEDeclarationDocumentFolder serverErrorsFolder = duringProcessingFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.ServerErrorsFolder, "Błędy serwera");
                serverErrorsFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.InvalidSOAPMessageFolder, "Niepoprawny komunikat SOAP");
                serverErrorsFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.SendDocumentAgainFolder, "Wyślij powtórnie dokument");
                serverErrorsFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.SendRequestUPOAgainFolder, "Wyślij powtórnie żądanie UPO");
                serverErrorsFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.UnknownExternalStatusIDFolder, "Nieznany kod statusu zewnętrznego");
                
                // Rejected holds the 21 leaf folders below, one per rejection reason, each paired
                // with a status of the same stem in
                // GetEDeclarationDocumentWorkflowStatusTypesList.
                BaseEDeclarationDocumentFolder rejectedFolder = sentFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.RejectedFolder, "Odrzucone");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.MissingDocumentFolder, "Brak dokumentu");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.CompletedProcessingErrorFolder, "Przetwarzanie zakończone błędem");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.InconsistentWithSchemaFolder, "Niezgodne ze schematem");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.MissingCurrentAttorneyFolder, "Brak aktualnego pełnomocnictwa");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.IncorrectSignatureDocumentFolder, "Dokument z niepoprawnym podpisem");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.InvalidCertificateFolder, "Niepoprawny certyfikat");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.RevokedCertificateFolder, "Odwołany certyfikat");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.UnsupportedCertifiedDocumentProviderFolder, "Dokument z certyfikatem z nieobsługiwanym dostawcą");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.WrongPathCertifiedDocumentFolder, "Dokument z certyfikatem z nieprawidłową ścieżką");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.UnprocessableFolder, "Niemożliwe do przetworzenia");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.WrongNumberOfElementsFolder, "Błędna ilość elementów");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.CorrectionWithoutSignatureFolder, "Korekta bez podpisu");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.TaxIDHasAlreadyFiledDocumentFolder, "Dokument z takim NIP już złożony");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.InconsistencyOfDataInformationFolder, "Niezgodność danych informacyjnych");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.LackOfCertificateAttributesFolder, "Brak atrybutów certyfikatu");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.IdentifyingDataErrorFolder, "Błąd danych indentyfikacyjnych");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.AttachmentContentInconsistentWithDeclaredListFolder, "Zawartość załącznika niezgodna z deklarowaną listą");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.BinaryAttachmentIsNotAllowedFolder, "Załącznik binarny nie dozwolony");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.VatRefPositionRequiredFolder, "Wniosek VAT-REF wymaga pozycji");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.QualifiedSignatureRequiredFolder, "Wymagane użycie podpisu kwalifikowanego");
                rejectedFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.MissingCorrectionReasonOrJustificationFolder, "Brak celu lub uzasadnienia przyczyny korekty");
                // ProcessingCompletedCorrectly is a direct child of Sent, not of Rejected or
                // DuringProcessing, although it is added after the Rejected children.
                sentFolder.ChildrenFoldersList.AddNewFolder(EnumEDeclarationDocumentFolder.ProcessingCompletedCorrectlyFolder, "Poprawne");

                // The folder-by-ID map is emptied before refilling, so it holds exactly the
                // folders of the tree just built.
                this.EDeclarationDocumentFoldersByEDeclarationDocumentFolderID.Clear();

                // Each folder returned by GetTotalFoldersList is registered under its
                // EDeclarationDocumentFolderID, so GetFolderByEDeclarationDocumentFolderID below
                // can resolve the IDs stored in the status objects.
                List<BaseEDeclarationDocumentFolder> currentFoldersList = this.rootFoldersList.GetTotalFoldersList();
                BaseEDeclarationDocumentFolder currentFolder;
                foreach (BaseEDeclarationDocumentFolder currentCurrentFolder in currentFoldersList)
                {
                    currentFolder = currentCurrentFolder;
                    // Uses Add rather than the indexer, so each folder ID in the tree is expected
                    // to occur only once.
                    this.EDeclarationDocumentFoldersByEDeclarationDocumentFolderID.Add(currentFolder.EDeclarationDocumentFolderID, currentFolder);
                }

                // The name-to-status map is rebuilt from scratch in the same way, and only after
                // the folder-by-ID map is complete, because the loop below looks folders up
                // through it.
                this.EDeclarationDocumentWorkflowStatusTypeIDByFolderName.Clear();
                // Reads the status dictionary once through the base-class property and iterates
                // the local reference.
                Dictionary<EnumEDeclarationDocumentWorkflowStatusType, BaseEDeclarationDocumentWorkflowStatusType> currentEDeclarationDocumentWorkflowStatusTypesByEDeclarationDocumentWorkflowStatusTypeID
                    = this.EDeclarationDocumentWorkflowStatusTypesByEDeclarationDocumentWorkflowStatusTypeID;
                foreach (KeyValuePair<EnumEDeclarationDocumentWorkflowStatusType, BaseEDeclarationDocumentWorkflowStatusType> currentCurrentEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID in currentEDeclarationDocumentWorkflowStatusTypesByEDeclarationDocumentWorkflowStatusTypeID)
                {
                    // Skips dictionary entries whose status object is null.
                    if (currentCurrentEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID.Value != null)
                    {
                        // EDeclarationDocumentFolderID is nullable; a status without a folder ID
                        // gets no name entry.
                        if (currentCurrentEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID.Value.EDeclarationDocumentFolderID != null)
                        {
                            // A folder ID that is not in the tree gives no folder, and that status
                            // is skipped by the null check below.
                            currentFolder = this.GetFolderByEDeclarationDocumentFolderID(currentCurrentEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID.Value.EDeclarationDocumentFolderID.Value);
                            if (currentFolder != null)
                            {
                                // The indexer overwrites, so if two statuses resolve to folders
                                // with the same FolderName, the one enumerated last wins. For
                                // example, a status paired with ProcessingCompletedCorrectlyFolder
                                // resolves to that folder through the ID map, and that folder's
                                // FolderName becomes the key for
                                // ProcessingCompletedCorrectlyStatus.
                                this.EDeclarationDocumentWorkflowStatusTypeIDByFolderName[currentFolder.FolderName] = currentCurrentEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID.Key;
                            }
                        }
                    }
                }
                // Document loading is optional and happens only together with the first build,
                // after both maps are filled.
                if (getFoldersDocuments)
                {
                    this.EnsureGetFoldersDocuments();
                }
            }
            return this.rootFoldersList;
        }

        /// <summary>
        /// Funkcja uzupełnia odwzorowania dokumentów według folderów dla wszystkich folderów.
        /// </summary>
        protected override void EnsureGetFoldersDocuments()
        {
            // Expects rootFoldersList to be built already. GetRootFoldersList calls it only after
            // assigning the tree, and any other caller must do the same.
            BaseEDeclarationDocumentsList currentEDeclarationDocumentsList = null;
            // Walks every folder returned by GetTotalFoldersList, so folders at every level are
            // covered.
            List<BaseEDeclarationDocumentFolder> currentFoldersList = this.rootFoldersList.GetTotalFoldersList();
            foreach (BaseEDeclarationDocumentFolder currentFolder in currentFoldersList)
            {
                // The loop's only action is reading FolderDocumentsList for each folder; that read
                // does whatever fills the per-folder document mapping, and the local variable
                // keeps only the last list read.
                currentEDeclarationDocumentsList = currentFolder.FolderDocumentsList;
            }
        }

        #endregion
    }
}
