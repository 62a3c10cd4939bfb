/*
 * Builds the command line used to start the main application executable, and checks that command
 * line again inside the started process. StartApp creates a machine-wide named event, starts the
 * executable with switches taken from config or from a RestrictedContext, and waits up to 10 s for
 * the child to signal. In the child, CanApplicationLaunch parses those switches into
 * RestrictedContext.Instance. It can then hold a per-working-folder named event so that a second
 * instance is rejected. It can also require the startup event to exist already, and signals it
 * when it does. Each argument is written as ` /switch "value"`, and empty values are left out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using BusinessModel = PELSANIA.RALSAVEL.DMS.Common.DbHelpers.BusinessModel;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
	public static class ApplicationLauncher
	{
		/// <summary>
		/// Shared by StartApp, which creates this event, and CanApplicationLaunchEx, which opens
		/// and signals it; both sides must use the same name for the handshake to work.
		/// </summary>
		private const string _startupEventName = @"Global\PELSANIA.RALSAVEL.DMS.App#startup#eW-0O$^ghrucv92&!A";

		#region public static void CreateTestBatFile()

		/// <summary>
		/// Writes the arguments string for a placeholder context ("?NO_SERVER", "?NO_DATABASE",
		/// numeric IDs 1, 5, 1) as ASCII to a fixed file, so the generated command line can be
		/// inspected.
		/// </summary>
		public static void CreateTestBatFile()
		{
			var restrictedContextInstance = BusinessModel.RestrictedContext.GetNewInstance();
			restrictedContextInstance.SetProperties("?NO_SERVER", "?NO_DATABASE", null, null, 1, 5, 1, null, null);
			var argumentsString = GetAppStartArgumentsString(restrictedContextInstance);

			FileHelper.SaveFileContentEncodedString(@"C:\CreateTestBatFile.txt", argumentsString, Encoding.ASCII);
		}

		#endregion

		#region public static void StartApp(BusinessModel.RestrictedContext restrictedContextInstance)

		/// <summary>
		/// Starts the application. When this process created the startup event, it blocks for at
		/// most 10 s until the started process signals it from CanApplicationLaunchEx. If nothing
		/// was started, it prints diagnostics and waits for ENTER.
		/// </summary>
		public static void StartApp(BusinessModel.RestrictedContext restrictedContextInstance)
		{
			// When this setting is true, no event handle is opened: StartAppEx runs directly and
			// there is no wait afterwards.
			var startupEventCreated = NameValueCollectionExtensions.ConfigurationAppSettings.GetBoolean("AppStartAdvancedOption.startupEventCreated", false);
			var isStarted = false;

			EventWaitHandle startupEvent = null;

			try
			{
				if (!startupEventCreated)
				{
					// The out flag reports whether this call created the event. If another process
					// already holds a handle to it, the flag is false and no application is
					// started.
					startupEvent = new EventWaitHandle(false, EventResetMode.ManualReset, _startupEventName, out startupEventCreated);
				}

				if (startupEventCreated)
				{
					Console.WriteLine("startupEventCreated == true - PELSANIA.RALSAVEL.DMS.Common.Helpers.ApplicationLauncher.StartAppEx - before");
					isStarted = StartAppEx(restrictedContextInstance);

					if ((isStarted) && (startupEvent != null))
					{
						Console.WriteLine("This application owns the EventWaitHandle. Waiting for event signal (max 10[s]).");
						// WaitOne returns after 10 s whether or not the child signalled, and its
						// result is not used.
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
				// Closing in finally releases this process's handle even when starting throws; a
				// named event exists only while some process holds a handle to it.
				if (startupEvent != null)
				{
					startupEvent.Close();
					startupEvent = null;
				}
			}

			// isStarted stays false both when Process.Start failed and when the startup event
			// already existed.
			if (!isStarted)
			{
				Console.WriteLine("Unable to start other application ((restrictedContextInstance == null): {0}; AssemblyHelper.GetCallingAssemblyDirectoryPath(): {1}). Press ENTER to exit.", restrictedContextInstance == null, AssemblyHelper.GetCallingAssemblyDirectoryPath());
				Console.ReadLine();
			}
		}

		#endregion

		#region private static bool StartAppEx(BusinessModel.RestrictedContext restrictedContextInstance)

		private static bool StartAppEx(BusinessModel.RestrictedContext restrictedContextInstance)
		{
			// With no context, the executable path comes from an appSettings key with an
			// %AppDirectory%-based default. Otherwise the executable is expected beside the
			// calling assembly.
			var applicationFilePath = restrictedContextInstance == null
				? PathHelper.GetAppSettingFullPath("AppStartAdvancedOption.applicationFilePath", true, @"%AppDirectory%\ABS.RALSAVEL.DMS.App.exe")
				: PathHelper.CombineEx(AssemblyHelper.GetCallingAssemblyDirectoryPath(), "PELSANIA.RALSAVEL.DMS.App.exe");

			var started = false;
			var processStartInfo = new ProcessStartInfo(applicationFilePath);
			processStartInfo.Arguments = GetAppStartArgumentsString(restrictedContextInstance);

			try
			{
				// Any exception from starting the process is caught, and the caller sees it only
				// as a false result.
				Process.Start(processStartInfo);
				started = true;
			}
			catch
			{ }

			return started;
		}

		#endregion

		#region private class CommandLineArgumentsHolder

		/// <summary>
		/// Holds switch/value pairs in a case-insensitive dictionary. The same switch constants are
		/// used for writing (GetArgumentsString) and reading (FillArgumentsBagFromArgumentsArray),
		/// so both directions stay in step.
		/// </summary>
		private class CommandLineArgumentsHolder
		{
			public Dictionary<string, object> ArgumentsBag { get; private set; }

			public CommandLineArgumentsHolder()
			{
				ArgumentsBag = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
			}

			public void FillArgumentsBagFromConfig()
			{
				// Clearing first matters because Dictionary.Add throws on a duplicate key if the
				// bag is filled twice.
				ArgumentsBag.Clear();
				// Missing appSettings keys yield null here, and GetArgumentsString then leaves
				// that switch off the command line.
				ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringServerName, NameValueCollectionExtensions.ConfigurationAppSettings.GetString("AppStartAdvancedOption.connectionStringServerName", null));
				ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringDatabaseName, NameValueCollectionExtensions.ConfigurationAppSettings.GetString("AppStartAdvancedOption.connectionStringDatabaseName", null));
				ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringUserID, NameValueCollectionExtensions.ConfigurationAppSettings.GetString("AppStartAdvancedOption.connectionStringUserID", null));
				ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringPassword, NameValueCollectionExtensions.ConfigurationAppSettings.GetString("AppStartAdvancedOption.connectionStringPassword", null));

				ArgumentsBag.Add(PrefixSwitches.SwitchDatabaseContextUserID, NameValueCollectionExtensions.ConfigurationAppSettings.GetNullableInt64("AppStartAdvancedOption.databaseContextUserID"));
				ArgumentsBag.Add(PrefixSwitches.SwitchDatabaseContextWFProgramID, NameValueCollectionExtensions.ConfigurationAppSettings.GetNullableInt16("AppStartAdvancedOption.databaseContextWFProgramID"));
				ArgumentsBag.Add(PrefixSwitches.SwitchDatabaseContextWFProgramOperatingSystemID, NameValueCollectionExtensions.ConfigurationAppSettings.GetNullableInt16("AppStartAdvancedOption.databaseContextWFProgramOperatingSystemID"));

				ArgumentsBag.Add(PrefixSwitches.SwitchRootWorkingFolderDirectoryPath, NameValueCollectionExtensions.ConfigurationAppSettings.GetString("AppStartAdvancedOption.rootWorkingFolderDirectoryPath", null));
				ArgumentsBag.Add(PrefixSwitches.SwitchRootImportFolderDirectoryPath, NameValueCollectionExtensions.ConfigurationAppSettings.GetString("AppStartAdvancedOption.rootImportFolderDirectoryPath", null));
			}

			public void FillArgumentsBagFromRestrictedContext(BusinessModel.RestrictedContext restrictedContextInstance)
			{
				// Same keys as FillArgumentsBagFromConfig, but taken from the context object;
				// cleared first for the same reason.
				ArgumentsBag.Clear();
				ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringServerName, restrictedContextInstance.ConnectionStringServerName);
				ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringDatabaseName, restrictedContextInstance.ConnectionStringDatabaseName);
				ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringUserID, restrictedContextInstance.ConnectionStringUserID);
				ArgumentsBag.Add(PrefixSwitches.SwitchConnectionStringPassword, restrictedContextInstance.ConnectionStringPassword);

				ArgumentsBag.Add(PrefixSwitches.SwitchDatabaseContextUserID, restrictedContextInstance.DatabaseContextUserID);
				ArgumentsBag.Add(PrefixSwitches.SwitchDatabaseContextWFProgramID, restrictedContextInstance.DatabaseContextWFProgramID);
				ArgumentsBag.Add(PrefixSwitches.SwitchDatabaseContextWFProgramOperatingSystemID, restrictedContextInstance.DatabaseContextWFProgramOperatingSystemID);

				ArgumentsBag.Add(PrefixSwitches.SwitchRootWorkingFolderDirectoryPath, restrictedContextInstance.RootWorkingFolderDirectoryPath);
				ArgumentsBag.Add(PrefixSwitches.SwitchRootImportFolderDirectoryPath, restrictedContextInstance.RootImportFolderDirectoryPath);
			}

			/// <summary>
			/// The output starts with the two-character marker, followed by one ` /key "value"` per
			/// non-empty entry in dictionary enumeration order. For example, server "srv" and
			/// database "db" give the marker followed by ` /cs "srv" /cd "db"`.
			/// </summary>
			public string GetArgumentsString()
			{
				var argumentsStringBuilder = new StringBuilder(_firstArgument);
				foreach (var item in ArgumentsBag)
				{
					PrefixSwitches.AddCommandLineArgument(argumentsStringBuilder, item.Key, item.Value);
				}

				return argumentsStringBuilder.ToString();
			}

			/// <summary>
			/// Reverses GetArgumentsString: args[0] must equal the marker, and switch/value pairs
			/// follow. Whenever the marker matches, RestrictedContext.Instance is overwritten with
			/// the parsed values. The result is true only when both the server name and the
			/// database name are non-empty. errorMessage is set only when not silent and some text
			/// was recorded.
			/// </summary>
			public bool FillArgumentsBagFromArgumentsArray(string[] args, bool silent, out string errorMessage)
			{
				errorMessage = null;

				var allHaveNotEmptyValue = false;
				var argumentStringBuilder = new StringBuilder();

				ArgumentsBag.Clear();

				if (args.Length >= 1)
				{
					if (_firstArgument == args[0])
					{
						// Reads pairs only while a value follows the switch. With 6 args, pairs
						// 1/2 and 3/4 are read and index 5 is ignored.
						for (int i = 1; (i + 1) < args.Length; i += 2)
						{
							try
							{
								// A token without "/" yields null, and an unknown switch is
								// rejected by GetArgumentValue; both throw, as does a repeated
								// switch in Add. Parsing then stops at that pair, and pairs read
								// earlier are kept.
								var argumentSiwtich = PrefixSwitches.GetArgumentPrefixSwitch(args[i]);
								var value = PrefixSwitches.GetArgumentValue(argumentSiwtich, args[i + 1]);
								ArgumentsBag.Add(argumentSiwtich, value);
							}
							catch (Exception ex)
							{
								if (!silent)
								{
									argumentStringBuilder.Append(ex);
									argumentStringBuilder.AppendLine();
								}

								break;
							}
						}

						// The single & makes both checks run, so a missing server and a missing
						// database each add their own message.
						allHaveNotEmptyValue = HasNonEmptyValueEx(PrefixSwitches.SwitchConnectionStringServerName, silent, argumentStringBuilder) &
							HasNonEmptyValueEx(PrefixSwitches.SwitchConnectionStringDatabaseName, silent, argumentStringBuilder);

						// Numeric values are formatted back to text and parsed again by
						// GetNullableInt64/GetNullableInt16; absent or empty entries become null.
						BusinessModel.RestrictedContext.Instance.SetProperties(GetNonEmptyValueStringOrNull(PrefixSwitches.SwitchConnectionStringServerName),
							GetNonEmptyValueStringOrNull(PrefixSwitches.SwitchConnectionStringDatabaseName),
							GetNonEmptyValueStringOrNull(PrefixSwitches.SwitchConnectionStringUserID),
							GetNonEmptyValueStringOrNull(PrefixSwitches.SwitchConnectionStringPassword),

							GetNonEmptyValueStringOrNull(PrefixSwitches.SwitchDatabaseContextUserID).GetNullableInt64(),
							GetNonEmptyValueStringOrNull(PrefixSwitches.SwitchDatabaseContextWFProgramID).GetNullableInt16(),
							GetNonEmptyValueStringOrNull(PrefixSwitches.SwitchDatabaseContextWFProgramOperatingSystemID).GetNullableInt16(),

							GetNonEmptyValueStringOrNull(PrefixSwitches.SwitchRootWorkingFolderDirectoryPath),
							GetNonEmptyValueStringOrNull(PrefixSwitches.SwitchRootImportFolderDirectoryPath)
						);
					}
					else
					{
						if (!silent)
						{
							// Reports the length of args[0] and its first two characters as hex
							// bytes, so a marker mismatch can be seen in the message.
							argumentStringBuilder.AppendFormat("args.Length: {0};\r\nargs.Length >= 1: {1};\r\nargs[0]: {2};\r\n_firstArgument == args[0]: {3};\r\nargs[0].Length: {4};\r\n{{args[0][0]; args[0][1]}}: {{{5}; {6}}}",
								args.Length,
								(args.Length >= 1),
								args.Length > 0 ? args[0] : "null",
								args.Length > 0 ? (_firstArgument == args[0]) : false,
								args[0].Length,
								args[0].Length > 0 ? ((byte)args[0][0]).ToString("X2") : "null",
								args[0].Length > 1 ? ((byte)args[0][1]).ToString("X2") : "null"
							);

							argumentStringBuilder.AppendLine();
						}
					}
				}
				else
				{
					if (!silent)
					{
						argumentStringBuilder.AppendFormat("args.Length: {0};\r\nargs.Length >= 1: {1};",
							args.Length,
							(args.Length >= 1)
						);

						argumentStringBuilder.AppendLine();
					}
				}

				if ((!silent) && (argumentStringBuilder.Length > 0))
				{
					errorMessage = argumentStringBuilder.ToString();
				}

				return allHaveNotEmptyValue;
			}

			#region Helper Methods

			/// <summary>
			/// Formats the stored object with "{0}", so a null value and an empty string both give
			/// null, while a stored 5 gives "5".
			/// </summary>
			private string GetNonEmptyValueStringOrNull(string argumentPrefixSwitch)
			{
				string value = null;
				if (ArgumentsBag.ContainsKey(argumentPrefixSwitch))
				{
					value = string.Format("{0}", ArgumentsBag[argumentPrefixSwitch]);
					if (string.IsNullOrEmpty(value))
					{
						value = null;
					}
				}

				return value;
			}

			private bool HasNonEmptyValue(string argumentPrefixSwitch)
			{
				return (ArgumentsBag.ContainsKey(argumentPrefixSwitch) &&
					(!string.IsNullOrEmpty(string.Format("{0}", ArgumentsBag[argumentPrefixSwitch]))));
			}

			/// <summary>
			/// When the value is missing and not silent, appends a line that names the switch with
			/// its prefix, for example "/cs".
			/// </summary>
			private bool HasNonEmptyValueEx(string argumentPrefixSwitch, bool silent, StringBuilder errorMessageBuilder)
			{
				var hasNonEmptyValue = HasNonEmptyValue(argumentPrefixSwitch);
				if ((!hasNonEmptyValue) && (!silent))
				{
					errorMessageBuilder.AppendFormat("Brak wymaganego przełącznika \"{0}{1}\" z niepustą wartością.", PrefixSwitches.Prefix, argumentPrefixSwitch);
					errorMessageBuilder.AppendLine();
				}

				return hasNonEmptyValue;
			}

			#endregion

			/// <summary>
			/// Marker placed first on every generated command line and compared with args[0]; it is
			/// built from the control characters 0x01 and 0x02.
			/// </summary>
			private static readonly string _firstArgument = string.Format("{0}{1}", (char)0x01, (char)0x02);

			#region private class PrefixSwitches

			/// <summary>
			/// Each switch constant is the lower-case text that follows Prefix on the command line.
			/// </summary>
			private class PrefixSwitches
			{
				public const string Prefix = @"/";
				public const string Separator = @" ";

				public const string SwitchConnectionStringServerName = "cs";
				public const string SwitchConnectionStringDatabaseName = "cd";
				public const string SwitchConnectionStringUserID = "cu";
				public const string SwitchConnectionStringPassword = "cp";

				public const string SwitchDatabaseContextUserID = "du";
				public const string SwitchDatabaseContextWFProgramID = "dp";
				public const string SwitchDatabaseContextWFProgramOperatingSystemID = "os";

				public const string SwitchRootWorkingFolderDirectoryPath = "rw";
				public const string SwitchRootImportFolderDirectoryPath = "ri";

				#region public static string AddCommandLineArgument(StringBuilder argumentsBuilder, string argumentPrefixSwitch, object argumentValue)

				/// <summary>
				/// Returns ` /key "value"` and also appends it when a builder is given. If the
				/// value formats as empty, it returns null and appends nothing. An empty switch
				/// leaves out the "/key " part, giving ` "value"`.
				/// </summary>
				public static string AddCommandLineArgument(StringBuilder argumentsBuilder, string argumentPrefixSwitch, object argumentValue)
				{
					string argument = null;
					var argumentValueString = string.Format("{0}", argumentValue);
					if (!string.IsNullOrEmpty(argumentValueString))
					{
						argument = string.Format(@" {0}""{1}""", string.IsNullOrEmpty(argumentPrefixSwitch) ? null : string.Format(@"/{0} ", argumentPrefixSwitch), argumentValueString);
						if (argumentsBuilder != null)
						{
							argumentsBuilder.Append(argument);
						}
					}

					return argument;
				}

				#endregion

				#region public static string GetArgumentPrefixSwitch(string argumentPrefixSwitchString)

				/// <summary>
				/// Returns the text after "/" in lower case, so "/CS" gives "cs" and matches the
				/// case-sensitive switch in GetArgumentValue. Null, empty, "/" alone, or a token
				/// without the prefix gives null.
				/// </summary>
				public static string GetArgumentPrefixSwitch(string argumentPrefixSwitchString)
				{
					return string.IsNullOrEmpty(argumentPrefixSwitchString)
						|| (!argumentPrefixSwitchString.StartsWith(Prefix))
						|| (argumentPrefixSwitchString.Length <= Prefix.Length)
						? null
						: argumentPrefixSwitchString.Substring(Prefix.Length).ToLowerInvariant()
					;
				}

				#endregion

				#region public static object GetArgumentValue(string argumentPrefixSwitch, string argumentValueString)

				/// <summary>
				/// String switches keep the text as given; "du" is parsed to long? and "dp"/"os" to
				/// short?. Any other switch, including null, throws, and the parsing loop treats
				/// that as the end of the pairs.
				/// </summary>
				public static object GetArgumentValue(string argumentPrefixSwitch, string argumentValueString)
				{
					object value = null;
					switch (argumentPrefixSwitch)
					{
						case SwitchConnectionStringServerName:
						case SwitchConnectionStringDatabaseName:
						case SwitchConnectionStringUserID:
						case SwitchConnectionStringPassword:
						case SwitchRootWorkingFolderDirectoryPath:
						case SwitchRootImportFolderDirectoryPath:
							value = argumentValueString;
							break;

						case SwitchDatabaseContextUserID:
							value = argumentValueString.GetNullableInt64();
							break;

						case SwitchDatabaseContextWFProgramID:
						case SwitchDatabaseContextWFProgramOperatingSystemID:
							value = argumentValueString.GetNullableInt16();
							break;

						default:
							value = argumentValueString;
							throw new ArgumentException(string.Format("Unhandled argumentPrefixSwitch [{0}].", argumentPrefixSwitch));
					}

					return value;
				}

				#endregion
			}

			#endregion
		}

		#endregion

		#region private static string GetAppStartArgumentsString(BusinessModel.RestrictedContext restrictedContextInstance)

		/// <summary>
		/// A null context selects the config values; otherwise the context's own properties are
		/// used.
		/// </summary>
		private static string GetAppStartArgumentsString(BusinessModel.RestrictedContext restrictedContextInstance)
		{
			var argumentsHolder = new CommandLineArgumentsHolder();
			if (restrictedContextInstance == null)
			{
				argumentsHolder.FillArgumentsBagFromConfig();
			}
			else
			{
				argumentsHolder.FillArgumentsBagFromRestrictedContext(restrictedContextInstance);
			}

			return argumentsHolder.GetArgumentsString();
		}

		#endregion

		#region public static bool CanApplicationLaunch(string[] args, bool silent, out string errorMessage)

		/// <summary>
		/// Passes RestrictedContext.Instance, the same instance that argument parsing fills,
		/// together with three flags from ApplicationLauncherVeryAdvancedOption.
		/// </summary>
		public static bool CanApplicationLaunch(string[] args, bool silent, out string errorMessage)
		{
			errorMessage = null;

			return CanApplicationLaunchEx(BusinessModel.RestrictedContext.Instance, args,
				ApplicationLauncherVeryAdvancedOption.UseCommandLineAruments,
				ApplicationLauncherVeryAdvancedOption.PreventMultipuleInstances,
				ApplicationLauncherVeryAdvancedOption.RestrictApplicationLaunch,
				silent,
				out errorMessage
			);
		}

		private const string _preventMultipleInstacesEventNamePrefix = @"Global\PELSANIA.RALSAVEL.DMS.App#multiple#gh+g*IJ#$%VF@!l^S|";
		/// <summary>
		/// Held in a static field so the named event stays open for the life of the process, and
		/// later instances find it already existing; it is not closed here.
		/// </summary>
		private static EventWaitHandle _preventMultipleInstacesEvent;

		/// <summary>
		/// Runs three gates in order: parse arguments, the single-instance check, then the startup
		/// handshake. Each later gate runs only if the earlier ones passed. The order matters
		/// because parsing fills the context whose working folder names the single-instance event.
		/// </summary>
		private static bool CanApplicationLaunchEx(BusinessModel.RestrictedContext restrictedContextInstance, string[] args, bool useCommandLineAruments, bool preventMultipuleInstances, bool restrictApplicationLaunch, bool silent, out string errorMessage)
		{
			errorMessage = null;

			var noSilentErrors = true;
			if (noSilentErrors)
			{
				if (useCommandLineAruments)
				{
					var argumentsHolder = new CommandLineArgumentsHolder();
					noSilentErrors = argumentsHolder.FillArgumentsBagFromArgumentsArray(args, silent, out errorMessage);
				}
			}

			if (preventMultipuleInstances)
			{
				// The single-instance check is enforced only when the context is in
				// no-server/no-database mode.
				if (!restrictedContextInstance.IsNoServerNoDatabaseMode)
				{
					preventMultipuleInstances = false;
				}
			}

			if (noSilentErrors)
			{
				if (preventMultipuleInstances)
				{
					noSilentErrors = false;

					// If this process already holds the event from an earlier call, noSilentErrors
					// stays false and the call fails.
					if (_preventMultipleInstacesEvent == null)
					{
						bool preventMultipleInstacesEventCreated;
						// The name contains the lower-cased working-folder path with '\' replaced
						// by '?', because a backslash may not follow the Global\ namespace prefix.
						// So the same folder in any letter case maps to one event.
						_preventMultipleInstacesEvent = new EventWaitHandle(false, EventResetMode.ManualReset, string.Format("{0}{1}", _preventMultipleInstacesEventNamePrefix, restrictedContextInstance.FullRootWorkingFolderDirectoryPath.ToLowerInvariant().Replace('\\', '?')), out preventMultipleInstacesEventCreated);

						if (preventMultipleInstacesEventCreated)
						{
							noSilentErrors = true;
						}
						else
						{
							if (!silent)
							{
								errorMessage = string.Format("preventMultipleInstacesEventCreated: {0};", preventMultipleInstacesEventCreated);
							}
						}
					}
				}
			}

			if (noSilentErrors)
			{
				if (restrictApplicationLaunch)
				{
					// Launch is allowed only when the startup event already existed, which means a
					// launcher created it. Setting it releases StartApp's wait. If this call
					// created the event instead, it is disposed at the end of the using block.
					noSilentErrors = false;
					bool startupEventCreated;
					using (var startupEvent = new EventWaitHandle(false, EventResetMode.ManualReset, _startupEventName, out startupEventCreated))
					{
						if (!startupEventCreated)
						{
							noSilentErrors = true;
							startupEvent.Set();
						}
					}
				}
			}

			return noSilentErrors;
		}

		#endregion
	}
}
