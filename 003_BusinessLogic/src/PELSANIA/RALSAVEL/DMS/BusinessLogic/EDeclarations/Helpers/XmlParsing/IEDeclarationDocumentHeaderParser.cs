/*
 * Defines a read-only view of an e-declaration document's header: form code, two subjects each
 * with name, role and tax ID, year, period bounds and a correction flag. It also defines a parser
 * contract that returns this header whole or field by field, together with the signature type and
 * authorization data.
 */
using System;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
    public interface IEDeclarationDocumentHeader
    {
        string EDeclarationFormCode { get; }
        string Subject1Name { get; }
        string Subject1Role { get; }
        string Subject1TaxID { get; }
        string Subject2Name { get; }
        string Subject2Role { get; }
        string Subject2TaxID { get; }
        int? Year { get; }
        DateTime? PeriodFrom { get; }
        DateTime? PeriodTo { get; }
        bool IsCorrection { get; }
    }
    /// <summary>
    /// Extends IDisposable, so each parser instance should be disposed when reading is done, for
    /// example in a using block.
    /// </summary>
    public interface IEDeclarationDocumentHeaderParser : IDisposable
    {
        IEDeclarationDocumentHeader GetEDeclarationDocumentHeader();

        string GetEDeclarationFormCode();
        string GetSubject1Name();
        string GetSubject1Role();
        string GetSubject1TaxID();
        string GetSubject2Name();
        string GetSubject2Role();
        string GetSubject2TaxID();
        int? GetYear();
        DateTime? GetPeriodFrom();
        DateTime? GetPeriodTo();
        bool GetIsCorrection();
        
        EnumEDeclarationSignatureType GetSignatureType();
        AuthorizationData GetAuthorizationData();
    }
}
