/*
 * Holds SQL Server connection credentials (server name, integrated-security switch, user ID and
 * password), each backed by a private field, and lets an attached RestrictedContext override what
 * the getters return. Setters only ever write the private fields, so while a context supplies
 * values, whatever was set stays hidden behind them. New instances come from Create, which applies
 * config defaults, or from DefaultClone, which copies a shared static default. Clone and
 * CopyProperties read through the getters, so overridden values become the copy's own stored
 * values.
 */
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System;

namespace PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO
{
    public class MsSqlServerAuthorization
    {
        #region ServerSecurityReadOnly

        private bool innerServerSecurityReadOnly;

        /// <summary>
        /// The shared context whose connection-string values take precedence in the getters below;
        /// null means no override anywhere in this class.
        /// </summary>
        public RestrictedContext RestrictedContextInstance { get; set; }

        public bool ServerSecurityReadOnly
        {
            // True when the context restricts server security (its user ID and password are both
            // non-null) or when the private flag is set; the private setter is the only writer of
            // that flag.
            get => (RestrictedContextInstance != null && RestrictedContextInstance.IsServerSecurityRestricted) || innerServerSecurityReadOnly;
            private set => innerServerSecurityReadOnly = value;
        }

        #endregion ServerSecurityReadOnly

        #region ServerName

        private string innerServerName;

        public string ServerName
        {
            get
            {
                // A context server name wins only when it is non-empty; a null context or an empty
                // name falls back to the stored value.
                if (!string.IsNullOrEmpty(RestrictedContextInstance?.ConnectionStringServerName))
                {
                    return RestrictedContextInstance.ConnectionStringServerName;
                }
                return innerServerName;
            }
            private set => innerServerName = value;
        }

        private bool innerServerNameReadOnly;

        public bool ServerNameReadOnly
        {
            get
            {
                // The server name counts as locked whenever it comes from the context, whatever
                // the stored flag says, which matches the override in ServerName.
                if (!String.IsNullOrEmpty(RestrictedContextInstance?.ConnectionStringServerName))
                {
                    return true;
                }
                return innerServerNameReadOnly;
            }
            set => innerServerNameReadOnly = value;
        }

        #endregion ServerName

        #region IntegratedSecurity

        private bool innerIntegratedSecurity;

        public bool IntegratedSecurity
        {
            // Under restricted security the context decides, and it reports integrated security
            // only when its user ID and password are both empty strings.
            get => (RestrictedContextInstance != null && RestrictedContextInstance.IsServerSecurityRestricted)
                    ? RestrictedContextInstance.RestrictedServerIntegratedSecurity
                    : innerIntegratedSecurity;
            set => innerIntegratedSecurity = value;
        }

        #endregion IntegratedSecurity

        #region UserID

        private string innerUserID;

        public string UserID
        {
            get => (RestrictedContextInstance != null && RestrictedContextInstance.IsServerSecurityRestricted)
                    ? RestrictedContextInstance.ConnectionStringUserID
                    : innerUserID;
            set => innerUserID = value;
        }

        #endregion UserID

        #region Password

        private string innerPassword;

        public string Password
        {
            get => (RestrictedContextInstance != null && RestrictedContextInstance.IsServerSecurityRestricted)
                    ? RestrictedContextInstance.ConnectionStringPassword
                    : innerPassword;
            set => innerPassword = value;
        }

        #endregion Password

        /// <summary>
        /// Built once during type initialization from the app settings and exposed only through
        /// DefaultClone, so callers get a copy and cannot alter the shared default.
        /// </summary>
        static private readonly MsSqlServerAuthorization @default
            = MsSqlServerAuthorization.Create();

        public static MsSqlServerAuthorization DefaultClone => @default.Clone();

        #region ctor

        public MsSqlServerAuthorization()
        {
        }

        /// <summary>
        /// Assigns through the setters, so with a restricting context attached the getters may
        /// still return the context values instead of these arguments.
        /// </summary>
        public void SetProperties(string serverName, bool integratedSecurity, string userID, string password, bool serverNameReadOnly)
        {
            this.ServerName = serverName;
            this.IntegratedSecurity = integratedSecurity;
            this.UserID = userID;
            this.Password = password;
            this.ServerNameReadOnly = serverNameReadOnly;
        }

        /// <summary>
        /// Does not copy RestrictedContextInstance; the source's effective values, context
        /// overrides included, are written into this instance's own fields.
        /// </summary>
        public void CopyProperties(MsSqlServerAuthorization source)
        {
            this.ServerName = source.ServerName;
            this.IntegratedSecurity = source.IntegratedSecurity;
            this.UserID = source.UserID;
            this.Password = source.Password;
            this.ServerNameReadOnly = source.ServerNameReadOnly;
        }

        #region Create

        public static MsSqlServerAuthorization Create()
        {
            // The server name defaults to "." and integrated security to true as fallbacks for the
            // app settings keys; user ID and password stay null.
            return new MsSqlServerAuthorization
            {
                ServerName = NameValueCollectionExtensions.GetString(NameValueCollectionExtensions.ConfigurationAppSettings, "MsSqlServerAuthorization.Default.ServerName", "."),
                IntegratedSecurity = NameValueCollectionExtensions.GetBoolean(NameValueCollectionExtensions.ConfigurationAppSettings, "MsSqlServerAuthorization.Default.IntegratedSecurity", true),
            };
        }

        #endregion Create

        #endregion ctor

        public MsSqlServerAuthorization Clone()
        {
            return MsSqlServerAuthorization.Clone(this);
        }

        static private MsSqlServerAuthorization Clone(MsSqlServerAuthorization source)
        {
            // Shares the same context reference, and because each value is read through the source
            // getters, the clone stores the effective values.
            return new MsSqlServerAuthorization
            {
                RestrictedContextInstance = source.RestrictedContextInstance,
                ServerName = source.ServerName,
                IntegratedSecurity = source.IntegratedSecurity,
                UserID = source.UserID,
                Password = source.Password,
                ServerNameReadOnly = source.ServerNameReadOnly
            };
        }

        /// <summary>
        /// Returns null when valid, otherwise a required-field message for the server field; a
        /// non-empty server name supplied by the context also counts as valid.
        /// </summary>
        public string GetSimpleValidateRequiredErrorMessage()
        {
            if (!string.IsNullOrEmpty(ServerName))
            {
                return null;
            }
            return $"Wartość w polu \"{"Serwer"}\" jest wymagana.";
        }
    }
}
