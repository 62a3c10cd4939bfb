using System;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlValidation
{
    /// <summary>
    /// Rozszerzany interfejs do implementacji obiektu służącego do weryfikacji plików XML'owych ze schamtem XSD.
    /// </summary>
    public interface IXmlValidator
    {
        /// <summary>
        /// Parametr określający czy w klasie walidatora podano lokalizację schematu (nie będzie auto-wykrywana z deklaracji dokumentu weryfikowanego).
        /// </summary>
        bool GivenSchemaLocationValidation { get; }

        /// <summary>
        /// Parametr przechowujący lokalizację schematu weryfikowanego dokumentu.
        /// </summary>
        string SchemaLocation { get; }

        /// <summary>
        /// Parametr przechowujący ilość (liczbę) wyjątków generowanych podczas weryfikacji ostatnio weryfikowanego dokumentu.
        /// </summary>
        int LastValidationErrorsCount { get; }

        /// <summary>
        /// Parametr przechowujący informację o statusie ostatniej weryfikacji (czy powiodła się).
        /// </summary>
        bool LastValidationSuccessful { get; }

        /// <summary>
        /// Parametr przechowujący wyjątek wewnętrzny powstały w wyniku weryfikacji ostatnio weryfikowanego dokumentu.
        /// </summary>
        Exception LastValidationInnerEx { get; }

        /// <summary>
        /// Metoda zwracająca ostatnio odczytany komunikat z weryfikacji.
        /// </summary>
        /// <returns></returns>
        string GetLastValidationMessage();

        /// <summary>
        /// Metoda wykonująca faktycznie walidację dokumentu XML'owego.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileContentEncodedString"></param>
        /// <returns></returns>
        bool ValidateXml(string filePath, string fileContentEncodedString);
    }
}
