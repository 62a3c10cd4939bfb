/*
 * Holds the criteria for filtering primitive documents by a context object, and a key that pairs a
 * program ID with an operating system ID. The filter's properties have private setters, so they
 * are written only by SetProperties. Clone and CloneTo also go through SetProperties, so a clone
 * carries every value of its source. Three predicates report which of the five basic properties
 * (firm, program, table, ID column, object ID) are set. The key struct turns its program ID into a
 * display name, and it falls back to a text built from both IDs when the lookup throws.
 */
using System;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using System.Xml.Serialization;

namespace PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO
{
    /// <summary>Filtrowanie dokumentów pierwotnych 5w1 WFMag (powiązanie dokumentu pierwotnego typu 'SP' odpowiednio z "Sprzedaż indywidualna" i typu 'SK' z "Sprzedaż kilku towarów")</summary>
    public sealed class PrimitiveDocumentContextObjectFilter : ICloneable
    {
        // Pola dla atrybutów firmy

        public long? ContextObjectFirmID { get; private set; }

        // Pola dla atrybutów obiektu kontekstowego

        public short? ContextObjectKindWFProgramID { get; private set; }
        public string ContextObjectKindTableName { get; private set; }
        public string ContextObjectKindIDColumnName { get; private set; }
        public long? ContextObjectID { get; private set; }

        // Pola dla atrybutów dokumentów

        public int? ContextObjectPrimitiveDocumentKindID { get; private set; }
        public string ContextObjectPrimitiveDocumentName { get; private set; }
        public string ContextObjectDescription { get; private set; }
        public string ContextObjectDateDateTimeTxt { get; private set; }
        public string ContextObjectTypeSignature { get; private set; }
        public int? ContextObjectCorrection { get; private set; }
        public int? ContextObjectEFacture { get; private set; }
        public int? ContextObjectImageFacture { get; private set; }

        /// <summary>
        /// The constructor is private, so code outside the class must call GetNewInstance; a new
        /// instance has every property null.
        /// </summary>
        public static PrimitiveDocumentContextObjectFilter GetNewInstance() { return new PrimitiveDocumentContextObjectFilter(); }
        private PrimitiveDocumentContextObjectFilter() { }

        /// <summary>
        /// True only for a firm-and-program filter: both IDs set, table and column names null or
        /// empty, and no object ID. For example, firm 5, program 1 and table "" gives true, and
        /// adding an object ID gives false. Document properties are not checked.
        /// </summary>
        public bool AreFirmOnlyPropertiesDefined()
        {
            bool result = ContextObjectFirmID.HasValue && ContextObjectKindWFProgramID.HasValue && string.IsNullOrEmpty(ContextObjectKindTableName) && string.IsNullOrEmpty(ContextObjectKindIDColumnName) && !ContextObjectID.HasValue;
            return result;
        }

        /// <summary>
        /// All five basic properties must be set, and the two strings must be non-empty; an empty
        /// table name counts as missing, just as null does.
        /// </summary>
        public bool AreAllBasicPropertiesDefined()
        {
            bool result = ContextObjectFirmID.HasValue && ContextObjectKindWFProgramID.HasValue && !string.IsNullOrEmpty(ContextObjectKindTableName) && !string.IsNullOrEmpty(ContextObjectKindIDColumnName) && ContextObjectID.HasValue;
            return result;
        }

        /// <summary>
        /// True if even one of the five is set. A filter with only a table name passes here but
        /// fails both checks above, so callers may see none of the three agree.
        /// </summary>
        public bool IsAnyBasicPropertyDefined()
        {
            bool result = ContextObjectFirmID.HasValue || ContextObjectKindWFProgramID.HasValue || !string.IsNullOrEmpty(ContextObjectKindTableName) || !string.IsNullOrEmpty(ContextObjectKindIDColumnName) || ContextObjectID.HasValue;
            return result;
        }

