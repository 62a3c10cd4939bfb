/*
 * Holds the settings that decide how one SQL Server database is checked, created or dropped. It
 * carries the database name, a display caption, and the create-if-missing and drop-and-recreate
 * flags, each with a read-only companion flag. An ExistenceMode drives those flags through
 * RefreshFlags. Instances come from Create, Clone or DefaultClone, so each caller gets its own
 * copy. EnsureDatabases hands the options to MsSqlHelperEx, which connects, checks whether the
 * database exists and builds a data-loss warning; it makes no changes. Two helpers produce
 * field-level validation messages from the caption and the name.
 */
namespace PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO
{
    using System;
    using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;

    public class ExistenceDbOptions
    {
        /// <summary>
        /// Shared with the other objects built from the same context. When it is set and carries a
        /// connection-string database name, that name overrides databaseField.
        /// </summary>
        private RestrictedContext restrictedContextInstanceField;

        /// <summary>
        /// Used only when the context gives no database name; see the Database getter.
        /// </summary>
        private string databaseField = null;
        private bool createDatabaseIfNotExistsField;
        private bool dropAndCreateDatabaseIfExistsField;
        private string databaseCaptionField;
        private bool databaseReadOnlyField;
        /// <summary>
        /// The three ReadOnly flags are only stored here. RefreshFlags sets the two flag locks as a
        /// pair.
        /// </summary>
        private bool createDatabaseIfNotExistsReadOnlyField;
        private bool dropAndCreateDatabaseIfExistsReadOnlyField;
        private ExistenceMode existenceModeField;

        public RestrictedContext RestrictedContextInstance
        {
            get { return this.restrictedContextInstanceField; }
            set { this.restrictedContextInstanceField = value; }
        }

        public string Database
        {
            get
            {
                // A non-empty name from the context wins over the stored field. A null context
                // counts as empty, so the field is returned. Clone reads through this getter, so a
                // clone stores the effective name in its own field.
                return String.IsNullOrEmpty(this.RestrictedContextInstance == null ? null : this.RestrictedContextInstance.ConnectionStringDatabaseName) ? this.databaseField : this.RestrictedContextInstance.ConnectionStringDatabaseName;
            }
            internal set { this.databaseField = value; }
        }

        public bool CreateDatabaseIfNotExists
        {
            get { return this.createDatabaseIfNotExistsField; }
            set { this.createDatabaseIfNotExistsField = value; }
        }

        public bool DropAndCreateDatabaseIfExists
        {
            get { return this.dropAndCreateDatabaseIfExistsField; }
            set { this.dropAndCreateDatabaseIfExistsField = value; }
        }

        public string DatabaseCaption
        {
            get { return this.databaseCaptionField; }
            set { this.databaseCaptionField = value; }
        }

        public bool DatabaseReadOnly
        {
            get { return this.databaseReadOnlyField; }
            set { this.databaseReadOnlyField = value; }
        }

        public bool CreateDatabaseIfNotExistsReadOnly
        {
            get { return this.createDatabaseIfNotExistsReadOnlyField; }
            set { this.createDatabaseIfNotExistsReadOnlyField = value; }
        }

        public bool DropAndCreateDatabaseIfExistsReadOnly
        {
            get { return this.dropAndCreateDatabaseIfExistsReadOnlyField; }
            set { this.dropAndCreateDatabaseIfExistsReadOnlyField = value; }
        }

        public ExistenceMode ExistenceMode
        {
            get { return this.existenceModeField; }
            private set { this.existenceModeField = value; }
        }

        /// <summary>
        /// Built once with a null name in MustExist mode, which leaves both create and drop flags
        /// false and locked. It is only handed out through Clone, so callers can change their copy
        /// without touching the default.
        /// </summary>
        private static readonly ExistenceDbOptions @default =
            Create(null, ExistenceMode.MustExist);

        public static ExistenceDbOptions DefaultClone
        {
            get { return @default.Clone(); }
        }

        public string SafeDatabaseCaption
        {
            // Turns an empty caption into null. String.Format then prints nothing in its place.
            get { return String.IsNullOrEmpty(this.DatabaseCaption) ? null : this.DatabaseCaption; }
        }

