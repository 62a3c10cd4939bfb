/*
 * Quarterly header parser: both period ends come from the quarter read by PobierzKwartal and the
 * year from GetYear. Each method reads them itself and returns null if either is missing.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special
{
    public class Vat7K : BaseEDeclarationDocumentHeaderParser, IEDeclarationDocumentHeaderParser
    {
        public Vat7K(XmlStringNavigator xmlStringNavigator) 
            : base(xmlStringNavigator)
        {
        }

        public override DateTime? GetPeriodFrom()
        {
            var quarter = this.PobierzKwartal();

            if (!quarter.HasValue)
                return (DateTime?)null;

            var year = this.GetYear();

            if (!year.HasValue)
                return (DateTime?)null;

            // For example, year 2020 and quarter 2 give the start of the second quarter through
            // DateUtils.GetStartOfQuarter; GetPeriodTo gives that quarter's end.
            return DateUtils.GetStartOfQuarter(year.Value, quarter.Value); 
        }

        public override DateTime? GetPeriodTo()
        {
            var quarter = this.PobierzKwartal();

            if (!quarter.HasValue)
                return (DateTime?)null;

            var year = this.GetYear();

            if (!year.HasValue)
                return (DateTime?)null;

            return DateUtils.GetEndOfQuarter(year.Value, quarter.Value); 
        }        
    }
}
