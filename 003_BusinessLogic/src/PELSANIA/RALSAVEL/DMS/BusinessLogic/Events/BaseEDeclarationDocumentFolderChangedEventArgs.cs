/*
 * Event data for a change of an e-declaration document folder. The folder is set once in the
 * constructor and is not checked, so it may be null. Handlers can only read it.
 */
using System;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Events
{
	public class BaseEDeclarationDocumentFolderChangedEventArgs : EventArgs
	{
		private BaseEDeclarationDocumentFolder folder;
		public BaseEDeclarationDocumentFolder Folder
		{
			get { return folder; }
			private set { folder = value; }
		}

		public BaseEDeclarationDocumentFolderChangedEventArgs(BaseEDeclarationDocumentFolder folder)
			: base()
		{
			Folder = folder;
		}
	}
}
