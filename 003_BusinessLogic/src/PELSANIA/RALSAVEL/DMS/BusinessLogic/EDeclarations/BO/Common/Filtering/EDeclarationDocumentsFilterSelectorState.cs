/*
 * Builds the filter state for a paged list of e-declaration documents: two combo box filters, one
 * for the document folder and one for the firm, whose selections become SQL parameters in
 * AddStateParameters. The nested FilteringHelper wires a layout pager state manager to this code.
 * It sets a refresh handler and a page selector callback, calls EnsureInitialize, and then
 * installs a freshly built default sort state and filter state. The constructor reads its folder
 * and firm choices from the manager's parent model section and main state, so the manager must
 * already be attached to them. ControlNames links the edit states built in the constructor to the
 * lookups made when parameters are added.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.Events;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;

using Csla;

using DbH = PELSANIA.RALSAVEL.DMS.Common.DbHelpers.MsSqlHelper;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering
{
	[Serializable()]
	public class EDeclarationDocumentsFilterSelectorState : BaseCommonFilterSelectorState
	{
		#region Internal Structures

		#region FilteringHelper

		public static class FilteringHelper
		{
			/// <summary>
			/// Does nothing when the manager is null. The refresh handler and the page selector
			/// callback are assigned before EnsureInitialize, so they are already in place while it
			/// runs.
			/// </summary>
			public static void EnsureLayoutPagerStateManager(ILayoutPagerStateManager layoutPagerStateManager, ILayoutPagerControl layoutPagerControl)
			{
				if (layoutPagerStateManager != null)
				{
					layoutPagerStateManager.RefreshingLayoutPagerStateManagerEventCaller =
					  new EventHandler<GenericEventArgs<RefreshingLayoutPagerStateManagerEventArgsValue>>(LayoutPagerStateManager_Refreshing);

					layoutPagerStateManager.EnsurePageSelectorStateCaller = EnsurePageSelectorState;

					layoutPagerStateManager.EnsureInitialize(layoutPagerControl);

					// Every call here installs new default sort and filter states, because
					// EnsureStates passes null to both builders and so replaces any states the
					// manager already held.
					EnsureStates(layoutPagerStateManager);

					layoutPagerControl.SetTestMessagesVisible(
					  ApplicationLauncherVeryAdvancedOption.ShowLayoutPagerTestMessages);
				}
			}

			private static void EnsureStates(ILayoutPagerStateManager layoutPagerStateManager)
			{
				layoutPagerStateManager.SetSortSelectorState(EnsureSortSelectorState(null));
				layoutPagerStateManager.SetFilterSelectorState(EnsureFilterSelectorState(layoutPagerStateManager, null));
			}


			/// <summary>
			/// Acts only while Started is false, and stores the result of StartEnsureRefreshAllTask
			/// in Started. When RunInCurrentThread is requested, the task synchronizer flag is set
			/// only around the start call and then set back to false. This handler relies on the
			/// parent model section implementing IHasTaskSynchronizer.
			/// </summary>
			private static void LayoutPagerStateManager_Refreshing(object sender, GenericEventArgs<RefreshingLayoutPagerStateManagerEventArgsValue> e)
			{
				if (!e.Value.Started)
				{
				  if (e.Value.LayoutPagerStateManager != null)
				  {
				    if (e.Value.RunInCurrentThread)
				    {
				      ((IHasTaskSynchronizer)(e.Value.LayoutPagerStateManager.ParentModelSection)).TaskSynchronizer.RunInCurrentThread = true;
				    }

				    e.Value.Started = e.Value.LayoutPagerStateManager.ParentModelSection.StartEnsureRefreshAllTask();

				    if (e.Value.RunInCurrentThread)
				    {
				        ((IHasTaskSynchronizer)(e.Value.LayoutPagerStateManager.ParentModelSection)).TaskSynchronizer.RunInCurrentThread = false;
				    }
				  }
				}
			}

			/// <summary>
			/// Creates a CommonPageSelectorState when none is given. The page size comes from the
			/// page size combo of the manager's sort state, or from a new default sort state if the
			/// manager has none. The items count is copied as given, so passing 250 sets ItemsCount
			/// to 250.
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
			/// An existing sort state is returned unchanged. Otherwise a default state is built and
			/// the first column and the first order item are selected.
			/// </summary>
			private static ISortSelectorState EnsureSortSelectorState(ISortSelectorState sortSelectorState)
			{
				if (sortSelectorState == null)
				{
					CommonSortSelectorState commonSortSelectorState = new CommonSortSelectorState();

					// Item values are the column identifiers offered for sorting. The first item
					// has a null value and is labelled as the default sort column, so a new state
					// starts with no explicit column.
					commonSortSelectorState.ColumnEditState = new GenericComboBoxEditState<string>(null, null, new List<IGenericComboBoxEditItem<string>>()
					{
						new GenericComboBoxEditItem<string>(null, "-- Domyślna kolumna sortowania --"),

						new GenericComboBoxEditItem<string>("ID_DOKUMENTU_PODSTAWOWEGO", "ID dokumentu podstawowego"),

						new GenericComboBoxEditItem<string>("DATA_UTWORZENIA", "Data utworzenia"),
						new GenericComboBoxEditItem<string>("DATA_MODYFIKACJI", "Data modyfikacji"),
						new GenericComboBoxEditItem<string>("NAZWA_PLIKU", "Nazwa pliku"),
						new GenericComboBoxEditItem<string>("ID_FIRMY", "ID firmy"),
						new GenericComboBoxEditItem<string>("KOD_FORMULARZA", "Kod formularza"),
						new GenericComboBoxEditItem<string>("ROK", "Rok"),
						new GenericComboBoxEditItem<string>("IDENTYFIKATOR_PODATKOWY_PODMIOTU_1", "Identyfikator podatkowy podmiotu 1"),
						new GenericComboBoxEditItem<string>("IDENTYFIKATOR_PODATKOWY_PODMIOTU_2", "Identyfikator podatkowy podmiotu 2")
					});

					sortSelectorState = commonSortSelectorState;

					sortSelectorState.ColumnEditState.SelectedItemValue = sortSelectorState.ColumnEditState.Items.First().Value;
					sortSelectorState.OrderEditState.SelectedItemValue = sortSelectorState.OrderEditState.Items.First().Value;
				}

				return sortSelectorState;
			}

			/// <summary>
			/// Returns the given state when there is one. Otherwise it builds this filter state for
			/// the manager, which is the case on every call from EnsureStates.
			/// </summary>
			private static IFilterSelectorState EnsureFilterSelectorState(ILayoutPagerStateManager layoutPagerStateManager, IFilterSelectorState filterSelectorState)
			{
				if (filterSelectorState == null)
				{
					filterSelectorState = new EDeclarationDocumentsFilterSelectorState(layoutPagerStateManager);
				}

				return filterSelectorState;
			}


			#endregion
		}

		#region ControlNames

		/// <summary>
		/// These names are given to the edit states in the constructor and looked up again in
		/// AddStateParameters, so the two uses must stay the same.
		/// </summary>
		private static class ControlNames
		{
			public const string EDeclarationDocumentFolderFilterEditControl = "EDeclarationDocumentFolderFilterEditControl";
			public const string FirmIDFilterEditControl = "FirmIDFilterEditControl";
		}

		#endregion

		#endregion


		public override void AddStateParameters(SqlCommand sqlCmd)
		{
			IComboBoxEditState edeclarationDocumentFolderEditState = TryGetComboBoxEditStateByControlName(ControlNames.EDeclarationDocumentFolderFilterEditControl);

			if (edeclarationDocumentFolderEditState != null)
			{
				// Turns the nullable int selection into the folder enum; a null selection stays
				// null.
				EnumEDeclarationDocumentFolder? eDeclarationDocumentFolder = DbH.GetNullableStructAsNullableEnumValue<int, EnumEDeclarationDocumentFolder>(edeclarationDocumentFolderEditState.SelectedItemValue);

				if (eDeclarationDocumentFolder != null)
				{
					DbH.AddParameter(sqlCmd, "@ID_FOLDERU_DOKUMENTU_EDEKLARACJA", System.Data.SqlDbType.Int, (int)eDeclarationDocumentFolder.Value);
				}
			}

			IComboBoxEditState firmIDEditState = TryGetComboBoxEditStateByControlName(ControlNames.FirmIDFilterEditControl);

			if (firmIDEditState != null)
			{
				decimal? firmID = DbH.GetNullableStructValue<decimal>(firmIDEditState.SelectedItemValue);

				if (firmID != null)
				{
				  // The firm ID is sent as decimal with precision 18 and scale 0.
				  DbH.AddParameter<decimal>(sqlCmd, "@ID_FIRMY", System.Data.SqlDbType.Decimal, 18, 0, firmID);
				}
			}
		}


		/// <summary>
		/// Gets the folder source, the permissions holder and the context object filter from the
		/// manager's parent model section and its main state.
		/// </summary>
		public EDeclarationDocumentsFilterSelectorState(ILayoutPagerStateManager layoutPagerStateManager)
		{
			var parentModelSection = layoutPagerStateManager.ParentModelSection as BaseEDeclarationDocumentFoldersHolder;

			var dictionariesHolder = layoutPagerStateManager.ParentModelSection.ParentMainState.DictionariesHolder as BaseDictionariesHolder;
			var permissionsDependenciesHolder = layoutPagerStateManager.ParentModelSection.ParentMainState.PermissionsDependenciesHolder as BasePermissionsDependenciesHolder;

			var contextObjectFilter = layoutPagerStateManager.ParentModelSection.ParentMainState.RestrictedContextInstanceClone.ContextObjectFilter;

			bool isFilterByFirmID = false;


			// Folders are loaded without their documents, because only their IDs and display names
			// are needed here.
			List<BaseEDeclarationDocumentFolder> rootFoldersList = parentModelSection.GetRootFoldersList(getFoldersDocuments: false).GetTotalFoldersList();

			// Items are keyed by folder ID and sorted by ID in ascending order. The null item is
			// then put at index 0, so it becomes the default selection.
			var eDeclDocumentsFolderItems =
				rootFoldersList.Select(folder => new GenericComboBoxEditItem<int?>(
				new int?((int)folder.EDeclarationDocumentFolderID), folder.DisplayFolderName)).OrderBy(editItem => editItem.Value).ToList<IGenericComboBoxEditItem<int?>>();

			eDeclDocumentsFolderItems.Insert(0, new GenericComboBoxEditItem<int?>(new int?(), "-- Wszystkie --"));


			GenericComboBoxEditState<int?> eDeclDocumentsFolderEditState = new GenericComboBoxEditState<int?>(
				ControlNames.EDeclarationDocumentFolderFilterEditControl, "Folder dokumentów",
				eDeclDocumentsFolderItems);

			eDeclDocumentsFolderEditState.SelectedItemValue = eDeclDocumentsFolderEditState.Items.First().Value;


			string firmIDEditStateLabel = "Firma";

			List<IGenericComboBoxEditItem<decimal?>> firmIDEditItems = null;

			// When the context is restricted to one firm, the list holds only that firm and has no
			// null item, so the firm parameter is always sent. isFilterByFirmID is passed to the
			// edit state in this case.
			if (contextObjectFilter != null && contextObjectFilter.ContextObjectFirmID != null)
			{
				isFilterByFirmID = true;

				decimal firmID = contextObjectFilter.ContextObjectFirmID.Value;

				BaseFirm baseFirm = permissionsDependenciesHolder.GetFirmByFirmID(firmID);

				// If the permissions holder does not know the firm, a placeholder is made that
				// shows the ID as invariant-culture text, and the label is changed to match.
				if (baseFirm == null)
				{
					firmIDEditStateLabel = "ID firmy";

					baseFirm = new BaseFirm(firmID, firmID.ToInvariantCultureString());
				}

				firmIDEditItems = new List<IGenericComboBoxEditItem<decimal?>>()
				{
					new GenericComboBoxEditItem<decimal?>(new decimal?(baseFirm.Value), baseFirm.DisplayText)
				};
			}
			else
			{
				// Without a context firm, every firm in FirmsByFirmID is offered, sorted by
				// display text, with a null item first.
				firmIDEditItems = permissionsDependenciesHolder.FirmsByFirmID.Select(kvp =>
					new GenericComboBoxEditItem<decimal?>(new decimal?(kvp.Value.Value), kvp.Value.DisplayText)).OrderBy(editItem => editItem.DisplayText).ToList<IGenericComboBoxEditItem<decimal?>>();

				firmIDEditItems.Insert(0, new GenericComboBoxEditItem<decimal?>(new decimal?(), "-- Wszystkie --"));
			}

			GenericComboBoxEditState<decimal?> firmIDEditState = new GenericComboBoxEditState<decimal?>(
				isFilterByFirmID, ControlNames.FirmIDFilterEditControl, firmIDEditStateLabel, firmIDEditItems);

			// Selects either the single context firm or the leading null item.
			firmIDEditState.SelectedItemValue = firmIDEditState.Items.First().Value;


			// Edit states are added in the order folder, then firm.
			EditStates = new List<IComboBoxEditState>();

			if (eDeclDocumentsFolderEditState != null)
				EditStates.Add(eDeclDocumentsFolderEditState);
			if (firmIDEditState != null)
				EditStates.Add(firmIDEditState);
		}
	}
}
