/*
 * Describes one target database and how its existence is handled: a name that an attached
 * RestrictedContext can override, flags for creating a missing database or dropping and recreating
 * an existing one, and whether each flag is locked for editing. An ExistenceMode chooses a preset.
 * SetExistenceMode with refresh runs RefreshFlags, which sets and locks the flags for the fixed
 * modes and unlocks them for Custom. The options go together with a server authorization to
 * MsSqlHelperEx.EnsureDatabases, and they also supply text for descriptions and validation
 * messages.
 */
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System;

namespace PELSANIA.RALSAVEL.DMS.Common.DbHelpers.BusinessModel
{
    public class ExistenceDbOptions
    {
        #region ctor

        public ExistenceDbOptions()
        {
        }

        #endregion ctor

        #region Database

        private string innerDatabase;

        /// <summary>
        /// When this context's database name is non-empty, it replaces the stored name in the
        /// Database getter.
        /// </summary>
        public RestrictedContext RestrictedContextInstance { get; set; }

        public string Database
        {
            get
            {
                if (!String.IsNullOrEmpty(RestrictedContextInstance?.ConnectionStringDatabaseName))
                {
                    return RestrictedContextInstance.ConnectionStringDatabaseName;
                }
                return innerDatabase;
            }
            // The setter always writes the stored field, even while the context hides it.
            internal set { innerDatabase = value; }
        }

        #endregion Database

        /// <summary>
        /// Plain settable values that RefreshFlags overwrites for every mode except Custom.
        /// </summary>
        public bool CreateDatabaseIfNotExists { get; set; }
        public bool DropAndCreateDatabaseIfExists { get; set; }

        #region DatabaseCaption

        public string DatabaseCaption { get; set; }

        public bool DatabaseReadOnly { get; set; }

        /// <summary>
        /// The two read-only companions are set to true by RefreshFlags for fixed modes and to
        /// false for Custom.
        /// </summary>
        public bool CreateDatabaseIfNotExistsReadOnly { get; set; }

        public bool DropAndCreateDatabaseIfExistsReadOnly { get; set; }

        #endregion DatabaseCaption

        #region ExistenceMode & default / safe value

        public ExistenceMode ExistenceMode { get; private set; }

        /// <summary>
        /// Create(null, MustExist) leaves Database null and both flags false and locked;
        /// DefaultClone hands out copies so the shared instance stays unchanged.
        /// </summary>
        static private readonly ExistenceDbOptions @default
            = ExistenceDbOptions.Create(null, ExistenceMode.MustExist);

        public static ExistenceDbOptions DefaultClone => @default.Clone();

        /// <summary>
        /// Turns an empty caption into null, so callers see a single "no caption" value.
        /// </summary>
        public string SafeDatabaseCaption => !String.IsNullOrEmpty(DatabaseCaption) ? DatabaseCaption : null;

        #endregion ExistenceMode & default / safe value

        public string GetDescription(MsSqlServerAuthorization serverAuthorization)
        {
            // Example: caption "Baza master", server "." and database "master" give "Baza master
            // [.].[master]"; without a caption the string starts with a space.
            return $"{SafeDatabaseCaption} [{serverAuthorization.ServerName}].[{Database}]";
        }

        /// <summary>
        /// With refreshFlags false, only the mode changes and the current flag values and locks are
        /// kept.
        /// </summary>
        public void SetExistenceMode(ExistenceMode existenceMode, bool refreshFlags)
        {
            this.ExistenceMode = existenceMode;
            if (refreshFlags)
            {
                RefreshFlags(existenceMode);
            }
        }

        internal void SetExistenceMode(ExistenceMode existenceMode)
        {
            SetExistenceMode(existenceMode, false);
        }

        /// <summary>
        /// Sets every property and then the mode without refreshing, so the given flag values
        /// survive even when they differ from the mode's preset.
        /// </summary>
        internal void SetProperties(string database,
            bool createDatabaseIfNotExists, bool dropAndCreateDatabaseIfExists, string databaseCaption,
            bool databaseReadOnly, bool createDatabaseIfNotExistsReadOnly, bool dropAndCreateDatabaseIfExistsReadOnly,
            ExistenceMode existenceMode)
        {
            SetProperties(
                database, createDatabaseIfNotExists, dropAndCreateDatabaseIfExists, databaseCaption,
                databaseReadOnly, createDatabaseIfNotExistsReadOnly, dropAndCreateDatabaseIfExistsReadOnly
                );
            SetExistenceMode(existenceMode);
        }

