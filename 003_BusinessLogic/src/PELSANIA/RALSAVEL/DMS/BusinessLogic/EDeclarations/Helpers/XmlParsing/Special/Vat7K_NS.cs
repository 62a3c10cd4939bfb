/*
 * Quarterly parser for namespaced documents; the namespace manager is passed to the base class,
 * which does the header reads. Both period methods read the quarter and year separately and return
 * null as soon as either is missing, so the start and end always refer to the same quarter.
 */
using System;
using System.Xml;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special
{
    public class Vat7K_NS : BaseNamespaceEDeclarationDocumentHeaderParser, IEDeclarationDocumentHeaderParser
    {
        public Vat7K_NS(XmlStringNavigator xmlStringNavigator, XmlNamespaceManager documentNamespaceManager) 
            : base(xmlStringNavigator, documentNamespaceManager)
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