        /// <summary>
        /// Overwrites all thirteen properties in one call. Passing null clears a property, and
        /// there is no partial update.
        /// </summary>
        public void SetProperties(long? contextObjectFirmID, short? contextObjectKindWFProgramID, string contextObjectKindTableName, string contextObjectKindIDColumnName, long? contextObjectID, int? contextObjectPrimitiveDocumentKindID, string contextObjectPrimitiveDocumentName, string contextObjectDescription, string contextObjectDateDateTimeTxt, string contextObjectTypeSignature, int? contextObjectCorrection, int? contextObjectEFacture, int? contextObjectImageFacture)
        {
            ContextObjectFirmID = contextObjectFirmID;

            ContextObjectKindWFProgramID = contextObjectKindWFProgramID;
            ContextObjectKindTableName = contextObjectKindTableName;
            ContextObjectKindIDColumnName = contextObjectKindIDColumnName;
            ContextObjectID = contextObjectID;

            ContextObjectPrimitiveDocumentKindID = contextObjectPrimitiveDocumentKindID;
            ContextObjectPrimitiveDocumentName = contextObjectPrimitiveDocumentName;
            ContextObjectDescription = contextObjectDescription;
            ContextObjectDateDateTimeTxt = contextObjectDateDateTimeTxt;
            ContextObjectTypeSignature = contextObjectTypeSignature;
            ContextObjectCorrection = contextObjectCorrection;
            ContextObjectEFacture = contextObjectEFacture;
            ContextObjectImageFacture = contextObjectImageFacture;
        }

        // Implementation of "ICloneable"

        public PrimitiveDocumentContextObjectFilter Clone()
        {
            // Passing null makes CloneTo create a fresh instance.
            return CloneTo(null);
        }

        /// <summary>
        /// If clone is given, every one of its properties is replaced by this instance's values,
        /// and the same object is returned. Nullable values are copied; strings are shared, which
        /// is harmless because strings cannot change.
        /// </summary>
        internal PrimitiveDocumentContextObjectFilter CloneTo(PrimitiveDocumentContextObjectFilter clone)
        {
            if (clone == null)
            {
                clone = GetNewInstance();
            }

            clone.SetProperties(ContextObjectFirmID, ContextObjectKindWFProgramID, ContextObjectKindTableName, ContextObjectKindIDColumnName, ContextObjectID, ContextObjectPrimitiveDocumentKindID, ContextObjectPrimitiveDocumentName, ContextObjectDescription, ContextObjectDateDateTimeTxt, ContextObjectTypeSignature, ContextObjectCorrection, ContextObjectEFacture, ContextObjectImageFacture);

            return clone;
        }

        /// <summary>
        /// The explicit interface member returns the same typed copy, so callers holding an
        /// ICloneable get an equal result.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    /// <summary>
    /// Represents a WorkFlow program primary key.
    /// </summary>
    public struct WFProgramPrimaryKey
    {
        /// <summary>
        /// Gets the WorkFlow program (WF-Mag) id.
        /// </summary>
        public readonly EnumWFProgram WFProgramID;

        /// <summary>
        /// Gets the WorkFlow program (WF-Mag) operating system id.
        /// </summary>
        public readonly EnumWFProgramOperatingSystem WFProgramOperatingSystemID;

        /// <summary>
        /// Creates a new instance of the WFProgram FKs
        /// </summary>
        public WFProgramPrimaryKey(EnumWFProgram wfProgramID, EnumWFProgramOperatingSystem wfProgramOperatingSystemID)
        {
            // The readonly fields are set only here. default(WFProgramPrimaryKey) leaves both
            // enums at their zero value.
            WFProgramID = wfProgramID;
            WFProgramOperatingSystemID = wfProgramOperatingSystemID;
        }

        /// <summary>
        /// Gets the WorkFlow program name.
        /// </summary>
        public string WFProgramName { get { return GetWFProgramName(WFProgramID, WFProgramOperatingSystemID); } }

        /// <summary>
        /// The name comes only from the program ID's enum description, and the operating system ID
        /// plays no part unless the lookup fails.
        /// </summary>
        public static string GetWFProgramName(EnumWFProgram wfProgramID, EnumWFProgramOperatingSystem wfProgramOperatingSystemID)
        {
            string wfProgramName = null;

            try
            {
                // UWAGA: Zamiast "{0} ({1})" użyto tu takiego formatu ponieważ "WFProgramOperatingSystemID: 1254"
                // nie zawiera w aktualnej implementacji informacji.
                wfProgramName = string.Format("{0}", EnumHelper.GetEnumDescription(wfProgramID));
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so this method never propagates a failure
                // from the description lookup.
                Log.WriteError(ex);

                // Doubled braces produce literal braces, so the result looks like "{wfProgramID:
                // X; wfProgramOperatingSystemID: Y}", with each value in its enum ToString form.
                wfProgramName = string.Format("{{wfProgramID: {0}; wfProgramOperatingSystemID: {1}}}", wfProgramID, wfProgramOperatingSystemID);
            }

            return wfProgramName;
        }

        /// <summary>
        /// Returning WFProgramName means string formatting or concatenation of the key shows the
        /// program description, or the fallback text.
        /// </summary>
        public override string ToString()
        {
            return WFProgramName;
        }
    }
}
