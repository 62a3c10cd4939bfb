/*
 * Exposes launcher options from the app settings, each under a key prefixed with the class name,
 * read again on every access and given a built-in default. Most are booleans; TestButtonAction is
 * a string that defaults to null, and DefaultSkinName derives a skin name from a private flag.
 */
namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    /// <summary>Opcje zaawansowane (dot. bezpośrednio uruchamiania programu).</summary>
    public static class ApplicationLauncherVeryAdvancedOption
    {
        #region Silent

        /// <summary>
        /// Defaults to true, as do UseCommandLineAruments and PreventMultipuleInstances;
        /// RestrictApplicationLaunch, ShowTestButtons and ForceUseTestGateOnStart default to false.
        /// </summary>
        static public bool Silent => NameValueCollectionExtensions.GetBoolean(NameValueCollectionExtensions.ConfigurationAppSettings, "ApplicationLauncherVeryAdvancedOption.Silent", true);

        #endregion Silent

        #region UseCommandLineAruments

        /// <summary>
        /// Internal, like the two options after it, so only code in this assembly can read it.
        /// </summary>
        static internal bool UseCommandLineAruments => NameValueCollectionExtensions.GetBoolean(NameValueCollectionExtensions.ConfigurationAppSettings, "ApplicationLauncherVeryAdvancedOption.UseCommandLineAruments", true);

        #endregion UseCommandLineAruments

        #region PreventMultipuleInstances

        static internal bool PreventMultipuleInstances => NameValueCollectionExtensions.GetBoolean(NameValueCollectionExtensions.ConfigurationAppSettings, "ApplicationLauncherVeryAdvancedOption.PreventMultipuleInstances", true);

        #endregion PreventMultipuleInstances

        #region RestrictApplicationLaunch

        static internal bool RestrictApplicationLaunch => NameValueCollectionExtensions.GetBoolean(NameValueCollectionExtensions.ConfigurationAppSettings, "ApplicationLauncherVeryAdvancedOption.RestrictApplicationLaunch", false);

        #endregion RestrictApplicationLaunch

        #region ShowTestButtons

        static public bool ShowTestButtons => NameValueCollectionExtensions.GetBoolean(NameValueCollectionExtensions.ConfigurationAppSettings, "ApplicationLauncherVeryAdvancedOption.ShowTestButtons", false);

        #endregion ShowTestButtons

        #region TestButtonAction

        static public string TestButtonAction => NameValueCollectionExtensions.GetString(NameValueCollectionExtensions.ConfigurationAppSettings, "ApplicationLauncherVeryAdvancedOption.TestButtonAction", null);

        #endregion TestButtonAction

        #region ForceUseTestGateOnStart

        static public bool ForceUseTestGateOnStart => NameValueCollectionExtensions.GetBoolean(NameValueCollectionExtensions.ConfigurationAppSettings, "ApplicationLauncherVeryAdvancedOption.ForceUseTestGateOnStart", false);

        #endregion ForceUseTestGateOnStart

        #region DefaultSkinName

        /// <summary>
        /// Private and used only to pick the default skin; its default is true.
        /// </summary>
        static private bool TargetLookFlag => NameValueCollectionExtensions.GetBoolean(NameValueCollectionExtensions.ConfigurationAppSettings, "ApplicationLauncherVeryAdvancedOption.TargetLookFlag", true);

        static public string DefaultSkinName => GetDefaultSkinName(TargetLookFlag);

        static private string GetDefaultSkinName(bool targetLookFlag)
        {
            // Example: with the default true the result is "Office 2010 Silver", and with false it
            // is "Blue".
            string result = (targetLookFlag) ? "Office 2010 Silver" : "Blue";
            return result;
        }

        #endregion DefaultSkinName
    }
}
