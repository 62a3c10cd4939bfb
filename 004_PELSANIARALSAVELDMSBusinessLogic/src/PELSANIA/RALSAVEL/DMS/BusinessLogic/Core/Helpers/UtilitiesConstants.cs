namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers
{
    /// <summary>
    /// Wewnętrzne stałe globalnie używane w projekcie Utilities.
    /// </summary>
    public static class UtilitiesConstants
    {
        /// <summary>
        /// Znak używany do oddzielania nazw plików.
        /// </summary>
        public const char FILES_NAMES_SEPARATOR = '?';

        /// <summary>
        /// Znak używany do oddzielania nazwy (index) pliku od maksymalnej dopuszczalnej liczby ujęć (recordów) w rejestrze Rejestr, które dany dokument może zawierać.
        /// </summary>
        public const char FILE_AMOUNT_SEPARATOR = ':';

        /// <summary>
        /// Ogranicznik wewnętrzny dla słowników w ramach rejestru Rejestr.
        /// </summary>
        public const char DEM = '|';

        /// <summary>
        /// Stała informuję o akcji wysyłania pliku na bramkę.
        /// </summary>
        public const string STR_SEND = "SEND";

        /// <summary>
        /// Stała informująca o akcji pobrania UPO dla nadanego pliku.
        /// </summary>
        public const string STR_REQUEST = "REQUEST";

        /// <summary>
        /// Stała informująca o akcji podpisania dokumentu.
        /// </summary>
        public const string STR_SIGN = "SIGN";

        /// <summary>
        /// Stała informującą o akcji weryfikacji dokumentu.
        /// </summary>
        public const string STR_VALIDATE = "VALIDATE";

        /// <summary>
        /// Plik pomocy dla programu.
        /// </summary>
        public const string Help = @"*** Help ***
    SEND        <file> [/l | /d] [/log:logfile] [/progres:off] [/ws:webserviceurl] [/timeout:60000]
    REQUEST     <id | file> [/l] [/log:logfile] [/upo:upofile] [/progres:off] [/ws:webserviceurl] [/timeout:60000]
    SIGN        <file> [/l | /d] [/des:destinationfile|/des:destinationfolder] [/log:logfile] [/progres:off]
    SIGNSEND    <file> [/l | /d] [/log:logfile] [/progres:off] [/ws:webserviceurl] [/timeout:60000]
    VALIDATE    <file> [/xsd:schemalocation(file or url)] [/log:logfile] [/progres:off]
";
    }
}
