/*
 * Carries the connection and environment settings for one working session: server, database, user
 * ID and password from a connection string, user and program identifiers from the database, and
 * root folder paths. Authorization objects bound to it prefer its values over their own. A
 * process-wide Instance exists alongside fresh instances from GetNewInstance. SetProperties fills
 * every value and rebuilds DbAuthorization bound to this context, and both Clone and
 * GetFileAccessClone go through it. The working folder is resolved lazily from configuration and
 * cached.
 */
using System;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Common.DbHelpers.BusinessModel
{
    public sealed class RestrictedContext : ICloneable
    {
        /// <summary>
        /// This pair of marker names, set as server and database name, makes
        /// IsNoServerNoDatabaseMode true.
        /// </summary>
        public const string NO_SERVER = "?NO_SERVER";
        public const string NO_DATABASE = "?NO_DATABASE";

        #region singleton

        public static RestrictedContext Instance => RestrictedContextSingletonChild.ParentSingletonInstance;

        private class RestrictedContextSingletonChild
        {
            private RestrictedContextSingletonChild()
            {
            }

            /// <summary>
            /// Created by the nested class's static initializer no later than the first read of
            /// Instance; every read returns the same object.
            /// </summary>
            internal static readonly RestrictedContext ParentSingletonInstance = new RestrictedContext();
        }

        /// <summary>
        /// Bypasses the singleton; each call yields an independent, empty context.
        /// </summary>
        public static RestrictedContext GetNewInstance()
        {
            return new RestrictedContext();
        }

        #endregion singleton

        private RestrictedContext()
        {
        }

        #region ReadOnlyMode

        /// <summary>
        /// Only the clone methods set this; SetProperties leaves it unchanged.
        /// </summary>
        public bool IsReadOnlyMode { get; private set; }

        /// <summary>
        /// Both names must match their markers, ignoring case; a match on just one is not enough.
        /// </summary>
        public bool IsNoServerNoDatabaseMode =>
            NO_SERVER.Equals(ConnectionStringServerName, StringComparison.InvariantCultureIgnoreCase) &&
            NO_DATABASE.Equals(ConnectionStringDatabaseName, StringComparison.InvariantCultureIgnoreCase);

        #endregion ReadOnlyMode

        public MsSqlDbAuthorization DbAuthorization { get; internal set; }

        #region connection string

        public string ConnectionStringServerName { get; set; }

        public string ConnectionStringDatabaseName { get; set; }

        public string ConnectionStringUserID { get; set; }

        public string ConnectionStringPassword { get; set; }

        public long? DatabaseContextUserID { get; set; }

        public short? DatabaseContextWFProgramID { get; set; }

        public short? DatabaseContextWFProgramOperatingSystemID { get; set; }

        #endregion connection string

        public string RootWorkingFolderDirectoryPath { get; set; }

        public string RootImportFolderDirectoryPath { get; set; }

        #region RootWorkingFolderDirectoryPath

        private string fullRootWorkingFolderDirectoryPath;

        public string FullRootWorkingFolderDirectoryPath
        {
            get
            {
                // Computed once and cached, so later changes to RootWorkingFolderDirectoryPath are
                // not reflected; a null result is not cached and is recomputed on the next read.
                if (fullRootWorkingFolderDirectoryPath == null)
                {
                    // The explicit root path goes to Strings.GetString with the configured path as
                    // fallback, and that setting itself defaults to %AppDataEx%\ followed by the
                    // application name.
                    fullRootWorkingFolderDirectoryPath =
                        PathHelper.GetFullPath(Strings.GetString(RootWorkingFolderDirectoryPath,
                            AdvancedOption.GetRootWorkingFolderDirectoryPath($"%AppDataEx%\\{ContextAssociatedApplicationName}")));

                    if (fullRootWorkingFolderDirectoryPath != null)
                    {
                        // Example: "C:\Work\" becomes "C:\Work".
                        fullRootWorkingFolderDirectoryPath = fullRootWorkingFolderDirectoryPath.TrimEnd('\\', '/');
                    }
                }
                return fullRootWorkingFolderDirectoryPath;
            }
        }

        #endregion RootWorkingFolderDirectoryPath

        #region properties

        /// <summary>
        /// Integrated security is reported only when both credentials are exactly empty strings; a
        /// null value does not count.
        /// </summary>
        public bool RestrictedServerIntegratedSecurity => String.Empty.Equals(ConnectionStringUserID) &&
           String.Empty.Equals(ConnectionStringPassword);

        /// <summary>
        /// Restriction needs only that both credentials are non-null, so the empty strings that
        /// mean integrated security still count as restricted.
        /// </summary>
        public bool IsServerSecurityRestricted => ConnectionStringUserID != null && ConnectionStringPassword != null;

        public EnumWFProgram WFProgram
        {
            get
            {
                // FaKir is the fallback when no program ID is set; casting a number that matches
                // no enum member still yields that number as the enum value.
                var result = EnumWFProgram.FaKir;
                if (DatabaseContextWFProgramID != null)
                {
                    try
                    {
                        result = (EnumWFProgram)DatabaseContextWFProgramID.Value;
                    }
                    catch (Exception ex)
                    {
                        Log.WriteError(ex);
                    }
                }
                return result;
            }
        }
        public EnumWFProgramOperatingSystem WFProgramOperatingSystem
        {
            get
            {
                var result = EnumWFProgramOperatingSystem.Windows;
                if (DatabaseContextWFProgramOperatingSystemID != null)
                {
                    try
                    {
                        result = (EnumWFProgramOperatingSystem)DatabaseContextWFProgramOperatingSystemID.Value;
                    }
                    catch (Exception ex)
                    {
                        Log.WriteError(ex);
                    }
                }
                return result;
            }
        }

        public string ContextAssociatedApplicationName => GetContextAssociatedApplicationName(WFProgram, WFProgramOperatingSystem);

        private static string GetContextAssociatedApplicationName(EnumWFProgram wfProgram, EnumWFProgramOperatingSystem wfProgramOperatingSystem)
        {
            var result = $"{EnumHelper.GetEnumDescription(wfProgram)} dla {EnumHelper.GetEnumDescription(wfProgramOperatingSystem)}";
            return result;
        }

        #endregion properties

        public void SetProperties(string connectionStringServerName, string connectionStringDatabaseName,
            string connectionStringUserID, string connectionStringPassword,
            long? databaseContextUserID, short? databaseContextWFProgramID, short? databaseContextWFProgramOperatingSystemID,
            string rootWorkingFolderDirectoryPath, string rootImportFolderDirectoryPath
            )
        {
            ConnectionStringServerName = connectionStringServerName;
            ConnectionStringDatabaseName = connectionStringDatabaseName;
            // User ID and password pass through Strings.GetString with "" as fallback; the two
            // security properties above test whatever it returns.
            ConnectionStringUserID = Strings.GetString(connectionStringUserID, "");
            ConnectionStringPassword = Strings.GetString(connectionStringPassword, "");

            DatabaseContextUserID = databaseContextUserID;
            DatabaseContextWFProgramID = databaseContextWFProgramID;
            DatabaseContextWFProgramOperatingSystemID = databaseContextWFProgramOperatingSystemID;

            RootWorkingFolderDirectoryPath = rootWorkingFolderDirectoryPath;
            RootImportFolderDirectoryPath = rootImportFolderDirectoryPath;

            // Rebuilt last, after all values are in place, from a fresh default clone bound to
            // this context.
            DbAuthorization = MsSqlDbAuthorization.GetDefaultClone(this);
        }

        public RestrictedContext GetFileAccessClone(string rootWorkingFolderDirectoryPath)
        {
            RestrictedContext result = GetNewInstance();
            // Passes no credentials, user ID or import folder but keeps the program identifiers,
            // so the application name and default working folder stay the same.
            result.SetProperties(
                 NO_SERVER, NO_DATABASE, null, null,
                null, DatabaseContextWFProgramID, DatabaseContextWFProgramOperatingSystemID, rootWorkingFolderDirectoryPath, null);
            result.IsReadOnlyMode = true;
            return result;
        }

        public RestrictedContext Clone()
        {
            RestrictedContext result = GetNewInstance();
            result.SetProperties(
                ConnectionStringServerName, ConnectionStringDatabaseName,
                ConnectionStringUserID, ConnectionStringPassword, DatabaseContextUserID, DatabaseContextWFProgramID, DatabaseContextWFProgramOperatingSystemID,
                RootWorkingFolderDirectoryPath, RootImportFolderDirectoryPath);
            // Set after SetProperties; the cached full working path is not carried over and is
            // resolved again in the copy.
            result.IsReadOnlyMode = IsReadOnlyMode;
            return result;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
