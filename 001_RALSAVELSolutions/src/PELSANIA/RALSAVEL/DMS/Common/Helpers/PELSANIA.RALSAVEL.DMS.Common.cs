/*
 * Provides static helpers for logging, typed app-setting reads, path resolution and list
 * de-duplication. Log appends each message to a text file named by log type, UTC hour and process
 * id, in a directory that PathHelper resolves from the "logsPath" setting. PathHelper turns
 * placeholder prefixes such as %AppDataEx% or %TEMP% into absolute paths, then collapses "." and
 * ".." segments textually before calling Path.GetFullPath. NameValueCollectionExtensions reads
 * typed app settings and leaves the parsing and defaults to Strings. Resolved paths and settings
 * are cached in static fields without locking; only Log's file writes are serialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    #region ProjectFiles/_Helpers/Log.cs
    public static class Log
    {
        /// <summary>
        /// The numeric values are used as indexes into lockObjects and lastLogTimesByLogType, so
        /// they must stay 0, 1 and 2 to match those three-element lists.
        /// </summary>
        private enum LogType
        {
            Debug = 0,
            Status = 1,
            Error = 2
        }

        private static string _logsPath = null;
        /// <summary>
        /// Resolved once and cached, even when the result is an empty string. Example: with no
        /// "logsPath" setting, the default "%AppDataEx%\logs" becomes roaming
        /// AppData\&lt;company&gt;\&lt;title&gt;\logs. If AssemblyHelper.GetAssembly() is null,
        /// FullAppDataExPath is null, CombineEx yields "logs", and normalization roots that under
        /// the current directory.
        /// </summary>
        public static string LogsPath { get { if (null == _logsPath) { _logsPath = PathHelper.GetAppSettingFullPath("logsPath", true, "%AppDataEx%\\logs"); } return _logsPath; } }
        /// <summary>
        /// These three switches are read once, during type initialization, so later changes to the
        /// configuration have no effect. By default only errors are written.
        /// </summary>
        private static readonly bool logDebug = NameValueCollectionExtensions.ConfigurationAppSettings.GetBoolean("logDebug", false);
        private static readonly bool logStatus = NameValueCollectionExtensions.ConfigurationAppSettings.GetBoolean("logStatus", false);
        private static readonly bool logError = NameValueCollectionExtensions.ConfigurationAppSettings.GetBoolean("logError", true);
        /// <summary>
        /// The process id goes into each file name, so concurrent processes never append to the
        /// same file.
        /// </summary>
        private static readonly int id = Process.GetCurrentProcess().Id;


        /// <summary>
        /// There is one lock per log type. Writes of the same type are serialized, while Debug,
        /// Status and Error writes can run in parallel.
        /// </summary>
        private static readonly IList<object> lockObjects = (new List<object> { new object(), new object(), new object() }).AsReadOnly();
        /// <summary>
        /// Holds the time of the previous write for each type. Each slot is read and replaced only
        /// under the matching lock in lockObjects.
        /// </summary>
        private static readonly IList<DateTime?> lastLogTimesByLogType = new List<DateTime?> { null, null, null };

        /// <summary>
        /// The static constructor runs once, after the field initializers above and before any Log
        /// member is first used.
        /// </summary>
        static Log()
        {
            AssemblyResolver.Init();
        }

        /// <summary>
        /// Returns true only after the whole line has been written and the file closed. Any
        /// exception is swallowed and yields false, including a failure to create the directory, an
        /// open failure, or a FormatException from a bad textFormat and args pair. Logging
        /// therefore never throws into the caller.
        /// </summary>
        private static bool Write(LogType logType, string textFormat, params object[] args)
        {
            bool result = false;
            int logTypeID = (int)logType;

            try
            {
                lock (lockObjects[logTypeID])
                {
                    var now = DateTime.UtcNow;
                    var lastLogTime = lastLogTimesByLogType[logTypeID];
                    // The timestamp is stored before the file is touched, so an attempt that fails
                    // below still serves as the "previous write" for the next duration.
                    lastLogTimesByLogType[logTypeID] = now;

                    // The first message of each type gets a null duration. Example: a Status write
                    // at 10:00:00.000 followed by one at 10:00:01.250 records 1.25 s for the
                    // second.
                    TimeSpan? duration = !lastLogTime.HasValue ? (TimeSpan?)null : now - lastLogTime;

                    // Checked on every write, so the directory is recreated if it is removed while
                    // the process runs.
                    PathHelper.EnsureDirectory(LogsPath);
                    string logTypeString = logType.ToString();
                    // The hour in the file name comes from a second UtcNow read, so output rolls
                    // over to a new file each UTC hour, per type and per process.
                    string logFileFullPath = PathHelper.CombineEx(LogsPath, string.Format(System.Globalization.CultureInfo.InvariantCulture, "log_{0}_{1:yyyy-MM-dd-HH}_{2}.txt", logTypeString, DateTime.UtcNow, id));
                    // The file is opened in append mode and disposed after each message, so no
                    // handle stays open between writes.
                    using (StreamWriter logStreamWriter = new StreamWriter(logFileFullPath, true, Encoding.UTF8))
                    {
                        string assembliesVersions = string.Format(" - {{AssembliesVersions: {{Entry: \"{0}\"; Calling: \"{1}\"}}}}", AssemblyHelper.GetAssemblyVersion(Assembly.GetEntryAssembly()), AssemblyHelper.GetAssemblyVersion(Assembly.GetCallingAssembly()));
                        logStreamWriter.Write("### {0:yyyy-MM-dd HH:mm:ss} - ({1}) - {2}{3}### ", Strings.ToInvariantCultureDateTimeSecondsString(now), Strings.ToInvariantCultureTimeMilisecondsString(duration), logTypeString, assembliesVersions);
                        // Without args the text is written verbatim, so braces in it need no
                        // escaping. With args it goes through string.Format.
                        logStreamWriter.WriteLine((null != args) && (args.Length > 0) ? string.Format(textFormat, args) : textFormat);
                    }
                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Each public writer checks its switch first. When a type is disabled, nothing is
        /// formatted or touched on disk.
        /// </summary>
        public static void WriteDebug(string textFormat, params object[] args)
        {
            if (logDebug) { Write(LogType.Debug, textFormat, args); }
        }

        public static void WriteStatus(string textFormat, params object[] args)
        {
            if (logStatus) { Write(LogType.Status, textFormat, args); }
        }

        public static void WriteError(string textFormat, params object[] args)
        {
            if (logError) { Write(LogType.Error, textFormat, args); }
        }

        public static void WriteError(Exception ex)
        {
            // Passing the exception as an argument to "{0}" writes its full ToString(). It also
            // stops braces in the exception text from being parsed as format items.
            if (logError) { Write(LogType.Error, "{0}", ex); }
        }
    }
    #endregion

    #region ProjectFiles/_Helpers/NameValueCollectionExtensions.cs
    public static class NameValueCollectionExtensions
    {
        /// <summary>
        /// Stays null until the first read of ConfigurationAppSettings.
        /// </summary>
        static NameValueCollection appSettings = null;

        public static NameValueCollection ConfigurationAppSettings
        {
            get
            {
                if (null == appSettings)
                {
                    try
                    {
                        // The first read is not locked, so two threads may both perform the
                        // assignment on first access.
                        appSettings = ConfigurationManager.AppSettings;
                    }
                    catch (Exception e)
                    {
                        // The empty collection is assigned before logging, and the order matters.
                        // Log's static fields read this property during initialization, so they
                        // now receive the cached empty collection instead of retrying
                        // ConfigurationManager and failing again.
                        appSettings = new NameValueCollection();
                        Log.WriteError(e);
                    }
                }

                return appSettings;
            }
        }

        /// <summary>
        /// Inside these extension methods, appSettings means the parameter, not the cached static
        /// field. A missing key gives null from the NameValueCollection indexer, and the Strings
        /// parser then decides whether the default applies.
        /// </summary>
        public static string GetString(this NameValueCollection appSettings, string key, string defaultValue) { return Strings.GetString(appSettings[key], defaultValue); }
        public static bool GetBoolean(this NameValueCollection appSettings, string key, bool defaultValue) { return Strings.GetBoolean(appSettings[key], defaultValue); }
        public static bool? GetNullableBoolean(this NameValueCollection appSettings, string key, bool? defaultValue) { return Strings.GetNullableBoolean(appSettings[key], defaultValue); }
        public static bool? GetNullableBooleanFromInt32BooleanString(this NameValueCollection appSettings, string key, bool? defaultValue) { return Strings.GetNullableBooleanFromInt32BooleanString(appSettings[key], defaultValue); }
        public static byte GetByte(this NameValueCollection appSettings, string key, byte defaultValue) { return Strings.GetByte(appSettings[key], defaultValue); }
        public static byte? GetNullableByte(this NameValueCollection appSettings, string key, byte? defaultValue) { return Strings.GetNullableByte(appSettings[key], defaultValue); }
        public static short GetInt16(this NameValueCollection appSettings, string key, short defaultValue) { return Strings.GetInt16(appSettings[key], defaultValue); }
        public static short? GetNullableInt16(this NameValueCollection appSettings, string key, short? defaultValue) { return Strings.GetNullableInt16(appSettings[key], defaultValue); }
        public static int GetInt32(this NameValueCollection appSettings, string key, int defaultValue) { return Strings.GetInt32(appSettings[key], defaultValue); }
        public static int? GetNullableInt32(this NameValueCollection appSettings, string key, int? defaultValue) { return Strings.GetNullableInt32(appSettings[key], defaultValue); }
        public static long GetInt64(this NameValueCollection appSettings, string key, long defaultValue) { return Strings.GetInt64(appSettings[key], defaultValue); }
        public static long? GetNullableInt64(this NameValueCollection appSettings, string key, long? defaultValue) { return Strings.GetNullableInt64(appSettings[key], defaultValue); }
        public static decimal GetDecimal(this NameValueCollection appSettings, string key, decimal defaultValue) { return Strings.GetDecimal(appSettings[key], defaultValue); }
        public static decimal? GetNullableDecimal(this NameValueCollection appSettings, string key, decimal? defaultValue) { return Strings.GetNullableDecimal(appSettings[key], defaultValue); }
        public static double GetDouble(this NameValueCollection appSettings, string key, double defaultValue) { return Strings.GetDouble(appSettings[key], defaultValue); }
        public static double? GetNullableDouble(this NameValueCollection appSettings, string key, double? defaultValue) { return Strings.GetNullableDouble(appSettings[key], defaultValue); }
        public static float GetSingle(this NameValueCollection appSettings, string key, float defaultValue) { return Strings.GetSingle(appSettings[key], defaultValue); }
        public static float? GetNullableSingle(this NameValueCollection appSettings, string key, float? defaultValue) { return Strings.GetNullableSingle(appSettings[key], defaultValue); }
        public static DateTime? GetNullableDateTime(this NameValueCollection appSettings, string key, DateTime? defaultValue) { return Strings.GetNullableDateTime(appSettings[key], defaultValue); }
    }
    #endregion

    #region ProjectFiles/_Helpers/Net2Substitutes.cs
    public static class Net2Substitutes
    {
        #region Enumerables
        // LINQ's Distinct() equivalent in .NET 2.0.
        public static List<T> RemoveDuplicates<T>(List<T> input, IEqualityComparer<T> comparer)
        {
            // Keeps the first item of each group of equal items, because later equal items are
            // skipped in RemoveDuplicatesEx.
            return new List<T>(RemoveDuplicatesEx(input, comparer).Keys);
        }

        public static Dictionary<T, object> RemoveDuplicatesEx<T>(List<T> input, IEqualityComparer<T> comparer)
        {
            // A null comparer means default equality. With StringComparer.OrdinalIgnoreCase, the
            // input ["A", "a", "b"] keeps "A" and "b". Values are always null, since only the keys
            // are used. A null item makes the dictionary throw ArgumentNullException.
            Dictionary<T, object> result = null == comparer ? new Dictionary<T, object>() : new Dictionary<T, object>(comparer);
            foreach (var item in input)
            {
                if (!result.ContainsKey(item)) { result.Add(item, null); }
            }
            return result;
        }

        public static void AddIfNonEmpty(List<string> input, string item)
        {
            // Null and empty strings are skipped. Whitespace-only strings are still added.
            if (!string.IsNullOrEmpty(item)) { input.Add(item); }
        }
        #endregion
    }
    #endregion

    #region ProjectFiles/_Helpers/PathHelper.cs
    public static class PathHelper
    {
        /// <summary>
        /// Every prefix ends with '%', so none is the leading part of another. For example,
        /// "%AppDirectoryParent%x" does not start with "%AppDirectory%". Their order in GetFullPath
        /// therefore doesn't change which branch matches.
        /// </summary>
        private static readonly string _appDirectoryPrefix = "%AppDirectory%";
        private static readonly string _appDirectoryParentPrefix = "%AppDirectoryParent%";
        private static readonly string _personalDirectoryPrefix = "%PersonalDirectory%";
        private static readonly string _programFilesPrefix = "%ProgramFiles%";
        private static readonly string _programFilesX86Prefix = "%ProgramFilesX86%";
        private static readonly string _tempPrefix = "%TEMP%";
        private static string _fullTempPath = null;
        /// <summary>
        /// The TEMP environment variable takes precedence and Path.GetTempPath() is the fallback.
        /// An empty result is not cached, so it is looked up again on the next read.
        /// </summary>
        public static string FullTempPath { get { if (string.IsNullOrEmpty(_fullTempPath)) { _fullTempPath = GetEnvironmentVariableTempPath(); if (string.IsNullOrEmpty(_fullTempPath)) { _fullTempPath = GetTempPath(); } } return _fullTempPath; } }

        private static readonly string _commonAppDataPrefix = "%CommonAppData%";
        private static string _fullCommonAppDataPath = null;
        public static string FullCommonAppDataPath { get { if (string.IsNullOrEmpty(_fullCommonAppDataPath)) { _fullCommonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData); } return _fullCommonAppDataPath; } }

        private static readonly string _commonAppDataExPrefix = "%CommonAppDataEx%";
        private static string _fullCommonAppDataExPath = null;
        /// <summary>
        /// Resolves to CommonApplicationData\&lt;AssemblyCompany&gt;\&lt;AssemblyTitle&gt;. While
        /// AssemblyHelper.GetAssembly() returns null, the value stays null and is recomputed on
        /// later reads. FullAppDataExPath below follows the same rule under roaming
        /// ApplicationData.
        /// </summary>
        public static string FullCommonAppDataExPath { get { if (string.IsNullOrEmpty(_fullCommonAppDataExPath) && null != AssemblyHelper.GetAssembly()) { string cpp = FullCommonAppDataPath; cpp = CombineEx(cpp, AssemblyHelper.AssemblyCompany); cpp = CombineEx(cpp, AssemblyHelper.AssemblyTitle); _fullCommonAppDataExPath = cpp; } return _fullCommonAppDataExPath; } }

        private static readonly string _appDataPrefix = "%AppData%";
        private static string _fullAppDataPath = null;
        public static string FullAppDataPath { get { if (string.IsNullOrEmpty(_fullAppDataPath)) { _fullAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); } return _fullAppDataPath; } }

        private static readonly string _appDataExPrefix = "%AppDataEx%";
        private static string _fullAppDataExPath = null;
        public static string FullAppDataExPath { get { if (string.IsNullOrEmpty(_fullAppDataExPath) && null != AssemblyHelper.GetAssembly()) { string cpp = FullAppDataPath; cpp = CombineEx(cpp, AssemblyHelper.AssemblyCompany); cpp = CombineEx(cpp, AssemblyHelper.AssemblyTitle); _fullAppDataExPath = cpp; } return _fullAppDataExPath; } }

        private static string _referencePath = null;
        /// <summary>
        /// This is the directory holding the file of AssemblyHelper.GetAssembly(). Relative paths
        /// without a prefix in GetFullPath are resolved against it.
        /// </summary>
        public static string ReferencePath { get { if (string.IsNullOrEmpty(_referencePath)) { _referencePath = GetAssemblyDirectoryPath(AssemblyHelper.GetAssembly()); } return _referencePath; } }

        public static string GetAppDirectoryPath() { return ReferencePath; }
        public static string GetAppDirectoryParentPath() { return GetParentDirectoryPath(GetAppDirectoryPath()); }

        public static string GetAssemblyDirectoryPath(Assembly assembly)
        {
            string result = null;
            // Location is a file path, so its "parent directory" is the folder that contains the
            // assembly. A null assembly yields null.
            if (null != assembly) { result = GetParentDirectoryPath(assembly.Location); }
            return result;
        }

        public static string GetParentDirectoryPath(string directoryPathOfFilePath) { return GetParentDirectoryPath(directoryPathOfFilePath, false); }
        /// <summary>
        /// When no parent can be determined, the input is returned unchanged, or null if the flag
        /// is set. Example: "logs" has no separator and comes back as "logs". "C:\a\b\" is trimmed
        /// to "C:\a\b" and yields "C:\a".
        /// </summary>
        public static string GetParentDirectoryPath(string directoryPathOfFilePath, bool nullParentDirectoryInfoToNullString)
        {
            var parentDirectoryInfo = GetParentDirectoryInfo(directoryPathOfFilePath);
            return null == parentDirectoryInfo ? (nullParentDirectoryInfoToNullString ? null : directoryPathOfFilePath) : parentDirectoryInfo.FullName;
        }

        public static string GetParentDirectoryName(string directoryPathOfFilePath) { return GetParentDirectoryName(directoryPathOfFilePath, false); }
        public static string GetParentDirectoryName(string directoryPathOfFilePath, bool nullParentDirectoryInfoToNullString)
        {
            var parentDirectoryInfo = GetParentDirectoryInfo(directoryPathOfFilePath);
            return null == parentDirectoryInfo ? (nullParentDirectoryInfoToNullString ? null : directoryPathOfFilePath) : parentDirectoryInfo.Name;
        }

        public static DirectoryInfo GetParentDirectoryInfo(string directoryPathOfFilePath)
        {
            string cutPath = GetStandardizedDirectoryPathOfFilePath(directoryPathOfFilePath);
            // Null is returned when no separator remains after standardizing, so single-segment
            // names never reach Directory.GetParent.
            return string.IsNullOrEmpty(cutPath) || !cutPath.Contains(Path.DirectorySeparatorChar) ? null : Directory.GetParent(cutPath);
        }

        public static string GetStandardizedDirectoryPathOfFilePath(string directoryPathOfFilePath)
        {
            // Both slash kinds are first unified to '\' and then mapped to the platform separator,
            // which works on either platform. Trailing separators are trimmed. Null or empty input
            // yields null.
            return string.IsNullOrEmpty(directoryPathOfFilePath) ? null : directoryPathOfFilePath.Replace('/', '\\').Replace('\\', Path.DirectorySeparatorChar).TrimEnd(new char[] { Path.DirectorySeparatorChar });
        }

        public static string GetFileName(string filePath) { return string.IsNullOrEmpty(filePath) ? filePath : Path.GetFileName(filePath); }
        public static string GetFileNameWithoutExtension(string filePath) { return string.IsNullOrEmpty(filePath) ? filePath : Path.GetFileNameWithoutExtension(filePath); }
        public static string GetFileNameExtension(string filePath, bool trimStartingDots)
        {
            string result;

            if (!string.IsNullOrEmpty(filePath))
            {
                result = Path.GetExtension(filePath);
                if (trimStartingDots && !string.IsNullOrEmpty(result))
                {
                    // Path.GetExtension returns the extension with its leading dot, e.g. ".txt",
                    // and trimming turns it into "txt". A name without an extension stays empty.
                    result = result.TrimStart(".".ToArray());
                }
            }
            else
            {
                result = filePath;
            }

            return result;
        }

        public static string GetFileNameFirstOrSecondSimpleWord(string filePath, bool second)
        {
            string result = null;

            if (string.IsNullOrEmpty(filePath))
            {
                result = filePath;
            }
            else
            {
                string[] simpleWords = Strings.SplitSimpleWords(Path.GetFileNameWithoutExtension(filePath));
                // A second word is returned only if there are at least two. Otherwise the first is
                // used, and null is returned when the split yields no words.
                result = (second && (simpleWords.Length > 1)) ? simpleWords[1] : simpleWords.FirstOrDefault();
            }

            return result;
        }

        public static string GetPersonalDirectory() { return Environment.GetFolderPath(Environment.SpecialFolder.Personal); }

        public static string GetAssemblyAndSystemDependingProgramFiles()
        {
            // 8=64-bit process (directly run on 4.0) or 4=32-bit process.
            // Not null=64-bit system which runs 32-bit processes in "Wow64" ("Windows 32-bit on Windows 64-bit").
            return Environment.GetEnvironmentVariable("ProgramFiles");
        }

        public static string GetProgramFilesX86()
        {
            // IntPtr.Size of 8 means a 64-bit process. PROCESSOR_ARCHITEW6432 is set only for a
            // 32-bit process running under WOW64. In both cases the system is 64-bit and
            // "ProgramFiles(x86)" applies. On a 32-bit system plain "ProgramFiles" is the x86
            // folder.
            if ((8 == IntPtr.Size) || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            else
            {
                return Environment.GetEnvironmentVariable("ProgramFiles");
            }
        }

        public static string GetEnvironmentVariableTempPath()
        {
            return Environment.GetEnvironmentVariable("TEMP");
        }

        public static string GetTempPath()
        {
            return Path.GetTempPath();
        }

        public static string GetFullPath(string partialPath)
        {
            string fullPath = null;

            // Null comes back as null. Anything containing ':' (a drive or a scheme), or a
            // '/'-rooted path on platforms using '/', is kept as given. Known prefixes match
            // case-insensitively and have their remainder combined onto the expanded folder. Any
            // other %NAME% goes through environment expansion below. Paths starting with "." are
            // kept for later resolution. Everything else is combined onto ReferencePath.
            if (null == partialPath) { fullPath = partialPath; }
            else if (partialPath.Contains(":") || (Path.DirectorySeparatorChar == '/' && partialPath.StartsWith("/"))) { fullPath = partialPath; }
            else if (partialPath.StartsWith(_appDirectoryPrefix, StringComparison.InvariantCultureIgnoreCase)) { fullPath = PathHelper.CombineEx(PathHelper.GetAppDirectoryPath(), partialPath.Substring(_appDirectoryPrefix.Length)); }
            else if (partialPath.StartsWith (_appDirectoryParentPrefix, StringComparison.InvariantCultureIgnoreCase)) { fullPath = PathHelper.CombineEx(PathHelper.GetAppDirectoryParentPath(), partialPath.Substring(_appDirectoryParentPrefix.Length)); }
            else if (partialPath.StartsWith(_personalDirectoryPrefix, StringComparison.InvariantCultureIgnoreCase)) { fullPath = PathHelper.CombineEx(PathHelper.GetPersonalDirectory(), partialPath.Substring(_personalDirectoryPrefix.Length)); }
            else if (partialPath.StartsWith(_programFilesPrefix, StringComparison.InvariantCultureIgnoreCase)) { fullPath = PathHelper.CombineEx(PathHelper.GetAssemblyAndSystemDependingProgramFiles(), partialPath.Substring(_programFilesPrefix.Length)); }
            else if (partialPath.StartsWith(_programFilesX86Prefix, StringComparison.InvariantCultureIgnoreCase)) { fullPath = PathHelper.CombineEx(PathHelper.GetProgramFilesX86(), partialPath.Substring(_programFilesX86Prefix.Length)); }
            else if (partialPath.StartsWith(_commonAppDataPrefix, StringComparison.InvariantCultureIgnoreCase)) { fullPath = PathHelper.CombineEx(PathHelper.FullCommonAppDataPath, partialPath.Substring(_commonAppDataPrefix.Length)); }
            else if (partialPath.StartsWith(_commonAppDataExPrefix, StringComparison.InvariantCultureIgnoreCase)) { fullPath = PathHelper.CombineEx(PathHelper.FullCommonAppDataExPath, partialPath.Substring(_commonAppDataExPrefix.Length)); }
            else if (partialPath.StartsWith(_tempPrefix, StringComparison.InvariantCultureIgnoreCase)) { fullPath = PathHelper.CombineEx(PathHelper.FullTempPath, partialPath.Substring(_tempPrefix.Length)); }
            else if (partialPath.StartsWith(_appDataPrefix, StringComparison.InvariantCultureIgnoreCase)) { fullPath = PathHelper.CombineEx(PathHelper.FullAppDataPath, partialPath.Substring(_appDataPrefix.Length)); }
            else if (partialPath.StartsWith(_appDataExPrefix, StringComparison.InvariantCultureIgnoreCase)) { fullPath = PathHelper.CombineEx(PathHelper.FullAppDataExPath, partialPath.Substring(_appDataExPrefix.Length)); }
            else if (partialPath.StartsWith("%", StringComparison.InvariantCultureIgnoreCase))
            {
                fullPath = partialPath;

                if (partialPath.Length > 1)
                {
                    int variableEnd = partialPath.IndexOf('%', 1);
                    // A value above 1 requires at least one character between the two '%' signs.
                    // "%%x" or an unclosed "%x" stays unchanged.
                    if (variableEnd > 1)
                    {
                        var variableExpression = partialPath.Substring(0, variableEnd + 1);
                        // Environment.ExpandEnvironmentVariables leaves unknown names as they are,
                        // so an undefined variable keeps its "%NAME%" text. GetNormalizedFullPath
                        // then skips Path.GetFullPath for it.
                        var expandedPath = Environment.ExpandEnvironmentVariables(variableExpression); // %CommonProgramFiles(x86)%\\Acronis
                        if (!String.IsNullOrEmpty(expandedPath))
                        {
                            // When nothing follows the closing '%', rest is null. CombineEx treats
                            // null as empty, so the expanded folder alone is returned.
                            var rest = partialPath.Length > variableEnd + 1 ? partialPath.Substring(variableEnd + 1) : null; // \\SnapAPI.dll
                            fullPath = PathHelper.CombineEx(expandedPath, rest);
                        }
                    }
                }
            }
            else if (partialPath.StartsWith(".", StringComparison.InvariantCultureIgnoreCase)) { fullPath = partialPath; }
            else { fullPath = PathHelper.CombineEx(PathHelper.ReferencePath, partialPath); }

            // Every branch ends here. A path starting with "." is resolved by Path.GetFullPath
            // against the current directory, not against ReferencePath.
            return PathHelper.GetNormalizedFullPath(fullPath);
        }

        public static string CombineEx(string prefixPath, string partialPath)
        {
            // Leading '~', '\' and (where the separator isn't '/') '/' characters are removed
            // repeatedly. Otherwise Path.Combine would treat the part as rooted and drop
            // prefixPath. Example: CombineEx("C:\App", "~\logs") gives "C:\App\logs". Null on
            // either side counts as empty.
            if (null != partialPath) { while ((partialPath.StartsWith("~")) || (partialPath.StartsWith("/") && Path.DirectorySeparatorChar != '/') || (partialPath.StartsWith("\\"))) { partialPath = partialPath.Substring(1); } partialPath = partialPath.Replace('\\', Path.DirectorySeparatorChar); }
            return Path.Combine(prefixPath ?? "", partialPath ?? "");
        }

        public static string GetAppSettingFullPath(string appSettingKey) { return GetAppSettingFullPath(appSettingKey, false); }
        public static string GetAppSettingFullPath(string appSettingKey, bool allowEmpty) { return GetAppSettingFullPath(appSettingKey, allowEmpty, string.Empty); }
        public static string GetAppSettingFullPath(string appSettingKey, bool allowEmpty, string defaultValue)
        {
            // Missing keys fall back to defaultValue. The overload with fewer arguments passes an
            // empty default and does not allow empty values.
            string result = NameValueCollectionExtensions.ConfigurationAppSettings.GetString(appSettingKey, defaultValue);
            // With allowEmpty false, an empty value still goes to GetFullPath. "" matches no
            // prefix, so it resolves to ReferencePath itself.
            if ((string.IsNullOrEmpty(result)) && allowEmpty) { return string.Empty; }
            else { return GetFullPath(result); }
        }

        /// <summary>
        /// Collapses "." and ".." textually, without touching the disk, so %VAR% segments that are
        /// still unresolved survive.
        /// </summary>
        private static string GetCutPath(string inputPath)
        {
            string cutPath = inputPath;
            if (!string.IsNullOrEmpty(cutPath))
            {
                cutPath = GetStandardizedDirectoryPathOfFilePath(cutPath);

                // Paths starting with '.' are left for Path.GetFullPath to resolve against the
                // current directory.
                if (!cutPath.StartsWith("."))
                {
                    /* Cut if first '..' or so. */
                    List<string> pathParts = new List<string>(cutPath.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries));

                    // First: remove leading "." and "..".
                    int pathPartsCount = pathParts.Count;

                    int unprocessedDoubleDotsCount = 0;
                    // Walks backwards so each ".." cancels the nearest real segment before it.
                    // Example: [C:, a, b, .., c] loses ".." and "b" and becomes C:\a\c.
                    for (int i = pathPartsCount - 1; 0 <= i; i--)
                    {
                        string pathPart = pathParts[i];

                        if (".".Equals(pathPart))
                        {
                            pathParts.RemoveAt(i);
                        }
                        else if ("..".Equals(pathPart))
                        {
                            pathParts.RemoveAt(i);
                            unprocessedDoubleDotsCount++;
                        }
                        else
                        {
                            if (unprocessedDoubleDotsCount > 0)
                            {
                                // A leading %VAR% segment is never consumed, because its expanded
                                // depth is unknown. The pending ".." is kept right after it
                                // instead, so "%X%\..\y" stays as it is.
                                if ((0 == i) && (pathParts[i].StartsWith("%", StringComparison.InvariantCultureIgnoreCase)))
                                {
                                    pathParts.Insert(i + 1, "..");
                                }
                                else
                                {
                                    pathParts.RemoveAt(i);
                                }
                                unprocessedDoubleDotsCount--;
                            }
                            else
                            {
                                // Normal path part.
                            }
                        }
                    }

                    // Second: add remaining starting '..' paths.
                    if (unprocessedDoubleDotsCount > 0)
                    {
                        // Any ".." that could not be cancelled goes back at the front, after a
                        // leading variable if present. Example: "a\..\..\b" becomes "..\b".
                        var startingIndex = (0 < pathParts.Count && pathParts[0].StartsWith("%", StringComparison.InvariantCultureIgnoreCase)) ? 1 : 0;
                        for (int i = 0; i < unprocessedDoubleDotsCount; i++)
                        {
                            pathParts.Insert(startingIndex, "..");
                        }
                    }

                    // Splitting dropped empty entries, so the leading separators of the original,
                    // e.g. the "\\" of a UNC path, are copied back before the rejoined segments.
                    cutPath = cutPath.Substring(0, cutPath.Length - cutPath.TrimStart(Path.DirectorySeparatorChar).Length) + Strings.Join(Path.DirectorySeparatorChar.ToString(), pathParts.ToArray());
                }
            }
            return cutPath;
        }

        private static string GetNormalizedFullPath(string fullPath)
        {
            string normalizedFullPath = fullPath;
            if (!string.IsNullOrEmpty(normalizedFullPath))
            {
                normalizedFullPath = PathHelper.GetCutPath(normalizedFullPath);
                // Paths that still start with '%' skip Path.GetFullPath, which would otherwise
                // root them under the current directory.
                if (!normalizedFullPath.StartsWith("%", StringComparison.InvariantCultureIgnoreCase))
                {
                    normalizedFullPath = Path.GetFullPath(normalizedFullPath); // Full path normalization - removes .. etc.
                }

                string backslash = Path.DirectorySeparatorChar.ToString();
                // One trailing separator left by Path.GetFullPath is dropped, so results normally
                // carry no ending separator.
                if (normalizedFullPath.EndsWith(backslash)) { normalizedFullPath = normalizedFullPath.Remove(normalizedFullPath.Length - backslash.Length); } // Removing ending '\'.
            }
            return normalizedFullPath;
        }

        public static string GetNormalizedFullPath(string fileDirectory, string fileName)
        {
            // CombineEx strips leading slashes and '~' from fileName, so the result stays under
            // fileDirectory unless fileName holds "..".
            string combinedFullFilePath = CombineEx(fileDirectory, fileName);
            return GetNormalizedFullPath(combinedFullFilePath);
        }

        public static bool EnsureDirectory(string directory)
        {
            bool exists = Directory.Exists(directory);
            if (!exists)
            {
                // Directory.CreateDirectory also creates every missing parent. Failures such as an
                // invalid path or denied access propagate to the caller as exceptions.
                DirectoryInfo directoryInfo = Directory.CreateDirectory(directory);
                exists = directoryInfo.Exists;
            }
            return exists;
        }

        /// <summary>
        /// The defaults are 5 retries with a 1000 ms pause. A directory that does not exist counts
        /// as deleted.
        /// </summary>
        public static bool DelayedEnsureDirectoryDelete(string directoryPath) { return DelayedEnsureDirectoryDelete(directoryPath, 5, 1000); }
        public static bool DelayedEnsureDirectoryDelete(string directoryPath, int maxTries, int delayMilisecondsForTry)
        {
            bool result = false;

            // Each failure lowers the counter. With 5, five failures are logged and retried, and
            // the sixth throws, so there are at most six attempts. With 0 the counter never drops,
            // so deletion is retried until it succeeds. A negative value makes the first failure
            // throw.
            int triesCounter = maxTries;
            do
            {
                try
                {
                    if (Directory.Exists(directoryPath))
                    {
                        Directory.Delete(directoryPath, true);
                        result = true;
                    }
                    else
                    {
                        result = true;
                    }
                }
                catch (Exception e)
                {
                    if (maxTries > 0) { triesCounter--; }
                    if (triesCounter >= 0)
                    {
                        Log.WriteError(e);
                        if (delayMilisecondsForTry > 0) { System.Threading.Thread.Sleep(delayMilisecondsForTry); }
                    }
                    else
                    {
                        // The final failure is wrapped in ApplicationException. Its message
                        // carries the directory path and the last exception's message, and the
                        // exception itself is kept as InnerException.
                        throw new ApplicationException(string.Format("Nie udało się usunąć katalogu \"{1}\".{0}{0}Komunikat wyjątku:{0}{2}", Environment.NewLine, directoryPath, e.Message), e);
                    }
                }
            }
            while (!result && (maxTries >= 0));

            return result;
        }

        public static string ChangeExtension(string path, string extension) { return Path.ChangeExtension(path, extension); }
    }
    #endregion
}