        public void SetProperties(string database,
            bool createDatabaseIfNotExists, bool dropAndCreateDatabaseIfExists, string databaseCaption,
            bool databaseReadOnly, bool createDatabaseIfNotExistsReadOnly, bool dropAndCreateDatabaseIfExistsReadOnly)
        {
            Database = database;
            CreateDatabaseIfNotExists = createDatabaseIfNotExists;
            DropAndCreateDatabaseIfExists = dropAndCreateDatabaseIfExists;
            DatabaseCaption = databaseCaption;
            DatabaseReadOnly = databaseReadOnly;
            CreateDatabaseIfNotExistsReadOnly = createDatabaseIfNotExistsReadOnly;
            DropAndCreateDatabaseIfExistsReadOnly = dropAndCreateDatabaseIfExistsReadOnly;
        }

        /// <summary>
        /// Unlike Clone, this leaves RestrictedContextInstance untouched; Database is read through
        /// the source getter, so a context-supplied name is copied in as a stored name.
        /// </summary>
        public void CopyProperties(ExistenceDbOptions source)
        {
            Database = source.Database;
            CreateDatabaseIfNotExists = source.CreateDatabaseIfNotExists;
            DropAndCreateDatabaseIfExists = source.DropAndCreateDatabaseIfExists;
            DatabaseCaption = source.DatabaseCaption;
            DatabaseReadOnly = source.DatabaseReadOnly;
            CreateDatabaseIfNotExistsReadOnly = source.CreateDatabaseIfNotExistsReadOnly;
            DropAndCreateDatabaseIfExistsReadOnly = source.DropAndCreateDatabaseIfExistsReadOnly;
            this.ExistenceMode = source.ExistenceMode;
        }

        public static ExistenceDbOptions Create(string database, ExistenceMode existenceMode)
        {
            // These initial true/false flags survive only when existenceMode is Custom; any other
            // mode has RefreshFlags replace them.
            ExistenceDbOptions result = new ExistenceDbOptions
            {
                Database = database,
                CreateDatabaseIfNotExists = true,
                DropAndCreateDatabaseIfExists = false,
            };
            result.SetExistenceMode(existenceMode, true);
            return result;
        }

        public ExistenceDbOptions Clone()
        {
            return ExistenceDbOptions.Clone(this);
        }

        static private ExistenceDbOptions Clone(ExistenceDbOptions source)
        {
            // Copies the context reference and the effective Database value into a new instance.
            return new ExistenceDbOptions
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

        #region RefreshFlags

        internal void RefreshFlags(ExistenceMode existenceMode)
        {
            // Example: MustCreate sets both flags true, MustExist sets both false and
            // CreateIfNotExistsOnly sets only the create flag; each case then locks both flags
            // after the switch.
            switch (existenceMode)
            {
                // Custom returns early, so the locking lines after the switch do not run and the
                // current flag values stay as they are.
                case ExistenceMode.Custom:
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
                    // Any value outside the four handled modes fails here before any flag has
                    // changed.
                    throw new ArgumentException(string.Format("Unhandled ExistenceMode ({0})", existenceMode));
            }
            this.CreateDatabaseIfNotExistsReadOnly = true;
            this.DropAndCreateDatabaseIfExistsReadOnly = true;
        }

        #endregion RefreshFlags

        public string EnsureDatabases(MsSqlServerAuthorization serverAuthorization, bool allowEnsuringExistingSystemDatabases)
        {
            // The result string comes straight from MsSqlHelperEx.EnsureDatabases; the
            // single-argument overload passes false for allowing existing system databases.
            return MsSqlHelperEx.EnsureDatabases(serverAuthorization, this, allowEnsuringExistingSystemDatabases);
        }

        public string EnsureDatabases(MsSqlServerAuthorization serverAuthorization)
        {
            return EnsureDatabases(serverAuthorization, false);
        }

        public string GetSimpleValidateRequiredErrorMessage()
        {
            // Null means valid; an empty name yields the required message built from
            // DatabaseCaption, which may itself be empty.
            if (!String.IsNullOrEmpty(this.Database))
            {
                return null;
            }
            return string.Format("Wartość w polu \"{0}\" jest wymagana.", this.DatabaseCaption);
        }

        public static string GetSimpleValidateUniqueErrorMessage(ExistenceDbOptions a, ExistenceDbOptions b)
        {
            // Names are compared ignoring case, so "Data" and "data" clash; two null names also
            // count as equal and produce the message.
            if (!String.Equals(a.Database, b.Database, StringComparison.InvariantCultureIgnoreCase))
            {
                return null;
            }
            return string.Format("Wartość w polu \"{0}\" musi być unikalna (a jest równa wartości z pola \"{1}\").", a.DatabaseCaption, b.DatabaseCaption);
        }
    }
}
