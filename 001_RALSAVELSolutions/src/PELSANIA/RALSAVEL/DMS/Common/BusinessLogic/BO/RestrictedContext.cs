/*
 * Holds the launch and database context of a program run: server and database names, credentials,
 * user and program IDs, window and view modes, working folders and a document filter. Each thread
 * reads its own lazily created instance through InstanceForThread. Every instance is made by
 * GetNewInstance, so it carries a filter. Values change only through SetProperties, which also
 * derives the program key, the user key and the database authorization. Copies are therefore made
 * by replaying SetProperties on a fresh or given instance, and GetFileAccessClone builds a
 * read-only copy that marks server and database as absent.
 */
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System;
using System.Text;

namespace PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO
{
    public sealed class RestrictedContext : ICloneable
    {
        /// <summary>
        /// Marker names stored in place of a real server and database; IsNoServerNoDatabaseMode
        /// compares against them without regard to case.
        /// </summary>
        public const string NO_SERVER = "?NO_SERVER";
        public const string NO_DATABASE = "?NO_DATABASE";

        private bool _IsReadOnlyMode;
        private MsSqlDbAuthorization _Authorization;
        private string _ConnectionStringServerName;
        private string _ConnectionStringDatabaseName;
        private string _ConnectionStringUserID;
        private string _ConnectionStringPassword;
        private long? _DatabaseContextUserID;
        private short? _DatabaseContextWFProgramID;
        private short? _DatabaseContextWFProgramOperatingSystemID;
        private WFProgramPrimaryKey _WFProgramPK;
        private UserPrimaryKey? _DatabaseContextUserPK;
        private EnumWindowStartupMode _WindowStartupMode;
        private EnumMainViewMode _MainViewMode;
        private string _RootWorkingFolderDirectoryPath;
        private string _RootImportFolderDirectoryPath;
        private PrimitiveDocumentContextObjectFilter _ContextObjectFilter;

        #region ThreadContext
        private static object syncLockObject = new object();
        [ThreadStatic]
        private static volatile RestrictedContext instanceForThread = null;
        /// <summary>
        /// Because the backing field is thread-static, each thread gets its own instance on first
        /// access. A new instance has only its filter set and holds null connection values until
        /// SetProperties is called on it.
        /// </summary>
        public static RestrictedContext InstanceForThread
        {
            get
            {
                if (instanceForThread == null)
                {
                    lock (syncLockObject)
                    {
                        if (instanceForThread == null)
                        {
                            instanceForThread = GetNewInstance();
                        }
                    }
                }
                return instanceForThread;
            }
        }

        /// <summary>
        /// Every instance is made here so that ContextObjectFilter is never null; CloneTo and
        /// GetFileAccessClone call into the new instance's filter directly.
        /// </summary>
        private static RestrictedContext GetNewInstance()
        {
            RestrictedContext returnValue = new RestrictedContext();
            returnValue.ContextObjectFilter = PrimitiveDocumentContextObjectFilter.GetNewInstance();
            return returnValue;
        }
        #endregion
        #region Properties
        #region Internal
        private string fullRootWorkingFolderDirectoryPath = null;
        #endregion Internal

        private RestrictedContext()
        {
        }

