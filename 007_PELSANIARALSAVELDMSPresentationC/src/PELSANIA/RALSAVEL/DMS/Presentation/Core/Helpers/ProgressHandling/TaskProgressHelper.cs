/*
 * Blocking pauses whose lengths come from application settings read once, when the type is first
 * used; a length of zero or less makes the matching call return at once.
 */
using System;
using System.Threading;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling
{
    public static class TaskProgressHelper
    {
        private static readonly int temporaryTestSleepInMiliseconds;

        static TaskProgressHelper()
        {
            // Both values are passed with defaults: 0, meaning no test pause, and 10000 ms, a ten
            // second pause after errors.
            temporaryTestSleepInMiliseconds = NameValueCollectionExtensions.ConfigurationAppSettings.GetInt32("TaskProgressHelper.VeryAdvancedOption.TemporaryTestSleepInMiliseconds", 0);
            afterErrorSleepInMiliseconds = NameValueCollectionExtensions.ConfigurationAppSettings.GetInt32("TaskProgressHelper.VeryAdvancedOption.AfterErrorSleepInMiliseconds", 10000);

            AssemblyResolver.Init();
        }

        private static int TemporaryTestSleepInMiliseconds
        {
            get { return temporaryTestSleepInMiliseconds; }
        }

        public static void TemporaryTestSleep()
        {
            if (TemporaryTestSleepInMiliseconds > 0)
            {
                // Sleeps on the calling thread on each call; the values are cached in static
                // readonly fields, so a changed setting takes effect only after a restart.
                Thread.Sleep(TemporaryTestSleepInMiliseconds);
            }
        }

        private static readonly int afterErrorSleepInMiliseconds;

        private static int AfterErrorSleepInMiliseconds
        {
            get { return afterErrorSleepInMiliseconds; }
        }

        [Obsolete("TODO: Zamiast AfterErrorSleep() dodać do widoku postępu procesu przycisk \"Kontynuuj\" pokazywany warunkowo i pozwalający wznowić przerwany błędem proces. Być może pozostawić automatyczne kantynuowanie w niektórych przypadkach. Pozwalać też na rozszerzanie okna postępu by umożliwić zobaczenie całej treści komunikatu o błędzie.")]
        public static void AfterErrorSleep()
        {
            // Blocks the calling thread, so if it runs on the UI thread the window stops
            // responding for the whole pause.
            if (AfterErrorSleepInMiliseconds > 0)
            {
                Thread.Sleep(AfterErrorSleepInMiliseconds);
            }
        }
    }
}
