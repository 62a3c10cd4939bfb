/*
 * Empty marker interface that declares no members for implementers to provide.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers
{
    public interface IBaseEDeclarationDocumentFoldersHolder
    {
    }
}
