/*
 * Declares three event handler delegate types in the standard sender plus typed EventArgs form,
 * for folder, primitive document and document kind changes.
 */
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Events
{
    public delegate void BaseEDeclarationDocumentFolderChangedEventHandler(object sender, BaseEDeclarationDocumentFolderChangedEventArgs e);
    public delegate void BasePrimitiveDocumentChangedEventHandler(object sender, BasePrimitiveDocumentChangedEventArgs e);
    public delegate void BasePrimitiveDocumentKindChangedEventHandler(object sender, BasePrimitiveDocumentKindChangedEventArgs e);
}
