/*
 * Monthly header parser: the period starts on the first day of the month read by PobierzMiesiac in
 * the year from GetYear. The period end is derived from that start, and a missing month or year
 * gives null for both.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special
{
    /// <summary>
    /// Used for documents without namespaces; Vat7_NS covers the namespaced variant.
    /// </summary>
    public class Vat7 : BaseEDeclarationDocumentHeaderParser, IEDeclarationDocumentHeaderParser
    {
        public Vat7(XmlStringNavigator xmlStringNavigator) 
            : base(xmlStringNavigator)
        {
        }

        public override DateTime? GetPeriodFrom()
        {
            var month = this.PobierzMiesiac();

            if (!month.HasValue)
                return (DateTime?)null;

            var year = this.GetYear();

            if (!year.HasValue)
                return (DateTime?)null;

            return DateUtils.GetStartOfMonth(year.Value, month.Value); 
        }

        public override DateTime? GetPeriodTo()
        {
            // Reuses GetPeriodFrom, so the end falls in the same month and is affected by the same
            // missing-value cases.
            return DateUtils.GetEndOfMonth(this.GetPeriodFrom());
        }        
    }
}
