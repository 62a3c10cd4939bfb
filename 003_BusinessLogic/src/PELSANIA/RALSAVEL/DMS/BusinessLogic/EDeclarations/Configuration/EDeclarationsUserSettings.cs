namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration
{
    using System.Configuration;

    using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
    using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators;
    using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;

    /// <summary>
    /// Per-user settings persisted through ApplicationSettingsBase. Each indexer key must equal its
    /// property name, because the base class registers settings under the property names.
    /// </summary>
    public sealed class EDeclarationsUserSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Zwraca domyślną instancję danej klasy.
        /// </summary>
        /// <value>The default instance.</value>
        public static EDeclarationsUserSettings DefaultInstance
        {
            get
            {
                // Double-checked creation. The volatile field keeps other threads from seeing a
                // partly built instance.
                if (defaultInstance == null)
                {
                    lock (syncLockObject)
                    {
                        if (defaultInstance == null)
                        {
                            defaultInstance = new EDeclarationsUserSettings();
                            // The forced test gate is applied only when the instance is created.
                            // It changes the in-memory value, which is stored only if Save is
                            // called later. If the option turns true afterwards, it has no effect
                            // on this instance.
                            if (ApplicationLauncherVeryAdvancedOption.ForceUseTestGateOnStart)
                            {
                                defaultInstance.UseTestGate = true;
                            }
                        }
                    }
                }
                return defaultInstance;
            }
        }

        /// <summary>
        /// Gets or sets the scheduler tasks timer interval in minutes.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("5")]
        public int SchedulerTasksTimerIntervalMinutes
        {
            get
            {
                // The default "5" arrives as an int. There is no range check here, so zero or
                // negative values reach the consumer as they are.
                return ((int)(this["SchedulerTasksTimerIntervalMinutes"]));
            }
            set
            {
                this["SchedulerTasksTimerIntervalMinutes"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the scheduler task to perform.
        /// </summary>
        /// <value>
        /// The scheduler task.
        /// </value>
        [UserScopedSetting()]
        [DefaultSettingValue("AllEDeclarationsTasks")]
        public EnumSchedulerTaskHandlerKinds SchedulerTasks
        {
            get
            {
                // The default is given by enum member name. Renaming AllEDeclarationsTasks breaks
                // conversion of the default.
                return ((EnumSchedulerTaskHandlerKinds)(this["SchedulerTasks"]));
            }
            set
            {
                this["SchedulerTasks"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [scheduler tasks timer enabled].
        /// </summary>
        /// <value><c>true</c> if [scheduler tasks timer enabled]; otherwise, <c>false</c>.</value>
        [UserScopedSetting()]
        [DefaultSettingValue("true")]
        public bool SchedulerTasksTimerEnabled
        {
            get
            {
                return ((bool)(this["SchedulerTasksTimerEnabled"]));
            }
            set
            {
                this["SchedulerTasksTimerEnabled"] = value;
            }
        }

        /// <summary>
        /// Jeżeli opcja została zaznaczona, to przy wysyłaniu deklarancji używana jest testowa bramka.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool UseTestGate
        {
            get
            {
                return ((bool)(this["UseTestGate"]));
            }
            set
            {
                this["UseTestGate"] = value;
            }
        }

        /// <summary>
        /// Jeżeli opcja została zaznaczona, to przed wysyłaniem deklaracji odpowiedzialna osoba
        /// musi zatwierdzić wysłanie deklaracji do bramki.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("true")]
        public bool SendingConfirmationRequired
        {
            get
            {
                return ((bool)(this["SendingConfirmationRequired"]));
            }
            set
            {
                this["SendingConfirmationRequired"] = value;
            }
        }

        /// <summary>
        /// Jeżeli opcja została zaznaczona, to przed usunięciem podpisu elektronicznego ze statusu deklaracji
        /// odpowiedzialna osoba musi zatwierdzić operację.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("true")]
        public bool RemovingSignFromConfirmationRequired
        {
            get
            {
                return ((bool)(this["RemovingSignFromConfirmationRequired"]));
            }
            set
            {
                this["RemovingSignFromConfirmationRequired"] = value;
            }
        }

        /// <summary>
        /// Jeżeli opcja została zaznaczona, to przed przejściem deklaracji do stanu: Spóźione
        /// przejście musi zostać autoryzowane przez osobę posiadającą odpowiednie uprawnienie
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("true")]
        public bool MovingBackToSignedConfirmationRequired
        {
            get
            {
                return ((bool)(this["MovingBackToSignedConfirmationRequired"]));
            }
            set
            {
                this["MovingBackToSignedConfirmationRequired"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [deleting confirmation required].
        /// </summary>
        /// <value><c>true</c> if [deleting confirmation required]; otherwise, <c>false</c>.</value>
        [UserScopedSetting()]
        [DefaultSettingValue("true")]
        public bool DeletingConfirmationRequired
        {
            get
            {
                return ((bool)(this["DeletingConfirmationRequired"]));
            }
            set
            {
                this["DeletingConfirmationRequired"] = value;
            }
        }

        /// <summary>
        /// Rodzaj podpisu wybrany dla podpisywania deklaracji.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("QualifiedCertificate")]
        public EnumEDeclarationSignatureType SignatureType
        {
            get
            {
                // The default names the QualifiedCertificate enum member, so renaming that member
                // breaks this default.
                return ((EnumEDeclarationSignatureType)(this["SignatureType"]));
            }
            set
            {
                this["SignatureType"] = value;
            }
        }

        /// <summary>
        /// Lock object for the one-time creation of defaultInstance.
        /// </summary>
        private static object syncLockObject = new object();
        private static volatile EDeclarationsUserSettings defaultInstance = null;
    }
}
