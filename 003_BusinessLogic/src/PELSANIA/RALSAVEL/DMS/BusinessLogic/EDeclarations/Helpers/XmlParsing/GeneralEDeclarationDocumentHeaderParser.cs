/*
 * Header parser without namespace handling; its only change to the base class is a fallback that
 * takes the year from the period start.
 */
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
    /// <summary>
    /// Ogólny parser nagłówka deklaracji.
    /// </summary>
    public class GeneralEDeclarationDocumentHeaderParser : BaseEDeclarationDocumentHeaderParser
    {
        #region | Constructors |

        /// <summary>
        /// Inicjalizuje instancję klasy GeneralEDeclarationDocumentHeaderParser.
        /// </summary>
        /// <param name="xmlStringNavigator">Nawigator XML.</param>
        public GeneralEDeclarationDocumentHeaderParser(XmlStringNavigator xmlStringNavigator)
            : base(xmlStringNavigator)
        {
        }

        #endregion | Constructors |

        #region | Methods |

        /// <summary>
        /// Zwraca rok dla deklaracji.
        /// </summary>
        /// <returns>Rok.</returns>
        public override int? GetYear()
        {
            // The base class's year is kept when it has a value. Otherwise the year part of the
            // period start is used, so a document with no year and a period start in year Y
            // reports Y. When both are missing the result is null.
            int? year = base.GetYear();
            if (!year.HasValue)
            {
                var from = base.GetPeriodFrom();
                if (from.HasValue)
                {
                    year = from.Value.Year;
                }
            }
            return year;
        }

        #endregion | Methods |
    }
}
