/*
 * An abstract, bindable list of e-Declaration document folders that also feeds a DevExpress
 * TreeList in virtual mode. Each list keeps the holder it belongs to and the folder that owns it,
 * and that folder is null for the root list. Subclasses decide which concrete folder type
 * CreateNewFolder builds. The name-based AddNewFolder builds a folder through CreateNewFolder and
 * passes it to the folder-based overload, which appends it. The tree callbacks read a node's
 * caption and hand the TreeList each folder's ChildrenFoldersList, so the tree is walked lazily,
 * one level at a time.
 */
using DevExpress.XtraTreeList;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering
{
	[Serializable]
	public abstract class BaseEDeclarationDocumentFoldersList : BindingList<BaseEDeclarationDocumentFolder>, TreeList.IVirtualTreeListData
	{
		/// <summary>
		/// Subclasses return their own folder type, so a list only ever creates folders that match
		/// its data source.
		/// </summary>
		protected abstract BaseEDeclarationDocumentFolder CreateNewFolder(EnumEDeclarationDocumentFolder eDeclarationDocumentFolderID, EnumEDeclarationDocumentFolder? parentEDeclarationDocumentFolderID, string folderName);

		/// <summary>
		/// The holder is not serialized, so FoldersHolder is null on a deserialized list until
		/// something assigns it again.
		/// </summary>
		[NonSerialized]
		private BaseEDeclarationDocumentFoldersHolder foldersHolder;

		protected BaseEDeclarationDocumentFoldersHolder FoldersHolder { get { return foldersHolder; } private set { foldersHolder = value; } }

		private BaseEDeclarationDocumentFolder relatedFolder;

		public BaseEDeclarationDocumentFolder RelatedFolder { get { return this.relatedFolder; } private set { this.relatedFolder = value; } }

		protected BaseEDeclarationDocumentFoldersList(BaseEDeclarationDocumentFoldersHolder foldersHolder, BaseEDeclarationDocumentFolder relatedFolder)
		{
			#region Check arguments
			if (foldersHolder == null)
				throw new ArgumentNullException("Argument foldersHolder jest wymagany.");
			#endregion Check arguments

			this.FoldersHolder = foldersHolder;
			this.RelatedFolder = relatedFolder;
		}

		public virtual BaseEDeclarationDocumentFolder AddNewFolder(BaseEDeclarationDocumentFolder folder)
		{
			if (folder != null)
			{
				this.Add(folder);
			}

			return folder;
		}

		public virtual BaseEDeclarationDocumentFolder AddNewFolder(EnumEDeclarationDocumentFolder eDeclarationDocumentFolderID, string folderName)
		{
			// A new folder's parent ID is the ID of the folder that owns this list, or null when
			// this is the root list. The parent IDs stored on folders therefore always match their
			// position in the tree.
			return this.AddNewFolder(this.CreateNewFolder(eDeclarationDocumentFolderID, this.RelatedFolder != null ? (EnumEDeclarationDocumentFolder?)this.RelatedFolder.EDeclarationDocumentFolderID : null, folderName));
		}

		internal void RefreshCaption()
		{
			// A root list has no owning folder, so the call does nothing there.
			if (this.RelatedFolder != null)
			{
				this.RelatedFolder.RefreshCaption(true);
			}
		}

		/// <summary>
		/// Builds the list as this level's folders first, then each child's whole subtree in turn.
		/// For example, with root [A, B], A holding [C], C holding [E] and B holding [D], the
		/// result is [A, B, C, E, D].
		/// </summary>
		public virtual List<BaseEDeclarationDocumentFolder> GetTotalFoldersList()
		{
			List<BaseEDeclarationDocumentFolder> totalFoldersList = new List<BaseEDeclarationDocumentFolder>();

			totalFoldersList.AddRange(this);
			foreach (BaseEDeclarationDocumentFolder childEDeclarationDocumentFolder in this)
			{
				totalFoldersList.AddRange(childEDeclarationDocumentFolder.ChildrenFoldersList.GetTotalFoldersList());
			}

			return totalFoldersList;
		}

		//Get the values
		public void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info)
		{
			// Nodes of any other type leave CellData unset, and only the caption case in the
			// switch fills a cell.
			if (info.Node is BaseEDeclarationDocumentFolder)
			{
				var nodeData = info.Node as BaseEDeclarationDocumentFolder;

				switch (info.Column.Caption)
				{
					case "":
						info.CellData = nodeData.Caption;
						break;
				}
			}
		}

		public void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info)
		{
			var node = info.Node as BaseEDeclarationDocumentFolder;
			info.Children = node.ChildrenFoldersList;
		}

		public void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info)
		{
		}
	}
}
