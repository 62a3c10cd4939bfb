/*
 * Maps database rows onto primitive document objects and writes property changes and deletions
 * back through PrimitiveDocumentDbHelper. CreateDocumentMarkedAsChild builds a document,
 * optionally filtering by document kind. It fills the registered properties from the row in
 * DataPortal_Fetch and then marks the object as a child. Later edits to DocumentName or
 * ContextObjectDescription, and DeleteDocument, go to the database first and pass the held
 * RowVersionStamp by reference, storing any non-null stamp the helper hands back. File content is
 * not part of the fetched row and is read separately by ID on request.
 */
using System;
using System.Data;
using System.Security.Permissions;

using Csla;
using Csla.Core;
using Csla.Data;
using Csla.Serialization;
using System.Linq.Expressions;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess
{
    /// <summary>
    /// A database-backed document; each instance keeps its own ID and row version stamp, and every
    /// database call it makes uses the restricted context clone taken from its filter's
    /// ParentMainState.
    /// </summary>
    [Serializable()]
    public class DataAccessPrimitiveDocument : BasePrimitiveDocument
    {
        #region Creation and Validation
        /// <summary>
        /// Builds a binary content holder from a row that carries the binary-data columns, which
        /// DataPortal_Fetch does not read. The creation date is unwrapped with .Value, so a row
        /// with a null DATA_UTWORZENIA throws InvalidOperationException. Every column named here
        /// must exist in the row's table, since the DataRow indexer throws for an unknown column
        /// name.
        /// </summary>
        internal static PrimitiveDocumentBinaryDataHolder GetFileContentDataHolderFromDataRow(DataRow dataRow)
        {
            return new PrimitiveDocumentBinaryDataHolder()
            {
                BinaryData = MsSqlHelper.GetClassValue<byte[]>(dataRow[FieldNames.DANE_BINARNE_DOKUMENTU_PODSTAWOWEGO]),
                BinaryDataHash = MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.SKROT_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO]),
                BinaryDataStoringMethodID = MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumBinaryDataStoringMethod>(dataRow[FieldNames.ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO]),
                BinaryDataKindID = MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumBinaryDataKind>(dataRow[FieldNames.ID_RODZAJU_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO]),
                PrimitiveDocumentGuid = MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.GUID_DOKUMENTU_PODSTAWOWEGO]),
                FileName = MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NAZWA_PLIKU]),
                CreatedDate = (MsSqlHelper.GetNullableUtcAsLocalTimeValue(dataRow[FieldNames.DATA_UTWORZENIA]).Value),
            };
        }
        #endregion

        #region Business Properties and Methods

        /// <summary>
        /// Database key of the document, loaded from ID_DOKUMENTU_PODSTAWOWEGO and used as the
        /// identifier in every delete, modify and content call below; the setter is protected, so
        /// outside code can only read it.
        /// </summary>
        public long PrimitiveDocumentID
        {
            get { return GetProperty<long>(propertyInfoPrimitiveDocumentID); }
            protected set { ThreadSafeSetProperty(propertyInfoPrimitiveDocumentID, value); }
        }

        protected static readonly PropertyInfo<long> propertyInfoPrimitiveDocumentID = RegisterProperty<long>(typeof(DataAccessPrimitiveDocument), new PropertyInfo<long>("PrimitiveDocumentID"));

        /// <summary>
        /// Version stamp of the database row as last known to this object. It is handed to the
        /// helper by reference on each delete or modify and replaced only when the helper returns a
        /// non-null stamp, so a null result keeps the old stamp.
        /// </summary>
        protected  byte[] RowVersionStamp
        {
            get { return GetProperty<byte[]>(propertyInfoRowVersionStamp); }
            set { ThreadSafeSetProperty(propertyInfoRowVersionStamp, value); }
        }

        protected static readonly PropertyInfo<byte[]> propertyInfoRowVersionStamp = RegisterProperty<byte[]>(typeof(DataAccessPrimitiveDocument), new PropertyInfo<byte[]>("RowVersionStamp"));

        public DataAccessPrimitiveDocument(BasePrimitiveFilter primitiveFilter) : base(primitiveFilter)
        {
        }

        #region Implementation of IPrimitiveDocumentProperties

        /// <summary>
        /// Assigning a name writes it to the database before the object changes. The value is
        /// passed through WhiteSpaceToNullOrTrim and sent with only the name flag set. It is stored
        /// in the base property only if ModifyPrimitiveDocumentProperty returns true, so on a false
        /// result the object keeps its old name. Reading the name makes no database call.
        /// </summary>
        public override string DocumentName
        {
            get
            {
                return base.DocumentName;
            }
            set
            {
                string value2 = value.WhiteSpaceToNullOrTrim();
                if (ModifyPrimitiveDocumentProperty(true, value2, false, false, false, String.Empty))
                {
                    base.DocumentName = value2;
                }
            }
        }

        /// <summary>
        /// Same pattern as DocumentName, except that only the description flag, the fifth argument,
        /// is true and the normalised text goes in the last argument; the base value changes only
        /// when the database call returns true.
        /// </summary>
        public override string ContextObjectDescription
        {
            get
            {
                return base.ContextObjectDescription;
            }
            set
            {
                string value2 = value.WhiteSpaceToNullOrTrim();
                if (ModifyPrimitiveDocumentProperty(false, String.Empty, false, false, true, value2))
                {
                    base.ContextObjectDescription = value2;
                }
            }
        }

        /// <summary>
        /// Deletes through the helper using this document's kind and ID, passing deletePermanently
        /// on unchanged. The stamp is copied to a local because a property cannot be passed by ref,
        /// and any non-null stamp written back replaces the stored one. The helper's bool result is
        /// returned as is.
        /// </summary>
        public override bool DeleteDocument(bool deletePermanently)
        {
            Byte[] rowVersionStamp = RowVersionStamp;
            bool result = PrimitiveDocumentDbHelper.DeletePrimitiveDocument(this.PrimitiveFilter.ParentMainState.RestrictedContextInstanceClone, this.PrimitiveDocumentKindID, PrimitiveDocumentID, deletePermanently, ref rowVersionStamp);

            if (rowVersionStamp != null)
            {
                RowVersionStamp = rowVersionStamp;
            }
            return result;
        }

        #endregion Implementation of IPrimitiveDocumentProperties

        /// <summary>
        /// Central write path used by both property setters. The three flag/value pairs let one
        /// call change any mix of name, eFactureImage flag and description; for example the
        /// DocumentName setter passes (true, name, false, false, false, String.Empty). When the
        /// helper returns a non-null stamp, the stamp is stored and ModifiedDate takes the returned
        /// date, or keeps its current value if that date is null. When the stamp is null, neither
        /// changes.
        /// </summary>
        public override bool ModifyPrimitiveDocumentProperty(bool modifyDocumentName, String documentName, bool modyfiyEFactureImage, bool eFactureImage, bool modyfiyDescription, String description)
        {
            Byte[] rowVersionStamp = RowVersionStamp;
            DateTime? modifiedDate = null;

            bool result = PrimitiveDocumentDbHelper.ModifyPrimitiveDocumentProperty(this.PrimitiveFilter.ParentMainState.RestrictedContextInstanceClone, PrimitiveDocumentID, modifyDocumentName, documentName, modyfiyEFactureImage, eFactureImage, modyfiyDescription, description, ref rowVersionStamp, out modifiedDate);

            if (rowVersionStamp != null)
            {
                RowVersionStamp = rowVersionStamp;
                ModifiedDate = modifiedDate ?? ModifiedDate;
            }
            return result;
        }

        /// <summary>
        /// Reads file content by document ID on request, because DataPortal_Fetch loads no binary
        /// columns.
        /// </summary>
        internal override BinaryDataHolder GetFileContentDataHolder()
        {
            return PrimitiveDocumentDbHelper.GetPrimitiveDocumentBinaryDataHolder(this.PrimitiveFilter.ParentMainState.RestrictedContextInstanceClone, PrimitiveDocumentID);
        }

        #region Static

        /// <summary>
        /// Reads the kind column as a nullable enum, which CreateDocumentMarkedAsChild compares
        /// against the requested kind.
        /// </summary>
        public static EnumPrimitiveDocumentKind? GetPrimitiveDocumentKindIDFromDataRow(DataRow dataRow)
        {
            return MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumPrimitiveDocumentKind>(dataRow[FieldNames.ID_RODZAJU_DOKUMENTU_PODSTAWOWEGO]);
        }

        /// <summary>
        /// Loads a single row by document ID and builds the document from it with no kind filter.
        /// If the helper returns no row, the internal overload returns null and so does this
        /// method.
        /// </summary>
        public static DataAccessPrimitiveDocument CreateDocumentMarkedAsChild(BasePrimitiveFilter primitiveFilter, long primitiveDocumentID)
        {
            DataRow dataRow = PrimitiveDocumentDbHelper.GetPrimitiveDocumentDataRow(primitiveFilter.ParentMainState.RestrictedContextInstanceClone, null, primitiveDocumentID);

            DataAccessPrimitiveDocument result = CreateDocumentMarkedAsChild(primitiveFilter, dataRow, null) as DataAccessPrimitiveDocument;
            return result;
        }

        /// <summary>
        /// Tworzy dokument oznaczony jako dziecko na podstawie wiersza danych.
        /// </summary>
        internal static BasePrimitiveDocument CreateDocumentMarkedAsChild(BasePrimitiveFilter primitiveFilter, DataRow dataRow, EnumPrimitiveDocumentKind? ePrimitiveDocumentKindID)
        {
            DataAccessPrimitiveDocument result = null;
            if (dataRow != null)
            {
                EnumPrimitiveDocumentKind? readEPrimitiveDocumentKindID = GetPrimitiveDocumentKindIDFromDataRow(dataRow);

                // A row is skipped only when a kind was requested and the row's kind differs; a
                // null request accepts any row. Example: requesting kind A for a row of kind B
                // gives null. A row whose kind reads as null also gives null, because null is not
                // equal to A.
                if (ePrimitiveDocumentKindID != null && !(ePrimitiveDocumentKindID == readEPrimitiveDocumentKindID))
                {
                    // pomijamy, nie jest szukanym rodzajem dokumentu
                }
                else
                {
                    // The object is filled from the row before MarkAsChild. The result is null
                    // both for a null row and for a skipped kind, so callers must check it.
                    result = new DataAccessPrimitiveDocument(primitiveFilter);
                    result.DataPortal_Fetch(dataRow);
                    result.MarkAsChild();
                }
            }
            return result;
        }
        #endregion Static

        #region MobileFormatterImplementation

        /// <summary>
        /// Fills each property with LoadProperty, which stores the value directly and does not run
        /// the overridden setters above, so loading DocumentName here causes no database write.
        /// Kind and binary-data kind pass through EnsurePrimitiveDocumentKind and
        /// EnsureBinaryDataKind before they are stored.
        /// </summary>
        private void DataPortal_Fetch(DataRow dataRow)
        {
            LoadProperty<long>(propertyInfoPrimitiveDocumentID, MsSqlHelper.GetStructValue<long>(dataRow[FieldNames.ID_DOKUMENTU_PODSTAWOWEGO]));
            LoadProperty(propertyInfoRowVersionStamp, MsSqlHelper.GetClassValue<Byte[]>(dataRow[FieldNames.STEMPEL_WERSJI_WIERSZA]));

            EnumPrimitiveDocumentKind? ePrimitiveDocumentKindID = MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumPrimitiveDocumentKind>(dataRow[FieldNames.ID_RODZAJU_DOKUMENTU_PODSTAWOWEGO]);
            EnsurePrimitiveDocumentKind(ePrimitiveDocumentKindID);
            LoadProperty<EnumPrimitiveDocumentKind?>(propertyInfoPrimitiveDocumentKindID, ePrimitiveDocumentKindID);
            
            EnumBinaryDataKind? eBinaryDataKind = MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumBinaryDataKind>(dataRow[FieldNames.ID_RODZAJU_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO]);
            EnsureBinaryDataKind(eBinaryDataKind);
            LoadProperty<EnumBinaryDataKind?>(propertyInfoBinaryDataKindID, eBinaryDataKind);

            LoadProperty(propertyInfoFileName, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NAZWA_PLIKU]));
            LoadProperty(propertyInfoPrimitiveDocumentGuid, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.GUID_DOKUMENTU_PODSTAWOWEGO]));

            LoadProperty(propertyInfoDocumentName, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NAZWA_DOKUMENTU]));

            // Both dates are unwrapped with .Value, so the row must have non-null DATA_UTWORZENIA
            // and DATA_MODYFIKACJI or InvalidOperationException is thrown; the context and firm
            // values below stay nullable.
            LoadProperty(propertyInfoCreatedDate, MsSqlHelper.GetNullableUtcAsLocalTimeValue(dataRow[FieldNames.DATA_UTWORZENIA]).Value);
            LoadProperty(propertyInfoModifiedDate, MsSqlHelper.GetNullableUtcAsLocalTimeValue(dataRow[FieldNames.DATA_MODYFIKACJI]).Value);

            LoadProperty(propertyInfoContextObjectKindName, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NAZWA_RODZAJU_OBIEKTU_KONTEKSTU]));
            LoadProperty(propertyInfoContextObjectKindTableName, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NAZWA_TABELI_RODZAJU_OBIEKTU_KONTEKSTU]));
            LoadProperty(propertyInfoContextObjectKindIDColumnName, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NAZWA_KOLUMNY_ID_RODZAJU_OBIEKTU_KONTEKSTU]));

            LoadProperty(propertyInfoContextObjectID, MsSqlHelper.GetNullableStructValue<decimal>(dataRow[FieldNames.ID_OBIEKTU_KONTEKSTU]));
            LoadProperty(propertyInfoContextObjectDate, MsSqlHelper.GetNullableStructValue<DateTime>(dataRow[FieldNames.DATA_OBIEKTU_KONTEKSTU]));
            LoadProperty(propertyInfoContextObjectTypeSignature, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.SYGNATURA_TYPU_OBIEKTU_KONTEKSTU]));
            LoadProperty(propertyInfoContextObjectCorrection, MsSqlHelper.GetNullableStructValue<bool>(dataRow[FieldNames.KOREKTA_OBIEKTU_KONTEKSTU]));
            LoadProperty(propertyInfoContextObjectEFacture, MsSqlHelper.GetNullableStructValue<bool>(dataRow[FieldNames.EFAKTURA_OBIEKTU_KONTEKSTU]));
            LoadProperty(propertyInfoContextObjectEFactureImage, MsSqlHelper.GetNullableStructValue<bool>(dataRow[FieldNames.OBRAZ_FAKTURY]));
            LoadProperty(propertyInfoContextObjectDescription, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.OPIS_OBIEKTU_KONTEKSTU]));

            LoadProperty(propertyInfoFirmID, MsSqlHelper.GetNullableStructValue<decimal>(dataRow[FieldNames.ID_FIRMY]));
            LoadProperty(propertyInfoFirmName, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NAZWA_FIRMY]));
            LoadProperty(propertyInfoFirmFullName, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NAZWA_PELNA_FIRMY]));
            LoadProperty(propertyInfoFirmTaxID, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NIP_FIRMY]));
            LoadProperty(propertyInfoFirmNationalBusinessRegistryNumber, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.REGON_FIRMY]));

            LoadProperty(propertyInfoContextObjectEFactureAggregation, MsSqlHelper.GetNullableStructValue<bool>(dataRow[FieldNames.AGREGACJA_EFAKTURA]));

            LoadProperty(propertyInfoContextObjectsCount, MsSqlHelper.GetNullableStructValue<int>(dataRow[FieldNames.LICZBA_OBIEKTOW_KONTEKSTU_DOKUMENTU_PODSTAWOWEGO]));
            LoadProperty(propertyInfoMetrykaDokumentu, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.METRYKA_DOKUMENTU]));
        }

        #endregion MobileFormatterImplementation

        #region FieldNames class

        /// <summary>
        /// Column names expected in the rows passed to this class. They are the keys for the
        /// DataRow indexer, so renaming a constant or a database column without the other breaks
        /// reading.
        /// </summary>
        private static class FieldNames
        {
            public const string NUMER_WIERSZA = "NUMER_WIERSZA";

            public const string ID_DOKUMENTU_PODSTAWOWEGO = "ID_DOKUMENTU_PODSTAWOWEGO";
            public const string GUID_DOKUMENTU_PODSTAWOWEGO = "GUID_DOKUMENTU_PODSTAWOWEGO";
            public const string ID_RODZAJU_DOKUMENTU_PODSTAWOWEGO = "ID_RODZAJU_DOKUMENTU_PODSTAWOWEGO";
            public const string DANE_BINARNE_DOKUMENTU_PODSTAWOWEGO = "DANE_BINARNE_DOKUMENTU_PODSTAWOWEGO";
            public const string SKROT_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO = "SKROT_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO";
            public const string ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO = "ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO";
            public const string ID_RODZAJU_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO = "ID_RODZAJU_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO";
            public const string NAZWA_PLIKU = "NAZWA_PLIKU";
            public const string STEMPEL_WERSJI_WIERSZA = "STEMPEL_WERSJI_WIERSZA";
            public const string DATA_OBOWIAZYWANIA_BLOKADY = "DATA_OBOWIAZYWANIA_BLOKADY";
            public const string GUID_PROCESU_BLOKADY = "GUID_PROCESU_BLOKADY";

            public const string NAZWA_DOKUMENTU = "NAZWA_DOKUMENTU";
            public const string METRYKA_DOKUMENTU = "METRYKA_DOKUMENTU";

            public const string DATA_UTWORZENIA = "DATA_UTWORZENIA";
            public const string ID_UZYTKOWNIKA_UTWORZENIA = "ID_UZYTKOWNIKA_UTWORZENIA";
            public const string ID_PROGRAMU_WF_UTWORZENIA = "ID_PROGRAMU_WF_UTWORZENIA";
            public const string DATA_MODYFIKACJI = "DATA_MODYFIKACJI";
            public const string ID_UZYTKOWNIKA_MODYFIKACJI = "ID_UZYTKOWNIKA_MODYFIKACJI";
            public const string ID_PROGRAMU_WF_MODYFIKACJI = "ID_PROGRAMU_WF_MODYFIKACJI";

            public const string NAZWA_RODZAJU_OBIEKTU_KONTEKSTU = "NAZWA_RODZAJU_OBIEKTU_KONTEKSTU";
            public const string ID_RODZAJU_OBIEKTU_KONTEKSTU = "ID_RODZAJU_OBIEKTU_KONTEKSTU";
            public const string ID_PROGRAMU_WF_RODZAJU_OBIEKTU_KONTEKSTU = "ID_PROGRAMU_WF_RODZAJU_OBIEKTU_KONTEKSTU";
            public const string NAZWA_TABELI_RODZAJU_OBIEKTU_KONTEKSTU = "NAZWA_TABELI_RODZAJU_OBIEKTU_KONTEKSTU";
            public const string NAZWA_KOLUMNY_ID_RODZAJU_OBIEKTU_KONTEKSTU = "NAZWA_KOLUMNY_ID_RODZAJU_OBIEKTU_KONTEKSTU";

            public const string ID_OBIEKTU_KONTEKSTU = "ID_OBIEKTU_KONTEKSTU";
            public const string DATA_OBIEKTU_KONTEKSTU = "DATA_OBIEKTU_KONTEKSTU";
            public const string SYGNATURA_TYPU_OBIEKTU_KONTEKSTU = "SYGNATURA_TYPU_OBIEKTU_KONTEKSTU";
            public const string KOREKTA_OBIEKTU_KONTEKSTU = "KOREKTA_OBIEKTU_KONTEKSTU";
            public const string EFAKTURA_OBIEKTU_KONTEKSTU = "EFAKTURA_OBIEKTU_KONTEKSTU";
            public const string OBRAZ_FAKTURY = "OBRAZ_FAKTURY";
            public const string OPIS_OBIEKTU_KONTEKSTU = "OPIS_OBIEKTU_KONTEKSTU";

            public const string ID_FIRMY = "ID_FIRMY";
            public const string NAZWA_FIRMY = "NAZWA_FIRMY";
            public const string NAZWA_PELNA_FIRMY = "NAZWA_PELNA_FIRMY"; 
            public const string NIP_FIRMY = "NIP_FIRMY"; 
            public const string REGON_FIRMY = "REGON_FIRMY";

            public const string LICZBA_OBIEKTOW_KONTEKSTU_DOKUMENTU_PODSTAWOWEGO = "LICZBA_OBIEKTOW_KONTEKSTU_DOKUMENTU_PODSTAWOWEGO";

            public const string AGREGACJA_EFAKTURA = "AGREGACJA_EFAKTURA";
        }
        #endregion FieldNames class
        #endregion Business Properties and Methods
    }
}
