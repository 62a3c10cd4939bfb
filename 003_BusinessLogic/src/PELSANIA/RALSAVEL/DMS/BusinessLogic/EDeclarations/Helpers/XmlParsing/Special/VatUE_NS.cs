namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special
{
    using System;
    using System.Xml;
    using PELSANIA.RALSAVEL.DMS.Common.Helpers;

    /// <summary>
    /// Namespace-aware VAT-UE header parser with the same period and correction rules as VatUE.
    /// </summary>
    public class VatUE_NS : BaseNamespaceEDeclarationDocumentHeaderParser
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VatUE_NS"/> class.
        /// </summary>
        /// <param name="xmlStringNavigator">The XML string navigator.</param>
        /// <param name="documentNamespaceManager">The doc namespace manager.</param>
        public VatUE_NS(XmlStringNavigator xmlStringNavigator, XmlNamespaceManager documentNamespaceManager)
            : base(xmlStringNavigator, documentNamespaceManager)
        {
        }

        /// <summary>
        /// Gets the period from.
        /// </summary>
        public override DateTime? GetPeriodFrom()
        {
            int? rok = GetYear();

            if (!rok.HasValue)
            {
                return null;
            }
            int? kwartal = PobierzKwartal();
            int? miesiac = PobierzMiesiac();

            // A missing year returns null before the quarter and month are read. Missing both
            // quarter and month also yields null.
            if (!kwartal.HasValue && !miesiac.HasValue)
            {
                return null;
            }
            // The month is used only when no quarter is present. When both exist, the quarter
            // wins.
            if (!kwartal.HasValue)
            {
                return DateUtils.GetStartOfMonth(rok.Value, miesiac.Value);
            }
            return DateUtils.GetStartOfQuarter(rok.Value, kwartal.Value);
        }

        /// <summary>
        /// Gets the period to.
        /// </summary>
        public override DateTime? GetPeriodTo()
        {
            int? rok = GetYear();

            if (!rok.HasValue)
            {
                return null;
            }
            int? kwartal = PobierzKwartal();
            int? miesiac = PobierzMiesiac();

            if (!kwartal.HasValue && !miesiac.HasValue)
            {
                return null;
            }
            // Uses the same quarter-over-month choice as GetPeriodFrom, so the two ends never mix
            // a quarter and a month.
            if (!kwartal.HasValue)
            {
                return DateUtils.GetEndOfMonth(rok.Value, miesiac.Value);
            }
            return DateUtils.GetEndOfQuarter(rok.Value, kwartal.Value);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is correction.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is correction; otherwise, <c>false</c>.
        /// </returns>
        public override bool GetIsCorrection()
        {
            var formName = GetEDeclarationFormCode();
            // VAT-UEK is always a correction, regardless of what the base parser would report.
            // Other form codes defer to it.
            if (formName == "VAT-UEK")
            {
                return true;
            }
            return base.GetIsCorrection();
        }
    }
}
