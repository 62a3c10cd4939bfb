using System;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using static PELSANIA.RALSAVEL.DMS.Common.Helpers.NameValueCollectionExtensions;

namespace PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching
{
    public static class AdvancedOption
    {
        /// <summary>
        /// 1024.0 * 1024 is exact in double, so the cast yields exactly 1048576.
        /// </summary>
        public static readonly long The1MBInBytes = (long)(1024.0 * 1024);
        public static readonly long The2GBInMegaBytes = 2048;
        /// <summary>
        /// 2048 * 1048576 = 2147483648 bytes, one more than int.MaxValue, so this value and the
        /// TotalMaxBinaryDataLengthInBytes fallback must stay long.
        /// </summary>
        public static readonly long The2GBInBytes = The2GBInMegaBytes * The1MBInBytes;

        /// <summary>Maksymalny całkowity rozmiar wszystkich plików danych pojedynczej operacji dostępnych w ramach danego wywołania.</summary>
        public static long TotalMaxBinaryDataLengthInBytes { get { return ConfigurationAppSettings.GetInt64("AdvancedOption.TotalMaxBinaryDataLengthInBytes", The2GBInBytes); } }

        /// <summary>
        /// Unlike the cached path properties, these flags are read from app settings on every
        /// access.
        /// </summary>
        public static bool UseWindowsFormsFileDialogs { get { return ConfigurationAppSettings.GetBoolean("AdvancedOption.UseWindowsFormsFileDialogs", true); } }
        /// <summary>Przy walidacji "XmlEx" z uwzględnieniem "PkSchemaPath", "XtrPath" itd. Klasy "CachedXmlValidatingReader" vs. standardowej "XmlValidatingReader" jako podstawy technicznej implementacji "XmlExReader"</summary>
        public static bool ValidateXmlExUseCache { get { return ConfigurationAppSettings.GetBoolean("AdvancedOption.ValidateXmlExUseCache", true); } }
        /// <summary>Pozwala na rezygnację ze złożonej (wymagającej wielu tranzakcji bazodanowych) logiki importu dokumentów na rzecz mechanizmu imiennego predefiniowanego widoku bazodanowego "Fk.e_Docs_Data_Access.Import" (z zastosowaniem klauzuli "INSTEAD OF INSERT")</summary>
        public static bool AllowDataAccessImportDocuments { get { return ConfigurationAppSettings.GetBoolean("AdvancedOption.AllowDataAccessImportDocuments", false); } }

        /// <summary>
        /// Null means "not resolved yet". The path is read and expanded on first access and then
        /// kept for the process lifetime, so later config changes are not seen. If the helper
        /// returns null, it is read again on each access.
        /// </summary>
        private static string helpNamespace = null;
        public static string HelpNamespace { get { if (helpNamespace == null) helpNamespace = PathHelper.GetAppSettingFullPath("AdvancedOption.HelpNamespace", true, @"%AppDirectory%\data\help\edokumenty.chm"); return helpNamespace; } }

        private static string primitivesOutputDirectoryPath = null;
        /// <remarks>Domyślną ścieżką jest ścieżka "Moje dokumenty".</remarks>
        public static string PrimitivesOutputDirectoryPath { get { if (primitivesOutputDirectoryPath == null) primitivesOutputDirectoryPath = PathHelper.GetFullPath(ConfigurationAppSettings.GetString("AdvancedOption.PrimitivesOutputDirectoryPath", @"%PersonalDirectory%\Pliki programu e-Dokumenty")); return primitivesOutputDirectoryPath; } }

        private static string primitivesTemporaryOutputDirectoryPath = null;
        /// <remarks>Domyślną ścieżką jest ścieżka typu "%TEMP%\...".</remarks>
        public static string PrimitivesTemporaryOutputDirectoryPath { get { if (primitivesTemporaryOutputDirectoryPath == null) primitivesTemporaryOutputDirectoryPath = PathHelper.GetFullPath(ConfigurationAppSettings.GetString("AdvancedOption.PrimitivesTemporaryOutputDirectoryPath", @"%TEMP%\Asseco Business Solutions\Pliki programu e-Dokumenty")); return primitivesTemporaryOutputDirectoryPath; } }

        /// <summary>
        /// Not cached. Each call reads the setting and falls back to the caller's default.
        /// </summary>
        public static string GetRootWorkingFolderDirectoryPath(string defaultValue) { return ConfigurationAppSettings.GetString("AdvancedOption.RootWorkingFolderDirectoryPath", defaultValue); }

        /// <remarks>Domyślną wartością jest: None</remarks>
        /// <remarks>Możliwe wartości: Console, Debug, Both, None</remarks>
        public static string LogExOutputType { get { return ConfigurationAppSettings.GetString("AdvancedOption.LogExOutputType", "None"); } }
    }
}
