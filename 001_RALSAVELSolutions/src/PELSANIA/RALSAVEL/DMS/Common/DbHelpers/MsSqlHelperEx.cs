/*
 * Checks, creates, drops and prepares SQL Server databases with T-SQL built from format constants,
 * with names escaped before they are inserted. EnsureDatabase is the core: it uses the create/drop
 * flags to choose between a check through master and a direct connection to the target database.
 * On a SqlException it retries once after clearing all connection pools. EnsureDatabases runs that
 * path with performChanges false and turns the result into a data-loss question. The remaining
 * helpers create a database with optional simple recovery, switch the connection with USE, and
 * create a dbo-owned schema. Callers must run USE before creating the schema.
 */
namespace PELSANIA.RALSAVEL.DMS.Common.DbHelpers
{
    using System;
    using System.Text;
    using System.Data.SqlClient;
    using PELSANIA.RALSAVEL.DMS.Common.Helpers;
    using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
    using System.IO;

    public static class MsSqlHelperEx
    {
        /// <summary>
        /// A script counts as a stored procedure when its file name begins with "?" and has at
        /// least one more character. Example: "scripts\?LoadDocs" gives spuName "LoadDocs"; a bare
        /// "?" returns false with spuName null.
        /// </summary>
        public static bool IsStoredProcedure(string scriptName, out string spuName)
        {
            string shortFileName = Path.GetFileName(scriptName);
            bool isSPU = shortFileName.Length > 1 && shortFileName.StartsWith("?");
            spuName = isSPU ? shortFileName.Substring(1) : null;
            return isSPU;
        }

        private const string SCRIPT_FORMAT_USE_DATABASE = @"USE [{0}];";
        private const string SCRIPT_FORMAT_DB_EXISTS =
@"IF EXISTS (SELECT name FROM sys.databases WHERE name = N'{0}')
	SELECT CAST(1 AS bit);
ELSE
	SELECT CAST(0 AS bit);";
        private const string SCRIPT_FORMAT_DROP_DB =
@"ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;
DROP DATABASE [{0}];";
        private const string SCRIPT_FORMAT_CREATE_DB =
@"CREATE DATABASE [{0}];";
        private const string SCRIPT_FORMAT_CREATE_SCHEMA =
@"CREATE SCHEMA [{0}] AUTHORIZATION [dbo];";
        private const string SCRIPT_GET_CURRENT_DB_NAME =
@"SELECT DB_NAME();";
        private const string SCRIPT_FORMAT_DB_SET_RECOVERY_SIMPLE =
@"ALTER DATABASE [{0}] SET RECOVERY SIMPLE;";