        #region Public
        #region DatabaseContext
        public bool IsReadOnlyMode
        {
            get { return _IsReadOnlyMode; }
            // Not assigned by SetProperties; only the clone methods set it, after SetProperties
            // has run.
            private set { _IsReadOnlyMode = value; }
        }
        public bool IsNoServerNoDatabaseMode
        {
            get
            {
                // True only when both markers match. Example: server "?no_server" with database
                // "?NO_DATABASE" gives true, but a real server name with the database marker gives
                // false.
                bool returnValue =
                    NO_SERVER.Equals(ConnectionStringServerName, StringComparison.InvariantCultureIgnoreCase) &&
                    NO_DATABASE.Equals(ConnectionStringDatabaseName, StringComparison.InvariantCultureIgnoreCase);
                return returnValue;
            }
        }
        public MsSqlDbAuthorization DbAuthorization
        {
            get { return _Authorization; }
            private set { _Authorization = value; }
        }
        public string ConnectionStringServerName
        {
            get { return _ConnectionStringServerName; }
            private set { _ConnectionStringServerName = value; }
        }
        public string ConnectionStringDatabaseName
        {
            get { return _ConnectionStringDatabaseName; }
            private set { _ConnectionStringDatabaseName = value; }
        }
        public string ConnectionStringUserID
        {
            get { return _ConnectionStringUserID; }
            private set { _ConnectionStringUserID = value; }
        }
        public string ConnectionStringPassword
        {
            get { return _ConnectionStringPassword; }
            private set { _ConnectionStringPassword = value; }
        }
        public long? DatabaseContextUserID
        {
            get { return _DatabaseContextUserID; }
            private set { _DatabaseContextUserID = value; }
        }
        public short? DatabaseContextWFProgramID
        {
            get { return _DatabaseContextWFProgramID; }
            private set { _DatabaseContextWFProgramID = value; }
        }
        public short? DatabaseContextWFProgramOperatingSystemID
        {
            get { return _DatabaseContextWFProgramOperatingSystemID; }
            private set { _DatabaseContextWFProgramOperatingSystemID = value; }
        }
        public WFProgramPrimaryKey WFProgramPK
        {
            get { return _WFProgramPK; }
            private set { _WFProgramPK = value; }
        }
        public UserPrimaryKey? DatabaseContextUserPK
        {
            get { return _DatabaseContextUserPK; }
            private set { _DatabaseContextUserPK = value; }
        }
        #endregion DatabaseContext
        public EnumWindowStartupMode WindowStartupMode
        {
            get { return _WindowStartupMode; }
            private set { _WindowStartupMode = value; }
        }
        public EnumMainViewMode MainViewMode
        {
            get { return _MainViewMode; }
            private set { _MainViewMode = value; }
        }
        public string RootWorkingFolderDirectoryPath
        {
            get { return _RootWorkingFolderDirectoryPath; }
            private set { _RootWorkingFolderDirectoryPath = value; }
        }
        public string RootImportFolderDirectoryPath
        {
            get { return _RootImportFolderDirectoryPath; }
            private set { _RootImportFolderDirectoryPath = value; }
        }
        public PrimitiveDocumentContextObjectFilter ContextObjectFilter
        {
            get { return _ContextObjectFilter; }
            private set { _ContextObjectFilter = value; }
        }
        public string FullRootWorkingFolderDirectoryPath
        {
            get
            {
                // Computed on the first read and reused afterwards; SetProperties leaves this
                // cache as it is.
                if (fullRootWorkingFolderDirectoryPath == null)
                {
                    // Passes RootWorkingFolderDirectoryPath to Strings.GetString with a second
                    // argument from AdvancedOption, built from an %AppDataEx% folder named after
                    // the program. The AdvancedOption lookup runs even when a root path is set,
                    // and the result is made absolute and then standardized as a directory path.
                    fullRootWorkingFolderDirectoryPath = PathHelper.GetFullPath(Strings.GetString(RootWorkingFolderDirectoryPath, AdvancedOption.GetRootWorkingFolderDirectoryPath(String.Format(@"%AppDataEx%\{0}", WFProgramPK.WFProgramName))));
                    fullRootWorkingFolderDirectoryPath = PathHelper.GetStandardizedDirectoryPathOfFilePath(fullRootWorkingFolderDirectoryPath);
                }
                return fullRootWorkingFolderDirectoryPath;
            }
        }
        public bool RestrictedServerIntegratedSecurity
        {
            get
            {
                // String.Equals on the empty string makes this true only when both values are
                // exactly empty; a null user ID or password gives false.
                return String.Empty.Equals(ConnectionStringUserID) && String.Empty.Equals(ConnectionStringPassword);
            }
        }
        public bool IsServerSecurityRestricted
        {
            get
            {
                // Only null counts as missing here, so two empty strings make this true as well,
                // and it can be true together with RestrictedServerIntegratedSecurity.
                bool returnValue = ConnectionStringUserID != null && ConnectionStringPassword != null;
                return returnValue;
            }
        }
        #endregion Public
        #endregion Properties

