using System.Text;
using System.Globalization;
using System.Threading;
using System.Collections.Specialized;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    /// <summary>
    /// Klasa rozszerzenia do klasy <see cref="Thread"/>.
    /// </summary>
    public static class ThreadExtensions
    {
        /// <summary>
        /// Przekopiowanie ustawień kultury do innego wątku
        /// </summary>
        /// <param name="thread">Wątek docelowy</param>
        public static void CloneCurrentThreadCultures(this Thread thread)
        {
            // This must run on the thread whose cultures are to be copied, because the source is
            // always the calling thread.
            CloneThreadCultures(thread, Thread.CurrentThread);
        }
        /// <summary>
        /// Przekopiowanie ustawień kultury między wątkami
        /// </summary>
        /// <param name="thread">Wątek docelowy</param>
        /// <param name="sourceThread">Wątek źródłowy</param>
        public static void CloneThreadCultures(this Thread thread, Thread sourceThread)
        {
            // Both cultures are copied because they are separate settings: CurrentCulture drives
            // formatting and parsing, while CurrentUICulture drives resource lookup.
            thread.CurrentCulture = sourceThread.CurrentCulture;
            thread.CurrentUICulture = sourceThread.CurrentUICulture;
        }
        /// <summary>
        /// Ustawienie kultur wątku na podstawie wartości odczytanych z sekcji ustawień aplikacji
        /// </summary>
        /// <param name="thread">Wątek docelowy</param>
        public static void SetCultures(this Thread thread, NameValueCollection appSettings, string cultureKey, string uiCultureKey)
        {
            // pl-PL is passed as the fallback. If no name comes back, the empty check leaves the
            // thread's culture unchanged. An unrecognised name makes the CultureInfo constructor
            // throw.
            string cultureName = appSettings.GetString(cultureKey, "pl-PL"); 
            if (!string.IsNullOrEmpty(cultureName))
                thread.CurrentCulture = new CultureInfo(cultureName);
            cultureName = appSettings.GetString(uiCultureKey, "pl-PL");
            if (!string.IsNullOrEmpty(cultureName))
                thread.CurrentUICulture = new CultureInfo(cultureName);
        }
        /// <summary>
        /// Ustawienie kultur wątku na podstawie wartości odczytanych z sekcji ustawień aplikacji
        /// </summary>
        /// <param name="thread">Wątek docelowy</param>
        public static void SetCultures(this Thread thread)
        {
            thread.SetCultures(NameValueCollectionExtensions.ConfigurationAppSettings, "Culture", "UICulture");
        }
    }
}
