/*
 * Exposes connection-related options read from the application's app settings, each with a
 * built-in default passed as the fallback.
 */
namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    /// <summary>Opcje zaawansowane dot. bezpośrednio łączenia z serverem danych.</summary>
    public static class AdvancedOption
    {
        #region ValidateXmlExUseCache

        /// <summary>
        /// Every option here reads the configuration again on each access, so changes are not
        /// cached in this class.
        /// </summary>
        static public bool ValidateXmlExUseCache => NameValueCollectionExtensions.GetBoolean(NameValueCollectionExtensions.ConfigurationAppSettings, "AdvancedOption.ValidateXmlExUseCache", true);

        #endregion ValidateXmlExUseCache

        #region AllowDataAccessImportDocuments

        static public bool AllowDataAccessImportDocuments => NameValueCollectionExtensions.GetBoolean(NameValueCollectionExtensions.ConfigurationAppSettings, "AdvancedOption.AllowDataAccessImportDocuments", false);

        #endregion AllowDataAccessImportDocuments

        #region GetRootWorkingFolderDirectoryPath

        /// <summary>
        /// The caller chooses the fallback; RestrictedContext passes a path under %AppDataEx% named
        /// after the application.
        /// </summary>
        static public string GetRootWorkingFolderDirectoryPath(string defaultValue)
            => NameValueCollectionExtensions.GetString(NameValueCollectionExtensions.ConfigurationAppSettings, "AdvancedOption.RootWorkingFolderDirectoryPath", defaultValue);

        #endregion GetRootWorkingFolderDirectoryPath

        #region LogExOutputType

        static public string LogExOutputType => NameValueCollectionExtensions.GetString(NameValueCollectionExtensions.ConfigurationAppSettings, "AdvancedOption.LogExOutputType", "None");

        #endregion LogExOutputType
    }
}
