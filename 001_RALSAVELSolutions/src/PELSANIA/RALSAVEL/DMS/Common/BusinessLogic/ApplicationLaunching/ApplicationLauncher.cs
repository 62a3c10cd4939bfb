/*
 * Starts the main desktop executable with a command line built from configuration or from a
 * restricted context. In the started process, it reads that command line back into the context and
 * decides whether the process may go on. StartApp holds a named startup event while the child
 * starts and waits for the child to signal it. CanApplicationLaunch in the child opens that same
 * event and sets it, which is how a launch is tied to a launcher. The nested
 * CommandLineArgumentsHolder writes and parses the switch/value pairs, with PrefixSwitches
 * supplying switch names, value types and quoting. DeploySqlModel handles a separate "deploy
 * mergegss" command that merges SQL script files.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;

namespace PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching
{
    #region public static class ApplicationLauncher

    /// <summary>
    /// Static entry points used on both sides of a launch: the launcher process calls StartApp, and
    /// the launched process calls CanApplicationLaunch with its own args. Static state is limited
    /// to the multiple-instance event handle.
    /// </summary>
    public static class ApplicationLauncher
    {
        /// <summary>
        /// Name of the machine-wide manual-reset event shared by launcher and launched process; the
        /// "Global\" prefix puts it in the global kernel namespace, so both processes must use
        /// exactly this string.
        /// </summary>
        private const string _startupEventName = "Global\\PELSANIA.RALSAVEL.DMS.App#startup#eW-0O$^ghrucv92&!A";
        /// <summary>
        /// Prefix for the per-working-folder instance event; CanApplicationLaunchEx appends the
        /// lower-cased working folder path to it.
        /// </summary>
        private const string _preventMultipleInstacesEventNamePrefix = "Global\\PELSANIA.RALSAVEL.DMS.App#multiple#gh+g*IJ#$%VF@!l^S|";
        /// <summary>
        /// Kept in a static field and not closed in this class, so the named event stays alive for
        /// the life of the process and later instances for the same folder see it as existing.
        /// </summary>
        private static EventWaitHandle _preventMultipleInstacesEvent;

        #region Start app zone.




        /// <summary>
        /// Pass null to build the command line from app settings and resolve the executable from
        /// configuration. Pass a context to copy its properties and start the executable next to
        /// the calling assembly. Blocks for up to ten seconds waiting for the child, and blocks on
        /// ENTER if the start fails.
        /// </summary>
        public static void StartApp(RestrictedContext restrictedContextInstance)
        {
            // When this setting is true, the event is not created and the flow below starts the
            // process directly without waiting.
            var startupEventCreated = NameValueCollectionExtensions.ConfigurationAppSettings.GetBoolean(
                "AppStartAdvancedOption.startupEventCreated",
                false
            );

            bool appStarted = false;
            EventWaitHandle startupEvent = null;
            try
            {
                // Only the first launcher to create the event owns it; createdNew comes back false
                // if another process already holds an event of this name.
                if (!startupEventCreated)
                {
                    // Created unsignalled and manual-reset, so WaitOne below blocks until the
                    // child calls Set on its own handle to the same name.
                    startupEvent = new EventWaitHandle(false, EventResetMode.ManualReset, _startupEventName, out startupEventCreated);
                }

                // False here means another launcher currently owns the startup event, so nothing
                // is started and appStarted stays false.
                if (startupEventCreated)
                {
                    Console.WriteLine("startupEventCreated == true - PELSANIA.RALSAVEL.DMS.Common.Helpers.ApplicationLauncher.StartAppEx - before");
                    appStarted = StartAppEx(restrictedContextInstance);
                    if (appStarted && startupEvent != null)
                    {
                        Console.WriteLine("This application owns the EventWaitHandle. Waiting for event signal (max 10[s]).");
                        // 10 * 1000 = 10000 ms; the wait returns early when the child's
                        // CanApplicationLaunch sets the event, and otherwise simply times out. The
                        // result is not checked, so a timeout still counts as started.
                        startupEvent.WaitOne(10 * 1000);
                    }
                }
                else
                {
                    Console.WriteLine("startupEventCreated == false");
                }
            }
            finally
            {
                // Closing the handle in finally releases the named event even if StartAppEx
                // throws, so a later launcher can create it afresh.
                if (startupEvent != null)
                {
                    startupEvent.Close();
                    startupEvent = null;
                }
            }

            // Reached when the event was already owned or Process.Start failed. The console waits
            // for ENTER so the message stays visible.
            if (!appStarted)
            {
                Console.WriteLine("Unable to start other application ((restrictedContextInstance == null): {0}; AssemblyHelper.GetCallingAssemblyDirectoryPath(): {1}). Press ENTER to exit.", restrictedContextInstance == null, AssemblyHelper.GetCallingAssemblyDirectoryPath());
                Console.ReadLine();
            }
        }

        /// <summary>
        /// Returns true once Process.Start returns without throwing; any exception from it is
        /// swallowed and reported as false.
        /// </summary>
        private static bool StartAppEx(RestrictedContext restrictedContextInstance)
        {
            // Without a context the path comes from the
            // "AppStartAdvancedOption.applicationFilePath" setting, with
            // "%AppDirectory%\PELSANIA.RALSAVEL.DMS.App.exe" as the default. With a context, the
            // executable is expected in the calling assembly's directory.
            string fullApplicationFilePath = restrictedContextInstance == null ?
                PathHelper.GetAppSettingFullPath("AppStartAdvancedOption.applicationFilePath", true, "%AppDirectory%\\PELSANIA.RALSAVEL.DMS.App.exe") :
                PathHelper.CombineEx(AssemblyHelper.GetCallingAssemblyDirectoryPath(), "PELSANIA.RALSAVEL.DMS.App.exe");

            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo(fullApplicationFilePath);
            // The arguments string starts with the two-character marker that
            // FillArgumentsBagFromArgumentsArray requires as args[0] in the child.
            processStartInfo.Arguments = GetAppStartArgumentsString(restrictedContextInstance);

            try
            {
                System.Diagnostics.Process.Start(processStartInfo);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Chooses the source of the switch values by whether a context is given, then serialises
        /// the bag into one command-line string through GetArgumentsString.
        /// </summary>
        internal static string GetAppStartArgumentsString(RestrictedContext restrictedContextInstance)
        {
            CommandLineArgumentsHolder commandLineArgumentsHolderInstance = new CommandLineArgumentsHolder();
            if (restrictedContextInstance == null)
            {
                commandLineArgumentsHolderInstance.FillArgumentsBagFromConfig();
            }
            else
            {
                commandLineArgumentsHolderInstance.FillArgumentsBagFromRestrictedContext(restrictedContextInstance);
            }

            return commandLineArgumentsHolderInstance.GetArgumentsString();
        }




        #endregion

        #region CanApplicationLaunch





        /// <summary>
        /// Convenience overload that checks against the context bound to the current thread.
        /// </summary>
        public static bool CanApplicationLaunch(string[] args, bool silent, out string errorMessage)
        {
            return CanApplicationLaunch(RestrictedContext.InstanceForThread, args, silent, out errorMessage);
        }

        public static bool CanApplicationLaunch(RestrictedContext restrictedContextInstance, string[] args, bool silent, out string errorMessage)
        {
            errorMessage = null;
            // The three feature switches come from ApplicationLauncherVeryAdvancedOption, so which
            // checks run is decided by that class and not by the caller.
            return CanApplicationLaunchEx(restrictedContextInstance, args, ApplicationLauncherVeryAdvancedOption.UseCommandLineAruments, ApplicationLauncherVeryAdvancedOption.PreventMultipuleInstances, ApplicationLauncherVeryAdvancedOption.RestrictApplicationLaunch, silent, out errorMessage);
        }

        /// <summary>
        /// Runs up to three checks in order, and each one runs only while result is still true:
        /// parse args into the context, claim the per-folder instance event, then signal the
        /// launcher's startup event. errorMessage is filled only by the first two checks, and only
        /// when silent is false.
        /// </summary>
        private static bool CanApplicationLaunchEx(RestrictedContext restrictedContextInstance, string[] args, bool useCommandLineAruments, bool preventMultipuleInstances, bool restrictApplicationLaunch, bool silent, out string errorMessage)
        {
            errorMessage = null;
            // Starts true so that when every feature flag is off the process may always launch.
            bool result = true;
            if (result && useCommandLineAruments)
            {
                CommandLineArgumentsHolder commandLineArgumentsHolderInstance = new CommandLineArgumentsHolder();
                // Parsing also writes the parsed values into restrictedContextInstance, which the
                // instance check below reads for the working folder path.
                result = commandLineArgumentsHolderInstance.FillArgumentsBagFromArgumentsArray(restrictedContextInstance, args, silent, out errorMessage);
            }

            if (preventMultipuleInstances && !restrictedContextInstance.IsNoServerNoDatabaseMode)
            {
                preventMultipuleInstances = false;
            }

            if (result && preventMultipuleInstances)
            {
                // Set to false first, so only the creation of a new event below turns it back to
                // true.
                result = false;
                // When this process already holds the event from an earlier call, the block is
                // skipped and result stays false.
                if (_preventMultipleInstacesEvent == null)
                {
                    bool createNew;
                    // Backslashes are replaced because a kernel object name may not contain them
                    // after the namespace prefix. For example, "C:\Data\Work" becomes
                    // "c:?data?work" and is appended to the prefix, so two processes with the same
                    // folder, in any letter case, collide.
                    _preventMultipleInstacesEvent = new EventWaitHandle(false, EventResetMode.ManualReset, String.Format("{0}{1}", _preventMultipleInstacesEventNamePrefix, restrictedContextInstance.FullRootWorkingFolderDirectoryPath.ToLowerInvariant().Replace('\\', '?')), out createNew);
                    // A new event means no other process holds this folder; otherwise another
                    // instance is running and launch is refused.
                    if (createNew)
                    {
                        result = true;
                    }
                    else if (!silent)
                    {
                        // Always reports False, since this branch is reached only when createNew
                        // is false.
                        errorMessage = String.Format("preventMultipleInstacesEventCreated: {0};", createNew);
                    }
                }
            }

            // A launch is allowed here only when a launcher created the startup event first; a
            // process started by hand finds no event and is refused.
            if (result && restrictApplicationLaunch)
            {
                result = false;
                bool createNew;
                // If the event did not exist, this creates a fresh one that the using block
                // disposes immediately, so nothing is left behind.
                using (EventWaitHandle startupEvent = new EventWaitHandle(false, EventResetMode.ManualReset, _startupEventName, out createNew))
                {
                    if (!createNew)
                    {
                        result = true;
                        // Wakes the launcher blocked in StartApp on WaitOne, so it can close its
                        // handle and return before the ten-second timeout.
                        startupEvent.Set();
                    }
                }
            }
            return result;
        }




        #endregion



        #region DeploySqlMode


        /// <summary>
        /// Returns true whenever args[0] is "deploy" (any case), whether or not a merge was
        /// requested or succeeded, so callers can treat the run as a deploy command and skip normal
        /// start-up. Returns false for empty args or any other first word.
        /// </summary>
        public static bool DeploySqlModel(bool silent, string[] args)
        {
            bool output = false;
            if (args.Length > 0)
            {
                #region Deploy mergeGss, FK and Sp

                string paramter1 = "deploy";
                string paramter2 = "mergegss";

                if (args.Length >= 1 && paramter1.Equals(args[0], StringComparison.InvariantCultureIgnoreCase))
                {
                    // Echoes every argument in brackets, one per line, so empty or space-padded
                    // arguments can be seen.
                    if (!silent)
                    {
                        StringBuilder argsString = new StringBuilder();
                        foreach (var arg in args)
                        {
                            argsString.AppendFormat("[{0}]{1}", arg, System.Environment.NewLine);
                        }
                        Console.WriteLine(paramter1);
                        Console.WriteLine(argsString.ToString());
                    }

                    // Expected form: deploy mergegss <inputDirectory> <outputFilePath>. For
                    // example, "deploy mergegss C:\sql C:\out\all.sql" merges the .sql files of
                    // C:\sql into C:\out\all.sql.
                    if (args.Length >= 2 && paramter2.Equals(args[1], StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Arguments beyond the fourth are ignored; fewer than four with "mergegss"
                        // only produces a message.
                        if (args.Length >= 4)
                        {
                            try
                            {
                                MergeScripts(args[2], args[3]);
                                Console.WriteLine("Merguje: " + args[2] + " i " + args[3]);
                            }
                            catch (Exception exception)
                            {
                                // Merge failures are caught here and only logged when not silent,
                                // so they never change the returned value.
                                if (!silent)
                                {
                                    Console.WriteLine(String.Format("{0} - {1} - error", paramter1, paramter2));
                                    Console.WriteLine(exception.Message);
                                    Log.WriteError(exception);
                                }
                            }
                        }
                        else
                        {
                            if (!silent)
                            {
                                Console.WriteLine(String.Format("{0} - {1} - error", paramter1, paramter2));
                                Console.WriteLine("Unexpected args.Length");
                            }
                        }
                    }
                    // Set for every "deploy" command, including a missing or failed merge.
                    output = true;
                }
                #endregion
            }
            return output;
        }

        /// <summary>
        /// Merges only the .sql files at the top level of inputDirectory into outputFilePath,
        /// passing "GO -- {0}{1}" as the separator format to FileHelper.
        /// </summary>
        private static void MergeScripts(string inputDirectory, string outputFilePath)
        {
            FileHelper.MergeDirectoryFiles(inputDirectory, new string[] { ".sql" }, SearchOption.TopDirectoryOnly, outputFilePath, "GO -- {0}{1}");
        }
        #endregion

        #region private class CommandLineArgumentsHolder

        /// <summary>
        /// Holds one switch-to-value map. It either fills the map from config or from a context and
        /// writes it as a command line, or reads a command line back into the map and pushes the
        /// values into a RestrictedContext. Both sides use the same short switch names from
        /// PrefixSwitches.
        /// </summary>
        private class CommandLineArgumentsHolder
        {
            /// <summary>
            /// Marker made of the characters with codes 1 and 2. It is written first by
            /// GetArgumentsString, and args[0] must equal it exactly, so only command lines built
            /// by this class are accepted.
            /// </summary>
            private static readonly string _firstArgument = String.Format("{0}{1}", (char)1, (char)2);

            #region public Dictionary<string, object> ArgumentsBag { get; private set; }

            /// <summary>
            /// Keys are switch names without the "/" prefix. Values are strings, nullable numbers
            /// or enum values, and null means "not given", since such entries are skipped when the
            /// command line is written.
            /// </summary>
            public Dictionary<string, object> ArgumentsBag { get; private set; }

            #endregion

            #region public CommandLineArgumentsHolder()





            public CommandLineArgumentsHolder()
            {
                // Case-insensitive keys, so "CS" and "cs" are the same switch; a repeated switch
                // makes Add throw.
                ArgumentsBag = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
            }





            #endregion

            #region public void FillArgumentsBagFromConfig()





            /// <summary>
            /// Clears the bag and adds one entry per switch from the "AppStartAdvancedOption.*" app
            /// settings. Each missing setting becomes a null value, which GetArgumentsString leaves
            /// off the command line.
            /// </summary>
            public void FillArgumentsBagFromConfig()
            {
                ArgumentsBag.Clear();
                NameValueCollection appSettings = NameValueCollectionExtensions.ConfigurationAppSettings;

                string connectionStringServerName = appSettings.GetString("AppStartAdvancedOption.connectionStringServerName", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringServerName, connectionStringServerName);

                string connectionStringDatabaseName = appSettings.GetString("AppStartAdvancedOption.connectionStringDatabaseName", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringDatabaseName, connectionStringDatabaseName);

                string connectionStringUserID = appSettings.GetString("AppStartAdvancedOption.connectionStringUserID", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringUserID, connectionStringUserID);

                string connectionStringPassword = appSettings.GetString("AppStartAdvancedOption.connectionStringPassword", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringPassword, connectionStringPassword);

                // Numeric settings are read through typed nullable getters, so the bag holds the
                // same value types that GetArgumentValue produces when parsing.
                long? databaseContextUserID = appSettings.GetNullableInt64("AppStartAdvancedOption.databaseContextUserID", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchDatabaseContextUserID, databaseContextUserID);

                short? databaseContextWFProgramID = appSettings.GetNullableInt16("AppStartAdvancedOption.databaseContextWFProgramID", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchDatabaseContextWFProgramID, databaseContextWFProgramID);

                short? databaseContextWFProgramOperatingSystemID = appSettings.GetNullableInt16("AppStartAdvancedOption.databaseContextWFProgramOperatingSystemID", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchDatabaseContextWFProgramOperatingSystemID, databaseContextWFProgramOperatingSystemID);

                int? windowStartupMode = appSettings.GetNullableInt32("AppStartAdvancedOption.windowStartupMode", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchWindowStartupMode, windowStartupMode);

                int? mainViewMode = appSettings.GetNullableInt32("AppStartAdvancedOption.mainViewMode", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchMainViewMode, mainViewMode);

                string rootWorkingFolderDirectoryPath = appSettings.GetString("AppStartAdvancedOption.rootWorkingFolderDirectoryPath", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchRootWorkingFolderDirectoryPath, rootWorkingFolderDirectoryPath);

                string rootImportFolderDirectoryPath = appSettings.GetString("AppStartAdvancedOption.rootImportFolderDirectoryPath", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchRootImportFolderDirectoryPath, rootImportFolderDirectoryPath);

                long? contextObjectFirmID = appSettings.GetNullableInt64("AppStartAdvancedOption.contextObjectFirmID", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectFirmID, contextObjectFirmID);

                short? contextObjectKindWFProgramID = appSettings.GetNullableInt16("AppStartAdvancedOption.contextObjectKindWFProgramID", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectKindWFProgramID, contextObjectKindWFProgramID);

                string contextObjectKindTableName = appSettings.GetString("AppStartAdvancedOption.contextObjectKindTableName", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectKindTableName, contextObjectKindTableName);

                string contextObjectKindIDColumnName = appSettings.GetString("AppStartAdvancedOption.contextObjectKindIDColumnName", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectKindIDColumnName, contextObjectKindIDColumnName);

                long? contextObjectID = appSettings.GetNullableInt64("AppStartAdvancedOption.contextObjectID", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectID, contextObjectID);

                int? contextObjectPrimitiveDocumentKindID = appSettings.GetNullableInt32("AppStartAdvancedOption.contextObjectPrimitiveDocumentKindID", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectPrimitiveDocumentKindID, contextObjectPrimitiveDocumentKindID);

                // The setting key here is "contextObjectPrimitiveDocumentName", which differs from
                // the variable name; it feeds the "on" switch.
                string contextObjectName = appSettings.GetString("AppStartAdvancedOption.contextObjectPrimitiveDocumentName", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectPrimitiveDocumentName, contextObjectName);

                string contextObjectDescription = appSettings.GetString("AppStartAdvancedOption.contextObjectDescription", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectDescription, contextObjectDescription);

                string contextObjectDateDateTimeTxt = appSettings.GetString("AppStartAdvancedOption.contextObjectDateDateTimeTxt", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectDateDateTimeTxt, contextObjectDateDateTimeTxt);

                string contextObjectTypeSignature = appSettings.GetString("AppStartAdvancedOption.contextObjectTypeSignature", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectTypeSignature, contextObjectTypeSignature);

                int? contextObjectCorrection = appSettings.GetNullableInt32("AppStartAdvancedOption.contextObjectCorrection", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectCorrection, contextObjectCorrection);

                int? contextObjectEFacture = appSettings.GetNullableInt32("AppStartAdvancedOption.contextObjectEFacture", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectEFacture, contextObjectEFacture);

                int? contextObjectImageFacture = appSettings.GetNullableInt32("AppStartAdvancedOption.contextObjectImageFacture", null);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectImageFacture, contextObjectImageFacture);
            }





            #endregion

            #region public void FillArgumentsBagFromRestrictedContext(RestrictedContext restrictedContextInstance)





            /// <summary>
            /// Clears the bag and copies every context and ContextObjectFilter property under its
            /// switch, in the same switch set as FillArgumentsBagFromConfig. The context and its
            /// ContextObjectFilter must be non-null.
            /// </summary>
            public void FillArgumentsBagFromRestrictedContext(RestrictedContext restrictedContextInstance)
            {
                ArgumentsBag.Clear();

                ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringServerName, restrictedContextInstance.ConnectionStringServerName);
                ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringDatabaseName, restrictedContextInstance.ConnectionStringDatabaseName);
                ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringUserID, restrictedContextInstance.ConnectionStringUserID);
                ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringPassword, restrictedContextInstance.ConnectionStringPassword);
                ArgumentsBag.Add(PrefixSwitches.SwitchDatabaseContextUserID, restrictedContextInstance.DatabaseContextUserID);
                ArgumentsBag.Add(PrefixSwitches.SwitchDatabaseContextWFProgramID, restrictedContextInstance.DatabaseContextWFProgramID);
                ArgumentsBag.Add(PrefixSwitches.SwitchDatabaseContextWFProgramOperatingSystemID, restrictedContextInstance.DatabaseContextWFProgramOperatingSystemID);
                // Enum values go in as enums; formatting later writes their names, not numbers.
                // That fits the parser only if the enum helper used there accepts that text.
                ArgumentsBag.Add(PrefixSwitches.SwitchWindowStartupMode, restrictedContextInstance.WindowStartupMode);
                ArgumentsBag.Add(PrefixSwitches.SwitchMainViewMode, restrictedContextInstance.MainViewMode);
                ArgumentsBag.Add(PrefixSwitches.SwitchRootWorkingFolderDirectoryPath, restrictedContextInstance.RootWorkingFolderDirectoryPath);
                ArgumentsBag.Add(PrefixSwitches.SwitchRootImportFolderDirectoryPath, restrictedContextInstance.RootImportFolderDirectoryPath);

                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectFirmID, restrictedContextInstance.ContextObjectFilter.ContextObjectFirmID);

                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectKindWFProgramID, restrictedContextInstance.ContextObjectFilter.ContextObjectKindWFProgramID);

                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectKindTableName, restrictedContextInstance.ContextObjectFilter.ContextObjectKindTableName);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectKindIDColumnName, restrictedContextInstance.ContextObjectFilter.ContextObjectKindIDColumnName);

                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectID, restrictedContextInstance.ContextObjectFilter.ContextObjectID);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectPrimitiveDocumentKindID, restrictedContextInstance.ContextObjectFilter.ContextObjectPrimitiveDocumentKindID);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectPrimitiveDocumentName, restrictedContextInstance.ContextObjectFilter.ContextObjectPrimitiveDocumentName);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectDescription, restrictedContextInstance.ContextObjectFilter.ContextObjectDescription);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectDateDateTimeTxt, restrictedContextInstance.ContextObjectFilter.ContextObjectDateDateTimeTxt);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectTypeSignature, restrictedContextInstance.ContextObjectFilter.ContextObjectTypeSignature);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectCorrection, restrictedContextInstance.ContextObjectFilter.ContextObjectCorrection);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectEFacture, restrictedContextInstance.ContextObjectFilter.ContextObjectEFacture);
                ArgumentsBag.Add(PrefixSwitches.SwitchContextObjectImageFacture, restrictedContextInstance.ContextObjectFilter.ContextObjectImageFacture);
            }





            #endregion

            #region public string GetArgumentsString()





            /// <summary>
            /// Writes the marker and then, for each non-empty bag entry, ` /switch "value"`. For
            /// example, cs = "srv" and du = 5 give the marker, then ` /cs "srv" /du "5"`.
            /// </summary>
            public string GetArgumentsString()
            {
                StringBuilder argumentsBuilder = new StringBuilder(_firstArgument);
                foreach (var item in ArgumentsBag)
                {
                    // Entries whose value formats to an empty string, such as null, add nothing,
                    // so unset switches are left off the command line.
                    PrefixSwitches.AddCommandLineArgument(argumentsBuilder, item.Key, item.Value);
                }

                return argumentsBuilder.ToString();
            }
            #endregion

            #region public bool FillArgumentsBagFromArgumentsArray(RestrictedContext restrictedContextInstance, string[] args, bool silent, out string errorMessage)





            /// <summary>
            /// Parses args of the form marker, /switch, value, /switch, value and so on. It
            /// requires non-empty cs and cd, writes every value into the context and its
            /// ContextObjectFilter, and finally asks the context whether the main view can be
            /// shown. errorMessage stays null when silent or when nothing was reported.
            /// </summary>
            public bool FillArgumentsBagFromArgumentsArray(RestrictedContext restrictedContextInstance, string[] args, bool silent, out string errorMessage)
            {
                errorMessage = null;
                bool argumentsParseResult = false;
                StringBuilder errorMessageBuilder = new StringBuilder();

                ArgumentsBag.Clear();
                if (args.Length >= 1)
                {
                    // An exact, case-sensitive match against the two control characters, which
                    // GetArgumentsString writes unquoted at the start.
                    if (_firstArgument == args[0])
                    {
                        // Steps in pairs from index 1; a trailing switch without a value is
                        // ignored. For example, with five args the pairs are (1,2) and (3,4).
                        for (int argumentIndex = 1; argumentIndex + 1 < args.Length; argumentIndex += 2)
                        {
                            try
                            {
                                // Throws for an unknown switch or a missing "/" prefix, because
                                // null or unknown names reach the throwing default case of
                                // GetArgumentValue.
                                var argumentPrefixSwitch = PrefixSwitches.GetArgumentPrefixSwitch(args[argumentIndex]);
                                var argumentValue = PrefixSwitches.GetArgumentValue(argumentPrefixSwitch, args[argumentIndex + 1]);
                                // A repeated switch throws here, since the bag does not replace
                                // existing keys.
                                ArgumentsBag.Add(argumentPrefixSwitch, argumentValue);
                            }
                            catch (Exception exception)
                            {
                                if (!silent)
                                {
                                    errorMessageBuilder.Append(exception);
                                    errorMessageBuilder.AppendLine();
                                }
                                // Parsing stops at the first bad pair. Pairs read before it stay
                                // in the bag and still count for the checks below.
                                break;
                            }
                        }

                        // Uses the non-short-circuit & so both checks run and both missing
                        // switches are reported, not just the first.
                        argumentsParseResult = HasNonEmptyValueEx("cs", silent, errorMessageBuilder) & HasNonEmptyValueEx("cd", silent, errorMessageBuilder);
                        if (argumentsParseResult)
                        {
                            // Bag values are formatted back to strings and re-read with the typed
                            // helpers, so the string and typed paths meet here. An empty or
                            // missing sm falls back to MaximizedAndMain; an empty or missing vm
                            // falls back to the configured default view mode.
                            restrictedContextInstance.SetProperties(
                                GetNonEmptyValueStringOrNull("cs"),
                                GetNonEmptyValueStringOrNull("cd"),
                                GetNonEmptyValueStringOrNull("cu"),
                                GetNonEmptyValueStringOrNull("cp"),
                                GetNonEmptyValueStringOrNull("du").GetNullableInt64(),
                                GetNonEmptyValueStringOrNull("dp").GetNullableInt16(),
                                GetNonEmptyValueStringOrNull("os").GetNullableInt16(),
                                GetNonEmptyValueStringOrNull("sm").GetNullableInt32().GetNullableStructAsNullableEnumValue<int, EnumWindowStartupMode>() ?? EnumWindowStartupMode.MaximizedAndMain,
                                GetNonEmptyValueStringOrNull("vm").GetNullableInt32().GetNullableStructAsNullableEnumValue<int, EnumMainViewMode>() ?? ApplicationLauncherVeryAdvancedOption.DefaultMainViewMode,
                                GetNonEmptyValueStringOrNull("rw"),
                                GetNonEmptyValueStringOrNull("ri")
                            );
                            // Switches not given reach ContextObjectFilter as null, so every
                            // filter property is overwritten on each successful parse.
                            restrictedContextInstance.ContextObjectFilter.SetProperties(
                                GetNonEmptyValueStringOrNull("of").GetNullableInt64(),
                                GetNonEmptyValueStringOrNull("op").GetNullableInt16(),
                                GetNonEmptyValueStringOrNull("ot"),
                                GetNonEmptyValueStringOrNull("oc"),
                                GetNonEmptyValueStringOrNull("oi").GetNullableInt64(),
                                GetNonEmptyValueStringOrNull("ok").GetNullableInt32(),
                                GetNonEmptyValueStringOrNull("on"),
                                GetNonEmptyValueStringOrNull("od"),
                                GetNonEmptyValueStringOrNull("oa"),
                                GetNonEmptyValueStringOrNull("og"),
                                GetNonEmptyValueStringOrNull("oo").GetNullableInt32(),
                                GetNonEmptyValueStringOrNull("oe").GetNullableInt32(),
                                GetNonEmptyValueStringOrNull("ob").GetNullableInt32()
                            );
                            // The final result comes from the context itself after the properties
                            // are set, so valid switches can still be refused for an unsupported
                            // window or view mode combination.
                            argumentsParseResult = restrictedContextInstance.CanShowMainView();
                            if (!argumentsParseResult)
                            {
                                if (!silent)
                                {
                                    // Writes each mode both as an enum and as its integer in
                                    // invariant culture, so an out-of-range value is visible even
                                    // when it has no enum name.
                                    errorMessageBuilder.AppendFormat("restrictedContextInstance.CanShowMainView(): {0};\r\nrestrictedContextInstance.WindowStartupMode: {1};\r\n(int)restrictedContextInstance.WindowStartupMode: {2};\r\nrestrictedContextInstance.MainViewMode: {3};\r\n(int)restrictedContextInstance.MainViewMode: {4};", argumentsParseResult, restrictedContextInstance.WindowStartupMode, ((int)restrictedContextInstance.WindowStartupMode).ToInvariantCultureString(), restrictedContextInstance.MainViewMode, ((int)restrictedContextInstance.MainViewMode).ToInvariantCultureString());
                                    errorMessageBuilder.AppendLine();
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!silent)
                        {
                            // Dumps args[0] with its first two characters as hex bytes, so a
                            // marker changed by the shell or the caller can be compared with the
                            // expected codes 1 and 2.
                            errorMessageBuilder.AppendFormat("args.Length: {0};\r\nargs.Length >= 1: {1};\r\nargs[0]: {2};\r\n_firstArgument == args[0]: {3};\r\nargs[0].Length: {4};\r\n{{args[0][0]; args[0][1]}}: {{{5}; {6}}}", args.Length, args.Length >= 1, args.Length > 0 ? args[0] : "null", args.Length > 0 ? _firstArgument == args[0] : false, args[0].Length, args[0].Length > 0 ? ((byte)args[0][0]).ToString("X2") : "null", args[0].Length > 1 ? ((byte)args[0][1]).ToString("X2") : "null");
                            errorMessageBuilder.AppendLine();
                        }
                    }
                }
                else
                {
                    // Reached when the process got no arguments at all, which fails the launch
                    // when the command-line check is on.
                    if (!silent)
                    {
                        errorMessageBuilder.AppendFormat("args.Length: {0};\r\nargs.Length >= 1: {1};", args.Length, args.Length >= 1);
                        errorMessageBuilder.AppendLine();
                    }
                }

                // Errors are only collected when not silent, so a silent call always leaves
                // errorMessage null.
                if (!silent && errorMessageBuilder.Length > 0)
                {
                    errorMessage = errorMessageBuilder.ToString();
                }

                return argumentsParseResult;
            }

            /// <summary>
            /// Formats the stored value with "{0}", so null and empty both become null. For
            /// example, a stored long 42 returns "42", and a missing key returns null.
            /// </summary>
            private string GetNonEmptyValueStringOrNull(string argumentPrefixSwitch)
            {
                string result = null;
                if (ArgumentsBag.ContainsKey(argumentPrefixSwitch))
                {
                    result = String.Format("{0}", ArgumentsBag[argumentPrefixSwitch]);
                    if (String.IsNullOrEmpty(result))
                    {
                        result = null;
                    }
                }
                return result;
            }

            /// <summary>
            /// A switch counts as present only when its formatted value is non-empty, so "/cs"
            /// followed by an empty value fails the required check.
            /// </summary>
            private bool HasNonEmptyValue(string argumentPrefixSwitch)
            {
                return ArgumentsBag.ContainsKey(argumentPrefixSwitch) && !String.IsNullOrEmpty(String.Format("{0}", ArgumentsBag[argumentPrefixSwitch]));
            }

            /// <summary>
            /// Same test as HasNonEmptyValue, but it appends a message naming the missing switch
            /// with its "/" prefix, such as "/cd", when not silent.
            /// </summary>
            private bool HasNonEmptyValueEx(string argumentPrefixSwitch, bool silent, StringBuilder errorMessageBuilder)
            {
                bool hasNonEmptyValueResult = HasNonEmptyValue(argumentPrefixSwitch);
                if (!hasNonEmptyValueResult)
                {
                    if (!silent)
                    {
                        errorMessageBuilder.AppendFormat("Brak wymaganego przełącznika \"{0}{1}\" z niepustą wartością.", PrefixSwitches.Prefix, argumentPrefixSwitch);
                        errorMessageBuilder.AppendLine();
                    }
                }

                return hasNonEmptyValueResult;
            }
            #endregion

            #region private class PrefixSwitches




            /// <summary>
            /// Single source of switch names, command-line formatting and value typing, shared by
            /// the writer and the parser so both sides stay in step.
            /// </summary>
            private class PrefixSwitches
            {
                public const string Prefix = "/";
                /// <summary>
                /// The space after the switch makes the switch and its quoted value two separate
                /// argv entries, which is what the pairwise parser expects.
                /// </summary>
                public const string Separator = " ";

                public const string SwitchConnectionStringServerName = "cs";
                public const string SwitchConnectionStringDatabaseName = "cd";
                public const string SwitchConnectionStringUserID = "cu";
                public const string SwitchConnectionStringPassword = "cp";

                public const string SwitchDatabaseContextUserID = "du";
                public const string SwitchDatabaseContextWFProgramID = "dp";
                public const string SwitchDatabaseContextWFProgramOperatingSystemID = "os";
                public const string SwitchWindowStartupMode = "sm";
                public const string SwitchMainViewMode = "vm";
                public const string SwitchRootWorkingFolderDirectoryPath = "rw";
                public const string SwitchRootImportFolderDirectoryPath = "ri";

                public const string SwitchContextObjectFirmID = "of";

                public const string SwitchContextObjectKindWFProgramID = "op";
                public const string SwitchContextObjectKindTableName = "ot";
                public const string SwitchContextObjectKindIDColumnName = "oc";

                public const string SwitchContextObjectID = "oi";
                public const string SwitchContextObjectPrimitiveDocumentKindID = "ok";
                public const string SwitchContextObjectPrimitiveDocumentName = "on";
                public const string SwitchContextObjectDescription = "od";
                public const string SwitchContextObjectDateDateTimeTxt = "oa";
                public const string SwitchContextObjectTypeSignature = "og";
                public const string SwitchContextObjectCorrection = "oo";
                public const string SwitchContextObjectEFacture = "oe";
                public const string SwitchContextObjectImageFacture = "ob";

                /// <summary>
                /// Returns the appended fragment, or null when the value formats to empty, in which
                /// case the builder is left unchanged. A null builder only returns the fragment.
                /// </summary>
                public static string AddCommandLineArgument(StringBuilder argumentsBuilder, string argumentPrefixSwitch, object argumentValue)
                {
                    string result = null;
                    string argumentValueString = String.Format("{0}", argumentValue);
                    if (!String.IsNullOrEmpty(argumentValueString))
                    {
                        // An empty switch name writes just the quoted value without "/" or
                        // separator.
                        result = String.Format(" {0}\"{1}\"", String.IsNullOrEmpty(argumentPrefixSwitch) ? null : Prefix + argumentPrefixSwitch + Separator, EscapeQuotedArgumentValue(argumentValueString));
                        if (argumentsBuilder != null)
                        {
                            argumentsBuilder.Append(result);
                        }
                    }
                    return result;
                }

                /// <summary>
                /// Escapes a value for a double-quoted Windows command-line argument. Backslashes
                /// run-counted before a quote are doubled and one more escapes the quote;
                /// backslashes elsewhere stay as they are. For example, a\"b becomes a\\\"b, and a
                /// trailing C:\dir\ becomes C:\dir\\ so the closing quote is not escaped.
                /// </summary>
                private static string EscapeQuotedArgumentValue(string value)
                {
                    StringBuilder builder = new StringBuilder();
                    // Backslashes are held back and only written once the next character shows
                    // whether they precede a quote.
                    int backslashCount = 0;
                    foreach (char c in value)
                    {
                        if (c == '\\')
                        {
                            backslashCount++;
                            continue;
                        }
                        // For n backslashes before a quote, 2n + 1 are written. For example, one
                        // backslash before a quote becomes three, then the quote.
                        builder.Append('\\', c == '"' ? backslashCount * 2 + 1 : backslashCount);
                        builder.Append(c);
                        backslashCount = 0;
                    }
                    // Trailing backslashes are doubled because the caller adds a closing quote
                    // right after the value.
                    builder.Append('\\', backslashCount * 2);
                    return builder.ToString();
                }

                /// <summary>
                /// Strips the "/" prefix and lower-cases the rest. For example, "/CS" gives "cs";
                /// "/", "cs" and null give null.
                /// </summary>
                public static string GetArgumentPrefixSwitch(string argumentPrefixSwitchString)
                {
                    string result = (!String.IsNullOrEmpty(argumentPrefixSwitchString) && argumentPrefixSwitchString.StartsWith(Prefix) && argumentPrefixSwitchString.Length > Prefix.Length) ? argumentPrefixSwitchString.Substring(Prefix.Length).ToLowerInvariant() : null;
                    return result;
                }

                /// <summary>
                /// Maps a switch to its value type: text as-is, or nullable long, int or short
                /// through the string helpers. Any name not listed, including null, throws, which
                /// stops parsing in FillArgumentsBagFromArgumentsArray.
                /// </summary>
                public static object GetArgumentValue(string argumentPrefixSwitch, string argumentValueString)
                {
                    object result = null;
                    switch (argumentPrefixSwitch)
                    {
                        // Text switches: connection fields, folder paths, table and column names
                        // and descriptive object fields are kept as given.
                        case SwitchConnectionStringServerName:
                        case SwitchConnectionStringDatabaseName:
                        case SwitchConnectionStringUserID:
                        case SwitchConnectionStringPassword:
                        case SwitchRootWorkingFolderDirectoryPath:
                        case SwitchRootImportFolderDirectoryPath:
                        case SwitchContextObjectKindTableName:
                        case SwitchContextObjectKindIDColumnName:
                        case SwitchContextObjectPrimitiveDocumentName:
                        case SwitchContextObjectDescription:
                        case SwitchContextObjectTypeSignature:
                        case SwitchContextObjectDateDateTimeTxt:
                            {
                                result = argumentValueString;
                                break;
                            }
                        // Switches stored as nullable 64-bit integers: the user ID, firm ID and
                        // object ID.
                        case SwitchDatabaseContextUserID:
                        case SwitchContextObjectFirmID:
                        case SwitchContextObjectID:
                            {
                                result = argumentValueString.GetNullableInt64();
                                break;
                            }
                        // Switches stored as nullable 32-bit integers, including the two mode
                        // values that are turned into enums later.
                        case SwitchWindowStartupMode:
                        case SwitchMainViewMode:
                        case SwitchContextObjectPrimitiveDocumentKindID:
                        case SwitchContextObjectCorrection:
                        case SwitchContextObjectEFacture:
                        case SwitchContextObjectImageFacture:
                            {
                                result = argumentValueString.GetNullableInt32();
                                break;
                            }
                        // Switches stored as nullable 16-bit integers: the program and
                        // operating-system IDs.
                        case SwitchDatabaseContextWFProgramID:
                        case SwitchDatabaseContextWFProgramOperatingSystemID:
                        case SwitchContextObjectKindWFProgramID:
                            {
                                result = argumentValueString.GetNullableInt16();
                                break;
                            }
                        default:
                            {
                                result = argumentValueString;
                                throw new ArgumentException(String.Format("Unhandled argumentPrefixSwitch [{0}].", argumentPrefixSwitch));
                            }
                    }

                    return result;
                }
            }





            #endregion
        }





        #endregion
    }





    #endregion
}