        public string GetDescription(MsSqlServerAuthorization serverAuthorization)
        {
            // Example: caption "Baza master", server "SRV", database "master" give "Baza master
            // [SRV].[master]".
            return String.Format("{0} [{1}].[{2}]", this.SafeDatabaseCaption, serverAuthorization.ServerName, this.Database);
        }

        /// <summary>
        /// With refreshFlags false, only the mode is stored and the current create/drop flags stay
        /// as they are.
        /// </summary>
        public void SetExistenceMode(ExistenceMode existenceMode, bool refreshFlags)
        {
            this.ExistenceMode = existenceMode;
            if (refreshFlags)
            {
                this.RefreshFlags(existenceMode);
            }
        }

        internal void SetExistenceMode(ExistenceMode existenceMode)
        {
            this.SetExistenceMode(existenceMode, false);
        }

        /// <summary>
        /// Sets the flags exactly as given and then the mode without refreshing. The explicit flag
        /// values therefore survive even when they disagree with the mode.
        /// </summary>
        internal void SetProperties(
            string database,
            bool createDatabaseIfNotExists,
            bool dropAndCreateDatabaseIfExists,
            string databaseCaption,
            bool databaseReadOnly,
            bool createDatabaseIfNotExistsReadOnly,
            bool dropAndCreateDatabaseIfExistsReadOnly,
            ExistenceMode existenceMode)
        {
            this.SetProperties(
              database,
              createDatabaseIfNotExists,
              dropAndCreateDatabaseIfExists,
              databaseCaption,
              databaseReadOnly,
              createDatabaseIfNotExistsReadOnly,
              dropAndCreateDatabaseIfExistsReadOnly);
            this.SetExistenceMode(existenceMode);
        }

        public void SetProperties(
            string database,
            bool createDatabaseIfNotExists,
            bool dropAndCreateDatabaseIfExists,
            string databaseCaption,
            bool databaseReadOnly,
            bool createDatabaseIfNotExistsReadOnly,
            bool dropAndCreateDatabaseIfExistsReadOnly)
        {
            this.Database = database;
            this.CreateDatabaseIfNotExists = createDatabaseIfNotExists;
            this.DropAndCreateDatabaseIfExists = dropAndCreateDatabaseIfExists;
            this.DatabaseCaption = databaseCaption;
            this.DatabaseReadOnly = databaseReadOnly;
            this.CreateDatabaseIfNotExistsReadOnly = createDatabaseIfNotExistsReadOnly;
            this.DropAndCreateDatabaseIfExistsReadOnly = dropAndCreateDatabaseIfExistsReadOnly;
        }

        /// <summary>
        /// Copies every value except RestrictedContextInstance, so the target keeps its own
        /// context. Database is read through the source getter, so the source's context name is
        /// copied if it has one.
        /// </summary>
        public void CopyProperties(ExistenceDbOptions source)
        {
            this.Database = source.Database;
            this.CreateDatabaseIfNotExists = source.CreateDatabaseIfNotExists;
            this.DropAndCreateDatabaseIfExists = source.DropAndCreateDatabaseIfExists;
            this.DatabaseCaption = source.DatabaseCaption;
            this.DatabaseReadOnly = source.DatabaseReadOnly;
            this.CreateDatabaseIfNotExistsReadOnly = source.CreateDatabaseIfNotExistsReadOnly;
            this.DropAndCreateDatabaseIfExistsReadOnly = source.DropAndCreateDatabaseIfExistsReadOnly;
            this.ExistenceMode = source.ExistenceMode;
        }

        /// <summary>
        /// Sets create = true and drop = false first. These defaults survive only for
        /// ExistenceMode.Any, because every other mode overwrites both flags in RefreshFlags.
        /// Example: MustCreate ends with create = true, drop = true, both locked.
        /// </summary>
        public static ExistenceDbOptions Create(string database, ExistenceMode existenceMode)
        {
            ExistenceDbOptions dbOptions = new ExistenceDbOptions()
            {
                Database = database,
                CreateDatabaseIfNotExists = true,
                DropAndCreateDatabaseIfExists = false
            };
            dbOptions.SetExistenceMode(existenceMode, true);

            return dbOptions;
        }

