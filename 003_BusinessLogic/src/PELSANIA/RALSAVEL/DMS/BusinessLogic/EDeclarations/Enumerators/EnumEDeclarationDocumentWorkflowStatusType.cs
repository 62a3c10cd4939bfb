/*
 * Lists the workflow statuses an e-declaration document can have, in three groups. Local working
 * statuses take their numbers from the matching document folder values. External statuses use the
 * codes named by the region. Auxiliary statuses use small fixed numbers and have no folder. Each
 * member carries a Polish display text through EnumDescription, and since the enum is not [Flags],
 * each value names one status rather than a set.
 */
using PELSANIA.RALSAVEL.DMS.Common.Helpers;	

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators
{
    public enum EnumEDeclarationDocumentWorkflowStatusType
    {
        #region Lokalne statusy robocze
        /// <summary>
        /// These five are cast from EnumEDeclarationDocumentFolder, so a status and its folder
        /// share one integer and converting between them is a plain cast; renumbering a folder
        /// renumbers its status too.
        /// </summary>
        [EnumDescription("Roboczy")]                        WorkingStatus = (int)EnumEDeclarationDocumentFolder.WorkingFolder,
        [EnumDescription("Błąd weryfikacji")]               ValidationErrorStatus = (int)EnumEDeclarationDocumentFolder.ValidationErrorFolder,
        [EnumDescription("Do podpisania")]                  ToSignStatus = (int)EnumEDeclarationDocumentFolder.ToSignFolder,
        [EnumDescription("Podpisany")]                      SignedStatus = (int)EnumEDeclarationDocumentFolder.SignedFolder,
        [EnumDescription("W skrzynkce nadawczej")]          OutboxStatus = (int)EnumEDeclarationDocumentFolder.OutboxFolder,
        #endregion Lokalne statusy robocze

        #region Statusy i ich domenowe wartości zewnętrzne
        /// <summary>
        /// The descriptions of 301, 302 and 303 say the document is being processed, has been
        /// pre-processed, or is having its signature verified.
        /// </summary>
        [EnumDescription("Przetwarzany")]                                                                       ProcessedInStatus = 301,
        [EnumDescription("Wstępnie przetworzony")]                                                              PreProcessedStatus = 302,
        [EnumDescription("Weryfikacja podpisu")]                                                                SignatureVerificationStatus = 303,

        /// <summary>
        /// 100 reports an invalid SOAP message; 101 and 102 ask for the document or the UPO request
        /// to be sent again.
        /// </summary>
        [EnumDescription("Niepoprawny komunikat SOAP")]                 InvalidSOAPMessageStatus = 100,
        [EnumDescription("Wyślij powtórnie dokument")]                                                                    SendDocumentAgainStatus = 101,
        [EnumDescription("Wyślij powtórnie żądanie UPO")]                                                                 SendRequestUPOAgainStatus = 102,        
        /// <summary>
        /// Unlike the literal codes around it, this value is taken from a folder, so the status for
        /// an unknown external code shares its number with that folder.
        /// </summary>
        [EnumDescription("Nieznany kod statusu zewnętrznego")]                                                  UnknownExternalStatusIDStatus = (int)EnumEDeclarationDocumentFolder.UnknownExternalStatusIDFolder,

        /// <summary>
        /// 300 means the document is missing; declaration order has no effect on values, so it can
        /// sit apart from 301 to 303.
        /// </summary>
        [EnumDescription("Brak dokumentu")]                             MissingDocumentStatus = 300,
        /// <summary>
        /// 400 is a general processing error and 401 to 419 name specific rejection causes, such as
        /// schema mismatch, signature or certificate problems, and a document already filed for the
        /// same tax ID.
        /// </summary>
        [EnumDescription("Przetwarzanie zakończone błędem")]            CompletedProcessingErrorStatus = 400,
        [EnumDescription("Niezgodny ze schematem")]                     InconsistentWithSchemaStatus = 401,
        [EnumDescription("Brak aktualnego pełnomocnictwa")]             MissingCurrentAttorneyStatus = 402,
        [EnumDescription("Dokument z niepoprawnym podpisem")]           IncorrectSignatureDocumentStatus = 403,
        [EnumDescription("Niepoprawny certyfikat")]                     InvalidCertificateStatus = 404,
        [EnumDescription("Odwołany certyfikat")]                        RevokedCertificateStatus = 405,
        [EnumDescription("Dokument z certyfikatem z nieobsługiwanym dostawcą")]             UnsupportedCertifiedDocumentProviderStatus = 406,
        [EnumDescription("Dokument z certyfikatem z nieprawidłową ścieżką")]                WrongPathCertifiedDocumentStatus = 407,
        [EnumDescription("Niemożliwy do przetworzenia")]                UnprocessableStatus = 408,
        [EnumDescription("Błędna ilość elementów")]                     WrongNumberOfElementsStatus = 409,
        [EnumDescription("Korekta bez podpisu")]                        CorrectionWithoutSignatureStatus = 410,
        [EnumDescription("Dokument z takim identyfikatorem podatkowym już złożony")]        TaxIDHasAlreadyFiledDocumentStatus = 411,
        [EnumDescription("Niezgodność danych informacyjnych")]          InconsistencyOfDataInformationStatus = 412,
        [EnumDescription("Brak atrybutów certyfikatu")]                 LackOfCertificateAttributesStatus = 413,
        [EnumDescription("Błąd danych identyfikacyjnych")]              IdentifyingDataErrorStatus = 414,
        [EnumDescription("Zawartość załącznika niezgodna z deklarowaną listą")]             AttachmentContentInconsistentWithDeclaredListStatus = 415,
        [EnumDescription("Załącznik binarny nie dozwolony")]             BinaryAttachmentIsNotAllowedStatus = 416,
        [EnumDescription("Wniosek VAT-REF wymaga pozycji")]             VatRefPositionRequiredStatus = 417,
        [EnumDescription("Wymagane użycie podpisu kwalifikowanego")]             QualifiedSignatureRequiredStatus = 418,
        [EnumDescription("Brak celu lub uzasadnienia przyczyny korekty")]             MissingCorrectionReasonOrJustificationStatus = 419,

        /// <summary>
        /// 200 is the code here whose description means processed correctly.
        /// </summary>
        [EnumDescription("Poprawny")]                               ProcessingCompletedCorrectlyStatus = 200,
        #endregion Statusy i ich domenowe wartości zewnętrzne

        #region Statusy pomocnicze (bez folderu)
        /// <summary>
        /// These use 0 to 3 and have no folder. C# accepts duplicate enum values without error, so
        /// if a folder value cast above equals any number in this enum, both names share that value
        /// and ToString may return either.
        /// </summary>
        [EnumDescription("Stan początkowy")]                      InitCustomStateID = 0,
        [EnumDescription("Tworzenie podpisu")]                    SignatureCreationStatus = 1,
        [EnumDescription("Odrzucony")]                            RejectedStatus = 2,
        [EnumDescription("Wysłany poprawnie")]                    SendOkStatus = 3,
        #endregion Statusy pomocnicze (bez folderu)
    }
}
