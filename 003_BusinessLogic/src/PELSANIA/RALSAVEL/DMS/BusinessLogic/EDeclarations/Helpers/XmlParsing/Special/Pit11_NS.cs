using System;
using System.Xml;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special
{
    public class Pit11_NS : BaseNamespaceEDeclarationDocumentHeaderParser
    {
        public Pit11_NS(XmlStringNavigator xmlStringNavigator, XmlNamespaceManager documentNamespaceManager)
            : base(xmlStringNavigator, documentNamespaceManager)
        {

        }

        /// <summary>
        /// The period spans the whole year returned by GetYear, e.g. 2020 gives the start and end
        /// of 2020. With no year, both bounds are null.
        /// </summary>
        public override DateTime? GetPeriodFrom()
        {
            int? year = this.GetYear();
            return (year == null) ? null : (DateTime?)DateUtils.GetStartOfYear(year.Value);
        }

        public override DateTime? GetPeriodTo()
        {
            int? year = this.GetYear();
            return (year == null) ? null : (DateTime?)DateUtils.GetEndOfYear(year.Value);
        }
    }
}
