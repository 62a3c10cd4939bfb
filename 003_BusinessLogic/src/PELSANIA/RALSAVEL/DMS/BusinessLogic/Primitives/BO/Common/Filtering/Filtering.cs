/*
 * Builds the filter and sort state for a paged list of primitive documents and turns the chosen
 * filter values into SQL command parameters. FilteringHelper wires a layout pager state manager:
 * it installs a refresh handler and a page-state callback, initializes the manager with its
 * control, and then sets fresh default sort and filter states. The filter state's constructor
 * reads document kinds from the parent model section, binary data kinds from the dictionaries
 * holder and firms from the permissions holder, and builds named combo box edit states from them.
 * AddStateParameters later finds those states again by control name and adds a parameter for each
 * one whose value is set.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using PELSANIA.RALSAVEL.DMS.Common.Events;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering
{
	#region PrimitiveDocumentsFilterSelectorState

	/// <summary>
	/// Filter selector state whose EditStates list holds one combo box edit state per filter, in a
	/// fixed order; the control names given to the states are the keys that AddStateParameters uses
	/// to read them back.
	/// </summary>
	[Serializable()]
	public class PrimitiveDocumentsFilterSelectorState
		:
		PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering.BaseCommonFilterSelectorState
	{
		#region FilteringHelper

		/// <summary>
		/// Stateless static helper; every method only reads or writes the manager and state objects
		/// it is given.
		/// </summary>
		public static class FilteringHelper
		{
			#region Public methods

			/// <summary>
			/// Does nothing when the manager is null. The two callbacks are assigned before
			/// EnsureInitialize so they are already in place when the manager initializes, and the
			/// states are set after it.
			/// </summary>
			public static void EnsureLayoutPagerStateManager(ILayoutPagerStateManager layoutPagerStateManager, ILayoutPagerControl layoutPagerControl)
			{
				if (layoutPagerStateManager != null)
				{
					layoutPagerStateManager.RefreshingLayoutPagerStateManagerEventCaller = LayoutPagerStateManager_Refreshing;
					layoutPagerStateManager.EnsurePageSelectorStateCaller = EnsurePageSelectorState;
					layoutPagerStateManager.EnsureInitialize(layoutPagerControl);
					// Passes null for both states, so each call replaces any existing sort and
					// filter state with new defaults.
					EnsureStates(layoutPagerStateManager);
					layoutPagerControl.SetTestMessagesVisible(ApplicationLauncherVeryAdvancedOption.ShowLayoutPagerTestMessages);
				}
			}

			#endregion // Public methods


			#region Private methods

			private static void EnsureStates(ILayoutPagerStateManager layoutPagerStateManager)
			{
				// The sort state is set before the filter state is built; the filter constructor
				// reads the manager's ParentModelSection, so that section must already be
				// available here.
				layoutPagerStateManager.SetSortSelectorState(EnsureSortSelectorState(null));
				layoutPagerStateManager.SetFilterSelectorState(EnsureFilterSelectorState(layoutPagerStateManager, null));
			}


			/// <summary>
			/// Runs the refresh only while e.Value.Started is false and stores the result of
			/// StartEnsureRefreshAllTask in Started, so a repeated event for an already started
			/// refresh does nothing. When the caller asks for the current thread, the parent
			/// section's task synchronizer is switched to RunInCurrentThread just around the start
			/// call and switched back afterwards. The cast requires the parent section to implement
			/// IHasTaskSynchronizer.
			/// </summary>
			private static void LayoutPagerStateManager_Refreshing(object sender, GenericEventArgs<RefreshingLayoutPagerStateManagerEventArgsValue> e)
			{
				if (!e.Value.Started)
				{
					if (e.Value.RunInCurrentThread)
					{
						((IHasTaskSynchronizer) e.Value.LayoutPagerStateManager.ParentModelSection).TaskSynchronizer.RunInCurrentThread = true;
					}
					if (e.Value.LayoutPagerStateManager != null)
					{
						e.Value.Started = e.Value.LayoutPagerStateManager.ParentModelSection.StartEnsureRefreshAllTask();
					}
					if (e.Value.RunInCurrentThread)
					{
						((IHasTaskSynchronizer) e.Value.LayoutPagerStateManager.ParentModelSection).TaskSynchronizer.RunInCurrentThread = false;
					}
				}
			}

			/// <summary>
			/// Reuses the given page state or creates a CommonPageSelectorState, then copies the
			/// page size from the sort state's page size combo and the item count. Example:
			/// itemsCount 120 with a selected page size of 50 gives PageSize 50 and ItemsCount 120.
			/// If the manager has no sort state yet, a default one is built only to read its page
			/// size.
			/// </summary>
			private static IPageSelectorState EnsurePageSelectorState(ILayoutPagerStateManager layoutPagerStateManager, IPageSelectorState pageSelectorState, long itemsCount)
			{
				if (pageSelectorState == null)
				{
					pageSelectorState = new CommonPageSelectorState();
				}

				ISortSelectorState sortSelectorState = EnsureSortSelectorState(layoutPagerStateManager.SortSelectorState);
				pageSelectorState.PageSize = sortSelectorState.PageSizeEditState.SelectedItemValue;
				pageSelectorState.ItemsCount = itemsCount;

				return pageSelectorState;
			}

			/// <summary>
			/// Returns an existing sort state unchanged. Otherwise builds one whose column list
			/// starts with a null-valued entry for the default sort column, followed by named
			/// columns, and selects the first entry of both the column and the order combo.
			/// </summary>
			private static ISortSelectorState EnsureSortSelectorState(ISortSelectorState sortSelectorState)
			{
				if (sortSelectorState == null)
				{
					CommonSortSelectorState commonSortSelectorState =
						new CommonSortSelectorState()
						{
							ColumnEditState =
								new GenericComboBoxEditState<string>(
									(string) null,
									(string) null,
									new List<IGenericComboBoxEditItem<string>>()
									{
										new GenericComboBoxEditItem<string>(null, "-- Domyślna kolumna sortowania --"),
										new GenericComboBoxEditItem<string>("ID_DOKUMENTU_PODSTAWOWEGO", "ID dokumentu podstawowego"),
										new GenericComboBoxEditItem<string>("DATA_UTWORZENIA", "Data utworzenia"),
										new GenericComboBoxEditItem<string>("DATA_MODYFIKACJI", "Data modyfikacji"),
										new GenericComboBoxEditItem<string>("NAZWA_PLIKU", "Nazwa pliku"),
										new GenericComboBoxEditItem<string>("ID_FIRMY", "ID firmy"),
										new GenericComboBoxEditItem<string>("NAZWA_FIRMY", "Nazwa firmy"),
									}
								)
						};
					sortSelectorState = commonSortSelectorState;

					// The first column item has a null value, so a new sort state starts on the
					// default sorting column.
					sortSelectorState.ColumnEditState.SelectedItemValue = sortSelectorState.ColumnEditState.Items.First().Value;
					sortSelectorState.OrderEditState.SelectedItemValue = sortSelectorState.OrderEditState.Items.First().Value;
				}

				return sortSelectorState;
			}

			/// <summary>
			/// Returns the given filter state, or builds a PrimitiveDocumentsFilterSelectorState
			/// for the manager when none is given.
			/// </summary>
			private static IFilterSelectorState EnsureFilterSelectorState(ILayoutPagerStateManager layoutPagerStateManager, IFilterSelectorState filterSelectorState)
			{
				if (filterSelectorState == null)
				{
					filterSelectorState = new PrimitiveDocumentsFilterSelectorState(layoutPagerStateManager);
				}

				return filterSelectorState;
			}

			#endregion // Private methods
		}

		#endregion // FilteringHelper


		#region ControlNames

		/// <summary>
		/// The const names key the three list filters. The ControlPropertiesStruct entries also
		/// carry a label and a maximum text length, which are used both when the text filter state
		/// is created and when its parameter is added. The two uses must share the same entry for a
		/// filter to reach the query.
		/// </summary>
		private static class ControlNames
		{
			#region Existing controls

			public const string PrimitiveDocumentKindFilterEditControl = "PrimitiveDocumentKindFilterEditControl";
			public const string BinaryDataKindFilterEditControl = "BinaryDataKindFilterEditControl";
			public const string FirmIDFilterEditControl = "FirmIDFilterEditControl";

			#endregion // Existing controls

			#region Controls placed in filter selector layout pager

			public readonly static ControlPropertiesStruct FirmNameFilterEditControl = new ControlPropertiesStruct("FirmNameFilterEditControl", "Nazwa firmy", 50);
			public readonly static ControlPropertiesStruct DocumentNameFilterEditControl = new ControlPropertiesStruct("DocumentNameFilterEditControl", "Nazwa dokumentu", 256);
			public readonly static ControlPropertiesStruct FileNameFilterEditControl = new ControlPropertiesStruct("FileNameFilterEditControl", "Nazwa pliku", 256);
			public readonly static ControlPropertiesStruct ContextObjectDescriptionFilterEditControl = new ControlPropertiesStruct("ContextObjectDescriptionFilterEditControl", "Opis", 1000);

			#endregion // Controls placed in filter selector layout pager
		}

		#endregion // ControlNames


		#region AddStateParameters

		/// <summary>
		/// Each combo is looked up by control name and skipped when it is absent. A parameter is
		/// added only when the selected value converts to a value, so a null "all" entry adds
		/// nothing for that filter.
		/// </summary>
		public override void AddStateParameters(SqlCommand sqlCmd)
		{
			IComboBoxEditState comboBoxEditState = null;

			comboBoxEditState = TryGetComboBoxEditStateByControlName(ControlNames.PrimitiveDocumentKindFilterEditControl);
			if (comboBoxEditState != null)
			{
				// The selected value is read as a nullable int and converted to the enum; the enum
				// is cast back to int for the parameter.
				EnumPrimitiveDocumentKind? primitiveDocumentKindID = MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumPrimitiveDocumentKind>(comboBoxEditState.SelectedItemValue);
				if (primitiveDocumentKindID.HasValue)
				{
					MsSqlHelper.AddParameter(sqlCmd, "@ID_RODZAJU_DOKUMENTU_PODSTAWOWEGO", System.Data.SqlDbType.Int, (int)primitiveDocumentKindID.Value);
				}
			}


			comboBoxEditState = TryGetComboBoxEditStateByControlName(ControlNames.BinaryDataKindFilterEditControl);
			if (comboBoxEditState != null)
			{
				EnumBinaryDataKind? binaryDataKindID = MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumBinaryDataKind>(comboBoxEditState.SelectedItemValue);
				if (binaryDataKindID.HasValue)
				{
					MsSqlHelper.AddParameter(sqlCmd, "@ID_RODZAJU_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO", System.Data.SqlDbType.Int, (int)binaryDataKindID.Value);
				}
			}


			comboBoxEditState = TryGetComboBoxEditStateByControlName(ControlNames.FirmIDFilterEditControl);
			if (comboBoxEditState != null)
			{
				decimal? firmID = MsSqlHelper.GetNullableStructValue<decimal>(comboBoxEditState.SelectedItemValue);
				if (firmID.HasValue)
				{
					// Firm IDs are sent as decimal with precision 18 and scale 0.
					MsSqlHelper.AddParameter(sqlCmd, "@ID_FIRMY", System.Data.SqlDbType.Decimal, 18, 0, firmID);
				}
			}


			// The text filters use the lengths from ControlNames. Only the file name passes
			// NVarChar explicitly; the others use the helper's default type.
			AddStringValueForLikeFilterStateParameter(sqlCmd, ControlNames.FirmNameFilterEditControl.ControlName, ControlNames.FirmNameFilterEditControl.ControlTextMaxLength, "@NAZWA_FIRMY");
			AddStringValueForLikeFilterStateParameter(sqlCmd, ControlNames.DocumentNameFilterEditControl.ControlName, ControlNames.DocumentNameFilterEditControl.ControlTextMaxLength, "@NAZWA_DOKUMENTU");
			AddStringValueForLikeFilterStateParameter(sqlCmd, ControlNames.FileNameFilterEditControl.ControlName, ControlNames.FileNameFilterEditControl.ControlTextMaxLength, "@NAZWA_PLIKU", System.Data.SqlDbType.NVarChar);
			AddStringValueForLikeFilterStateParameter(sqlCmd, ControlNames.ContextObjectDescriptionFilterEditControl.ControlName, ControlNames.ContextObjectDescriptionFilterEditControl.ControlTextMaxLength, "@OPIS_OBIEKTU_KONTEKSTU");
		}

		#endregion // AddStateParameters


		#region Constructors

		/// <summary>
		/// The parent model section must be a BasePrimitiveFilter; with any other section the
		/// as-cast yields null and GetRootKindsList fails with a NullReferenceException.
		/// </summary>
		public PrimitiveDocumentsFilterSelectorState(ILayoutPagerStateManager layoutPagerStateManager) : base()
		{
			#region rodzaje dokumentów podstawowych

			BasePrimitiveFilter primitiveFilter = (layoutPagerStateManager.ParentModelSection as BasePrimitiveFilter);
			PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries.BaseDictionariesHolder dictionariesHolder = (layoutPagerStateManager.ParentModelSection.ParentMainState.DictionariesHolder as PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries.BaseDictionariesHolder);

			// The whole kind tree is flattened and sorted by parent ID and then by name. Nullable
			// IDs sort null first, so root kinds come before all child kinds.
			List<BasePrimitiveDocumentKind> primitiveDocumentKinds =
				primitiveFilter.GetRootKindsList(false).GetTotalKindsList()
					.OrderBy(primitiveDocumentKind => primitiveDocumentKind.ParentPrimitiveDocumentKindID)
					.ThenBy(primitiveDocumentKind => primitiveDocumentKind.DisplayKindName)
					.ToList();

			if (primitiveDocumentKinds.Count > 0)
			{
				// dodatkowe rozpanie list, żeby posortować elementy w drzewie (podrzędne pod ich rodzicami)
				int nextPosition = 0;
				int prevPosition = 0;
				BasePrimitiveDocumentKind parentPrimitiveDocumentKind = primitiveDocumentKinds[nextPosition];

				// For each child kind, prevPosition tracks the slot just after its parent, or just
				// after the previous sibling already placed. A kind found later in the list than
				// that slot is removed and inserted there. Example: roots A (ID 2) and Z (ID 1)
				// with children Z1 of Z and A1 of A sort as A, Z, Z1, A1. Z1 already follows Z at
				// index 2. For A1 the parent A is at index 0, so prevPosition becomes 1 and A1
				// moves there, giving A, A1, Z, Z1.
				for (int i = 0; i < primitiveDocumentKinds.Count; ++i)
				{
					BasePrimitiveDocumentKind primitiveDocumentKind = primitiveDocumentKinds[i];

					if (primitiveDocumentKind.ParentPrimitiveDocumentKindID.HasValue)
					{
						if (parentPrimitiveDocumentKind == null || parentPrimitiveDocumentKind.PrimitiveDocumentKindID != primitiveDocumentKind.ParentPrimitiveDocumentKindID.Value)
						{
							parentPrimitiveDocumentKind = primitiveDocumentKinds.FirstOrDefault(x => x.PrimitiveDocumentKindID == primitiveDocumentKind.ParentPrimitiveDocumentKindID.Value);
							if (parentPrimitiveDocumentKind != null)
							{
								nextPosition = primitiveDocumentKinds.IndexOf(parentPrimitiveDocumentKind);
								prevPosition = nextPosition + 1;
							}
							else
							{
								// The parent is not in the list, so the kind stays where it is.
								prevPosition = i;
							}
						}
						else
						{
							prevPosition += 1;
						}
					}
					else
					{
						prevPosition = i;
					}

					if (prevPosition < i)
					{
						primitiveDocumentKinds.Remove(primitiveDocumentKind);
						primitiveDocumentKinds.Insert(prevPosition, primitiveDocumentKind);
					}
				}
			}

			List<IGenericComboBoxEditItem<int?>> primitiveDocumentKindItems =
				primitiveDocumentKinds.Select(kind => (IGenericComboBoxEditItem<int?>) new GenericComboBoxEditItem<int?>((int?) kind.PrimitiveDocumentKindID, kind.DisplayKindName))
					.ToList();

			GenericComboBoxEditState<int?> primitiveDocumentKindEditState = new GenericComboBoxEditState<int?>(
						ControlNames.PrimitiveDocumentKindFilterEditControl,
						"Rodzaj dokumentu",
						@"Rodzaj dokumentu podstawowego",
						primitiveDocumentKindItems
					);
			// The kind list has no "all" entry, so the first kind becomes the default filter. An
			// empty list leaves the selection unset.
			if (primitiveDocumentKindEditState.Items.Any())
			{
				primitiveDocumentKindEditState.SelectedItemValue = primitiveDocumentKindEditState.Items.First().Value;
			}

			#endregion // rodzaje dokumentów podstawowych


			#region rodzaje danych binarnych dokumentów podstawowych

			// Binary data kinds are sorted by display name, and a null-valued "-- Wszystkie --"
			// entry is placed first, which adds no binary kind parameter.
			List<IGenericComboBoxEditItem<int?>> binaryDataKindItems =
				dictionariesHolder.BinaryDataKindsByBinaryDataKindID.Select(kvp => (IGenericComboBoxEditItem<int?>) new GenericComboBoxEditItem<int?>((int?) kvp.Value.BinaryDataKindID, kvp.Value.Name))
					.OrderBy(editItem => editItem.DisplayText)
					.ToList();

			binaryDataKindItems.Insert(0, new GenericComboBoxEditItem<int?>(null, "-- Wszystkie --"));

			GenericComboBoxEditState<int?> binaryDataKindEditState = new GenericComboBoxEditState<int?>(
						ControlNames.BinaryDataKindFilterEditControl,
						"Typ załącznika",
						"Nazwa typu załącznika",
						binaryDataKindItems
					);


			#endregion // rodzaje danych binarnych dokumentów podstawowych


			#region firmy

			GenericComboBoxEditState<decimal?> firmIDEditState = null;

			PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.Common.BasePermissionsDependenciesHolder permissionsDependenciesHolder = (layoutPagerStateManager.ParentModelSection.ParentMainState.PermissionsDependenciesHolder as PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.Common.BasePermissionsDependenciesHolder);
			PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.PrimitiveDocumentContextObjectFilter primitiveDocumentContextObjectFilter = layoutPagerStateManager.ParentModelSection.ParentMainState.RestrictedContextInstanceClone.ContextObjectFilter;

			bool hasRestrictedContextObject = false;
			string dependentControlDisplayText = "Firma";
			List<IGenericComboBoxEditItem<decimal?>> firmItems = null;

			// When the restricted context carries a firm ID, the firm combo offers only that firm.
			// If the permissions holder does not know the firm, a BaseFirm is built from the ID
			// with the ID's invariant-culture text as its label, and the combo caption changes to
			// "ID firmy".
			if (primitiveDocumentContextObjectFilter != null && primitiveDocumentContextObjectFilter.ContextObjectFirmID.HasValue)
			{
				hasRestrictedContextObject = true;
				decimal firmID = (decimal) primitiveDocumentContextObjectFilter.ContextObjectFirmID.Value;
				PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.Common.BaseFirm firm = permissionsDependenciesHolder.GetFirmByFirmID(firmID);
				if (firm == null)
				{
					dependentControlDisplayText = "ID firmy";
					firm = new PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.Common.BaseFirm(firmID, firmID.ToInvariantCultureString());
				}

				firmItems = new List<IGenericComboBoxEditItem<decimal?>>() { new GenericComboBoxEditItem<decimal?>(firm.Value, firm.DisplayText) };
			}
			else
			{
				// With no firm restriction, all firms from the permissions holder are listed by
				// display text, after a null-valued "-- Wszystkie --" entry.
				firmItems =
					permissionsDependenciesHolder.FirmsByFirmID.Select(kvp => (IGenericComboBoxEditItem<decimal?>) new GenericComboBoxEditItem<decimal?>(kvp.Value.Value, kvp.Value.DisplayText))
						.OrderBy(editItem => editItem.DisplayText)
						.ToList();

				firmItems.Insert(0, new GenericComboBoxEditItem<decimal?>(null, "-- Wszystkie --"));
			}

			firmIDEditState = new GenericComboBoxEditState<decimal?>(hasRestrictedContextObject, ControlNames.FirmIDFilterEditControl, dependentControlDisplayText, firmItems);
			// Both branches give at least one item, so this selects either the restricted firm or
			// the null "all" entry.
			firmIDEditState.SelectedItemValue = firmIDEditState.Items.First().Value;

			#endregion // firmy


			// When the firm is fixed by the context, no firm name text filter is created, and
			// AddStateParameters finds no state under that name.
			GenericComboBoxEditState<string> firmNameEditState =
				(primitiveDocumentContextObjectFilter != null && primitiveDocumentContextObjectFilter.ContextObjectFirmID.HasValue)
					? null
					: ControlPropertiesStruct.GetStringValueForLikeFilterState(ControlNames.FirmNameFilterEditControl);

			GenericComboBoxEditState<string> documentNameEditState = ControlPropertiesStruct.GetStringValueForLikeFilterState(ControlNames.DocumentNameFilterEditControl);
			GenericComboBoxEditState<string> fileNameEditState = ControlPropertiesStruct.GetStringValueForLikeFilterState(ControlNames.FileNameFilterEditControl);
			GenericComboBoxEditState<string> contextObjectDescriptionEditState = ControlPropertiesStruct.GetStringValueForLikeFilterState(ControlNames.ContextObjectDescriptionFilterEditControl);

			#region Tworzenie listy stanów

			// EditStates keeps the order of the Add calls. Of these states, only firmNameEditState
			// can be null here.
			this.EditStates = new List<IComboBoxEditState>();
			if (primitiveDocumentKindEditState != null) { this.EditStates.Add(primitiveDocumentKindEditState); }
			if (binaryDataKindEditState != null) { this.EditStates.Add(binaryDataKindEditState); }
			if (firmIDEditState != null) { this.EditStates.Add(firmIDEditState); }
			if (firmNameEditState != null) { this.EditStates.Add(firmNameEditState); }
			if (documentNameEditState != null) { this.EditStates.Add(documentNameEditState); }
			if (fileNameEditState != null) { this.EditStates.Add(fileNameEditState); }
			if (contextObjectDescriptionEditState != null) { this.EditStates.Add(contextObjectDescriptionEditState); }

			#endregion // Tworzenie listy stanów
		}

		#endregion // Constructors
	}

	#endregion // PrimitiveDocumentsFilterSelectorState
}
