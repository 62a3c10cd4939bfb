/*
 * Monthly parser for namespaced documents: the period start is built from month and year, and the
 * end is derived from that start. GetSubject1Name reads the first subject's full name with a path
 * that matches elements by local name only, so any namespace prefix fits.
 */
using System;
using System.Xml;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special
{
    public class Vat7_NS : BaseNamespaceEDeclarationDocumentHeaderParser, IEDeclarationDocumentHeaderParser
    {
        public Vat7_NS(XmlStringNavigator xmlStringNavigator, XmlNamespaceManager documentNamespaceManager) 
            : base(xmlStringNavigator, documentNamespaceManager)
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
            // Depends on GetPeriodFrom, so no month or no year also means no period end.
            return DateUtils.GetEndOfMonth(this.GetPeriodFrom());
        }

        public override string GetSubject1Name()
        {
            // Returns InnerXml rather than Value, so characters such as "&" come back escaped. If
            // the element is missing, SelectSingleNode returns null and this line throws.
            return XmlParser.DocumentPathNavigator.SelectSingleNode("//*[local-name()='Deklaracja']/*[local-name()='Podmiot1']/*[local-name()='OsobaNiefizyczna']/*[local-name()='PelnaNazwa']").InnerXml;
        }
    }
}
