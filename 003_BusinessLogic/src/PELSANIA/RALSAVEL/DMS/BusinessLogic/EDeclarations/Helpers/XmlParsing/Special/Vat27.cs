/*
 * For this form the period comes from the Miesiac and Rok header fields instead of OkresOd and
 * OkresDo. The start is the first day of that month and the end is the end of the same month. A
 * missing month or year gives a null start.
 */
using System;
using System.Xml.XPath;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special
{
	public class Vat27 : BaseEDeclarationDocumentHeaderParser
	{
		public Vat27(XmlStringNavigator xmlStringNavigator)
			: base(xmlStringNavigator)
		{
		}

		public override DateTime? GetPeriodFrom()
		{
			int? month = this.PobierzMiesiac();
			if(!month.HasValue) return null;

			int? year = GetYear();
			if(!year.HasValue) return null;

			return DateUtils.GetStartOfMonth(year.Value, month.Value);
		}

		public override DateTime? GetPeriodTo()
		{
			return DateUtils.GetEndOfMonth(GetPeriodFrom());
		}
	}
}
