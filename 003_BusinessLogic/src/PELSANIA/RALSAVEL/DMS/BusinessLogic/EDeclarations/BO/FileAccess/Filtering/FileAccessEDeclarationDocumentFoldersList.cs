/*
 * Specialises the base folder list so that each folder it creates is a
 * FileAccessEDeclarationDocumentFolder. The base class decides when CreateNewFolder runs; this
 * subclass only picks the concrete folder type.
 */
using Csla;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering
{
    public class FileAccessEDeclarationDocumentFoldersList : BaseEDeclarationDocumentFoldersList
    {
        /// <summary>
        /// Both arguments go straight to the base constructor, and this subclass keeps no state of
        /// its own.
        /// </summary>
        public FileAccessEDeclarationDocumentFoldersList(
            BaseEDeclarationDocumentFoldersHolder foldersHolder,
            BaseEDeclarationDocumentFolder relatedFolder)
            : base(foldersHolder, relatedFolder)
        {

        }

        protected override BaseEDeclarationDocumentFolder CreateNewFolder(
            EnumEDeclarationDocumentFolder eDeclarationDocumentFolderID,
            EnumEDeclarationDocumentFolder? parentEDeclarationDocumentFolderID,
            string folderName)
        {
            // The new folder gets this list's FoldersHolder and this list as its owning list, so
            // it stays tied to the same holder.
            return new FileAccessEDeclarationDocumentFolder(this.FoldersHolder, this, eDeclarationDocumentFolderID, parentEDeclarationDocumentFolderID, folderName);
        }
    }
}