        /// <summary>
        /// Assigns the whole context at once and derives the dependent values; IsReadOnlyMode and
        /// ContextObjectFilter are left unchanged.
        /// </summary>
        public void SetProperties(
            string connectionStringServerName,
            string connectionStringDatabaseName,
            string connectionStringUserID,
            string connectionStringPassword,
            long? databaseContextUserID,
            short? databaseContextWFProgramID,
            short? databaseContextWFProgramOperatingSystemID,
            EnumWindowStartupMode windowStartupMode,
            EnumMainViewMode mainViewMode,
            string rootWorkingFolderDirectoryPath,
            string rootImportFolderDirectoryPath)
        {
            this.ConnectionStringServerName = connectionStringServerName;
            this.ConnectionStringDatabaseName = connectionStringDatabaseName;
            // Only the credentials go through Strings.GetString with an empty-string second
            // argument; server and database names are stored as given.
            this.ConnectionStringUserID = Strings.GetString(connectionStringUserID, "");
            this.ConnectionStringPassword = Strings.GetString(connectionStringPassword, "");
            this.DatabaseContextUserID = databaseContextUserID;
            this.DatabaseContextWFProgramID = databaseContextWFProgramID;
            this.DatabaseContextWFProgramOperatingSystemID = databaseContextWFProgramOperatingSystemID;
            // Must follow the program ID assignments, since the program key is built from them. It
            // must also precede EnsureDatabaseContextUserPK, which embeds that key.
            EnsureDatabaseContextWFProgramPK();
            EnsureDatabaseContextUserPK();
            this.WindowStartupMode = windowStartupMode;
            this.MainViewMode = mainViewMode;
            this.RootWorkingFolderDirectoryPath = rootWorkingFolderDirectoryPath;
            this.RootImportFolderDirectoryPath = rootImportFolderDirectoryPath;
            // Runs last because it receives the whole context, so every other property is already
            // assigned.
            this.DbAuthorization = MsSqlDbAuthorization.GetDefaultClone(this);
        }

        /// <summary>
        /// Builds WFProgramPK from the two nullable IDs, using FaKir and Windows when an ID is
        /// null. A present ID is cast straight to the enum, and such a cast does not check that the
        /// enum defines the number.
        /// </summary>
        private void EnsureDatabaseContextWFProgramPK()
        {
            EnumWFProgram wfProgramId = EnumWFProgram.FaKir;
            if (DatabaseContextWFProgramID.HasValue)
            {
                try
                {
                    wfProgramId = (EnumWFProgram)DatabaseContextWFProgramID.Value;
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                }
            }
            EnumWFProgramOperatingSystem operatingSystem = EnumWFProgramOperatingSystem.Windows;
            if (DatabaseContextWFProgramOperatingSystemID.HasValue)
            {
                try
                {
                    operatingSystem = (EnumWFProgramOperatingSystem)DatabaseContextWFProgramOperatingSystemID.Value;
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                }
            }
            this.WFProgramPK = new WFProgramPrimaryKey(wfProgramId, operatingSystem);
        }
        /// <summary>
        /// Leaves DatabaseContextUserPK null when there is no user ID. Otherwise it pairs the user
        /// ID with the program key already built, for example user 1 under DistMaster on Windows.
        /// </summary>
        private void EnsureDatabaseContextUserPK()
        {
            UserPrimaryKey? returnValue;
            returnValue = null;
            if (DatabaseContextUserID.HasValue)
            {
                returnValue = new UserPrimaryKey(WFProgramPK, DatabaseContextUserID.Value);
            }
            DatabaseContextUserPK = returnValue;
        }
        /// <summary>
        /// The server and database markers make IsNoServerNoDatabaseMode true, and the cleared user
        /// ID means no user key is built. The program IDs are kept, the import folder is dropped,
        /// the copy is read-only and its filter is reset.
        /// </summary>
        public RestrictedContext GetFileAccessClone(EnumWindowStartupMode windowStartupMode, EnumMainViewMode mainViewMode, string rootWorkingFolderDirectoryPath)
        {
            RestrictedContext returnValue = GetNewInstance();
            returnValue.SetProperties(
                NO_SERVER,
                NO_DATABASE,
                null,
                null,
                null,
                this.DatabaseContextWFProgramID,
                this.DatabaseContextWFProgramOperatingSystemID,
                windowStartupMode,
                mainViewMode,
                rootWorkingFolderDirectoryPath,
                null);
            returnValue.IsReadOnlyMode = true;
            // Resets the new instance's filter by passing null for all thirteen arguments.
            returnValue.ContextObjectFilter.SetProperties(null, null, null, null, null, null, null, null, null, null, null, null, null);
            return returnValue;
        }
        public RestrictedContext Clone()
        {
            RestrictedContext returnValue = CloneTo(null);
            return returnValue;
        }

