/*
 * Provides two configurable pauses that block the calling thread: a test delay and a delay after
 * an error. Both durations are read from app settings once, in the static constructor. Later
 * changes to the configuration therefore have no effect on them.
 */
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;
using System;
using System.Threading;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling
{
    public static class TaskProgressHelper
    {
        private static readonly int temporaryTestSleepInMiliseconds;
        private static readonly int afterErrorSleepInMiliseconds;

        static TaskProgressHelper()
        {
            // The defaults passed are 0 and 10000. By default the test sleep is off and the
            // after-error sleep lasts ten seconds.
            temporaryTestSleepInMiliseconds
                = NameValueCollectionExtensions.ConfigurationAppSettings.GetInt32(
                "TaskProgressHelper.VeryAdvancedOption.TemporaryTestSleepInMiliseconds", 0);
            afterErrorSleepInMiliseconds
                = NameValueCollectionExtensions.ConfigurationAppSettings.GetInt32(
                "TaskProgressHelper.VeryAdvancedOption.AfterErrorSleepInMiliseconds", 10000);
            AssemblyResolver.Init();
        }

        private static int TemporaryTestSleepInMiliseconds
        {
            get { return temporaryTestSleepInMiliseconds; }
        }

        public static void TemporaryTestSleep()
        {
            // Only a positive value causes a sleep. Zero or a negative setting skips the call, so
            // negative values never reach Thread.Sleep.
            if (TemporaryTestSleepInMiliseconds > 0)
            {
                Thread.Sleep(TemporaryTestSleepInMiliseconds);
            }
        }

        private static int AfterErrorSleepInMiliseconds
        {
            get { return afterErrorSleepInMiliseconds; }
        }

        [Obsolete("TODO: Zamiast AfterErrorSleep() dodać do widoku postępu procesu przycisk \"Kontynuuj\" pokazywany warunkowo i pozwalający wznowić przerwany błędem proces. Być może pozostawić automatyczne kantynuowanie w niektórych przypadkach. Pozwalać też na rozszerzanie okna postępu by umożliwić zobaczenie całej treści komunikatu o błędzie.")]
        public static void AfterErrorSleep()
        {
            // Uses the same guard. With the default of 10000 this blocks the current thread for
            // ten seconds, and a setting of 0 turns it off.
            if (AfterErrorSleepInMiliseconds > 0)
            {
                Thread.Sleep(AfterErrorSleepInMiliseconds);
            }
        }
    }
}
