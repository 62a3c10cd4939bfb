/*
 * Builds the database-backed folder tree and its documents for the e-Declaration views. The first
 * GetRootFoldersList call loads every folder row and registers each folder by ID. It then links
 * the folders into a tree by grouping them under their parent IDs, and can also fill each folder's
 * documents. Documents come from one database query whose rows are grouped by folder ID in
 * GetPrefilteredDataSource. EnsureGetFoldersDocuments then hands each folder its own rows.
 * Workflow status types are likewise read from a table and mapped row by row.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess.Filtering
{
	[Serializable]
	public class DataAccessEDeclarationDocumentFoldersHolder : BaseEDeclarationDocumentFoldersHolder
	{
		internal DataAccessEDeclarationDocumentFoldersHolder(MainState parentMainState)
			: base(parentMainState)
		{
		}

		#region Filtering subroutines
		/// <summary>
		/// One status-type object is built per row of the status-type table, typed as the base
		/// class for callers.
		/// </summary>
		protected override List<BaseEDeclarationDocumentWorkflowStatusType> GetEDeclarationDocumentWorkflowStatusTypesList()
		{
			DataTable eDeclarationDocumentWorkflowStatusTypesDataTable = EDeclarationDocumentDbHelper.GetEDeclarationDocumentWorkflowStatusTypesDataTable(this.ParentMainState.RestrictedContextInstanceClone);
			return eDeclarationDocumentWorkflowStatusTypesDataTable.AsEnumerable().Select(dataRow => new DataAccessEDeclarationDocumentWorkflowStatusType(dataRow) as BaseEDeclarationDocumentWorkflowStatusType).ToList();
		}

		public override BaseEDeclarationDocumentFoldersList GetRootFoldersList(bool getFoldersDocuments)
		{
			// The tree is built once and cached, so getFoldersDocuments only takes effect on the
			// call that builds it.
			if (rootFoldersList == null)
			{
				rootFoldersList = new DataAccessEDeclarationDocumentFoldersList(this, null);

				DataTable folderDataTable = EDeclarationDocumentDbHelper.GetEDeclarationDocumentFoldersDataTable(this.ParentMainState.RestrictedContextInstanceClone);

				// Folders are sorted by parent ID, then by ID. Nullable values sort nulls first,
				// so root folders come first and each parent's children form one contiguous run.
				List<DataAccessEDeclarationDocumentFolder> eDeclarationDocumentFoldersToInsertList = folderDataTable.AsEnumerable().Select(dataRow => new DataAccessEDeclarationDocumentFolder(this, null, dataRow)).OrderBy(eDeclarationDocumentFolder => eDeclarationDocumentFolder.ParentEDeclarationDocumentFolderID).ThenBy(eDeclarationDocumentFolder => eDeclarationDocumentFolder.EDeclarationDocumentFolderID).ToList();
				// The dictionary is rebuilt before any linking, so every parent can be looked up
				// by ID during the loop below. A duplicate folder ID makes Add throw.
				this.EDeclarationDocumentFoldersByEDeclarationDocumentFolderID.Clear();
				foreach (DataAccessEDeclarationDocumentFolder eDeclarationDocumentFolder in eDeclarationDocumentFoldersToInsertList)
				{
					this.EDeclarationDocumentFoldersByEDeclarationDocumentFolderID.Add(eDeclarationDocumentFolder.EDeclarationDocumentFolderID, eDeclarationDocumentFolder);
				}

				// The loop starts with a null parent ID and the root list as its target. The
				// leading null-parent folders therefore go straight into the root list, with no
				// lookup.
				BaseEDeclarationDocumentFolder levelParentFolder = null;
				EnumEDeclarationDocumentFolder? levelParentEDeclarationDocumentFolderID = null;
				DataAccessEDeclarationDocumentFoldersList levelParentChildFoldersList = rootFoldersList as DataAccessEDeclarationDocumentFoldersList;
				foreach (DataAccessEDeclarationDocumentFolder eDeclarationDocumentFolder in eDeclarationDocumentFoldersToInsertList)
				{
					// The parent is looked up only when the parent ID changes. For example, sorted
					// folders with parents (null, null, 1, 1, 3) put the first two in the root
					// list. The next two go under folder 1 after one lookup, and the last goes
					// under folder 3.
					if (levelParentEDeclarationDocumentFolderID != eDeclarationDocumentFolder.ParentEDeclarationDocumentFolderID)
					{
						levelParentEDeclarationDocumentFolderID = eDeclarationDocumentFolder.ParentEDeclarationDocumentFolderID;
						levelParentFolder = this.GetFolderByEDeclarationDocumentFolderID(levelParentEDeclarationDocumentFolderID);
						levelParentChildFoldersList = levelParentFolder != null ? levelParentFolder.ChildrenFoldersList as DataAccessEDeclarationDocumentFoldersList : null;
					}

					if (levelParentChildFoldersList != null)
					{
						levelParentChildFoldersList.AddNewFolder(eDeclarationDocumentFolder);
					}
					else
					{
						// A parent ID that yields no folder, or a child list of another type,
						// stops the build with this exception.
						throw new ApplicationException("Nie udało się znaleźć kolekcji węzłów levelParentChildFoldersList. Należy zweryfikować poprawność danych słownikowych oraz algorytm wypełniania drzewa folderów.");
					}
				}

				if (getFoldersDocuments)
				{
					this.EnsureGetFoldersDocuments();
				}
			}

			return rootFoldersList;
		}

		protected override void EnsureGetFoldersDocuments()
		{
			BaseEDeclarationDocumentsList folderDocumentsList = null;
			// The tree is flattened so that every folder at any depth is visited. The list
			// returned by each call is discarded: the calls are made for the documents they cache
			// on each folder.
			List<BaseEDeclarationDocumentFolder> foldersList = this.rootFoldersList.GetTotalFoldersList();
			Dictionary<EnumEDeclarationDocumentFolder, List<DataRow>> prefilteredDataSource = this.GetPrefilteredDataSource();
			if (prefilteredDataSource != null)
			{
				foreach (BaseEDeclarationDocumentFolder eDeclarationDocumentFolder in foldersList)
				{
					List<DataRow> folderDataRows = this.GetFolderDataRows(prefilteredDataSource, eDeclarationDocumentFolder.EDeclarationDocumentFolderID);
					folderDocumentsList = eDeclarationDocumentFolder.GetFolderDocumentsList(folderDataRows);
				}
			}
			else
			{
				foreach (BaseEDeclarationDocumentFolder eDeclarationDocumentFolder in foldersList)
				{
					folderDocumentsList = eDeclarationDocumentFolder.FolderDocumentsList;
				}
			}
		}

		public override Dictionary<EnumEDeclarationDocumentFolder, List<DataRow>> GetPrefilteredDataSource()
		{
			// Documents are fetched in one query with the holder's pager state, and the rows are
			// then grouped by folder ID. For example, rows for folders X, Y, X give {X: [row1,
			// row3], Y: [row2]}.
			Dictionary<EnumEDeclarationDocumentFolder, List<DataRow>> prefilteredDataSource = new Dictionary<EnumEDeclarationDocumentFolder, List<DataRow>>();
			bool isManuallRealized = false;

			DataTable documentsDbDataTable = EDeclarationDocumentDbHelper.GetEDeclarationDocumentsDataTable(this.ParentMainState.RestrictedContextInstanceClone, LayoutPagerStateManager, isManuallRealized, null, null);

			foreach (DataRow documentDataRow in documentsDbDataTable.Rows)
			{
				EnumEDeclarationDocumentFolder? documentEDeclarationDocumentFolderID = DataAccessEDeclarationDocument.GetEDeclarationDocumentFolderIDFromDataRow(documentDataRow);

				// Rows without a folder ID are left out of every group.
				if (documentEDeclarationDocumentFolderID.HasValue)
				{
					List<DataRow> dataRows = null;

					if (!prefilteredDataSource.ContainsKey(documentEDeclarationDocumentFolderID.Value))
					{
						dataRows = new List<DataRow>();
						prefilteredDataSource.Add(documentEDeclarationDocumentFolderID.Value, dataRows);
					}
					else
					{
						dataRows = prefilteredDataSource[documentEDeclarationDocumentFolderID.Value];
					}

					dataRows.Add(documentDataRow);
				}
			}

			return prefilteredDataSource;
		}
		#endregion Filtering subroutines
	}
}