        /// <summary>
        /// Writes this context into clone, or into a new instance when clone is null, and returns
        /// it. Going through SetProperties rebuilds the keys and DbAuthorization for the target
        /// rather than taking them from this instance.
        /// </summary>
        internal RestrictedContext CloneTo(RestrictedContext clone)
        {
            if (clone == null)
            {
                clone = GetNewInstance();
            }
            clone.SetProperties(ConnectionStringServerName, ConnectionStringDatabaseName, ConnectionStringUserID, ConnectionStringPassword, DatabaseContextUserID,
                DatabaseContextWFProgramID, DatabaseContextWFProgramOperatingSystemID, WindowStartupMode, MainViewMode, RootWorkingFolderDirectoryPath, RootImportFolderDirectoryPath);
            // Copied separately because SetProperties does not touch it.
            clone.IsReadOnlyMode = this.IsReadOnlyMode;
            // Copies into the target's existing filter object rather than replacing it.
            this.ContextObjectFilter.CloneTo(clone.ContextObjectFilter);
            return clone;
        }
        #region ICloneable Members
        object ICloneable.Clone()
        {
            return this.Clone();
        }
        #endregion
        public bool CanShowMainView()
        {
            // Relies on the numeric order of the enum members. The startup mode must be above
            // None, and the view mode strictly between None and
            // EDeclarationDocumentsDataAccessImportPreview, so that member and any higher one give
            // false.
            bool returnValue = this.WindowStartupMode > EnumWindowStartupMode.None && this.MainViewMode > EnumMainViewMode.None && this.MainViewMode < EnumMainViewMode.EDeclarationDocumentsDataAccessImportPreview;
            return returnValue;
        }

        /// <summary>
        /// Builds a context without server or database for user 1 of DistMaster on Windows in the
        /// main window document view. It turns that context into application start arguments and
        /// writes them, encoded as windows-1250, to a fixed text file on drive C.
        /// </summary>
        internal static void CreateTestBatFile()
        {
            RestrictedContext testRestrictedContext = GetNewInstance();
            testRestrictedContext.SetProperties(
                RestrictedContext.NO_SERVER,
                RestrictedContext.NO_DATABASE,
                null,
                null,
                1,
                (short)EnumWFProgram.DistMaster,
                (short)EnumWFProgramOperatingSystem.Windows,
                EnumWindowStartupMode.ApplicationMainWindow,
                EnumMainViewMode.EDeclarationDocumentsView,
                null,
                null);
            string argumentsString = ApplicationLauncher.GetAppStartArgumentsString(testRestrictedContext);
            FileHelper.SaveFileContentEncodedString(@"C:\CreateTestBatFile.txt", argumentsString, Encoding.GetEncoding("windows-1250"));
        }
    }
}
