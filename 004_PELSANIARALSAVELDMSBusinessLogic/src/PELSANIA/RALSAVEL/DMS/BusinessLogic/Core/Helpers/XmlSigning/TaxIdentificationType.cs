/*
 * Byte-backed enum of two identifier kinds, excluded from generated XML schemas.
 */
using System.Xml.Serialization;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning
{
    /// <remarks/>
    [XmlType(IncludeInSchema = false)]
    public enum TaxIdentificationType : byte
    {
        NIP = 0,
        PESEL = 1,
    }

}
