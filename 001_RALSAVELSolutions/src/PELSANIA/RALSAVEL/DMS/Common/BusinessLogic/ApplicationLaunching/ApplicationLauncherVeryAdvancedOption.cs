/*
 * Exposes launcher switches and test-only settings as static read-only properties, each looking up
 * its own "ApplicationLauncherVeryAdvancedOption."-prefixed application setting through
 * ConfigurationAppSettings and supplying a fallback value. Nothing is cached, so every property
 * access reads the configuration again. Two properties are derived rather than read:
 * DefaultMainViewMode follows ShowPrimitiveDocumentsByKinds, and DefaultSkinName follows the
 * private TargetLookFlag. Changing a key string here changes which setting is read, and callers
 * silently get the fallback if the key no longer matches.
 */
using System;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using static PELSANIA.RALSAVEL.DMS.Common.Helpers.NameValueCollectionExtensions;

namespace PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching
{
    public static class ApplicationLauncherVeryAdvancedOption
    {
        /// <summary>
        /// The second argument to GetBoolean is the fallback; here it is true, unlike most switches
        /// in this class.
        /// </summary>
        public static bool Silent { get { return ConfigurationAppSettings.GetBoolean("ApplicationLauncherVeryAdvancedOption.Silent", true); } }

        /// <summary>
        /// This and the next property are internal, so only code in the same assembly can read
        /// them; both fall back to true.
        /// </summary>
        internal static bool UseCommandLineAruments { get { return ConfigurationAppSettings.GetBoolean("ApplicationLauncherVeryAdvancedOption.UseCommandLineAruments", true); } }
        internal static bool PreventMultipuleInstances { get { return ConfigurationAppSettings.GetBoolean("ApplicationLauncherVeryAdvancedOption.PreventMultipuleInstances", true); } }

        /// <summary>
        /// Falls back to false, unlike the two switches above.
        /// </summary>
        internal static bool RestrictApplicationLaunch { get { return ConfigurationAppSettings.GetBoolean("ApplicationLauncherVeryAdvancedOption.RestrictApplicationLaunch", false); } }

        [Obsolete("UWAGA/TODO: Właściwość konfiguracyjna ShowLayoutPagerTestMessages została dodana jako rozwiązanie tymczasowe, pozwalające na sterowanie widocznością testowych komunikató w panelu zaawansowanego filtrowania i stronicowania.")]
        public static bool ShowLayoutPagerTestMessages { get { return ConfigurationAppSettings.GetBoolean("ApplicationLauncherVeryAdvancedOption.ShowLayoutPagerTestMessages", false); } }

        /// <summary>Umożliwia sterowanie widocznością panelu zaawansowanego filtrowania i stronicowania.</summary>
        [Obsolete("UWAGA/TODO: Właściwość konfiguracyjna ShowEDeclarationDocumentsByFoldersLayoutPager została dodana jako rozwiązanie tymczasowe, pozwalające na sterowanie widocznością panelu zaawansowanego filtrowania i stronicowania.")]
        public static bool ShowEDeclarationDocumentsByFoldersLayoutPager { get { return ConfigurationAppSettings.GetBoolean("ApplicationLauncherVeryAdvancedOption.ShowEDeclarationDocumentsByFoldersLayoutPager", false); } }
        [Obsolete("UWAGA/TODO: Właściwość konfiguracyjna ShowPrimitiveDocumentsByKindsLayoutPager została dodana jako rozwiązanie tymczasowe, pozwalające na sterowanie widocznością panelu zaawansowanego filtrowania i stronicowania.")]
        public static bool ShowPrimitiveDocumentsByKindsLayoutPager { get { return ConfigurationAppSettings.GetBoolean("ApplicationLauncherVeryAdvancedOption.ShowPrimitiveDocumentsByKindsLayoutPager", false); } }

        /// <summary>
        /// Marked Obsolete, so any use produces a compiler warning; DefaultMainViewMode reads it as
        /// well.
        /// </summary>
        [Obsolete("UWAGA/TODO: Właściwości konfiguracyjne ShowPrimitiveDocumentsByKinds i DefaultMainViewMode zostały dodane jako rozwiązanie tymczasowe, pozwalające na sterowanie widocznością modułu archiwum dokumentów.")]
        public static bool ShowPrimitiveDocumentsByKinds { get { return ConfigurationAppSettings.GetBoolean("ApplicationLauncherVeryAdvancedOption.ShowPrimitiveDocumentsByKinds", false); } }
        /// <summary>
        /// Has no key of its own and is derived on each read: ShowPrimitiveDocumentsByKinds true
        /// gives PrimitiveDocumentsView; false, including its false fallback, gives
        /// EDeclarationDocumentsView.
        /// </summary>
        [Obsolete("UWAGA/TODO: Właściwości konfiguracyjne ShowPrimitiveDocumentsByKinds i DefaultMainViewMode zostały dodane jako rozwiązanie tymczasowe, pozwalające na sterowanie widocznością modułu archiwum dokumentów.")]
        public static EnumMainViewMode DefaultMainViewMode { get { return ShowPrimitiveDocumentsByKinds ? EnumMainViewMode.PrimitiveDocumentsView : EnumMainViewMode.EDeclarationDocumentsView; } }

        public static bool ShowSkinGallery { get { return ConfigurationAppSettings.GetBoolean("ApplicationLauncherVeryAdvancedOption.ShowSkinGallery", false); } }

        public static bool ShowTestPrimitivesButton { get { return ConfigurationAppSettings.GetBoolean("ApplicationLauncherVeryAdvancedOption.ShowTestPrimitivesButton", false); } }
        /// <summary>
        /// The fallback is null, so callers must handle a missing action even when
        /// ShowTestPrimitivesButton is true.
        /// </summary>
        public static string TestPrimitivesButtonAction { get { return ConfigurationAppSettings.GetString("ApplicationLauncherVeryAdvancedOption.TestPrimitivesButtonAction", null); } }

        public static bool ShowTestEDeclarationsButton { get { return ConfigurationAppSettings.GetBoolean("ApplicationLauncherVeryAdvancedOption.ShowTestEDeclarationsButton", false); } }
        /// <summary>
        /// Like TestPrimitivesButtonAction, this falls back to null.
        /// </summary>
        public static string TestEDeclarationsButtonAction { get { return ConfigurationAppSettings.GetString("ApplicationLauncherVeryAdvancedOption.TestEDeclarationsButtonAction", null); } }

        public static bool ForceUseTestGateOnStart { get { return ConfigurationAppSettings.GetBoolean("ApplicationLauncherVeryAdvancedOption.ForceUseTestGateOnStart", false); } }

        /// <summary>
        /// Private; it is read only by DefaultSkinName.
        /// </summary>
        private static bool TargetLookFlag { get { return ConfigurationAppSettings.GetBoolean("ApplicationLauncherVeryAdvancedOption.TargetLookFlag", true); } }
        public static string DefaultSkinName { get { return GetDefaultSkinName(TargetLookFlag); } }
        /// <summary>
        /// Picks one of two fixed skin names: true, which is also the fallback of TargetLookFlag,
        /// selects the first, and false selects the second.
        /// </summary>
        private static string GetDefaultSkinName(bool targetLookFlag)
        {
            var result = targetLookFlag ? "Office 2013 Light Gray" : "Metropolis";
            return result;
        }
    }
}
