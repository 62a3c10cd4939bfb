/*
 * Bundles a server authorization and database options into one connection target, together with an
 * optional RestrictedContext and a configuration key. A static default, built from the defaults of
 * the two parts, is handed out only as deep copies: plain, bound to a context, or pointed at the
 * master database. Database creation and validation are delegated to the two parts.
 */
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System;
using System.Collections.Generic;

namespace PELSANIA.RALSAVEL.DMS.Common.DbHelpers.BusinessModel
{
    public class MsSqlDbAuthorization
    {
        /// <summary>
        /// The two DefaultClone calls give the shared default its own copies of the part defaults.
        /// </summary>
        static private readonly MsSqlDbAuthorization @default
            = Create(MsSqlServerAuthorization.DefaultClone, ExistenceDbOptions.DefaultClone);

        public static MsSqlDbAuthorization DefaultClone => @default.Clone();

        public RestrictedContext RestrictedContextInstance { get; set; }

        /// <summary>
        /// Sets the same context on the wrapper and on both parts, so the parts' getters start
        /// preferring that context's server, credentials and database name.
        /// </summary>
        public static MsSqlDbAuthorization GetDefaultClone(RestrictedContext restrictedContextInstance)
        {
            var result = DefaultClone;
            result.RestrictedContextInstance = restrictedContextInstance;
            result.ServerAuthorization.RestrictedContextInstance = restrictedContextInstance;
            result.DbOptions.RestrictedContextInstance = restrictedContextInstance;
            return result;
        }

        /// <summary>
        /// Leaves every context null, so "master" is always the effective database; MustExist with
        /// refresh turns both existence flags off and locks them.
        /// </summary>
        public static MsSqlDbAuthorization MasterClone
        {
            get
            {
                var result = DefaultClone;
                result.DbOptions.Database = "master";
                result.DbOptions.DatabaseCaption = "Baza master";
                result.DbOptions.DatabaseReadOnly = true;
                result.DbOptions.SetExistenceMode(DbHelpers.BusinessModel.ExistenceMode.MustExist, true);
                return result;
            }
        }

        public string ConfigurationKey { get; set; }

        /// <summary>
        /// Stores the given objects by reference, so later edits through either side affect the
        /// other.
        /// </summary>
        public void SetProperties(MsSqlServerAuthorization serverAuthorization, ExistenceDbOptions dbOptions)
        {
            ServerAuthorization = serverAuthorization;
            DbOptions = dbOptions;
        }

        /// <summary>
        /// Requires ServerAuthorization and DbOptions to be set already, since it copies into the
        /// existing parts.
        /// </summary>
        public void CopyProperties(MsSqlDbAuthorization source)
        {
            ServerAuthorization.CopyProperties(source.ServerAuthorization);
            DbOptions.CopyProperties(source.DbOptions);
        }

        public static MsSqlDbAuthorization Create(
            MsSqlServerAuthorization serverAuthorization, ExistenceDbOptions dbOptions)
        {
            MsSqlDbAuthorization result = new MsSqlDbAuthorization();
            result.SetProperties(serverAuthorization, dbOptions);
            return result;
        }

        #region ServerAuthorization

        public MsSqlServerAuthorization ServerAuthorization { get; private set; }

        #endregion ServerAuthorization

        #region DbOptions

        public ExistenceDbOptions DbOptions { get; private set; }

        #endregion DbOptions

        /// <summary>
        /// False whenever no context is attached.
        /// </summary>
        public bool IsNoServerNoDatabaseMode => RestrictedContextInstance != null && RestrictedContextInstance.IsNoServerNoDatabaseMode;

        public MsSqlDbAuthorization Clone()
        {
            return Clone(this);
        }

        /// <summary>
        /// The parts are cloned, but the context is shared by reference.
        /// </summary>
        public static MsSqlDbAuthorization Clone(MsSqlDbAuthorization source)
        {
            MsSqlDbAuthorization result =
            new MsSqlDbAuthorization
            {
                RestrictedContextInstance = source.RestrictedContextInstance,
                ConfigurationKey = source.ConfigurationKey,
                ServerAuthorization = source.ServerAuthorization.Clone(),
                DbOptions = source.DbOptions.Clone()
            };
            return result;
        }

        public string EnsureDatabase(bool allowEnsuringExistingSystemDatabases)
        {
            return DbOptions.EnsureDatabases(ServerAuthorization, allowEnsuringExistingSystemDatabases);
        }

        public string GetSimpleValidateErrorMessage()
        {
            // The database message comes first and the server message second; with no messages the
            // method returns null rather than an empty string.
            List<string> errorMessages = new List<string>(2);
            Net2Substitutes.AddIfNonEmpty(errorMessages, DbOptions.GetSimpleValidateRequiredErrorMessage());
            Net2Substitutes.AddIfNonEmpty(errorMessages, ServerAuthorization.GetSimpleValidateRequiredErrorMessage());
            if (errorMessages.Count > 0)
            {
                return String.Join(Environment.NewLine, errorMessages.ToArray());
            }
            return null;
        }
    }
}
