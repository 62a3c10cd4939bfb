/*
 * Declares a read-only contract over a parsed e-declaration: its header object, its form code, the
 * name, role and tax ID of two subjects, an optional year, optional period bounds and a correction
 * flag.
 */
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
    public interface IEDeclarationDocumentHeaderContainer
    {
        IEDeclarationDocumentHeader GetEDeclarationDocumentHeader();

        string GetEDeclarationFormCode();

        // EDeclarationDocumentExtraData members:

        string GetSubject1Name();

        string GetSubject1Role();

        string GetSubject1TaxID();

        string GetSubject2Name();

        string GetSubject2Role();

        string GetSubject2TaxID();

        int? GetYear();

        System.DateTime? GetPeriodFrom();

        System.DateTime? GetPeriodTo();

        bool GetIsCorrection();
    }
}
