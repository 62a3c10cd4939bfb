using System;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System.Xml;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special
{
    /// <summary>
    /// Header parser for namespaced annual declarations. The period is always the whole calendar
    /// year of the declared year.
    /// </summary>
    public class YearNamespaceEDeclarationDocumentHeaderParser : BaseNamespaceEDeclarationDocumentHeaderParser, IEDeclarationDocumentHeaderParser
    {
        public YearNamespaceEDeclarationDocumentHeaderParser(XmlStringNavigator xmlStringNavigator, XmlNamespaceManager documentNamespaceManager)
            : base(xmlStringNavigator, documentNamespaceManager)
        { }

        /// <summary>
        /// Metoda przeci¹¿ona dla typów deklaracji majacych ten sam opis okresu rozliczeniowego
        /// </summary>
        /// <returns>Data pocz¹tku wyliczonego ze ...</returns>        
        public override DateTime? GetPeriodFrom()
        {
            // Only the year is read, so a missing year gives a null period and any month or
            // quarter fields are ignored.
            var year = base.GetYear();

            return year.HasValue ? DateUtils.GetStartOfYear(year.Value) : (DateTime?)null;
        }

        /// <summary>
        /// Metoda przeci¹¿ona dla typów deklaracji majacych ten sam opis okresu rozliczeniowego
        /// </summary>
        public override DateTime? GetPeriodTo()
        {
            // The last day of the same year that GetPeriodFrom uses.
            var year = base.GetYear();

            return year.HasValue ? DateUtils.GetEndOfYear(year.Value) : (DateTime?)null;
        }

    }
}
