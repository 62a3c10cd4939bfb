/*
 * Turns database rows that describe e-Declaration documents into CSLA child business objects, and
 * sends later changes to those objects back through the database helpers.
 * CreateDocumentMarkedAsChild reads a row and runs DataPortal_Fetch, which loads the scalar
 * properties plus the latest validation and send status. Sign and UPO data are not kept on the
 * object; they are read from a fresh row when asked for. Each delete, process-lock or
 * status-change write passes the stored RowVersionStamp to a helper by reference and keeps the
 * returned stamp when it is non-null. SaveImportedDocument chains insert, reload and up to three
 * status changes under a process lock, then releases that lock.
 */
using System;
using System.Text;
using System.Data;
using Csla;
using Csla.Data;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess.Filtering;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess
{
	/// <summary>
	/// Reprezentacja dokumentu rodzaju e-Deklaracje dostępnego w ramach aktywnych (zarejestrowanych dla aktualnego użytkownika systemu) bibliotek dokumentów rodzaju e-Deklaracje
	/// </summary>
	[global::System.Serializable()]
	public class DataAccessEDeclarationDocument : BaseEDeclarationDocument
	{
		#region Stałe
		/// <summary>
		/// Column names of the fetched rows. Every DataRow lookup in this class indexes by one of
		/// these, so each constant must match a column the query returns exactly; a missing column
		/// makes the DataRow indexer throw.
		/// </summary>
		internal static class FieldNames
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
			public const string DATA_UTWORZENIA = "DATA_UTWORZENIA";
			public const string ID_UZYTKOWNIKA_UTWORZENIA = "ID_UZYTKOWNIKA_UTWORZENIA";
			public const string ID_PROGRAMU_WF_UTWORZENIA = "ID_PROGRAMU_WF_UTWORZENIA";
			public const string DATA_MODYFIKACJI = "DATA_MODYFIKACJI";
			public const string ID_UZYTKOWNIKA_MODYFIKACJI = "ID_UZYTKOWNIKA_MODYFIKACJI";
			public const string ID_PROGRAMU_WF_MODYFIKACJI = "ID_PROGRAMU_WF_MODYFIKACJI";
            public const string ID_RODZAJU_OBIEKTU_KONTEKSTU = "ID_RODZAJU_OBIEKTU_KONTEKSTU";
            public const string ID_PROGRAMU_WF_RODZAJU_OBIEKTU_KONTEKSTU = "ID_PROGRAMU_WF_RODZAJU_OBIEKTU_KONTEKSTU";
            public const string NAZWA_TABELI_RODZAJU_OBIEKTU_KONTEKSTU = "NAZWA_TABELI_RODZAJU_OBIEKTU_KONTEKSTU";
            public const string NAZWA_KOLUMNY_ID_RODZAJU_OBIEKTU_KONTEKSTU = "NAZWA_KOLUMNY_ID_RODZAJU_OBIEKTU_KONTEKSTU";
            public const string ID_OBIEKTU_KONTEKSTU = "ID_OBIEKTU_KONTEKSTU";
            public const string DATA_OBIEKTU_KONTEKSTU = "DATA_OBIEKTU_KONTEKSTU";
            public const string ID_FIRMY = "ID_FIRMY";
            public const string NAZWA_FIRMY = "NAZWA_FIRMY";
            public const string NAZWA_PELNA_FIRMY = "NAZWA_PELNA_FIRMY";
            public const string NIP_FIRMY = "NIP_FIRMY";
            public const string REGON_FIRMY = "REGON_FIRMY";
			public const string ID_MODYFIKOWANEGO_DOKUMENTU_PODSTAWOWEGO = "ID_MODYFIKOWANEGO_DOKUMENTU_PODSTAWOWEGO";
			public const string ID_HISTORII_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA = "ID_HISTORII_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA";
			public const string KOD_FORMULARZA = "KOD_FORMULARZA";
			public const string ROK = "ROK";
			public const string PODMIOT_1 = "PODMIOT_1";
			public const string ROLA_PODMIOTU_1 = "ROLA_PODMIOTU_1";
			public const string IDENTYFIKATOR_PODATKOWY_PODMIOTU_1 = "IDENTYFIKATOR_PODATKOWY_PODMIOTU_1";
			public const string PODMIOT_2 = "PODMIOT_2";
			public const string ROLA_PODMIOTU_2 = "ROLA_PODMIOTU_2";
			public const string IDENTYFIKATOR_PODATKOWY_PODMIOTU_2 = "IDENTYFIKATOR_PODATKOWY_PODMIOTU_2";
			public const string OKRES_OD = "OKRES_OD";
			public const string OKRES_DO = "OKRES_DO";
			public const string KOREKTA = "KOREKTA";
			public const string ID_HISTORII_STATUSU_IMPORTU_DOKUMENTOW_EDEKLARACJA = "ID_HISTORII_STATUSU_IMPORTU_DOKUMENTOW_EDEKLARACJA";
			public const string NAZWA_MASZYNY = "NAZWA_MASZYNY";
			public const string NAZWA_UZYTKOWNIKA_MASZYNY = "NAZWA_UZYTKOWNIKA_MASZYNY";
			public const string NAZWA_DOMENY_UZYTKOWNIKA_MASZYNY = "NAZWA_DOMENY_UZYTKOWNIKA_MASZYNY";
            public const string LOKALIZACJA_FOLDERU = "LOKALIZACJA_FOLDERU";
			public const string DATA_UTWORZENIA_HISTORII_STATUSU_IMPORTU_DOKUMENTOW_EDEKLARACJA = "DATA_UTWORZENIA_HISTORII_STATUSU_IMPORTU_DOKUMENTOW_EDEKLARACJA";
			public const string ID_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA = "ID_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA";
			public const string ID_FOLDERU_DOKUMENTU_EDEKLARACJA = "ID_FOLDERU_DOKUMENTU_EDEKLARACJA";
			public const string ID_ZEWNETRZNEGO_STATUSU_WYSLANIA_OBIEGU_DOKUMENTU_EDEKLARACJA = "ID_ZEWNETRZNEGO_STATUSU_WYSLANIA_OBIEGU_DOKUMENTU_EDEKLARACJA";
			public const string KOD_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA = "KOD_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA";
			public const string NAZWA_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA = "NAZWA_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA";
			public const string OPIS_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA = "OPIS_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA";
			public const string ID_NADRZEDNEGO_FOLDERU_DOKUMENTU_EDEKLARACJA = "ID_NADRZEDNEGO_FOLDERU_DOKUMENTU_EDEKLARACJA";
			public const string KOD_FOLDERU_DOKUMENTU_EDEKLARACJA = "KOD_FOLDERU_DOKUMENTU_EDEKLARACJA";
			public const string NAZWA_FOLDERU_DOKUMENTU_EDEKLARACJA = "NAZWA_FOLDERU_DOKUMENTU_EDEKLARACJA";
			/// <summary>
			/// Validation history columns, read during fetch through
			/// GetValidationStatusDataFromDataRow.
			/// </summary>
			public const string ID_HISTORII_STATUSU_WALIDACJI_DOKUMENTU_EDEKLARACJA = "ID_HISTORII_STATUSU_WALIDACJI_DOKUMENTU_EDEKLARACJA";
			public const string LOKALIZACJA_SCHEMATU_NARZUCONA_ZEWNETRZNIE = "LOKALIZACJA_SCHEMATU_NARZUCONA_ZEWNETRZNIE";
			public const string LOKALIZACJA_SCHEMATU = "LOKALIZACJA_SCHEMATU";
			public const string SUKCES_WALIDACJI = "SUKCES_WALIDACJI";
			public const string KOMUNIKAT_WALIDACJI = "KOMUNIKAT_WALIDACJI";
			public const string DATA_UTWORZENIA_HISTORII_STATUSU_WALIDACJI_DOKUMENTU_EDEKLARACJA = "DATA_UTWORZENIA_HISTORII_STATUSU_WALIDACJI_DOKUMENTU_EDEKLARACJA";
			public const string ID_UZYTKOWNIKA_UTWORZENIA_HISTORII_STATUSU_WALIDACJI_DOKUMENTU_EDEKLARACJA = "ID_UZYTKOWNIKA_UTWORZENIA_HISTORII_STATUSU_WALIDACJI_DOKUMENTU_EDEKLARACJA";
			public const string ID_PROGRAMU_WF_UTWORZENIA_HISTORII_STATUSU_WALIDACJI_DOKUMENTU_EDEKLARACJA = "ID_PROGRAMU_WF_UTWORZENIA_HISTORII_STATUSU_WALIDACJI_DOKUMENTU_EDEKLARACJA";
			/// <summary>
			/// Sign history columns are read only by GetSignStatusDataFromDataRow, which the fetch
			/// does not call; they matter only for rows loaded by GetLastSignStatusData.
			/// </summary>
			public const string ID_HISTORII_STATUSU_PODPISANIA_DOKUMENTU_EDEKLARACJA = "ID_HISTORII_STATUSU_PODPISANIA_DOKUMENTU_EDEKLARACJA";
			public const string DANE_BINARNE_PODPISANEGO_DOKUMENTU_EDEKLARACJA = "DANE_BINARNE_PODPISANEGO_DOKUMENTU_EDEKLARACJA";
			public const string SKROT_DANYCH_BINARNYCH_PODPISANEGO_DOKUMENTU_EDEKLARACJA = "SKROT_DANYCH_BINARNYCH_PODPISANEGO_DOKUMENTU_EDEKLARACJA";
			public const string ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_PODPISANEGO_DOKUMENTU_EDEKLARACJA = "ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_PODPISANEGO_DOKUMENTU_EDEKLARACJA";
			public const string DATA_UTWORZENIA_HISTORII_STATUSU_PODPISANIA_DOKUMENTU_EDEKLARACJA = "DATA_UTWORZENIA_HISTORII_STATUSU_PODPISANIA_DOKUMENTU_EDEKLARACJA";
			public const string ID_UZYTKOWNIKA_UTWORZENIA_HISTORII_STATUSU_PODPISANIA_DOKUMENTU_EDEKLARACJA = "ID_UZYTKOWNIKA_UTWORZENIA_HISTORII_STATUSU_PODPISANIA_DOKUMENTU_EDEKLARACJA";
			public const string ID_PROGRAMU_WF_UTWORZENIA_HISTORII_STATUSU_PODPISANIA_DOKUMENTU_EDEKLARACJA = "ID_PROGRAMU_WF_UTWORZENIA_HISTORII_STATUSU_PODPISANIA_DOKUMENTU_EDEKLARACJA";
			/// <summary>
			/// Send history columns, read during fetch through GetSendStatusDataFromDataRow; the
			/// reference GUID column is also read on its own into EDeclarationRefId.
			/// </summary>
			public const string ID_HISTORII_STATUSU_WYSLANIA_DOKUMENTU_EDEKLARACJA = "ID_HISTORII_STATUSU_WYSLANIA_DOKUMENTU_EDEKLARACJA";
			public const string WYSLANO_NA_BRAMKE_TESTOWA = "WYSLANO_NA_BRAMKE_TESTOWA";
			public const string GUID_REFERENCJI_WYSLANIA = "GUID_REFERENCJI_WYSLANIA";
			public const string ID_ZEWNETRZNEGO_STATUSU_WYSLANIA = "ID_ZEWNETRZNEGO_STATUSU_WYSLANIA";
			public const string DATA_UTWORZENIA_HISTORII_STATUSU_WYSLANIA_DOKUMENTU_EDEKLARACJA = "DATA_UTWORZENIA_HISTORII_STATUSU_WYSLANIA_DOKUMENTU_EDEKLARACJA";
			public const string ID_UZYTKOWNIKA_UTWORZENIA_HISTORII_STATUSU_WYSLANIA_DOKUMENTU_EDEKLARACJA = "ID_UZYTKOWNIKA_UTWORZENIA_HISTORII_STATUSU_WYSLANIA_DOKUMENTU_EDEKLARACJA";
			public const string ID_PROGRAMU_WF_UTWORZENIA_HISTORII_STATUSU_WYSLANIA_DOKUMENTU_EDEKLARACJA = "ID_PROGRAMU_WF_UTWORZENIA_HISTORII_STATUSU_WYSLANIA_DOKUMENTU_EDEKLARACJA";
			/// <summary>
			/// UPO history columns are read only by GetUpoReceiveStatusDataFromDataRow, used by
			/// GetLastUpoReceiveStatusData on demand.
			/// </summary>
			public const string ID_HISTORII_STATUSU_ODEBRANIA_UPO_DOKUMENTU_EDEKLARACJA = "ID_HISTORII_STATUSU_ODEBRANIA_UPO_DOKUMENTU_EDEKLARACJA";
			public const string ID_ZEWNETRZNEGO_STATUSU_ODEBRANIA_UPO = "ID_ZEWNETRZNEGO_STATUSU_ODEBRANIA_UPO";
			public const string DANE_BINARNE_ODEBRANEGO_UPO = "DANE_BINARNE_ODEBRANEGO_UPO";
			public const string SKROT_DANYCH_BINARNYCH_ODEBRANEGO_UPO = "SKROT_DANYCH_BINARNYCH_ODEBRANEGO_UPO";
			public const string ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_ODEBRANEGO_UPO = "ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_ODEBRANEGO_UPO";
			public const string DATA_UTWORZENIA_HISTORII_STATUSU_ODEBRANIA_UPO_DOKUMENTU_EDEKLARACJA = "DATA_UTWORZENIA_HISTORII_STATUSU_ODEBRANIA_UPO_DOKUMENTU_EDEKLARACJA";
			public const string ID_UZYTKOWNIKA_UTWORZENIA_HISTORII_STATUSU_ODEBRANIA_UPO_DOKUMENTU_EDEKLARACJA = "ID_UZYTKOWNIKA_UTWORZENIA_HISTORII_STATUSU_ODEBRANIA_UPO_DOKUMENTU_EDEKLARACJA";
			public const string ID_PROGRAMU_WF_UTWORZENIA_HISTORII_STATUSU_ODEBRANIA_UPO_DOKUMENTU_EDEKLARACJA = "ID_PROGRAMU_WF_UTWORZENIA_HISTORII_STATUSU_ODEBRANIA_UPO_DOKUMENTU_EDEKLARACJA";
		}
		#endregion

		#region Properties
		/// <summary>
		/// Derived from the last send status, not stored. It is null when the document has no send
		/// history, otherwise it is the test-gate flag recorded with that send.
		/// </summary>
		public override bool? UseTestGate
		{
			get
			{
				var ess = LastSendStatus;
				// LastSendStatus is copied to a local so the null check and the read use the same
				// instance.
				return ess == null ? null : ess.UseTestGate;
			}
		}

		/// <summary>
		/// Key of the underlying primitive document row and the identifier passed to every database
		/// call in this class. Values of -1 or below make the GetLast... lookups skip the database,
		/// and SaveImportedDocument treats -1 from the insert as failure.
		/// </summary>
		public long PrimitiveDocumentID
		{
			get
			{
				return this.GetProperty(propertyInfoPrimitiveDocumentID);
			}

			protected set
			{
				this.ThreadSafeSetProperty(propertyInfoPrimitiveDocumentID, value);
			}
		}
		/// <summary>
		/// CSLA property registration backing PrimitiveDocumentID; the getter and setter go through
		/// this PropertyInfo.
		/// </summary>
		protected static PropertyInfo<long> propertyInfoPrimitiveDocumentID = RegisterProperty<long>(typeof(DataAccessEDeclarationDocument), new PropertyInfo<long>("PrimitiveDocumentID"));

		/// <summary>
		/// Version bytes of the row as last read or written. They are passed by reference into each
		/// database write and replaced only when the helper returns a non-null value, so a write
		/// that yields null keeps the previous stamp.
		/// </summary>
		protected byte[] RowVersionStamp
		{
			get
			{
				return this.GetProperty(propertyInfoRowVersionStamp);
			}

			set
			{
				this.ThreadSafeSetProperty(propertyInfoRowVersionStamp, value);
			}
		}
		/// <summary>
		/// CSLA registration for the row version bytes; loaded at fetch from
		/// STEMPEL_WERSJI_WIERSZA.
		/// </summary>
		protected static PropertyInfo<byte[]> propertyInfoRowVersionStamp = RegisterProperty<byte[]>(typeof(DataAccessEDeclarationDocument), new PropertyInfo<byte[]>("RowVersionStamp"));

		/// <summary>
		/// ID of the newest workflow status history entry. It is loaded from the row at fetch and
		/// overwritten with the ID the helper reports after a successful status change; a null
		/// column leaves it null.
		/// </summary>
		protected int? LastEDeclarationDocumentWorkflowStatusHistoryID
		{
			get
			{
				return this.GetProperty(propertyInfoLastEDeclarationDocumentWorkflowStatusHistoryID);
			}

			set
			{
				this.ThreadSafeSetProperty(propertyInfoLastEDeclarationDocumentWorkflowStatusHistoryID, value);
			}
		}
		protected static PropertyInfo<int?> propertyInfoLastEDeclarationDocumentWorkflowStatusHistoryID = RegisterProperty<int?>(typeof(DataAccessEDeclarationDocument), new PropertyInfo<int?>("LastEDeclarationDocumentWorkflowStatusHistoryID"));
        #endregion

		#region Constructors
        /// <summary>
        /// Only passes the folders holder to the base class; all data comes later from
        /// DataPortal_Fetch.
        /// </summary>
        public DataAccessEDeclarationDocument(BaseEDeclarationDocumentFoldersHolder foldersHolder) : base(foldersHolder)
        {
        }
		#endregion

		#region Methods
		/// <summary>
		/// Loads every fetched value with CSLA LoadProperty, which stores values without running
		/// business rules or marking the object dirty, so a freshly read document does not look
		/// edited. CreateDocumentMarkedAsChild calls it directly, not through the data portal. Sign
		/// and UPO history are not loaded here; the GetLast... methods read them from a separate
		/// row when needed.
		/// </summary>
		private void DataPortal_Fetch(DataRow dataRow)
		{
			// The .Value on the nullable result means the modification date column must be
			// non-null; a null there throws InvalidOperationException, while the import date on
			// the next line may stay null.
			this.LoadProperty(propertyInfoModifiedDate, MsSqlHelper.GetNullableUtcAsLocalTimeValue(dataRow[FieldNames.DATA_MODYFIKACJI]).Value);
            this.LoadProperty(propertyInfoDataAccessImportDate, MsSqlHelper.GetNullableUtcAsLocalTimeValue(dataRow[FieldNames.DATA_UTWORZENIA_HISTORII_STATUSU_IMPORTU_DOKUMENTOW_EDEKLARACJA]));
			this.LoadProperty(propertyInfoFileName, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NAZWA_PLIKU]));
			this.LoadProperty(propertyInfoPrimitiveDocumentGuid, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.GUID_DOKUMENTU_PODSTAWOWEGO]));
			// The primitive ID is read as a non-nullable long, so every row must carry it; all
			// later database calls are keyed by it.
			this.LoadProperty(propertyInfoPrimitiveDocumentID, MsSqlHelper.GetStructValue<long>(dataRow[FieldNames.ID_DOKUMENTU_PODSTAWOWEGO]));
			this.LoadProperty(propertyInfoRowVersionStamp, MsSqlHelper.GetClassValue<byte[]>(dataRow[FieldNames.STEMPEL_WERSJI_WIERSZA]));
			// The status type ID is read first because StatusName is computed from it before the
			// ID property itself is loaded; a null column gives a null enum value.
			var edeclarationDocumentWorkflowStatusTypeID = MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumEDeclarationDocumentWorkflowStatusType>(dataRow[FieldNames.ID_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA]);
            this.StatusName = this.EnsureStatusName(edeclarationDocumentWorkflowStatusTypeID);
			this.LoadProperty(propertyInfoEDeclarationDocumentWorkflowStatusTypeID, edeclarationDocumentWorkflowStatusTypeID);
			this.LoadProperty(propertyInfoEDeclarationFormCode, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.KOD_FORMULARZA]));
			this.LoadProperty(propertyInfoYear, MsSqlHelper.GetNullableStructValue<int>(dataRow[FieldNames.ROK]));
			this.LoadProperty(propertyInfoSubject1Name, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.PODMIOT_1]));
			this.LoadProperty(propertyInfoSubject1Role, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.ROLA_PODMIOTU_1]));
			this.LoadProperty(propertyInfoSubject1TaxID, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.IDENTYFIKATOR_PODATKOWY_PODMIOTU_1]));
			this.LoadProperty(propertyInfoSubject2Name, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.PODMIOT_2]));
			this.LoadProperty(propertyInfoSubject2Role, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.ROLA_PODMIOTU_2]));
			this.LoadProperty(propertyInfoSubject2TaxID, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.IDENTYFIKATOR_PODATKOWY_PODMIOTU_2]));
			this.LoadProperty(propertyInfoPeriodFrom, MsSqlHelper.GetNullableStructValue<DateTime>(dataRow[FieldNames.OKRES_OD]));
			this.LoadProperty(propertyInfoPeriodTo, MsSqlHelper.GetNullableStructValue<DateTime>(dataRow[FieldNames.OKRES_DO]));
            // A null correction flag is stored as false.
            this.LoadProperty(propertyInfoIsCorrection, MsSqlHelper.GetNullableStructValue<bool>(dataRow[FieldNames.KOREKTA]) ?? false);
            // Only the ID of the last workflow history entry is kept; the entry's other data is
            // not loaded.
            this.LoadProperty(propertyInfoLastEDeclarationDocumentWorkflowStatusHistoryID, MsSqlHelper.GetNullableStructValue<int>(dataRow[FieldNames.ID_HISTORII_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA]));
			// Validation and send status are built from the same row and come back null when their
			// history ID column is null, meaning the document has no such history yet.
			this.LoadProperty(propertyInfoLastValidationStatus, GetValidationStatusDataFromDataRow(dataRow));
			this.LoadProperty(propertyInfoLastSendStatus, GetSendStatusDataFromDataRow(dataRow));
			// The reference ID is loaded apart from the send status built on the previous line,
			// although both read GUID_REFERENCJI_WYSLANIA.
			this.LoadProperty(propertyInfoEDeclarationRefId, MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.GUID_REFERENCJI_WYSLANIA]));
		}
		#endregion

		#region Funkcje składowe zapisujące dane w obiekcie biznesowym DataAccessEDeclarationDocument

		/// <summary>
		/// Reads the folder ID column as a nullable enum; CreateDocumentMarkedAsChild compares it
		/// with the requested folder to filter rows.
		/// </summary>
		public static EnumEDeclarationDocumentFolder? GetEDeclarationDocumentFolderIDFromDataRow(DataRow dataRow)
		{
			return MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumEDeclarationDocumentFolder>(dataRow[FieldNames.ID_FOLDERU_DOKUMENTU_EDEKLARACJA]);
		}

        /// <summary>
        /// Loads one document by primitive ID with unchangedSelect set to false and builds it with
        /// no folder filter. Returns null when the helper gives no row. The as cast turns the base
        /// type back into this class for callers such as SaveImportedDocument.
        /// </summary>
        public static DataAccessEDeclarationDocument CreateDocumentMarkedAsChild(BaseEDeclarationDocumentFoldersHolder foldersHolder, long primitiveDocumentID)
        {
            var unchangedSelect = false;
            // The restricted context clone from the holder's main state is the connection context
            // used by every helper call in this class.
            var dataRow = EDeclarationDocumentDbHelper.GetEDeclarationDocumentDataRow(foldersHolder.ParentMainState.RestrictedContextInstanceClone, unchangedSelect, primitiveDocumentID);
            var result = CreateDocumentMarkedAsChild(foldersHolder, dataRow, null) as DataAccessEDeclarationDocument;
            return result;
        }

		/// <summary>
		/// Returns a child document built from dataRow, or null. Null comes back when dataRow is
		/// null, or when a folder is requested and the row's folder differs. Example: requested
		/// null accepts any row; requested X with row folder X is accepted; requested X with row
		/// folder Y or null returns null.
		/// </summary>
		internal static BaseEDeclarationDocument CreateDocumentMarkedAsChild(BaseEDeclarationDocumentFoldersHolder foldersHolder, DataRow dataRow, EnumEDeclarationDocumentFolder? eDeclarationDocumentFolderID)
		{
			DataAccessEDeclarationDocument result = null;
			if (dataRow != null)
			{
                var fetchedEDeclarationDocumentFolderID = GetEDeclarationDocumentFolderIDFromDataRow(dataRow);
				// Negated form of "a folder was requested and it does not match"; a null request
				// always passes.
				if (!(eDeclarationDocumentFolderID != null && eDeclarationDocumentFolderID != fetchedEDeclarationDocumentFolderID))
				{
					result = new DataAccessEDeclarationDocument(foldersHolder);
					result.DataPortal_Fetch(dataRow);
					// MarkAsChild is called after the properties are loaded and tells CSLA the
					// object belongs to a parent, so it is not saved on its own.
					result.MarkAsChild();
				}
			}
			return result;
		}

        /// <summary>
        /// Wraps the primitive document's binary columns (data, hash, storing method) in a holder.
        /// Unlike GetFileContentDataHolder it uses a row the caller already has and makes no
        /// database call.
        /// </summary>
        internal static BinaryDataHolder GetFileContentDataHolderFromDataRow(DataRow dataRow)
        {
            return new BinaryDataHolder()
            {
                BinaryData = MsSqlHelper.GetClassValue<byte[]>(dataRow[FieldNames.DANE_BINARNE_DOKUMENTU_PODSTAWOWEGO]),
                BinaryDataHash = MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.SKROT_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO]),
                BinaryDataStoringMethodID = MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumBinaryDataStoringMethod>(dataRow[FieldNames.ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO])
            };
        }
		#endregion

		#region Funkcje składowe zapisujące dane w obiektach biznesowych innych niż DataAccessEDeclarationDocument

		/// <summary>
		/// Builds the last validation status from the row. Returns null when the validation history
		/// ID is null; otherwise copies the date, the given-schema flag, schema path, success flag
		/// and message. Both boolean columns go through GetStructValue, so they are read as
		/// non-nullable whenever a history ID exists.
		/// </summary>
		private static EDeclarationDocumentValidationStatusData GetValidationStatusDataFromDataRow(DataRow dataRow)
		{
			var eDeclarationDocumentValidationStatusHistoryID = MsSqlHelper.GetNullableStructValue<int>(dataRow[FieldNames.ID_HISTORII_STATUSU_WALIDACJI_DOKUMENTU_EDEKLARACJA]);
			return eDeclarationDocumentValidationStatusHistoryID == null ? null : new EDeclarationDocumentValidationStatusData()
				{
					EDeclarationDocumentValidationStatusHistoryID = eDeclarationDocumentValidationStatusHistoryID,
					CreatedDate = MsSqlHelper.GetNullableUtcAsLocalTimeValue(dataRow[FieldNames.DATA_UTWORZENIA_HISTORII_STATUSU_WALIDACJI_DOKUMENTU_EDEKLARACJA]),
					GivenSchemaLocationValidation = MsSqlHelper.GetStructValue<bool>(dataRow[FieldNames.LOKALIZACJA_SCHEMATU_NARZUCONA_ZEWNETRZNIE]),
					SchemaLocation = MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.LOKALIZACJA_SCHEMATU]),
					ValidationSuccess = MsSqlHelper.GetStructValue<bool>(dataRow[FieldNames.SUKCES_WALIDACJI]),
					ValidationMessage = MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.KOMUNIKAT_WALIDACJI])
				};
		}

		/// <summary>
		/// Same pattern for sign history: null without a history ID, otherwise the date plus signed
		/// binary data, hash and storing method. Only GetLastSignStatusData calls it, on a row
		/// fetched with unchangedSelect true.
		/// </summary>
		private static EDeclarationDocumentSignStatusData GetSignStatusDataFromDataRow(DataRow dataRow)
		{
			var eDeclarationDocumentSignStatusHistoryID = MsSqlHelper.GetNullableStructValue<int>(dataRow[FieldNames.ID_HISTORII_STATUSU_PODPISANIA_DOKUMENTU_EDEKLARACJA]);
			return eDeclarationDocumentSignStatusHistoryID == null ? null : new EDeclarationDocumentSignStatusData()
				{
					EDeclarationDocumentSignStatusHistoryID = eDeclarationDocumentSignStatusHistoryID,
					CreatedDate = MsSqlHelper.GetNullableUtcAsLocalTimeValue(dataRow[FieldNames.DATA_UTWORZENIA_HISTORII_STATUSU_PODPISANIA_DOKUMENTU_EDEKLARACJA]),
					BinaryData = MsSqlHelper.GetClassValue<byte[]>(dataRow[FieldNames.DANE_BINARNE_PODPISANEGO_DOKUMENTU_EDEKLARACJA]),
					BinaryDataHash = MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.SKROT_DANYCH_BINARNYCH_PODPISANEGO_DOKUMENTU_EDEKLARACJA]),
					BinaryDataStoringMethodID = MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumBinaryDataStoringMethod>(dataRow[FieldNames.ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_PODPISANEGO_DOKUMENTU_EDEKLARACJA])
				};
		}

		/// <summary>
		/// Send history, null without a history ID. UseTestGate is read as a non-nullable bool,
		/// while ExternalStatusID may stay null.
		/// </summary>
		private static EDeclarationDocumentSendStatusData GetSendStatusDataFromDataRow(DataRow dataRow)
		{
			var eDeclarationDocumentSendStatusHistoryID = MsSqlHelper.GetNullableStructValue<int>(dataRow[FieldNames.ID_HISTORII_STATUSU_WYSLANIA_DOKUMENTU_EDEKLARACJA]);
			return eDeclarationDocumentSendStatusHistoryID == null ? null : new EDeclarationDocumentSendStatusData()
				{
					EDeclarationDocumentSendStatusHistoryID = eDeclarationDocumentSendStatusHistoryID,
					CreatedDate = MsSqlHelper.GetNullableUtcAsLocalTimeValue(dataRow[FieldNames.DATA_UTWORZENIA_HISTORII_STATUSU_WYSLANIA_DOKUMENTU_EDEKLARACJA]),
					UseTestGate = MsSqlHelper.GetStructValue<bool>(dataRow[FieldNames.WYSLANO_NA_BRAMKE_TESTOWA]),
					RefId = MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.GUID_REFERENCJI_WYSLANIA]),
					ExternalStatusID = MsSqlHelper.GetNullableStructValue<int>(dataRow[FieldNames.ID_ZEWNETRZNEGO_STATUSU_WYSLANIA])
				};
		}

		/// <summary>
		/// UPO receive history, null without a history ID; otherwise the date plus received binary
		/// data, hash and storing method. Only GetLastUpoReceiveStatusData calls it.
		/// </summary>
		private static EDeclarationDocumentUpoReceiveStatusData GetUpoReceiveStatusDataFromDataRow(DataRow dataRow)
		{
			var eDeclarationDocumentUpoReceiveStatusHistoryID = MsSqlHelper.GetNullableStructValue<int>(dataRow[FieldNames.ID_HISTORII_STATUSU_ODEBRANIA_UPO_DOKUMENTU_EDEKLARACJA]);
			return eDeclarationDocumentUpoReceiveStatusHistoryID == null ? null : new EDeclarationDocumentUpoReceiveStatusData()
			{
				EDeclarationDocumentUpoReceiveStatusHistoryID = eDeclarationDocumentUpoReceiveStatusHistoryID,
				CreatedDate = MsSqlHelper.GetNullableUtcAsLocalTimeValue(dataRow[FieldNames.DATA_UTWORZENIA_HISTORII_STATUSU_ODEBRANIA_UPO_DOKUMENTU_EDEKLARACJA]),
				BinaryData = MsSqlHelper.GetClassValue<byte[]>(dataRow[FieldNames.DANE_BINARNE_ODEBRANEGO_UPO]),
				BinaryDataHash = MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.SKROT_DANYCH_BINARNYCH_ODEBRANEGO_UPO]),
				BinaryDataStoringMethodID = MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumBinaryDataStoringMethod>(dataRow[FieldNames.ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_ODEBRANEGO_UPO])
			};
		}
		#endregion

		#region Funkcje składowe ogólnego przeznaczenia
        /// <summary>
        /// Deletes through the helper by primitive ID and passes deletePermanently through
        /// unchanged. The stamp is copied to a local because a property can't be passed by ref, and
        /// it is written back only when the helper returns a non-null one. The object is not
        /// removed from any folder list here.
        /// </summary>
        public override bool DeleteDocument(bool deletePermanently)
        {
            var rowVersionStamp = this.RowVersionStamp;
            var result = EDeclarationDocumentDbHelper.DeleteEDeclarationDocument(FoldersHolder.ParentMainState.RestrictedContextInstanceClone, PrimitiveDocumentID, deletePermanently, ref rowVersionStamp);
            if (rowVersionStamp != null)
            {
                this.RowVersionStamp = rowVersionStamp;
            }
            return result;
        }

        /// <summary>
        /// Ignores the signer and reads this document's binary content from the database by
        /// primitive ID.
        /// </summary>
        internal override BinaryDataHolder GetFileContentDataHolder(IXmlSigner signer)
        {
            string sourceModificationDifferencesCheckMessage = null;
            // The check message from the out parameter is discarded; only the holder reaches the
            // caller.
            var result = EDeclarationDocumentDbHelper.GetEDeclarationDocumentBinaryDataHolder(FoldersHolder.ParentMainState.RestrictedContextInstanceClone, PrimitiveDocumentID, out sourceModificationDifferencesCheckMessage);
            return result;
        }

		/// <summary>
		/// Re-reads the document row with unchangedSelect true and extracts sign history from it,
		/// because the fetch keeps no sign data on the object. Returns null for IDs of -1 or below,
		/// when no row comes back, or when the row has no sign history ID. Each call goes to the
		/// database.
		/// </summary>
		internal override EDeclarationDocumentSignStatusData GetLastSignStatusData()
		{
            EDeclarationDocumentSignStatusData signStatus = null;
            // IDs of -1 or below have no database row to read, so the lookup is skipped.
            if (this.PrimitiveDocumentID > -1L)
            {
                var unchangedSelect = true;
                var dataRow = EDeclarationDocumentDbHelper.GetEDeclarationDocumentDataRow(this.FoldersHolder.ParentMainState.RestrictedContextInstanceClone, unchangedSelect, this.PrimitiveDocumentID);
                if (dataRow != null && unchangedSelect)
                {
                    signStatus = GetSignStatusDataFromDataRow(dataRow);
                }
            }
			return signStatus;
		}

        /// <summary>
        /// UPO counterpart of GetLastSignStatusData. It re-reads the row with unchangedSelect true
        /// on each call and returns null for IDs of -1 or below, a missing row, or a row without
        /// UPO history.
        /// </summary>
        internal override EDeclarationDocumentUpoReceiveStatusData GetLastUpoReceiveStatusData()
        {
            EDeclarationDocumentUpoReceiveStatusData upoReceiveStatus = null;
            if (this.PrimitiveDocumentID > -1L)
            {
                var unchangedSelect = true;
                var dataRow = EDeclarationDocumentDbHelper.GetEDeclarationDocumentDataRow(this.FoldersHolder.ParentMainState.RestrictedContextInstanceClone, unchangedSelect, this.PrimitiveDocumentID);
                if (dataRow != null && unchangedSelect)
                {
                    upoReceiveStatus = GetUpoReceiveStatusDataFromDataRow(dataRow);
                }
            }
            return upoReceiveStatus;
        }

        /// <summary>
        /// Sets or clears the process lock on the primitive document row. The helper gets the lock
        /// flag, the duration in milliseconds and the lock GUID, and reports a date through
        /// processLockExpireDateTime.
        /// </summary>
        public override bool SetDocumentProcessLock(SetDocumentProcessLockRequest processLockRequest)
        {
            var rowVersionStamp = this.RowVersionStamp;
            DateTime? processLockExpireDateTime = null;
            // A null request short-circuits the && so no database call is made and the result is
            // false.
            var result = (processLockRequest != null && PrimitiveDocumentDbHelper.ModifyPrimitiveDocument(
                    FoldersHolder.ParentMainState.RestrictedContextInstanceClone, PrimitiveDocumentID, ref rowVersionStamp, out processLockExpireDateTime,
                    processLockRequest.ProcessLock, processLockRequest.ProcessLockDurationMiliseconds, processLockRequest.ProcessLockGuidInShortestFormat
            ));
            // The stamp and ModifiedDate are updated together only when a stamp came back.
            // ModifiedDate takes the date from the helper when one is given, else keeps its value;
            // a null date leaves it unchanged.
            if (rowVersionStamp != null)
            {
                this.RowVersionStamp = rowVersionStamp;
                this.ModifiedDate = processLockExpireDateTime ?? this.ModifiedDate;
            }
            return result;
        }

        /// <summary>
        /// Moves the document to a new workflow status in the database and, on success, from its
        /// current folder list to the destination folder's list. Returns false when the request,
        /// its destination type, the destination folder, that folder's holder or the current status
        /// type is missing. When the status would not change and no sign change or UPO is involved,
        /// only a lock release is honoured.
        /// </summary>
        public override bool SetDocumentWorkflowStatus(SetDocumentWorkflowStatusRequest request)
        {
            var result = false;
			if (request != null)
			{
				var destinationEDeclarationDocumentWorkflowStatusType = request.DestinationEDeclarationDocumentWorkflowStatusType;
				if (destinationEDeclarationDocumentWorkflowStatusType != null)
				{
                    // The destination folder is resolved by the request against this document's
                    // holder.
                    var destinationParentFolder = request.GetDestinationFolder(this.FoldersHolder);
                    if (destinationParentFolder != null)
                    {
                        var destinationParentFolderFoldersHolder = destinationParentFolder.FoldersHolder;
                        if (destinationParentFolderFoldersHolder != null)
                        {
                            // The current status type is resolved through the destination folder's
                            // holder, not this document's own FoldersHolder.
                            var currentEDeclarationDocumentWorkflowStatusType = destinationParentFolderFoldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(this.EDeclarationDocumentWorkflowStatusTypeID);
                            // Proceeds for a real status change, or for a same-status request that
                            // changes the signature or carries a UPO status. Example: current
                            // Signed and destination Signed with no sign change and no UPO goes to
                            // the lock-release branch; the same request with a UPO status is
                            // written anyway.
                            if (currentEDeclarationDocumentWorkflowStatusType != null
                                && (request.IsChangeSignAction || request.UpoReceiveStatus != null || !currentEDeclarationDocumentWorkflowStatusType.Equals(destinationEDeclarationDocumentWorkflowStatusType))
                                )
                            {
                                // fromToFolder is the folder matching the current status, the list
                                // the document is leaving; without it nothing is written and the
                                // result stays false.
                                var fromToFolder = destinationParentFolderFoldersHolder.GetFolderByEDeclarationDocumentWorkflowStatusTypeID(this.EDeclarationDocumentWorkflowStatusTypeID);
                                if (fromToFolder != null)
                                {
                                    bool isRemoveSignAction;
                                    bool removeRefId;
                                    int? eDeclarationDocumentWorkflowStatusHistoryID;
                                    try
                                    {
                                        // The signature is removed only when a sign status is
                                        // supplied, this is not a sign action and the remove flag
                                        // is set; RemoveSignFromDocument relies on this to strip
                                        // or replace the signature.
                                        isRemoveSignAction = request.SignStatus != null && !request.IsSignAction && request.IsRemoveSignAction;
                                        removeRefId = request.RemoveRefId;
                                        var rowVersionStamp = this.RowVersionStamp;
                                        DateTime? processLockExpireDateTime = null;
                                        // Missing status parts fall back to the object's state:
                                        // validation and send use the cached values, sign and UPO
                                        // are re-read from the database. When the signature is
                                        // removed the sign argument is null, whatever the request
                                        // carries.
                                        result = EDeclarationDocumentDbHelper.ModifyEDeclarationDocumentWorkflowStatus(
                                                this, request.ProcessLockRequest, PrimitiveDocumentID, destinationEDeclarationDocumentWorkflowStatusType.EDeclarationDocumentWorkflowStatusTypeID,
                                                ref rowVersionStamp, out eDeclarationDocumentWorkflowStatusHistoryID, out processLockExpireDateTime,
                                                isRemoveSignAction, removeRefId, request.ValidationStatus ?? this.LastValidationStatus, !isRemoveSignAction ? (request.SignStatus ?? this.GetLastSignStatusData()) : null, request.SendStatus ?? this.LastSendStatus, request.UpoReceiveStatus ?? GetLastUpoReceiveStatusData()
                                                );
                                        // The stamp is refreshed whether or not the write
                                        // succeeded, as long as the helper returned one.
                                        if (rowVersionStamp != null)
                                        {
                                            this.RowVersionStamp = rowVersionStamp;
                                        }
                                        if (result)
                                        {
                                            // The document leaves its old list while it still has
                                            // its old status and before any property changes;
                                            // adding it to the destination list is the last step,
                                            // after status, date and status data are updated.
                                            fromToFolder.FolderDocumentsList.RemoveDocument(this);

                                            // Keeps the history ID reported by the helper for the
                                            // entry just written.
                                            this.LastEDeclarationDocumentWorkflowStatusHistoryID = eDeclarationDocumentWorkflowStatusHistoryID;
                                            // Selection is cleared unless the request asks to keep
                                            // it.
                                            if (!request.LeaveSelectionUnchanged)
                                            {
                                                this.Selected = false;
                                            }
                                            this.EDeclarationDocumentWorkflowStatusTypeID = destinationEDeclarationDocumentWorkflowStatusType.EDeclarationDocumentWorkflowStatusTypeID;
                                            // ModifiedDate takes the date returned by the helper,
                                            // if any.
                                            this.ModifiedDate = processLockExpireDateTime ?? this.ModifiedDate;

                                            // A cached validation status is replaced only when the
                                            // request brings a new one.
                                            if (request.ValidationStatus != null)
                                            {
                                                LastValidationStatus = request.ValidationStatus;
                                            }
                                            // RemoveRefId drops the cached send status entirely,
                                            // so UseTestGate and GetRefId then return null;
                                            // otherwise a supplied send status replaces the cached
                                            // one.
                                            if (removeRefId)
                                            {
                                                LastSendStatus = null;
                                            }
                                            else
                                            {
                                                if (request.SendStatus != null)
                                                {
                                                    LastSendStatus = request.SendStatus;
                                                }
                                            }

                                            // Adding to the destination list completes the move.
                                            destinationParentFolder.FolderDocumentsList.AddDocument(this);
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        // Builds a message with the file name, primitive ID and
                                        // original exception text ({0} is the line break) and
                                        // passes it together with the exception to the logging
                                        // helper.
                                        var additionalExceptionText = string.Format("Błąd podczas próby zapisania zmiany statusu obiegu dokumentu rodzaju e-Deklaracje \"{1}\" ({2}).{0}{0}Komunikat wyjątku:{0}{3}", Environment.NewLine, this.FileName, this.PrimitiveDocumentID, exc.Message);
                                        MsSqlHelper.LogErrorAndThrowInnerException(additionalExceptionText, exc);
                                    }
                                }
                            }
                            else if (request.ProcessLockRequest != null && !request.ProcessLockRequest.ProcessLock)
                            {
                                result = this.SetDocumentProcessLock(request.ProcessLockRequest);
                            }
                        }
                    }
				}
			}
            return result;
        }

        /// <summary>
        /// Writes new content for the signature and moves the document to the given status. With
        /// isSignAction true the XML text is signed by signer; with false it is used as is and only
        /// needs to be non-empty. Both paths send IsRemoveSignAction true, which
        /// SetDocumentWorkflowStatus turns into a removal only when isSignAction is false; then the
        /// database gets a null sign status, otherwise the newly signed bytes.
        /// </summary>
        public override bool RemoveSignFromDocument(IXmlSigner signer, BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType, bool isSignAction)
        {
            var result = false;
            // Without a signer or destination status nothing is read and false is returned.
            if (signer != null && destinationEDeclarationDocumentWorkflowStatusType != null)
            {
                Encoding documentEncoding = null;
                // GetFileContentEncodedString fills documentEncoding by reference, and the signer
                // receives that encoding together with the text.
                var xmlText = GetFileContentEncodedString(false, ref documentEncoding);
                string resultXmlText = null;
                if (isSignAction)
                {
                    result = signer.SignXmlText(xmlText, documentEncoding, out resultXmlText);
                }
                else
                {
                    resultXmlText = xmlText;
                    // Unsigned path: an empty or null text counts as failure, so no status change
                    // is attempted.
                    result = !string.IsNullOrEmpty(resultXmlText);
                }
                if (result)
                {
                    // The result text becomes bytes in XadesSigner.SignedXmlDefaultEncoding, not
                    // the source encoding, before being passed on as sign status data.
                    result = SetDocumentWorkflowStatus(new SetDocumentWorkflowStatusRequest()
                        {
                            DestinationEDeclarationDocumentWorkflowStatusType = destinationEDeclarationDocumentWorkflowStatusType,
                            IsSignAction = isSignAction,
                            IsRemoveSignAction = true,
                            SignStatus = new EDeclarationDocumentSignStatusData()
                            {
                                BinaryData = resultXmlText.GetEncodedStringBytes(XadesSigner.SignedXmlDefaultEncoding, true)
                            }
                        }
                    );
                }
            }
            return result;
        }

        /// <summary>
        /// Formats the message of the cached validation status, the one loaded at fetch or set by
        /// the last status change, not a fresh read.
        /// </summary>
        public override string GetLastValidationErrorMessage()
        {
            return GetValidationErrorMessage(LastValidationStatus);
        }

		/// <summary>
		/// Reads the reference from the cached send status, so it is null when no send history was
		/// loaded or after a status change that removed the reference.
		/// </summary>
		public override string GetRefId()
		{
			return LastSendStatus == null ? null : LastSendStatus.RefId;
		}

		/// <summary>
		/// Imports a file-based document into the database and replays its known state onto the new
		/// row. It takes the process lock, reads the content, inserts, reloads as a child, adds it
		/// to the folder of its initial status, then applies validation, sign and send/UPO status
		/// in that order, each only if the step before succeeded, and finally releases the lock.
		/// Returns null when the insert reports -1 or the reload finds nothing.
		/// </summary>
		internal static DataAccessEDeclarationDocument SaveImportedDocument(BaseEDeclarationDocumentFoldersHolder foldersHolder, FileAccessEDeclarationDocument sourceDocument, int? eDeclarationDocumentsImportStatusHistoryID, IXmlSigner signer, IProgressView progressView, SetDocumentProcessLockRequest processLockRequest)
        {
            // A missing lock request is replaced by a fresh one; in both cases the lock flag is
            // forced on, so the insert and all status changes run locked.
            if (processLockRequest == null)
            {
                processLockRequest = SetDocumentProcessLockRequest.Create(true);
            }
            processLockRequest.ProcessLock = true;
            DataAccessEDeclarationDocument result = null;
            var workflowStatusChangeResult = false;
            // The content comes from the source document's holder built with the signer;
            // GetUnchangedBinaryData supplies the bytes to insert.
            var fileContent = sourceDocument.GetFileContentDataHolder(signer).GetUnchangedBinaryData();
            if (fileContent == null)
            {
                // The error text depends on whether the source has a sign status: with one, the
                // failure is reported as not removing the signature, otherwise as not reading the
                // data.
                throw new ApplicationException(sourceDocument.GetIsSignStatusSpecified() ? "Nie udało się usunąć podpisu z importowanego dokumentu." : "Nie udało się odczytać danych z importowanego dokumentu.");
            }
            if (fileContent != null)
            {
                string checkMessage;
                var restrictedContextInstanceClone = foldersHolder.ParentMainState.RestrictedContextInstanceClone;
                var setDocumentProcessLockRequest = processLockRequest;
                // Only the raw bytes go into the holder; hash and storing method stay unset here.
                var fileContentDataHolder = new BinaryDataHolder() { BinaryData = fileContent };
                // The insert gets the locked request, the file name and the import history ID, and
                // returns the new primitive ID, with -1 treated as failure below.
                var sqlPrimitiveDocumentID = EDeclarationDocumentDbHelper.InsertEDeclarationDocument(restrictedContextInstanceClone, setDocumentProcessLockRequest,
                    fileContentDataHolder,
                    null, sourceDocument.FileName, null,
                    eDeclarationDocumentsImportStatusHistoryID,
                    out checkMessage
                );
                if (sqlPrimitiveDocumentID != -1L)
                {
                    // The new row is read back so the object carries the stored stamp and initial
                    // status.
                    result = CreateDocumentMarkedAsChild(foldersHolder, sqlPrimitiveDocumentID);
                    if (result != null)
                    {
                        // The three target status types are resolved up front: validation error,
                        // to-sign and signed.
                        var eDeclarationDocumentWorkflowStatusTypeToSetInsteadOfValidationError = foldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType.ValidationErrorStatus);
                        var eDeclarationDocumentWorkflowStatusTypeToSetAfterValidationSuccess = foldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType.ToSignStatus);
                        var eDeclarationDocumentWorkflowStatusTypeToSetAfterSignSuccess = foldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(EnumEDeclarationDocumentWorkflowStatusType.SignedStatus);
                        var currentEDeclarationDocumentWorkflowStatusType = foldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(result.EDeclarationDocumentWorkflowStatusTypeID);
                        // The freshly loaded document is placed in the list of the folder matching
                        // its current status, so SetDocumentWorkflowStatus later finds it there
                        // when it moves it.
                        var currentParentFolder = foldersHolder.GetFolderByEDeclarationDocumentWorkflowStatusTypeID(currentEDeclarationDocumentWorkflowStatusType.EDeclarationDocumentWorkflowStatusTypeID) as DataAccessEDeclarationDocumentFolder;
                        currentParentFolder.FolderDocumentsList.AddDocument(result);

                        var sourceEDeclarationDocumentValidationStatusData = sourceDocument.GetLastValidationStatusData();
                        // Without source validation data no status change is replayed, and the
                        // document keeps its initial status.
                        if (sourceEDeclarationDocumentValidationStatusData != null)
                        {
                            // An empty schema location in the source data is filled from the new
                            // document's own schema location before it is copied into the request.
                            if (string.IsNullOrEmpty(sourceEDeclarationDocumentValidationStatusData.SchemaLocation))
                            {
                                sourceEDeclarationDocumentValidationStatusData.SchemaLocation = result.GetValidateDocumenSchemaLocation();
                            }

                            // The validation outcome chooses the destination: success leads to the
                            // to-sign status, failure to the validation error status.
                            currentEDeclarationDocumentWorkflowStatusType = sourceEDeclarationDocumentValidationStatusData.ValidationSuccess ? eDeclarationDocumentWorkflowStatusTypeToSetAfterValidationSuccess : eDeclarationDocumentWorkflowStatusTypeToSetInsteadOfValidationError;
                            // SafeSetDocumentWorkflowStatus receives a pre-formatted message: the
                            // doubled braces survive string.Format as {0}, so for a status named X
                            // the text passed on reads ...\"{0}\" na \"X\"..., keeping a {0}
                            // placeholder.
                            workflowStatusChangeResult = result.SafeSetDocumentWorkflowStatus(
                                new SetDocumentWorkflowStatusRequest()
                                    {
                                        ProcessLockRequest = processLockRequest,
                                        DestinationEDeclarationDocumentWorkflowStatusType = currentEDeclarationDocumentWorkflowStatusType,
                                        ValidationStatus = new EDeclarationDocumentValidationStatusData()
                                            {
                                                GivenSchemaLocationValidation = sourceEDeclarationDocumentValidationStatusData.GivenSchemaLocationValidation,
                                                SchemaLocation = sourceEDeclarationDocumentValidationStatusData.SchemaLocation,
                                                ValidationSuccess = sourceEDeclarationDocumentValidationStatusData.ValidationSuccess,
                                                ValidationMessage = sourceEDeclarationDocumentValidationStatusData.ValidationMessage
                                            }
                                    },
                                string.Format("Wystąpił błąd podczas zmiany statusu dokumentu rodzaju e-Deklaracje \"{{0}}\" na \"{0}\" podczas importu do bazy danych.", currentEDeclarationDocumentWorkflowStatusType.Name), progressView
                            );
                            // Sign status is replayed only after validation succeeded and only
                            // when the source reports one; the signed bytes are copied from the
                            // source's last sign status.
                            if (workflowStatusChangeResult)
                            {
                                if (sourceDocument.GetIsSignStatusSpecified())
                                {
                                    currentEDeclarationDocumentWorkflowStatusType = eDeclarationDocumentWorkflowStatusTypeToSetAfterSignSuccess;
                                    workflowStatusChangeResult = result.SafeSetDocumentWorkflowStatus(
                                        new SetDocumentWorkflowStatusRequest()
                                            {
                                                ProcessLockRequest = processLockRequest,
                                                DestinationEDeclarationDocumentWorkflowStatusType = currentEDeclarationDocumentWorkflowStatusType,
                                                IsSignAction = true,
                                                SignStatus = new EDeclarationDocumentSignStatusData()
                                                    {
                                                        BinaryData = sourceDocument.GetLastSignStatusData().GetUnchangedBinaryData()
                                                    }
                                            },
                                        string.Format("Wystąpił błąd podczas zmiany statusu dokumentu rodzaju e-Deklaracje \"{{0}}\" na \"{0}\" podczas importu do bazy danych.", currentEDeclarationDocumentWorkflowStatusType.Name), progressView
                                    );
                                    // Send status is replayed only after the sign step succeeded.
                                    if (workflowStatusChangeResult)
                                    {
                                        var sourceSendStatus = sourceDocument.GetLastSendStatusData();
                                        // Without source send data the chain ends at the signed
                                        // status.
                                        if (sourceSendStatus != null)
                                        {
                                            // UPO data is optional: when the source has none, the
                                            // request carries null and SetDocumentWorkflowStatus
                                            // re-reads UPO data from the database instead.
                                            var sourceUpoReceiveStatus = sourceDocument.GetLastUpoReceiveStatusData();
                                            // The test-gate flag comes from the source document,
                                            // or from the user's default setting when the source
                                            // has none; it is set on the returned send status
                                            // before that is copied into the request.
                                            sourceSendStatus.UseTestGate = sourceDocument.UseTestGate ?? EDeclarationsUserSettings.DefaultInstance.UseTestGate;

                                            // The final status is the one the source document
                                            // itself has, looked up in this holder, not one of the
                                            // three resolved earlier.
                                            var eDeclarationDocumentWorkflowStatusTypeToSetOnSendOrUpoReceive = foldersHolder.GetEDeclarationDocumentWorkflowStatusTypeByEDeclarationDocumentWorkflowStatusTypeID(sourceDocument.EDeclarationDocumentWorkflowStatusTypeID);

                                            workflowStatusChangeResult = result.SafeSetDocumentWorkflowStatus(
                                                new SetDocumentWorkflowStatusRequest()
                                                    {
                                                        ProcessLockRequest = processLockRequest,
                                                        DestinationEDeclarationDocumentWorkflowStatusType = eDeclarationDocumentWorkflowStatusTypeToSetOnSendOrUpoReceive,
                                                        SendStatus = new EDeclarationDocumentSendStatusData()
                                                            {
                                                                UseTestGate = sourceSendStatus.UseTestGate,
                                                                RefId = sourceSendStatus.RefId,
                                                                ExternalStatusID = sourceSendStatus.ExternalStatusID
                                                            },
                                                        UpoReceiveStatus = sourceUpoReceiveStatus == null ? null : new EDeclarationDocumentUpoReceiveStatusData()
                                                            {
                                                                ExternalStatusID = sourceUpoReceiveStatus.ExternalStatusID,
                                                                BinaryData = sourceUpoReceiveStatus.BinaryData
                                                            }
                                                    },
                                                string.Format("Wystąpił błąd podczas zmiany statusu dokumentu rodzaju e-Deklaracje \"{{0}}\" na \"{0}\" podczas importu do bazy danych.", eDeclarationDocumentWorkflowStatusTypeToSetOnSendOrUpoReceive.Name), progressView
                                            );
                                        }
                                    }
                                }
                            }
                        }
                        // Reached whenever the reload succeeded, whatever the status changes
                        // returned; the lock is released, and workflowStatusChangeResult then
                        // holds only the release outcome.
                        processLockRequest.ProcessLock = false;
                        workflowStatusChangeResult = result.SetDocumentProcessLock(processLockRequest);
                    }
                }
            }
            else
            {
                throw new ApplicationException("Nie udało się odczytać zawartości importowanego dokumentu.");
            }
            // The request object is left unlocked on every exit without an exception, including
            // the paths where the insert or reload failed.
            processLockRequest.ProcessLock = false;
            return result;
        }
        #endregion
	}
}
