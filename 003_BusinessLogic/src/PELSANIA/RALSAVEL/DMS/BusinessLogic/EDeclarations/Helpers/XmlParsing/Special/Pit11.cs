using System;
using System.Diagnostics.CodeAnalysis;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special
{
    /// <summary>
    /// Klasa zawiera przeci¹¿ania metod bazowych dla PIT11 od 1 stycznia 2010r
    /// </summary>
    public class Pit11 : BaseEDeclarationDocumentHeaderParser, IEDeclarationDocumentHeaderParser
    {
        /// <summary>
        /// Applies the form-variant rule below to a document without a namespace manager.
        /// </summary>
        public Pit11(XmlStringNavigator xmlStringNavigator) 
            : base(xmlStringNavigator)
        {
        }

        /// <summary>
        /// Metoda przeci¹¿ona dla typów deklaracji majacych ten sam opis okresu rozliczeniowego
        /// </summary>
        public override Int32? GetYear()
        {
            // local-name() matches the header regardless of namespace or prefix. ValueAsInt throws
            // when the variant text is not an integer, and nothing here catches it. A missing
            // variant node takes the else branch.
            var nodes = this.XmlParser.DocumentPathNavigator.SelectSingleNode("//*[local-name() = 'Naglowek']/*[local-name() = 'WariantFormularza']");
            // Variants below 18 take the year from the period start, for example a start in 2009
            // gives 2009. Variants from 18 upward, or with no variant, use the base year.
            if (nodes != null && nodes.ValueAsInt < 18)
            {
                var periodFrom = base.GetPeriodFrom();
                return periodFrom == null ? (Int32?)null : periodFrom.Value.Year;
            }
            else
            {
                return base.GetYear();
            }            
        }

        /// <summary>
        /// Metoda przeci¹¿ona dla typów deklaracji majacych ten sam opis okresu rozliczeniowego
        /// </summary>
        /// <returns>Data pocz¹tku wyliczonego ze ...</returns>        
        public override DateTime? GetPeriodFrom()
        {
            var nodes = this.XmlParser.DocumentPathNavigator.SelectSingleNode("//*[local-name() = 'Naglowek']/*[local-name() = 'WariantFormularza']");
            // Variants below 18 keep the base period start. Otherwise the period is the whole base
            // year, starting on its first day.
            if (nodes != null && nodes.ValueAsInt < 18)
            {
                return base.GetPeriodFrom();
            }
            else
            {
                var year = base.GetYear();
                return year == null ? (DateTime?)null : DateUtils.GetStartOfYear(year.Value);                
            }
        }

        /// <summary>
        /// Metoda przeci¹¿ona dla typów deklaracji majacych ten sam opis okresu rozliczeniowego
        /// </summary>
        public override DateTime? GetPeriodTo()
        {
            var nodes = this.XmlParser.DocumentPathNavigator.SelectSingleNode("//*[local-name() = 'Naglowek']/*[local-name() = 'WariantFormularza']");
            // Mirrors GetPeriodFrom: the base period end below variant 18, otherwise the last day
            // of the base year.
            if (nodes != null && nodes.ValueAsInt < 18)
            {
                return base.GetPeriodTo();
            }
            else
            {
                var year = base.GetYear();
                return year == null ? (DateTime?)null : DateUtils.GetEndOfYear(year.Value);                
            }
        }        
    }
}
