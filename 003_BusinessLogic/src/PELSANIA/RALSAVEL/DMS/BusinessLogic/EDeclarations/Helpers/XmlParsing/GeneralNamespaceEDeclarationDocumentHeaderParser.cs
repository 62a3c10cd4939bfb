using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System.Xml;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
    /// <summary>
    /// Ogólny parser nagłówka deklaracji uwzględniający przestrzeń nazw.
    /// </summary>
    public class GeneralNamespaceEDeclarationDocumentHeaderParser : BaseNamespaceEDeclarationDocumentHeaderParser
    {
        #region | Constructors |

        /// <summary>
        /// Inicjalizuje instancję klasy GeneralNamespaceEDeclarationDocumentHeaderParser.
        /// </summary>
        /// <param name="xmlStringNavigator">Nawigator rozszerzony za pomocą menadżera przestrzeni nazw.</param>
        /// <param name="documentNamespaceManager">Menadżer przestrzeni nazw dokumentu.</param>
        public GeneralNamespaceEDeclarationDocumentHeaderParser(XmlStringNavigator xmlStringNavigator, XmlNamespaceManager documentNamespaceManager)
            : base(xmlStringNavigator, documentNamespaceManager)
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
            // A Rok element takes precedence. Only when it is missing does the year come from
            // OkresOd, and when both are missing the result is null. Both lookups build their
            // paths with the root element prefix.
            int? year = base.GetYear();
            if (!year.HasValue)
            {
                // Calls base explicitly, so an override of GetPeriodFrom in a subclass does not
                // change this fallback.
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
