/*
 * Builds SQL Server connection strings from a context's authorization data or from a configured
 * connection string, opens connections and stored-procedure commands with configured timeouts,
 * adds and reads command parameters, and turns failures into logged ApplicationExceptions. Each
 * connection string is produced twice: once for use and once with the password replaced by *** for
 * messages and logs. The layered path runs DoActionOnContextSqlConnection, then
 * GetContextConnectionString, then DoActionOnSqlConnection with GetConnection and OpenConnection,
 * then DoSpuActionOnSqlCommand on a stored-procedure command, as
 * GetDataTableOnContextSqlConnection shows. The wrappers store an error message and inner
 * exception and hand them to LogErrorAndThrowInnerException only after the connection or command
 * has been disposed. The only shared state is the two timeouts, read once from application
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Common.DbHelpers
{
    public static partial class MsSqlHelper
    {
        /// <summary>
        /// Read once from application settings, with 5 as the fallback argument, and put into the
        /// Connection Timeout keyword of every string built by GetConnectionStringEx through the
        /// server-authorization overload.
        /// </summary>
        private static int sqlConnectionTimeoutSeconds = NameValueCollectionExtensions.ConfigurationAppSettings.GetInt32("MsSqlHelper.sqlConnectionTimeoutSeconds", 5);
        public static int SqlConnectionTimeoutSeconds
        {
            get { return sqlConnectionTimeoutSeconds; }
        }

        /// <summary>
        /// Read once from application settings, with 5000 as the fallback argument, and set as
        /// CommandTimeout on every command created by GetCommandText, so GetCommand inherits it
        /// too.
        /// </summary>
        private static int sqlCommandTimeoutSeconds = NameValueCollectionExtensions.ConfigurationAppSettings.GetInt32("MsSqlHelper.sqlCommandTimeoutSeconds", 5000);
        public static int SqlCommandTimeoutSeconds
        {
            get { return sqlCommandTimeoutSeconds; }
        }

        /// <summary>
        /// SqlClient treats a Size of -1 as the max length for variable-length types such as
        /// nvarchar(max), so callers pass this for those parameters.
        /// </summary>
        public const int ParameterSizeMax = -1;
        /// <summary>
        /// Sentinel meaning "leave Size unset". The AddParameter cores compare against it, so a
        /// real size can never collide with it.
        /// </summary>
        public const int ParameterSizeUndefined = Int32.MinValue;
        /// <summary>
        /// A precision of 0 means "leave Precision and Scale unset"; the generic AddParameter core
        /// only applies precision when it is greater than 0.
        /// </summary>
        public const byte ParameterPrecisionUndefined = 0;
        public const byte ParameterScaleUndefined = 0;

        /// <summary>
        /// Null-tolerant accessor: a missing context yields null, which GetContextConnectionString
        /// treats as "no specific context".
        /// </summary>
        public static MsSqlDbAuthorization GetDbAuthorization(RestrictedContext restrictedContextInstance)
        {
            return restrictedContextInstance == null ? null : restrictedContextInstance.DbAuthorization;
        }

        /// <summary>
        /// Any exception from building the string is caught and passed on with a message.
        /// LogErrorAndThrowInnerException then logs it and throws an ApplicationException that
        /// wraps it. On success the message is null, nothing is thrown, and the built string is
        /// returned. connectionStringForLog is set to null first so it has a value even when
        /// building fails.
        /// </summary>
        public static string GetContextConnectionString(RestrictedContext restrictedContextInstance, out string connectionStringForLog)
        {
            string contextConnectionString = null;
            connectionStringForLog = null;
            string errorMessage = null;
            Exception innerEx = null;

            try
            {
                var contextDbAuthorization = GetDbAuthorization(restrictedContextInstance);
                // With no authorization, the call passes the configuration key DMSDbConn and null
                // server, database and credentials, with integrated security off and no timeout.
                contextConnectionString = contextDbAuthorization != null
                    ? GetConnectionString(contextDbAuthorization, out connectionStringForLog)
                    // Nie mamy konkretnego kontekstu - ustawiamy wartości domyślne.
                    : GetConnectionString("DMSDbConn", null, null, false, null, null, null, out connectionStringForLog);
            }
            catch (Exception ex)
            {
                // The exception text goes into the message, and the exception itself becomes the
                // inner exception of the one that is thrown.
                errorMessage = string.Format("Błąd podczas próby utworzenia ConnectionString dla połączenia MS SQL.{0}{0}Komunikat wyjątku:{0}{1}", Environment.NewLine, ex.Message);
                innerEx = ex;
            }

            LogErrorAndThrowInnerException(errorMessage, innerEx);

            return contextConnectionString;
        }

        /// <summary>
        /// Parses an existing connection string into its keywords; a malformed string makes the
        /// SqlConnectionStringBuilder constructor throw ArgumentException.
        /// </summary>
        public static SqlConnectionStringBuilder GetConnectionStringBuilder(string connectionString)
        {
            return new SqlConnectionStringBuilder(connectionString);
        }

        /// <summary>
        /// Unpacks the authorization object; dbAuthorization, its ServerAuthorization and its
        /// DbOptions must all be non-null or a NullReferenceException follows.
        /// </summary>
        public static string GetConnectionString(MsSqlDbAuthorization dbAuthorization, out string connectionStringForLog)
        {
            return GetConnectionString(dbAuthorization.ConfigurationKey, dbAuthorization.ServerAuthorization, dbAuthorization.DbOptions, out connectionStringForLog);
        }
        public static string GetConnectionString(string configurationKey, MsSqlServerAuthorization serverAuthorization, ExistenceDbOptions dbOptions, out string connectionStringForLog)
        {
            // Always supplies SqlConnectionTimeoutSeconds, so strings built from server details
            // get a Connection Timeout keyword.
            return GetConnectionString(configurationKey, serverAuthorization.ServerName, dbOptions.Database, serverAuthorization.IntegratedSecurity, serverAuthorization.UserID, serverAuthorization.Password, SqlConnectionTimeoutSeconds, out connectionStringForLog);
        }

        /// <summary>
        /// When configurationKey is non-empty, the connection string comes from the configuration
        /// file, or is null if that key is absent, and the server details are ignored. Otherwise it
        /// is built from the parts. In both cases a trailing port is first split off serverName,
        /// and a second string for logging is produced alongside.
        /// </summary>
        internal static string GetConnectionString(string configurationKey, string serverName, string database, bool integratedSecurity, string userID, string password, int? connectionTimeoutSeconds, out string connectionStringForLog)
        {
            int? tcpPort = null;

            // Accepts both "host:port" and "host,port". For "db01,1433" the index is 4, which lies
            // strictly between 0 and the last position (7), so "1433" becomes the port and "db01"
            // the server. A delimiter at index 0 or at the very end is ignored, and so is any text
            // after it that does not convert to a number, leaving serverName unchanged.
            int portDelimiterIndex = serverName.LastIndexOfAny(":,".ToCharArray());
            if (0 < portDelimiterIndex && portDelimiterIndex < serverName.Length - 1)
            {
                string tcpPortStr = serverName.Substring(portDelimiterIndex + 1).Trim();
                if (!string.IsNullOrEmpty(tcpPortStr))
                {
                    // Konwertujemy do liczby i jeżeli się udało, pozbywamy się tej części do dalszego użycia.
                    tcpPort = Strings.GetNullableInt32(tcpPortStr);
                    if (tcpPort.HasValue)
                    {
                        serverName = serverName.Substring(0, portDelimiterIndex).Trim();
                    }
                }
            }

            // The nested conditional returns the built string when there is no key, the configured
            // string when the key exists, and null when the key is missing from the configuration
            // file.
            string connectionString = string.IsNullOrEmpty(configurationKey)
                ? GetConnectionStringEx(serverName, tcpPort, database, integratedSecurity, userID, password, connectionTimeoutSeconds)
                : ConfigurationManager.ConnectionStrings[configurationKey] != null
                    ? ConfigurationManager.ConnectionStrings[configurationKey].ConnectionString
                    : null;

            // Three cases. Built with SQL authentication: rebuilt with *** as the password. Built
            // with integrated security: there is no password, so the real string is reused. Taken
            // from configuration: parsed and masked by GetConnectionStringForLog. A missing
            // configured string stays null.
            connectionStringForLog = string.IsNullOrEmpty(configurationKey) && !integratedSecurity
                ? GetConnectionStringEx(serverName, tcpPort, database, integratedSecurity, userID, "***", connectionTimeoutSeconds)
                : string.IsNullOrEmpty(configurationKey) ? connectionString : GetConnectionStringForLog(connectionString);

            return connectionString;
        }

        /// <summary>
        /// Null or empty input is returned as is. Otherwise the string is normalized through
        /// SqlConnectionStringBuilder, and a non-empty Password is replaced by ***, so the output
        /// may differ from the input in keyword spelling and order even when there is no password.
        /// </summary>
        private static string GetConnectionStringForLog(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                return connectionString;

            var builder = new SqlConnectionStringBuilder(connectionString);
            if (!string.IsNullOrEmpty(builder.Password))
                builder.Password = "***";
            return builder.ConnectionString;
        }

        /// <summary>
        /// Worked example, with values unchanged by GetSafeConnectionStringValue: server db01, port
        /// 1433, database Docs, user u, password p, timeout 5 give Data Source=db01,1433;Network
        /// Library=DBMSSOCN;Initial Catalog=Docs;User
        /// ID=u;Password=p;MultipleActiveResultSets=True; then Application Name when the assembly
        /// title is non-empty, then Connection Timeout=5;. The port fragment carries its own
        /// separator, so the trailing ; of the Data Source format closes the Network Library
        /// keyword.
        /// </summary>
        private static string GetConnectionStringEx(string serverName, int? tcpPort, string database, bool integratedSecurity, string userID, string password, int? connectionTimeoutSeconds)
        {
            string applicationName = AssemblyHelper.AssemblyTitle;
            return
                // Data Source can have TCP Port number: Data Source=10.70.10.190,1433;
                // http://stackoverflow.com/questions/53008/specifying-a-port-number-in-microsoft-sql-server-connection-string
                // https://stackoverflow.com/questions/15893473/how-to-properly-format-data-source-from-a-configuration-file
                //      Data Source=myDatabaseServerName,myDatabasePortNumber;Network Library=DBMSSOCN
                // It appears that when supplying a port number in a connection string for SQL server, you also need to add a corresponding Network Library.
                string.Format("Data Source={0}{1};", Strings.GetSafeConnectionStringValue(serverName), tcpPort.HasValue ? string.Format(",{0};Network Library=DBMSSOCN", Strings.ToInvariantCultureString(tcpPort)) : null) +
                string.Format("Initial Catalog={0};", Strings.GetSafeConnectionStringValue(database)) +
                (integratedSecurity ? "Integrated Security=True;" : string.Format("User ID={0};Password={1};", Strings.GetSafeConnectionStringValue(userID), Strings.GetSafeConnectionStringValue(password))) +
                "MultipleActiveResultSets=True;" +
                // We add specific ApplicationName to track connections that we open and generate log entries.
                (!string.IsNullOrEmpty(applicationName) ? string.Format("Application Name={0};", Strings.GetSafeConnectionStringValue(applicationName)) : null) +
                (connectionTimeoutSeconds.HasValue ? string.Format("Connection Timeout={0};", Strings.ToInvariantCultureString(connectionTimeoutSeconds)) : null);
        }

        /// <summary>
        /// With open false, the connection is returned unopened and the caller opens it later, for
        /// example through OpenConnection or a data adapter. Errors from construction or opening
        /// are rethrown as ApplicationException with the masked string for logs, never the real
        /// one, and the original exception inside.
        /// </summary>
        public static SqlConnection GetConnection(string connectionString, bool open, string connectionStringForLog)
        {
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(connectionString);
                // Conn.Open; dopiero w chwili tworzenia Command!
                if (open)
                    conn = OpenConnection(conn);
            }
            catch (SqlException ex)
            {
                throw new ApplicationException(string.Format("Błąd SQL podczas próby połączenia z bazą MS SQL.{0}{0}Komunikat wyjątku:{0}{1}{0}{0}Connection String:{0}{2}", Environment.NewLine, ex.Message, connectionStringForLog), ex);
            }
            catch (Exception ex)
            {
                throw new ApplicationException(string.Format("Błąd podczas próby połączenia z bazą MS SQL.{0}{0}Komunikat wyjątku:{0}{1}{0}{0}Connection String:{0}{2}", Environment.NewLine, ex.Message, connectionStringForLog), ex);
            }

            return conn;
        }

        /// <summary>
        /// Convenience overload: builds both strings from the authorization, then creates the
        /// connection. The masked string is returned to the caller for its own messages.
        /// </summary>
        public static SqlConnection GetConnection(MsSqlDbAuthorization dbAuthorization, bool open, out string connectionStringForLog)
        {
            string connectionString = GetConnectionString(dbAuthorization, out connectionStringForLog);
            return GetConnection(connectionString, open, connectionStringForLog);
        }

        public static SqlConnection GetConnection(string configurationKey, MsSqlServerAuthorization serverAuthorization, ExistenceDbOptions dbOptions, bool open, out string connectionStringForLog)
        {
            string connectionString = GetConnectionString(configurationKey, serverAuthorization, dbOptions, out connectionStringForLog);
            return GetConnection(connectionString, open, connectionStringForLog);
        }

        /// <summary>
        /// The command keeps the default CommandType.Text. Only the timeout is preset.
        /// </summary>
        public static SqlCommand GetCommandText(string commandText, SqlConnection conn)
        {
            return new SqlCommand(commandText, conn) { CommandTimeout = SqlCommandTimeoutSeconds };
        }

        /// <summary>
        /// Yields a stored-procedure command with empty text, so the caller must set CommandText
        /// before running it.
        /// </summary>
        public static SqlCommand GetCommand(SqlConnection conn)
        {
            return GetCommand(string.Empty, conn);
        }

        public static SqlCommand GetCommand(string spuName, SqlConnection conn)
        {
            SqlCommand sqlCommand = GetCommandText(spuName, conn);
            sqlCommand.CommandType = CommandType.StoredProcedure;
            return sqlCommand;
        }

        public static DataTable GetDataTable(string spuName, SqlConnection conn)
        {
            return GetDataTable(GetCommand(spuName, conn));
        }

        /// <summary>
        /// The adapter is disposed after Fill, but the command and connection are not. Fill opens a
        /// closed connection and closes it again, leaving an already open connection open.
        /// </summary>
        public static DataTable GetDataTable(SqlCommand sqlCommand)
        {
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlCommand))
            {
                return GetDataTable(dataAdapter);
            }
        }

        /// <summary>
        /// Fill into a DataTable loads only the first result set the command returns.
        /// </summary>
        public static DataTable GetDataTable(SqlDataAdapter dataAdapter)
        {
            var dataTable = new DataTable();
            dataAdapter.Fill(dataTable);
            return dataTable;
        }

        public static DataSet GetDataSet(string spuName, SqlConnection conn)
        {
            return GetDataSet(GetCommand(spuName, conn));
        }

        public static DataSet GetDataSet(SqlCommand sqlCommand)
        {
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlCommand))
            {
                return GetDataSet(dataAdapter);
            }
        }

        /// <summary>
        /// Fill into a DataSet creates one table per result set returned by the command.
        /// </summary>
        public static DataSet GetDataSet(SqlDataAdapter dataAdapter)
        {
            var dataSet = new DataSet();
            dataAdapter.Fill(dataSet);
            return dataSet;
        }

        /// <summary>
        /// Returns the same instance, which lets GetConnection assign the result. On the first
        /// failure the error is logged, every connection pool is cleared and Open is tried exactly
        /// once more. A second failure propagates to the caller unlogged.
        /// </summary>
        public static SqlConnection OpenConnection(SqlConnection sqlConnection)
        {
            try
            {
                sqlConnection.Open();
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                // MSDN: A new connection is obtained from the connection pool each time Open is called.
                // So, we need to close all connections in connection pool in order to open new connection later.
                SqlConnection.ClearAllPools(); // try to avoid connection pooling issues
                sqlConnection.Open();
            }

            return sqlConnection;
        }

        /// <summary>
        /// Opens the connection only when it is Closed, and closes it in finally only in that case,
        /// so a connection the caller opened stays open and one opened here is closed even when
        /// execution throws.
        /// </summary>
        public static int ExecuteNonQuery(SqlCommand cmd)
        {
            bool needCloseConnection = false;
            try
            {
                if (cmd.Connection.State == ConnectionState.Closed)
                {
                    OpenConnection(cmd.Connection);
                    needCloseConnection = true;
                }

                return cmd.ExecuteNonQuery();
            }
            finally
            {
                if (needCloseConnection)
                    cmd.Connection.Close();
            }
        }

        /// <summary>
        /// Opens for any state other than Open, unlike ExecuteNonQuery, which checks for Closed.
        /// The result is cast directly, so T must match the boxed type exactly: an int column needs
        /// GetScalar&lt;int&gt; and fails as long. A null or DBNull result cannot be cast to a
        /// value type T.
        /// </summary>
        public static T GetScalar<T>(SqlCommand cmd)
        {
            SqlConnection conn = cmd.Connection;
            bool needCloseConnection = false;
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    OpenConnection(conn);
                    needCloseConnection = true;
                }

                return (T)cmd.ExecuteScalar();
            }
            finally
            {
                if (needCloseConnection)
                    conn.Close();
            }
        }

        /// <summary>
        /// The parameter readers below look up a parameter by name, usually an output parameter
        /// after execution, and pass its Value to the matching object-based converter.
        /// </summary>
        public static TOtherStruct? GetParameterNullableStructAsNullableEnumValue<TStruct, TOtherStruct>(SqlCommand cmd, string name) where TStruct : struct where TOtherStruct : struct
        {
            return GetNullableStructAsNullableEnumValue<TStruct, TOtherStruct>(cmd.Parameters[name].Value);
        }

        public static TStruct? GetParameterNullableStructValue<TStruct>(SqlCommand cmd, string name) where TStruct : struct
        {
            return GetNullableStructValue<TStruct>(cmd.Parameters[name].Value);
        }

        public static TEnum GetParameterStructAsEnumValue<TStruct, TEnum>(SqlCommand cmd, string name) where TStruct : struct where TEnum : struct
        {
            return GetStructAsEnumValue<TStruct, TEnum>(cmd.Parameters[name].Value);
        }

        public static TStruct GetParameterStructValue<TStruct>(SqlCommand cmd, string name) where TStruct : struct
        {
            return GetStructValue<TStruct>(cmd.Parameters[name].Value);
        }

        public static TClass GetParameterClassValue<TClass>(SqlCommand cmd, string name) where TClass : class
        {
            // A null, DBNull or differently typed value yields null instead of throwing.
            return cmd.Parameters[name].Value as TClass;
        }

        /// <summary>
        /// Unlike GetStructAsEnumValue, a value the enum does not define becomes null instead of an
        /// undefined member. With an enum defining 1, 2 and 3, a stored 2 maps to the member with
        /// value 2 and a stored 7 maps to null. Enum.IsDefined throws when TStruct differs from the
        /// enum's underlying type, so the two must match.
        /// </summary>
        public static TEnum? GetNullableStructAsNullableEnumValue<TStruct, TEnum>(object value) where TStruct : struct where TEnum : struct
        {
            TStruct? nullableStruct = GetNullableStructValue<TStruct>(value);
            return nullableStruct.HasValue && Enum.IsDefined(typeof(TEnum), nullableStruct.Value) // W bazie danych ustawione wartości są standardowo 1,2,3,...
                ? (TEnum?)GetStructValueAsEnumValue<TStruct, TEnum>(nullableStruct.Value)
                : null;
        }

        /// <summary>
        /// Null and DBNull become null first. The conversion of the remaining value is left
        /// entirely to the Strings helper.
        /// </summary>
        public static DateTime? GetNullableUtcAsLocalTimeValue(object value)
        {
            DateTime? nullableUtc = GetNullableStructValue<DateTime>(value);
            return Strings.GetNullableUtcAsLocalTimeValue(nullableUtc);
        }

        /// <summary>
        /// No definition check is made: any number converts, even one with no named member. A null
        /// or DBNull value fails in GetStructValue.
        /// </summary>
        public static TEnum GetStructAsEnumValue<TStruct, TEnum>(object value) where TStruct : struct where TEnum : struct
        {
            TStruct structValue = GetStructValue<TStruct>(value);
            return GetStructValueAsEnumValue<TStruct, TEnum>(structValue);
        }

        private static TEnum GetStructValueAsEnumValue<TStruct, TEnum>(TStruct structValue) where TStruct : struct where TEnum : struct
        {
            return (TEnum)Enum.ToObject(typeof(TEnum), structValue);
        }

        /// <summary>
        /// DBNull.Value is tested by reference, as it is a singleton. Any other value is unboxed,
        /// which needs the exact type: a boxed int read as long throws InvalidCastException.
        /// </summary>
        public static TStruct? GetNullableStructValue<TStruct>(object value) where TStruct : struct
        {
            return value == null || value == DBNull.Value ? (TStruct?)null : (TStruct)value;
        }

        /// <summary>
        /// Plain unboxing: null throws NullReferenceException and DBNull throws
        /// InvalidCastException, so use the nullable variant for columns that allow NULL.
        /// </summary>
        public static TStruct GetStructValue<TStruct>(object value) where TStruct : struct
        {
            return (TStruct)value;
        }

        public static TClass GetClassValue<TClass>(object value) where TClass : class
        {
            return value as TClass;
        }

        /// <summary>
        /// Returns null or empty input unchanged and whitespace-only input as an empty string. Text
        /// longer than a positive maxLength throws. Wildcards are added only when the text has no %
        /// and maxLength is at least 2, so a maxLength of 0 or less never gets any. For "abc":
        /// maxLength 10 leaves 7 free characters and gives "%abc%", maxLength 4 leaves 1 and gives
        /// "abc%", and maxLength 3 leaves 0 and gives "abc".
        /// </summary>
        public static string GetStringValueForLikeFilter(object value, int maxLength)
        {
            string text = GetClassValue<string>(value);
            if (!string.IsNullOrEmpty(text))
            {
                text = text.Trim();
                if (!string.IsNullOrEmpty(text))
                {
                    if (maxLength > 0)
                    {
                        if (text.Length > maxLength)
                            throw new ArgumentOutOfRangeException(string.Format("Długość tekstu ({0}) poza zakresem (maksymalna długość to {1}).", text.Length, maxLength));
                    }

                    bool addWildcards = !text.Contains("%") && maxLength >= 2;
                    if (addWildcards)
                    {
                        // Jeżeli filtr nie zawiera znaków wieloznacznych i nie osiągnęliśmy maksymalnej wartości parametru to dodajemy wildcards.
                        int availableLength = maxLength - text.Length;
                        if (availableLength >= 2)
                            text = string.Format("%{0}%", text);
                        else if (availableLength >= 1)
                            text = string.Format("{0}%", text);
                    }
                }
            }

            return text;
        }

        #region AddParameter

        /// <summary>
        /// The generic overloads below accept nullable value types and all delegate to the private
        /// core, filling in Input direction and the undefined size, precision and scale as needed.
        /// </summary>
        public static SqlParameter AddParameter<T>(SqlCommand cmd, string name, SqlDbType type, T? value) where T : struct
        {
            return AddParameter(cmd, name, type, ParameterDirection.Input, ParameterSizeUndefined, value);
        }

        public static SqlParameter AddParameter<T>(SqlCommand cmd, string name, SqlDbType type, int size, T? value) where T : struct
        {
            return AddParameter(cmd, name, type, ParameterDirection.Input, size, value);
        }

        public static SqlParameter AddParameter<T>(SqlCommand cmd, string name, SqlDbType type, byte precision, byte scale, T? value) where T : struct
        {
            return AddParameter(cmd, name, type, ParameterDirection.Input, precision, scale, value);
        }

        public static SqlParameter AddParameter<T>(SqlCommand cmd, string name, SqlDbType type, ParameterDirection direction, T? value) where T : struct
        {
            return AddParameter(cmd, name, type, direction, ParameterSizeUndefined, value);
        }

        public static SqlParameter AddParameter<T>(SqlCommand cmd, string name, SqlDbType type, ParameterDirection direction, int size, T? value) where T : struct
        {
            return AddParameter(cmd, name, type, direction, size, ParameterPrecisionUndefined, ParameterScaleUndefined, value);
        }

        public static SqlParameter AddParameter<T>(SqlCommand cmd, string name, SqlDbType type, ParameterDirection direction, byte precision, byte scale, T? value) where T : struct
        {
            return AddParameter(cmd, name, type, direction, ParameterSizeUndefined, precision, scale, value);
        }

        /// <summary>
        /// Size is set only when a real size is passed. Precision is set only when above 0, and
        /// scale only when it does not exceed precision: 18 and 2 set both, while 5 and 7 leave
        /// scale at its default. A null value becomes DBNull.Value so SQL NULL is sent. The added
        /// parameter is returned so output values can be read later.
        /// </summary>
        static SqlParameter AddParameter<T>(SqlCommand cmd, string name, SqlDbType type, ParameterDirection direction, int size, byte precision, byte scale, T? value) where T : struct
        {
            SqlParameter sqlParameter = new SqlParameter(name, type) { Direction = direction };
            if (size != ParameterSizeUndefined)
                sqlParameter.Size = size;
            if (precision > 0)
            {
                sqlParameter.Precision = precision;
                if (scale <= precision)
                    sqlParameter.Scale = scale;
            }

            if (value.HasValue)
                sqlParameter.Value = value.Value;
            else
                sqlParameter.Value = DBNull.Value;

            return cmd.Parameters.Add(sqlParameter);
        }

        public static SqlParameter AddParameter(SqlCommand cmd, string name, SqlDbType type, object value)
        {
            return AddParameter(cmd, name, type, ParameterDirection.Input, ParameterSizeUndefined, value);
        }

        /// <summary>
        /// For output parameters without an input value: passing null makes the core send
        /// DBNull.Value.
        /// </summary>
        public static SqlParameter AddParameter(SqlCommand cmd, string name, SqlDbType type, ParameterDirection direction)
        {
            return AddParameter(cmd, name, type, direction, ParameterSizeUndefined, null);
        }

        public static SqlParameter AddParameter(SqlCommand cmd, string name, SqlDbType type, int size, object value)
        {
            return AddParameter(cmd, name, type, ParameterDirection.Input, size, value);
        }

        public static SqlParameter AddParameter(SqlCommand cmd, string name, SqlDbType type, ParameterDirection direction, object value)
        {
            return AddParameter(cmd, name, type, direction, ParameterSizeUndefined, value);
        }

        public static SqlParameter AddParameter(SqlCommand cmd, string name, SqlDbType type, ParameterDirection direction, int size)
        {
            return AddParameter(cmd, name, type, direction, size, null);
        }

        /// <summary>
        /// The object-valued core matches the generic one but never sets precision or scale. A null
        /// reference becomes DBNull.Value, while DBNull or any other object is stored as given.
        /// </summary>
        public static SqlParameter AddParameter(SqlCommand cmd, string name, SqlDbType type, ParameterDirection direction, int size, object value)
        {
            SqlParameter sqlParameter = new SqlParameter(name, type) { Direction = direction };
            if (size != ParameterSizeUndefined)
                sqlParameter.Size = size;

            if (value != null)
                sqlParameter.Value = value;
            else
                sqlParameter.Value = DBNull.Value;

            return cmd.Parameters.Add(sqlParameter);
        }

        public static string GetAllParametersSimpleJson(SqlCommand cmd)
        {
            return Strings.GetSimpleJson(GetAllParametersValues(cmd));
        }

        /// <summary>
        /// Returns null, not an empty dictionary, when the command has no parameters. Keys compare
        /// case-insensitively, so two parameters whose names differ only in case make
        /// Dictionary.Add throw ArgumentException. DBNull values are reported as null.
        /// </summary>
        public static Dictionary<string, object> GetAllParametersValues(SqlCommand cmd)
        {
            Dictionary<string, object> parametersValues = null;
            for (int i = 0; i < cmd.Parameters.Count; i++)
            {
                SqlParameter param = cmd.Parameters[i];
                if (parametersValues == null)
                    parametersValues = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);

                parametersValues.Add(param.ParameterName, !(param.Value is DBNull) ? param.Value : null);
            }

            return parametersValues;
        }

        /// <summary>
        /// Collects only Output and InputOutput parameters, so ReturnValue parameters are left out.
        /// The same null-when-none and DBNull-to-null rules as GetAllParametersValues apply.
        /// </summary>
        public static Dictionary<string, object> GetOutputParametersValues(SqlCommand cmd)
        {
            Dictionary<string, object> parametersValues = null;
            for (int i = 0; i < cmd.Parameters.Count; i++)
            {
                SqlParameter param = cmd.Parameters[i];
                if (param.Direction == ParameterDirection.Output || param.Direction == ParameterDirection.InputOutput)
                {
                    if (parametersValues == null)
                        parametersValues = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);

                    parametersValues.Add(param.ParameterName, !(param.Value is DBNull) ? param.Value : null);
                }
            }

            return parametersValues;
        }

        public static string GetSqlParameterNameFromColumnName(string columnName)
        {
            string parameterName = columnName.Length >= 128 ? columnName.Substring(0, 127) : columnName;
            parameterName = "@" + parameterName.Replace(" ", "_");
            return parameterName;
        }

        /// <summary>
        /// The conversion goes through the DbType enum converter using the CLR type's short name,
        /// so Int32 maps to DbType.Int32 and DateTime to DbType.DateTime. A name with no matching
        /// DbType member, such as Byte[], fails. Only in the second branch is that failure logged
        /// and wrapped in ApplicationException.
        /// </summary>
        public static SqlParameter GetSqlParameter(string name, Type type)
        {
            SqlParameter sqlParameter = new SqlParameter() { ParameterName = name };
            System.ComponentModel.TypeConverter sqlParameterTypeDescriptor = System.ComponentModel.TypeDescriptor.GetConverter(sqlParameter.DbType);
            if (sqlParameterTypeDescriptor.CanConvertFrom(type))
            {
                sqlParameter.DbType = (DbType)sqlParameterTypeDescriptor.ConvertFrom(type.Name);
            }
            else
            {
                try
                {
                    sqlParameter.DbType = (DbType)sqlParameterTypeDescriptor.ConvertFrom(type.Name);
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                    throw new ApplicationException(string.Format("Błąd podczas konwersji typu Type na SqlDbType.{0}{0}Komunikat wyjątku:{0}{1}", Environment.NewLine, ex.Message), ex);
                }
            }

            return sqlParameter;
        }

        /// <summary>
        /// Sets a null Value to DBNull.Value before adding, so an unset value is sent as SQL NULL.
        /// </summary>
        public static SqlParameter AddParameter(SqlCommand cmd, SqlParameter p)
        {
            if (p.Value == null)
                p.Value = DBNull.Value;

            return cmd.Parameters.Add(p);
        }

        #endregion AddParameter

        /// <summary>
        /// Resolves the context's connection string, falling back to the default key without a
        /// context, then runs the action on a freshly opened connection that is disposed
        /// afterwards.
        /// </summary>
        public static void DoActionOnContextSqlConnection(RestrictedContext restrictedContextInstance, Action<SqlConnection> actionOnSqlConnection)
        {
            string connectionStringForLog;
            string connectionString = GetContextConnectionString(restrictedContextInstance, out connectionStringForLog);
            DoActionOnSqlConnection(connectionString, connectionStringForLog, actionOnSqlConnection);
        }

        /// <summary>
        /// The inner catch holds only exceptions thrown by the action. The outer catch gets
        /// failures from opening and disposing the connection. The exception is raised only after
        /// the using block has disposed the connection. An ApplicationException from a nested
        /// wrapper such as DoSpuActionOnSqlCommand is logged again here and wrapped once more.
        /// </summary>
        public static void DoActionOnSqlConnection(string connectionString, string connectionStringForLog, Action<SqlConnection> actionOnSqlConnection)
        {
            string errorMessage = null;
            Exception innerEx = null;

            try
            {
                using (SqlConnection sqlConn = GetConnection(connectionString, true, connectionStringForLog))
                {
                    try
                    {
                        actionOnSqlConnection.Invoke(sqlConn);
                    }
                    catch (Exception ex)
                    {
                        // Nie leżą w tym miejscu wyjątki otwierania połączenia do bazy z wykonaniem jakichkolwiek akcji.
                        errorMessage = string.Format("Błąd podczas próby wykonania akcji wykorzystującej połączenie MS SQL.{0}{0}Komunikat wyjątku:{0}{1}{0}", Environment.NewLine, ex.Message);
                        innerEx = ex;
                    }
                }
            }
            catch (Exception ex)
            {
                // Overwrites any action error stored by the inner catch, but an exception only
                // reaches this point if opening or disposing fails.
                errorMessage = string.Format("Błąd podczas próby otworzenia połączenia MS SQL.{0}{0}Komunikat wyjątku:{0}{1}", Environment.NewLine, ex.Message);
                innerEx = ex;
            }

            LogErrorAndThrowInnerException(errorMessage, innerEx);
        }

        /// <summary>
        /// Creates a stored-procedure command on the given connection, which the action must
        /// execute; the command is disposed before any error is rethrown. The connection is neither
        /// opened nor closed here.
        /// </summary>
        public static void DoSpuActionOnSqlCommand(string spuName, SqlConnection sqlConn, Action<SqlCommand> spuActionOnSqlCommand)
        {
            string errorMessage = null;
            Exception innerEx = null;

            try
            {
                using (SqlCommand sqlCmd = GetCommand(spuName, sqlConn))
                {
                    try
                    {
                        spuActionOnSqlCommand.Invoke(sqlCmd);
                    }
                    catch (SqlException ex)
                    {
                        // The JSON lists every parameter with its value at the moment of failure,
                        // DBNull shown as null, so the error message records what the procedure
                        // was called with.
                        string spuParametersJson = GetAllParametersSimpleJson(sqlCmd);
                        errorMessage = string.Format("Błąd SQL podczas próby uruchomienia procedury MS SQL \"{1}\".{0}{0}Komunikat wyjątku:{0}{2}.{0}Parametry procedury: {3}.", Environment.NewLine, spuName, ex.Message, spuParametersJson);
                        innerEx = ex;
                    }
                    catch (Exception ex)
                    {
                        string spuParametersJson = GetAllParametersSimpleJson(sqlCmd);
                        errorMessage = string.Format("Błąd podczas próby uruchomienia procedury MS SQL \"{1}\".{0}{0}Komunikat wyjątku:{0}{2}.{0}Parametry procedury: {3}.", Environment.NewLine, spuName, ex.Message, spuParametersJson);
                        innerEx = ex;
                    }
                }
            }
            catch (Exception ex)
            {
                // Gets failures from creating or disposing the command and from building the
                // parameter JSON inside the inner catch blocks.
                errorMessage = string.Format("Błąd podczas próby utworzenia (lub wykorzystania) obiektu komendy dla procedury MS SQL \"{1}\".{0}{0}Komunikat wyjątku:{0}{2}", Environment.NewLine, spuName, ex.Message);
                innerEx = ex;
            }

            LogErrorAndThrowInnerException(errorMessage, innerEx);
        }

        /// <summary>
        /// Does nothing when errorMessage is null or empty, which is how the wrappers signal
        /// success. With a message and an exception it logs both and throws an ApplicationException
        /// wrapping the exception. With a message but no exception it only logs and returns
        /// normally.
        /// </summary>
        public static void LogErrorAndThrowInnerException(string errorMessage, Exception innerEx)
        {
            if (!string.IsNullOrEmpty(errorMessage))
            {
                if (innerEx != null)
                {
                    Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errorMessage, innerEx);
                    throw new ApplicationException(errorMessage, innerEx);
                }
                else
                {
                    Log.WriteError("{0}", errorMessage);
                }
            }
        }

        /// <summary>
        /// Composes the two wrappers: the inner callback fills dataTable through the captured
        /// variable, and any failure is logged and thrown as nested ApplicationExceptions. A normal
        /// return therefore carries the table filled from the procedure's first result set.
        /// </summary>
        public static DataTable GetDataTableOnContextSqlConnection(RestrictedContext restrictedContextInstance, string spuName)
        {
            DataTable dataTable = null;
            DoActionOnContextSqlConnection
            (
                restrictedContextInstance,
                (sqlConn) =>
                {
                    DoSpuActionOnSqlCommand
                    (
                        spuName,
                        sqlConn,
                        (sqlCmd) =>
                        {
                            dataTable = GetDataTable(sqlCmd);
                        }
                    );
                }
            );

            return dataTable;
        }
    }
}
