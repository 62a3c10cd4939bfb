/*
 * Provides per-user settings for the Primitives components through ApplicationSettingsBase, shared
 * as one lazily created instance. Each stored property reads and writes the base indexer under its
 * own name and casts the stored object back to its type. When no user value is stored, the value
 * comes from the property's DefaultSettingValueAttribute.
 */
using System.ComponentModel;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Configuration
{
	#region PrimitivesUserSettings - klasa zdefiniowana w oparciu o definicję ustawień użytkownika definiujących konfigurację komponentów.

	public sealed class PrimitivesUserSettings : global::System.Configuration.ApplicationSettingsBase
	{
		#region Private static fields

		private static object syncLockObject = new object();
		/// <summary>
		/// Marked volatile so a thread that sees a non-null reference outside the lock also sees a
		/// fully constructed object.
		/// </summary>
		private static volatile PrimitivesUserSettings defaultInstance = null;

		#endregion
		#region Public static properties

		public static PrimitivesUserSettings DefaultInstance
		{
			get
			{
				#region Builder - PrimitivesUserSettings defaultInstance jest spróbowaną definicją singletona na poziomie przestrzeni nazw dla Primitives.

				// The outer test skips the lock once the instance exists. The inner test stops two
				// threads that both passed the outer test from each creating an instance.
				if (defaultInstance == null)
				{
					lock (syncLockObject)
					{
						if (defaultInstance == null)
						{
							defaultInstance = new PrimitivesUserSettings();
						}
					}
				}

				#endregion

				return defaultInstance;
			}
		}

		#endregion
		#region Konfiguracja arhgumentów domyślnego harmonogramu zadań. Definiowana w trakcie Settings.Designer.cs

		/// <summary>
		/// Stored per user, with a default of 5.
		/// </summary>
		[global::System.Configuration.UserScopedSetting()]
		[global::System.Configuration.DefaultSettingValueAttribute("5")]
		public int SchedulerTasksTimerIntervalMinutes
		{
			get
			{
				return ((int)(this["SchedulerTasksTimerIntervalMinutes"]));
			}
			set
			{
				this["SchedulerTasksTimerIntervalMinutes"] = value;
			}
		}

		/// <summary>
		/// The default text AllPrimitivesTasks is converted to EnumSchedulerTaskHandlerKinds when
		/// no user value is stored.
		/// </summary>
		[global::System.Configuration.UserScopedSetting()]
		[global::System.Configuration.DefaultSettingValueAttribute("AllPrimitivesTasks")]
		public PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler.EnumSchedulerTaskHandlerKinds SchedulerTasks
		{
			get
			{
				return ((PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler.EnumSchedulerTaskHandlerKinds)(this["SchedulerTasks"]));
			}
			set
			{
				this["SchedulerTasks"] = value;
			}
		}

		[global::System.Configuration.UserScopedSetting()]
		[global::System.Configuration.DefaultSettingValueAttribute("true")]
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

		#endregion
		#region Konfiguracja zachowania komponentów. Definiowana w trakcie Settings.Designer.cs

		[global::System.Configuration.DefaultSettingValueAttribute("true")]
		[global::System.Configuration.UserScopedSetting()]
		public bool DeletingConfirmationRequired {
			get {
				return ((bool)(this["DeletingConfirmationRequired"]));
			}
			set {
				this["DeletingConfirmationRequired"] = value;
			}
		}

		/// <summary>
		/// This is not a stored setting: it has no attributes and no setter, and it always returns
		/// true.
		/// </summary>
		public bool BrowseTotalChildrenDokumentsInParentKinds
		{
			get
			{
				return true;
			}
		}

		#endregion
		#region Konfiguracja rozmiarów i parametrów danych. Definiowana w trakcie Settings.Designer.cs

		/// <summary>
		/// The default is 20971520 bytes, which is 20 × 1024 × 1024.
		/// </summary>
		[global::System.Configuration.DefaultSettingValueAttribute("20971520")]
		[global::System.Configuration.UserScopedSetting()]
		public long MaxBinaryDataLengthInBytes {
			get {
				return ((long)(this["MaxBinaryDataLengthInBytes"]));
			}
			set {
				this["MaxBinaryDataLengthInBytes"] = value;
			}
		}

		#endregion
	}

	#endregion
}