        private static string EscapeIdentifier(string name)
        {
            // Doubles closing brackets so the name stays inside [ ]. Example: "a]b" becomes
            // [a]]b].
            return name == null ? null : name.Replace("]", "]]");
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes for use inside the N'...' literal of SCRIPT_FORMAT_DB_EXISTS.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Read-only pass: the existence check runs with performChanges false, so nothing is
        /// dropped or created here. A non-null result means the caller should ask for consent
        /// before running the changing pass.
        /// </summary>
        public static string EnsureDatabases(MsSqlServerAuthorization serverAuthorization, ExistenceDbOptions dbOptions, bool allowEnsuringExistingSystemDatabases)
        {
            bool dbExists = CheckDbExistsInEnsureDatabase(serverAuthorization, dbOptions, allowEnsuringExistingSystemDatabases);

            string message = null;

            StringBuilder sb = new StringBuilder();
            EnsureDatabasesPart(sb, dbExists, serverAuthorization, dbOptions);
            if (sb.Length > 0)
            {
                sb.AppendLine("Czy zgadzasz się na utratę danych?");
                message = sb.ToString();
            }

            return message;
        }

        private static void EnsureDatabasesPart(StringBuilder sb, bool dbExists, MsSqlServerAuthorization serverAuthorization, ExistenceDbOptions dbOptions)
        {
            // The only case that triggers a warning is an existing database flagged for
            // drop-and-recreate. A database that would only be created adds no text.
            if (dbExists && dbOptions.DropAndCreateDatabaseIfExists)
            {
                sb.AppendLine(String.Format("{0} zostanie usunięta i utworzona ponownie (powodując utratę danych z usuwanej bazy).", dbOptions.GetDescription(serverAuthorization)));
                sb.AppendLine();
            }
        }

        private static bool CheckDbExistsInEnsureDatabase(MsSqlServerAuthorization serverAuthorization, ExistenceDbOptions dbOptions, bool allowEnsuringExistingSystemDatabases)
        {
            // performChanges false with allowCreate true means only the existence check runs.
            return EnsureDatabase(serverAuthorization, dbOptions, false, allowEnsuringExistingSystemDatabases, true);
        }

        internal static bool EnsureDatabase(MsSqlServerAuthorization serverAuthorization, ExistenceDbOptions dbOptions, bool performChanges, bool allowEnsuringExistingSystemDatabases, bool allowCreate)
        {
            bool existence = false;
            try
            {
                existence = EnsureDatabaseEx(serverAuthorization, dbOptions, performChanges, false, allowEnsuringExistingSystemDatabases, allowCreate);
            }
            catch (SqlException ex)
            {
                Log.WriteError(ex);
                // Retries once with connection pools cleared, after the first failure has been
                // logged. A second SqlException is not caught and reaches the caller.
                existence = EnsureDatabaseEx(serverAuthorization, dbOptions, performChanges, true, allowEnsuringExistingSystemDatabases, allowCreate);
            }
            return existence;
        }

        private static void AbortForSystemDatabases(string dbName)
        {
            dbName = Strings.NullToEmptyOrTrim(dbName);
            // Rejects an empty name and the four system databases, in any letter case.
            if (
                String.IsNullOrEmpty(dbName) ||
                "master".Equals(dbName, StringComparison.InvariantCultureIgnoreCase) ||
                "model".Equals(dbName, StringComparison.InvariantCultureIgnoreCase) ||
                "msdb".Equals(dbName, StringComparison.InvariantCultureIgnoreCase) ||
                "tempdb".Equals(dbName, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new ArgumentException(String.Format("Ensuring database fails - [\"{0}\"]. Not allowed database names: {{null, \"\", \"master\", \"model\", \"msdb\", \"tempdb\"}}.", dbName));
            }
        }

        private static bool EnsureDatabaseEx(MsSqlServerAuthorization serverAuthorization, ExistenceDbOptions dbOptions, bool performChanges, bool clearAllConnectionPools, bool allowEnsuringExistingSystemDatabases, bool allowCreate)
        {
            if (clearAllConnectionPools)
            {
                System.Data.SqlClient.SqlConnection.ClearAllPools();
            }

            bool existence = false;
            string dbName = Strings.NullToEmptyOrTrim(dbOptions.Database);

            // Create or drop requested: the existence check runs against master, and system names
            // are always refused. Otherwise the database must already exist, and system names pass
            // only when allowEnsuringExistingSystemDatabases is true.
            if (dbOptions.CreateDatabaseIfNotExists || dbOptions.DropAndCreateDatabaseIfExists)
            {
                AbortForSystemDatabases(dbName);

                string connectionStringDatabaseNameExternal;
                ExistenceDbOptions masterDbOptions = dbOptions.Clone();
                // The clone keeps the server settings but points the connection at master, so the
                // target database does not have to exist yet.
                masterDbOptions.Database = "master";
                //
                using (System.Data.SqlClient.SqlConnection connMaster = MsSqlHelper.GetConnection(null, serverAuthorization, masterDbOptions, true, out connectionStringDatabaseNameExternal))
                {
                    SqlCommand cmd = MsSqlHelper.GetCommandText(String.Format(SCRIPT_FORMAT_DB_EXISTS, EscapeLiteral(dbName)), connMaster);
                    // The value returned is whether the database existed before any change, not
                    // after.
                    existence = MsSqlHelper.GetScalar<bool>(cmd);
                    if (existence)
                    {
                        // An existing database without the drop flag is left as it is.
                        if (dbOptions.DropAndCreateDatabaseIfExists)
                        {
                            if (performChanges)
                            {
                                EnsureDatabasePerformChanges(serverAuthorization, dbOptions, true, allowCreate, dbName, connMaster);
                            }
                        }
                    }
                    else
                    {
                        if (performChanges)
                        {
                            // A missing database is only created when both performChanges and
                            // allowCreate are true; with allowCreate false nothing happens here.
                            EnsureDatabasePerformChanges(serverAuthorization, dbOptions, false, allowCreate, dbName, connMaster);
                        }
                    }
                }
            }
            else
            {
                if (!allowEnsuringExistingSystemDatabases)
                {
                    AbortForSystemDatabases(dbName);
                }

                string connectionStringDatabaseNameExternal;
                using (System.Data.SqlClient.SqlConnection conn = MsSqlHelper.GetConnection(null, serverAuthorization, dbOptions, true, out connectionStringDatabaseNameExternal))
                {
                    // Connecting to the database and running a query is itself the existence test.
                    // A failure surfaces as an exception, and reaching the next line means the
                    // database is there.
                    SqlCommand cmd = MsSqlHelper.GetCommandText(SCRIPT_GET_CURRENT_DB_NAME, conn);
                    String dbNameCheck = MsSqlHelper.GetScalar<String>(cmd);
                    existence = true;
                }
            }

            return existence;
        }

        private static void EnsureDatabasePerformChanges(
            MsSqlServerAuthorization serverAuthorization, 
            ExistenceDbOptions dbOptions, 
            bool drop, 
            bool create, 
            string dbName, 
            System.Data.SqlClient.SqlConnection connMaster)
        {
            // SINGLE_USER WITH ROLLBACK IMMEDIATE rolls back other sessions' open transactions and
            // disconnects them, so DROP DATABASE is not blocked by those sessions.
            if (drop)
            {
                SqlCommand cmdDrop = MsSqlHelper.GetCommandText(String.Format(SCRIPT_FORMAT_DROP_DB, EscapeIdentifier(dbName)), connMaster);
                MsSqlHelper.ExecuteNonQuery(cmdDrop);
            }
            // The drop runs first, so with both flags set the database is recreated empty.
            if (create)
            {
                CreateNewDatabase(connMaster, dbName);
            }
        }

        private static string GetCreateNewDatabaseScript(string dbName, bool simpleRecoveryModel)
        {
            string safeDbName = EscapeIdentifier(dbName);
            // Example: "Docs" with simpleRecoveryModel gives CREATE DATABASE [Docs]; then, on a
            // new line, ALTER DATABASE [Docs] SET RECOVERY SIMPLE;.
            return simpleRecoveryModel ?
                String.Format("{0}{1}{2}", String.Format(SCRIPT_FORMAT_CREATE_DB, safeDbName), Environment.NewLine, String.Format(SCRIPT_FORMAT_DB_SET_RECOVERY_SIMPLE, safeDbName)) : 
                String.Format(SCRIPT_FORMAT_CREATE_DB, safeDbName);
        }

        internal static void CreateNewDatabase(System.Data.SqlClient.SqlConnection conn, string dbName)
        {
            // Defaults to simple recovery and to clearing pools afterwards.
            CreateNewDatabase(conn, dbName, true, true);
        }

        internal static void CreateNewDatabase(System.Data.SqlClient.SqlConnection conn, string dbName, bool simpleRecoveryModel, bool clearAllConnectionPools)
        {
            SqlCommand cmd = MsSqlHelper.GetCommandText(GetCreateNewDatabaseScript(dbName, simpleRecoveryModel), conn);
            MsSqlHelper.ExecuteNonQuery(cmd);
            if (clearAllConnectionPools)
            {
                // Clearing the pools makes later connections open fresh instead of reusing pooled
                // ones.
                System.Data.SqlClient.SqlConnection.ClearAllPools();
            }
        }

        internal static void UseDatabase(System.Data.SqlClient.SqlConnection conn, string dbName)
        {
            // Changes the database context of this connection for every command that follows on
            // it.
            SqlCommand cmd = MsSqlHelper.GetCommandText(String.Format(SCRIPT_FORMAT_USE_DATABASE, EscapeIdentifier(dbName)), conn);
            MsSqlHelper.ExecuteNonQuery(cmd);
        }

        internal static void CreateSchema(System.Data.SqlClient.SqlConnection conn, string schemaName)
        {
            SqlCommand cmd = MsSqlHelper.GetCommandText(String.Format(SCRIPT_FORMAT_CREATE_SCHEMA, EscapeIdentifier(schemaName)), conn);
            MsSqlHelper.ExecuteNonQuery(cmd);
        }

        internal static void CreateSchemaInDatabase(System.Data.SqlClient.SqlConnection conn, string schemaName, string dbName)
        {
            // USE must come first so the schema is created in dbName and not in the connection's
            // current database.
            MsSqlHelperEx.UseDatabase(conn, dbName);
            MsSqlHelperEx.CreateSchema(conn, schemaName);
        }
    }
}
