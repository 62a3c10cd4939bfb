using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators
{
    /// <summary>
    /// Typ podpisu deklaracji elektronicznej.
    /// </summary>
    public enum EnumEDeclarationSignatureType
    {
        /// <summary>
        /// Brak podpisu deklaracji.
        /// </summary>
        [EnumDescription("Brak podpisu")]
        None = 0,
        /// <summary>
        /// Podpis certyfikatem kwalifikowanym.
        /// </summary>
        [EnumDescription("Podpis certyfikatem kwalifikowanym")]
        QualifiedCertificate = 1,
        /// <summary>
        /// Podpis autoryzacją danymi przychodów (elementem Autoryzacja).
        /// </summary>
        [EnumDescription("Autoryzacja przychodami")]
        AuthorizationData = 2
    }
}
