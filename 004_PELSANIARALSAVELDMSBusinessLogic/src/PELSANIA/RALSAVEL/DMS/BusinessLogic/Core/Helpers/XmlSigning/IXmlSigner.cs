using System.Text;
using System.Xml.Serialization;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Properties;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning
{
    /// <summary>
    /// Rozszerzany interfejs do implementacji obiektu służącego do manipulacji podpisu XML'owego.
    /// </summary>
    public interface IXmlSigner
    {
        /// <summary>
        /// Metoda służąca do podpisywania tekstu XML'owego.
        /// </summary>
        /// <param name="sourceText"></param>
        /// <param name="destinationText"></param>
        /// <param name="sourceTextToStreamEncoding"></param>
        /// <param name="useStaticCertificate"></param>
        /// <returns></returns>
        bool SignXmlText(string sourceText, Encoding sourceTextToStreamEncoding, out string destinationText, bool useStaticCertificate);

        /// <summary>
        /// Metoda służąca do podpisywania tekstu XML'owego.
        /// </summary>
        /// <param name="sourceText"></param>
        /// <param name="destinationText"></param>
        /// <param name="sourceTextToStreamEncoding"></param>
        /// <returns></returns>
        bool SignXmlText(string sourceText, Encoding sourceTextToStreamEncoding, out string destinationText);

        /// <summary>
        /// Metoda podpisująca plik z dokumentem XML'owym.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="destinationFilePath"></param>
        /// <param name="useStaticCertificate"></param>
        /// <returns></returns>
        bool SignFile(string sourceFilePath, string destinationFilePath, bool useStaticCertificate);

        /// <summary>
        /// Metoda podpisująca plik z dokumentem XML'owym.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="destinationFilePath"></param>
        /// <returns></returns>
        bool SignFile(string sourceFilePath, string destinationFilePath);

        /// <summary>
        /// Metoda służąca do usunięcia podpisu XML'owego z tekstu.
        /// </summary>
        /// <param name="sourceText"></param>
        /// <param name="destinationText"></param>
        /// <param name="sourceTextToStreamEncoding"></param>
        /// <param name="isSignAction"></param>
        /// <param name="useStaticCertificate"></param>
        /// <returns></returns>
        bool RemoveSignFromXmlText(string sourceText, Encoding sourceTextToStreamEncoding, out string destinationText, bool isSignAction, bool useStaticCertificate);

        /// <summary>
        /// Metoda służąca do usunięcia podpisu XML'owego z tekstu.
        /// </summary>
        /// <param name="sourceText"></param>
        /// <param name="destinationText"></param>
        /// <param name="sourceTextToStreamEncoding"></param>
        /// <param name="isSignAction"></param>
        /// <returns></returns>
        bool RemoveSignFromXmlText(string sourceText, Encoding sourceTextToStreamEncoding, out string destinationText, bool isSignAction);

        /// <summary>
        /// Metoda służąca do usunięcia podpisu XML'owego z pliku.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="destinationFilePath"></param>
        /// <param name="isSignAction"></param>
        /// <param name="useStaticCertificate"></param>
        /// <returns></returns>
        bool RemoveSignFromXmlFile(string sourceFilePath, string destinationFilePath, bool isSignAction, bool useStaticCertificate);

        /// <summary>
        /// Metoda służąca do usunięcia podpisu XML'owego z pliku.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="destinationFilePath"></param>
        /// <param name="isSignAction"></param>
        /// <returns></returns>
        bool RemoveSignFromXmlFile(string sourceFilePath, string destinationFilePath, bool isSignAction);

    }
}