        public ExistenceDbOptions Clone()
        {
            return ExistenceDbOptions.Clone(this);
        }

        /// <summary>
        /// Copies the context reference and all values, including the mode through its private
        /// setter. The result is an independent options object that shares only the context.
        /// </summary>
        private static ExistenceDbOptions Clone(ExistenceDbOptions source)
        {
            return new ExistenceDbOptions()
            {
                RestrictedContextInstance = source.RestrictedContextInstance,
                Database = source.Database,
                CreateDatabaseIfNotExists = source.CreateDatabaseIfNotExists,
                DropAndCreateDatabaseIfExists = source.DropAndCreateDatabaseIfExists,

                DatabaseCaption = source.DatabaseCaption,

                DatabaseReadOnly = source.DatabaseReadOnly,
                CreateDatabaseIfNotExistsReadOnly = source.CreateDatabaseIfNotExistsReadOnly,
                DropAndCreateDatabaseIfExistsReadOnly = source.DropAndCreateDatabaseIfExistsReadOnly,

                ExistenceMode = source.ExistenceMode
            };
        }

        /// <summary>
        /// Any unlocks both flags and returns early without touching their values. Each of the
        /// other three modes forces a fixed pair of values and then falls through to lock both
        /// flags. A mode value not listed here throws ArgumentException.
        /// </summary>
        internal void RefreshFlags(ExistenceMode existenceMode)
        {
            switch (existenceMode)
            {
                case ExistenceMode.Any:
                    this.CreateDatabaseIfNotExistsReadOnly = false;
                    this.DropAndCreateDatabaseIfExistsReadOnly = false;
                    return;
                case ExistenceMode.CreateIfNotExistsOnly:
                    this.CreateDatabaseIfNotExists = true;
                    this.DropAndCreateDatabaseIfExists = false;
                    break;
                case ExistenceMode.MustCreate:
                    this.CreateDatabaseIfNotExists = true;
                    this.DropAndCreateDatabaseIfExists = true;
                    break;
                case ExistenceMode.MustExist:
                    this.CreateDatabaseIfNotExists = false;
                    this.DropAndCreateDatabaseIfExists = false;
                    break;
                default:
                    throw new ArgumentException(String.Format("Unhandled existenceMode [{0}].", existenceMode));
            }
            this.CreateDatabaseIfNotExistsReadOnly = true;
            this.DropAndCreateDatabaseIfExistsReadOnly = true;
        }

        /// <summary>
        /// Only inspects the server: it may connect and check existence, but it does not create or
        /// drop anything. It returns a confirmation text when the database exists and is flagged
        /// for drop-and-recreate, otherwise null.
        /// </summary>
        public string EnsureDatabases(MsSqlServerAuthorization serverAuthorization, bool allowEnsuringExistingSystemDatabases)
        {
            return MsSqlHelperEx.EnsureDatabases(serverAuthorization, this, allowEnsuringExistingSystemDatabases);
        }

        public string EnsureDatabases(MsSqlServerAuthorization serverAuthorization)
        {
            // System database names are rejected unless the overload with true is used.
            return this.EnsureDatabases(serverAuthorization, false);
        }

        public string GetSimpleValidateRequiredErrorMessage()
        {
            // Returns a required-field message naming the caption when the effective database name
            // is null or empty, otherwise null.
            return
                String.IsNullOrEmpty(this.Database) ? String.Format("Wartość w polu \"{0}\" jest wymagana.", this.DatabaseCaption) :
                null;
        }

        /// <summary>
        /// Compares names case-insensitively with the invariant culture, so "Docs" and "docs"
        /// clash. Two null names also count as equal. The message names a's caption first and b's
        /// second.
        /// </summary>
        public static string GetSimpleValidateUniqueErrorMessage(ExistenceDbOptions a, ExistenceDbOptions b)
        {
            return
                String.Equals(a.Database, b.Database, StringComparison.InvariantCultureIgnoreCase) ? String.Format("Wartość w polu \"{0}\" musi być unikalna (a jest równa wartości z pola \"{1}\").", a.DatabaseCaption, b.DatabaseCaption) :
                null;
        }

    }
}
