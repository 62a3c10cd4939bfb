/*
 * For yearly declarations the period covers the whole year named in Rok, from DateUtils' start of
 * year to its end of year. Both bounds are null when Rok is absent.
 */
using System;
using System.Xml.XPath;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special
{
	public class YearEDeclarationDocumentHeaderParser : BaseEDeclarationDocumentHeaderParser
	{
		public YearEDeclarationDocumentHeaderParser(XmlStringNavigator xmlStringNavigator)
			: base(xmlStringNavigator)
		{
		}

		public override DateTime? GetPeriodFrom()
		{
			int? year = base.GetYear();
			return year.HasValue ? DateUtils.GetStartOfYear(year.Value) : (DateTime?)null;
		}

		public override DateTime? GetPeriodTo()
		{
			int? year = base.GetYear();
			return year.HasValue ? DateUtils.GetEndOfYear(year.Value) : (DateTime?)null;
		}
	}
}
