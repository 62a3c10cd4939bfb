using SBX509;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning
{
    /// <summary>
    /// Interfejs obiektu służącego do wyboru certyfikatu oraz uzupełniania danych autoryzacyjnych.
    /// </summary>
    public interface ICertificateSelector
    {
        /// <summary>
        /// Metoda zwracająca wybrany certyfikat.
        /// </summary>
        /// <returns></returns>
        TElX509Certificate SelectCertificate();

        /// <summary>
        /// Metoda uzupełniająca dane autoryzacyjne.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        AuthorizationData FillAuthorizationData(AuthorizationData data);
    }
}
