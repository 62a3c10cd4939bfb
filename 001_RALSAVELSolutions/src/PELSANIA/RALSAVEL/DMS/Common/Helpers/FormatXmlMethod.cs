/*
 * Declares bit flags for XML formatting options; the bits 1, 2 and 4 combine freely, and None is
 * zero.
 */
using System;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    /// <summary>
    /// Sposób formatowania XML
    /// </summary>
    [Flags]
    public enum FormatXmlMethod
    {
        None = 0,
        WithXmlWriterSettings = 1,
        RemoveInvisibleCharacters = 2,
        RemoveEODsAndNewLines = 4
    }
}
