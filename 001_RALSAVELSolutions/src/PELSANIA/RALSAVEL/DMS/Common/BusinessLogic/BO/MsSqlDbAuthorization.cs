/*
 * Pairs a server authorization with one ExistenceDbOptions and an optional configuration key, and
 * passes a shared RestrictedContext down to both parts. Factory members hand out fresh copies of a
 * static default, and one of them is preset for the master database in must-exist, read-only form.
 * Clone copies both child objects deeply. CopyProperties instead writes into the existing child
 * objects, so those must already be set. EnsureDatabase and the validation method pass through to
 * the child objects.
 */
namespace PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO
{
    using System;
    using System.Collections.Generic;

    using PELSANIA.RALSAVEL.DMS.Common.Helpers;

    public class MsSqlDbAuthorization
    {
        private RestrictedContext restrictedContextInstanceField;
        private string configurationKeyField;
        private MsSqlServerAuthorization serverAuthorizationField;
        private ExistenceDbOptions dbOptionsField;

        public RestrictedContext RestrictedContextInstance
        {
            get { return this.restrictedContextInstanceField; }
            set { this.restrictedContextInstanceField = value; }
        }

        public string ConfigurationKey
        {
            get { return this.configurationKeyField; }
            set { this.configurationKeyField = value; }
        }

        public MsSqlServerAuthorization ServerAuthorization
        {
            get { return this.serverAuthorizationField; }
            private set { this.serverAuthorizationField = value; }
        }

        public ExistenceDbOptions DbOptions
        {
            get { return this.dbOptionsField; }
            private set { this.dbOptionsField = value; }
        }

        /// <summary>
        /// False whenever no context is attached.
        /// </summary>
        public bool IsNoServerNoDatabaseMode
        {
            get
            {
                return this.RestrictedContextInstance != null && this.RestrictedContextInstance.IsNoServerNoDatabaseMode;
            }
        }

        /// <summary>
        /// Built from fresh DefaultClones of both parts and only handed out through Clone, so the
        /// static instance is never changed by callers.
        /// </summary>
        private static readonly MsSqlDbAuthorization @default =
            Create(MsSqlServerAuthorization.DefaultClone, ExistenceDbOptions.DefaultClone);

        public static MsSqlDbAuthorization DefaultClone
        {
            get { return @default.Clone(); }
        }

        /// <summary>
        /// Sets the context on the wrapper and on both child objects. ExistenceDbOptions.Database
        /// therefore starts using the context's connection-string name when it has one.
        /// </summary>
        public static MsSqlDbAuthorization GetDefaultClone(RestrictedContext restrictedContextInstance)
        {
            MsSqlDbAuthorization result = MsSqlDbAuthorization.DefaultClone;
            result.RestrictedContextInstance = restrictedContextInstance;
            result.ServerAuthorization.RestrictedContextInstance = restrictedContextInstance;
            result.DbOptions.RestrictedContextInstance = restrictedContextInstance;
            return result;
        }

        public static MsSqlDbAuthorization MasterClone
        {
            get
            {
                // DefaultClone already has MustExist. Refreshing the flags again after setting the
                // name locks create and drop to false, so master is never created or dropped
                // through these options.
                MsSqlDbAuthorization result = MsSqlDbAuthorization.DefaultClone;
                //
                result.DbOptions.Database = "master";
                result.DbOptions.DatabaseCaption = "Baza master";
                result.DbOptions.DatabaseReadOnly = true;
                result.DbOptions.SetExistenceMode(ExistenceMode.MustExist, true);
                //
                return result;
            }
        }

        /// <summary>
        /// Stores the given references as they are, without cloning. Later changes to those objects
        /// show through this instance.
        /// </summary>
        public void SetProperties(
            MsSqlServerAuthorization serverAuthorization,
            ExistenceDbOptions dbOptions)
        {
            this.ServerAuthorization = serverAuthorization;
            this.DbOptions = dbOptions;
        }

        /// <summary>
        /// Delegates to each child's CopyProperties, so this instance's context and
        /// ConfigurationKey stay unchanged.
        /// </summary>
        public void CopyProperties(MsSqlDbAuthorization source)
        {
            this.ServerAuthorization.CopyProperties(source.ServerAuthorization);
            this.DbOptions.CopyProperties(source.DbOptions);
        }

        public static MsSqlDbAuthorization Create(
            MsSqlServerAuthorization serverAuthorization,
            ExistenceDbOptions dbOptions)
        {
            MsSqlDbAuthorization result = new MsSqlDbAuthorization();
            result.SetProperties(serverAuthorization, dbOptions);
            return result;
        }

        public MsSqlDbAuthorization Clone()
        {
            return MsSqlDbAuthorization.Clone(this);
        }

        public static MsSqlDbAuthorization Clone(MsSqlDbAuthorization source)
        {
            // Clones both child objects so the copy can be changed on its own. The context and
            // configuration key are shared by reference.
            return new MsSqlDbAuthorization()
            {
                RestrictedContextInstance = source.RestrictedContextInstance,
                ConfigurationKey = source.ConfigurationKey,
                ServerAuthorization = source.ServerAuthorization.Clone(),
                DbOptions = source.DbOptions.Clone()
            };
        }

        public string EnsureDatabase(bool allowEnsuringExistingSystemDatabases)
        {
            // Uses this instance's own server authorization. The returned text is the data-loss
            // confirmation from ExistenceDbOptions, or null.
            return DbOptions.EnsureDatabases(this.ServerAuthorization, allowEnsuringExistingSystemDatabases);
        }

        public string GetSimpleValidateErrorMessage()
        {
            // Database message first, then server message, joined with Environment.NewLine. Null
            // when neither part reports a problem.
            List<string> errors = new List<string>(2);
            //
            Net2Substitutes.AddIfNonEmpty(errors, this.DbOptions.GetSimpleValidateRequiredErrorMessage());
            Net2Substitutes.AddIfNonEmpty(errors, this.ServerAuthorization.GetSimpleValidateRequiredErrorMessage());
            //
            return errors.Count > 0 ? Strings.Join(Environment.NewLine, errors.ToArray()) : null;
        }

    }
}
