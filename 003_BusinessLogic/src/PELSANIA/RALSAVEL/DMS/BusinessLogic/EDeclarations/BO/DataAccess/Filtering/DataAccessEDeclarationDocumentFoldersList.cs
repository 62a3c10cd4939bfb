/*
 * The database-backed folder list creates DataAccess folders for new names and sets each added
 * folder's parent list before appending it. The base class supplies the rest.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using System;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess.Filtering
{
	[Serializable]
	public class DataAccessEDeclarationDocumentFoldersList : BaseEDeclarationDocumentFoldersList
	{
		public DataAccessEDeclarationDocumentFoldersList(BaseEDeclarationDocumentFoldersHolder foldersHolder, BaseEDeclarationDocumentFolder relatedFolder)
			: base(foldersHolder, relatedFolder)
		{
		}

		#region implemented abstract members of BaseEDeclarationDocumentFoldersList
		protected override BaseEDeclarationDocumentFolder CreateNewFolder(EnumEDeclarationDocumentFolder eDeclarationDocumentFolderID, EnumEDeclarationDocumentFolder? parentEDeclarationDocumentFolderID, string folderName)
		{
			return new DataAccessEDeclarationDocumentFolder(this.FoldersHolder, this, eDeclarationDocumentFolderID, parentEDeclarationDocumentFolderID, folderName);
		}

		/// <summary>
		/// Folders of any other type become null through the cast. The base overload then adds
		/// nothing and returns null, so this list only ever holds DataAccess folders.
		/// </summary>
		public override BaseEDeclarationDocumentFolder AddNewFolder(BaseEDeclarationDocumentFolder folder)
		{
			DataAccessEDeclarationDocumentFolder dataAccessEDeclarationDocumentFolder = folder as DataAccessEDeclarationDocumentFolder;
			if (dataAccessEDeclarationDocumentFolder != null)
			{
				dataAccessEDeclarationDocumentFolder.SetParentFoldersList(this);
			}

			return base.AddNewFolder(dataAccessEDeclarationDocumentFolder);
		}
		#endregion implemented abstract members of BaseEDeclarationDocumentFoldersList
	}
}
