/*
 * Wraps SQL Server stored procedures for primitive documents: it reads kind dictionaries, inserts,
 * counts, lists, modifies and deletes documents, links them to context objects, and runs export
 * and import. Most methods open a connection for the RestrictedContext through
 * MsSqlHelper.DoActionOnContextSqlConnection and run one procedure through
 * DoSpuActionOnSqlCommand. A nested delegate adds parameters, executes the command, and writes
 * output values into locals of the outer method, which then returns them. Shared parameter groups
 * come from AddProcessLockParameters, AddActionParameters and AddContextObjectFilterParameters.
 * Insert and delete of the EDeclaration kind go to EDeclarationDocumentDbHelper, and the
 * row-version methods return the refreshed stamp through a ref argument.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.DataAccess;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataTransfer;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess
{
    /// <summary>
    /// Funkcje statyczne dostępu do danych dla obiektów podstawowych.
    /// </summary>
    public static class PrimitiveDocumentDbHelper
    {
        /// <summary>
        /// Sentinel ID returned when no document ID was produced, for example when the insert was
        /// skipped or the output parameter came back null. GetPrimitiveDocumentBinaryDataHolder
        /// only queries IDs greater than this value.
        /// </summary>
        public const long UndefinedPrimitiveDocumentID = -1L;

        /// <summary>
        /// Lock duration in milliseconds that is sent when the caller gives none: 60000 ms is 60
        /// seconds. The insert, delete and property-modify paths pass this value with the lock flag
        /// false.
        /// </summary>
        public const int DefaultProcessLockDurationMiliseconds = 60000;

        /// <summary>
        /// Public mutable static field, shared by every caller in the process. It is empty until
        /// InsertPrimitiveDocumentContextObject assigns it, and each later call to that method
        /// overwrites it.
        /// </summary>
        public static string strConnString = "";
        /// <summary>
        /// The static constructor runs once, before the first use of any member, so the resolver is
        /// initialised before any database helper call.
        /// </summary>
        static PrimitiveDocumentDbHelper()
        {
            AssemblyResolver.Init();
        }

        /// <summary>
        /// Runs the dictionary procedure without parameters and returns its result set as a
        /// DataTable.
        /// </summary>
        public static DataTable GetPrimitiveDocumentKindsDataTable(RestrictedContext restrictedContextInstance)
        {
            return MsSqlHelper.GetDataTableOnContextSqlConnection(restrictedContextInstance, "[dbo].[ZD_sp_PobierzRodzajeDokumentuPodstawowego]");
        }

        /// <summary>
        /// Same pattern as the document-kind dictionary, but for binary data kinds.
        /// </summary>
        public static DataTable GetBinaryDataKindsDataTable(RestrictedContext restrictedContextInstance)
        {
            return MsSqlHelper.GetDataTableOnContextSqlConnection(restrictedContextInstance, "[dbo].[ZD_sp_PobierzRodzajeDanychBinarnych]");
        }

        /// <summary>
        /// Same pattern, returning the mapping rows for context object kinds.
        /// </summary>
        public static DataTable GetContextObjectKindsMappingDataTable(RestrictedContext restrictedContextInstance)
        {
            return MsSqlHelper.GetDataTableOnContextSqlConnection(restrictedContextInstance, "[dbo].[ZD_sp_PobierzMapowaniaRodzajuObiektuKontekstu]");
        }


        /// <summary>
        /// Converts the numeric kind to the enum first. Only when that conversion gives null, a
        /// file name or path is present and a context exists does it fall back to a lookup by file
        /// extension. If any of those conditions fails, the result stays null.
        /// </summary>
        public static EnumBinaryDataKind? GetSafeBinaryDataKindID(int binaryDataKindID, string filePathOrName, RestrictedContext restrictedContextInstance)
        {
            EnumBinaryDataKind? result = MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumBinaryDataKind>(binaryDataKindID);
            if (result == null && !String.IsNullOrEmpty(filePathOrName) && restrictedContextInstance != null)
            {
                // The dictionaries holder gets a clone of the context, not the caller's instance.
                // A null holder leaves the result null.
                BaseDictionariesHolder bd = BaseDictionariesHolder.GetNewInstance(restrictedContextInstance.Clone(), null);
                if (bd != null)
                {
                    // Path.GetExtension keeps the leading dot, so "scan.pdf" gives ".pdf". A name
                    // with no extension gives an empty string, and that is what the dictionary
                    // lookup receives.
                    string fileExtension = System.IO.Path.GetExtension(filePathOrName);
                    result = bd.GetBinaryDataKindIDByFileExtension(fileExtension);
                }
            }
            return result;
        }


        /// <summary>
        /// Chooses the insert path by document kind. It returns the new document ID, or the -1
        /// sentinel when the non-e-declaration path inserts nothing.
        /// </summary>
        public static long InsertPrimitiveDocument(RestrictedContext restrictedContextInstance, EnumPrimitiveDocumentKind primitiveDocumentKindID, EnumBinaryDataKind? binaryDataKindID,
                                                    BinaryDataHolder binaryDataHolder, EnumBinaryDataStoringMethod? binaryDataStoringMethodID,
                                                    string fileName, string documentName, string metrykaDokumentu)
        {
            // On the e-declaration path, binaryDataKindID and metrykaDokumentu are not forwarded,
            // and the e-declaration number returned through the out argument is discarded.
            if (primitiveDocumentKindID == EnumPrimitiveDocumentKind.EDeclaration)
            {
                string eDeclarationNumber;
                return EDeclarationDocumentDbHelper.InsertEDeclarationDocument(restrictedContextInstance, null, binaryDataHolder,
                                                            binaryDataStoringMethodID, fileName, documentName, null, out eDeclarationNumber);
            }
            else
            {
                return InsertPrimitiveDocumentEx(restrictedContextInstance, primitiveDocumentKindID, binaryDataKindID,
                                                    binaryDataHolder, binaryDataStoringMethodID, fileName, documentName, metrykaDokumentu);
            }
        }

        public static SqlParameter AddProcessLockParameters(SqlCommand sqlCmd, byte[] rowVersionStamp, bool processLock,
                                                            int processLockDurationMiliseconds, string processLockGuidInShortestFormat)
        {
            // A null stamp is sent as the input value. That is the case for a fresh insert, and
            // for delete or modify when the caller has no stamp.
            SqlParameter pRowVersionStamp = MsSqlHelper.AddParameter(sqlCmd, "@STEMPEL_WERSJI_WIERSZA", SqlDbType.Timestamp, ParameterDirection.InputOutput, (object)rowVersionStamp);
            MsSqlHelper.AddParameter(sqlCmd, "@LICZBA_WIERSZY", SqlDbType.BigInt, ParameterDirection.Output);
            MsSqlHelper.AddParameter(sqlCmd, "@BLOKADA", SqlDbType.Bit, (object)processLock);
            MsSqlHelper.AddParameter(sqlCmd, "@MILISEKUNDY_OBOWIAZYWANIA_BLOKADY", SqlDbType.Int, (object)processLockDurationMiliseconds);
            // The lock expiry is only declared as an output, and none of the callers shown reads
            // it back.
            MsSqlHelper.AddParameter(sqlCmd, "@DATA_OBOWIAZYWANIA_BLOKADY", SqlDbType.DateTime, ParameterDirection.Output);
            MsSqlHelper.AddParameter(sqlCmd, "@GUID_PROCESU_BLOKADY", SqlDbType.VarChar, 36, (object)processLockGuidInShortestFormat);
            return pRowVersionStamp;
        }

        /// <summary>
        /// Adds the audit group: the action ID and action date go in as null and are InputOutput so
        /// the procedure can fill them. The user and program come from the context. The date
        /// parameter is returned so the modify methods can read the execution time.
        /// </summary>
        public static SqlParameter AddActionParameters(RestrictedContext restrictedContextInstance, SqlCommand sqlCmd)
        {
            MsSqlHelper.AddParameter(sqlCmd, "@ID_AKCJI_UZYTKOWNIKA_WYKONANIA", SqlDbType.BigInt, ParameterDirection.InputOutput, (object)null);
            SqlParameter pActionDate = MsSqlHelper.AddParameter(sqlCmd, "@DATA_WYKONANIA", SqlDbType.DateTime, ParameterDirection.InputOutput, (object)null);
            // The long user ID is sent as Decimal(18,0), which is how every ID of that type is
            // passed in this class.
            MsSqlHelper.AddParameter<long>(sqlCmd, "@ID_UZYTKOWNIKA_WYKONANIA", SqlDbType.Decimal, 18, 0, restrictedContextInstance.DatabaseContextUserID);
            MsSqlHelper.AddParameter<short>(sqlCmd, "@ID_PROGRAMU_WF_WYKONANIA", SqlDbType.SmallInt, restrictedContextInstance.DatabaseContextWFProgramID);
            return pActionDate;
        }

        public static void AddContextObjectFilterParameters(RestrictedContext restrictedContextInstance, SqlCommand sqlCmd)
        {
            if (!sqlCmd.Parameters.Contains("@ID_FIRMY"))
            {
                MsSqlHelper.AddParameter<long>(sqlCmd, "@ID_FIRMY", SqlDbType.Decimal, 18, 0, restrictedContextInstance.ContextObjectFilter.ContextObjectFirmID);
            }
            MsSqlHelper.AddParameter<short>(sqlCmd, "@ID_PROGRAMU_WF_RODZAJU_OBIEKTU_KONTEKSTU", SqlDbType.SmallInt, restrictedContextInstance.ContextObjectFilter.ContextObjectKindWFProgramID);
            MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_TABELI_RODZAJU_OBIEKTU_KONTEKSTU", SqlDbType.NVarChar, 128, (object)restrictedContextInstance.ContextObjectFilter.ContextObjectKindTableName);
            MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_KOLUMNY_ID_RODZAJU_OBIEKTU_KONTEKSTU", SqlDbType.NVarChar, 128, (object)restrictedContextInstance.ContextObjectFilter.ContextObjectKindIDColumnName);
            MsSqlHelper.AddParameter<long>(sqlCmd, "@ID_OBIEKTU_KONTEKSTU", SqlDbType.Decimal, 18, 0, restrictedContextInstance.ContextObjectFilter.ContextObjectID);
        }

        /// <summary>
        /// When the holder or its BinaryData is null, it returns -1 without opening a connection.
        /// Otherwise it returns the ID from the output parameter, or -1 if that is null.
        /// </summary>
        private static long InsertPrimitiveDocumentEx(RestrictedContext restrictedContextInstance, EnumPrimitiveDocumentKind primitiveDocumentKindID, EnumBinaryDataKind? binaryDataKindID,
                                                        BinaryDataHolder binaryDataHolder, EnumBinaryDataStoringMethod? binaryDataStoringMethodID,
                                                        string fileName, string documentName, string metrykaDokumentu)
        {
            long primitiveDocumentID = UndefinedPrimitiveDocumentID;
            if (binaryDataHolder != null && binaryDataHolder.BinaryData != null)
            {
                MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, delegate(SqlConnection sqlConn)
                {
                    MsSqlHelper.DoSpuActionOnSqlCommand("[dbo].[ZD_sp_UtworzDokumentPodstawowy]", sqlConn, delegate(SqlCommand sqlCmd)
                    {
                        // Output that receives the new document ID after execution and is read at
                        // the end of the delegate.
                        SqlParameter p1 = MsSqlHelper.AddParameter(sqlCmd, "@ID_DOKUMENTU_PODSTAWOWEGO", System.Data.SqlDbType.BigInt, ParameterDirection.Output);
                        // Each insert generates a new GUID for the document. No caller-supplied
                        // GUID is accepted.
                        MsSqlHelper.AddParameter(sqlCmd, "@GUID_DOKUMENTU_PODSTAWOWEGO", System.Data.SqlDbType.VarChar, 36,
                                                    Strings.GetNewGuidInShortestFormat()
                                                );
                        MsSqlHelper.AddParameter(sqlCmd, "@ID_RODZAJU_DOKUMENTU_PODSTAWOWEGO", System.Data.SqlDbType.Int, (int)primitiveDocumentKindID);

                        // Must run before the binary data, hash and storing method are read into
                        // parameters below, so those parameters see whatever this call sets. When
                        // the caller passes no storing method, the holder's default is used, and
                        // the current UTC time is supplied.
                        binaryDataHolder.EnsureBinaryDataProperties(binaryDataStoringMethodID ?? BinaryDataHolder.DefaultBinaryDataStoringMethodID, fileName, DateTime.UtcNow);

                        MsSqlHelper.AddParameter(sqlCmd, "@DANE_BINARNE_DOKUMENTU_PODSTAWOWEGO", System.Data.SqlDbType.VarBinary, binaryDataHolder.BinaryData);
                        MsSqlHelper.AddParameter(sqlCmd, "@SKROT_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO", System.Data.SqlDbType.VarChar, 64, binaryDataHolder.BinaryDataHash);
                        MsSqlHelper.AddParameter(sqlCmd, "@ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO", System.Data.SqlDbType.Int, binaryDataHolder.BinaryDataStoringMethodID);

                        // The nullable kind is passed as it arrives. GetSafeBinaryDataKindID is
                        // one way a caller can resolve it from a file extension beforehand.
                        MsSqlHelper.AddParameter(sqlCmd, "@ID_RODZAJU_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO", System.Data.SqlDbType.Int, binaryDataKindID);

                        MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_PLIKU", System.Data.SqlDbType.NVarChar, 256, fileName);
                        MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_DOKUMENTU", System.Data.SqlDbType.VarChar, 256, documentName);
                        // Size -1 declares the XML parameter without a length limit.
                        MsSqlHelper.AddParameter(sqlCmd, "@METRYKA_DOKUMENTU", SqlDbType.Xml, -1, metrykaDokumentu);

                        // An insert has no existing row stamp, takes no lock, and uses a new lock
                        // GUID. The returned stamp parameter is not read on this path.
                        AddProcessLockParameters(sqlCmd, null, false,
                                                        DefaultProcessLockDurationMiliseconds,
                                                        Strings.GetNewGuidInShortestFormat()
                                                );
                        AddActionParameters(restrictedContextInstance, sqlCmd);
                        MsSqlHelper.ExecuteNonQuery(sqlCmd);
                        // A null output ID is turned into the -1 sentinel rather than thrown.
                        primitiveDocumentID = MsSqlHelper.GetNullableStructValue<long>(p1.Value) ?? PrimitiveDocumentDbHelper.UndefinedPrimitiveDocumentID;
                    });
                });
            }
            return primitiveDocumentID;
        }

        /// <summary>
        /// Sets the flag for the row identified by the GUID through a dedicated procedure. It
        /// returns true whenever execution completes, so the result carries no row count.
        /// </summary>
        [Obsolete("Do zmiany ustawiania znacznika e-Faktura - nie zmienia np. daty modyfikacji (patrz ModifyPrimitiveDocumentProperty)")]
        public static bool UstawEFacture(RestrictedContext restrictedContextInstance, string contextObjectGuid, bool contextObjectImage)
        {
            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, delegate(SqlConnection sqlConn)
            {
                string spuName = "[dbo].[ZD_sp_ZapiszEFakture]";

                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, delegate(SqlCommand sqlCmd)
                {
                    MsSqlHelper.AddParameter(sqlCmd, "@GUID", SqlDbType.VarChar, contextObjectGuid);
                    // The bool is converted to 1 or 0 for the Bit parameter.
                    MsSqlHelper.AddParameter(sqlCmd, "@Faktura", SqlDbType.Bit, contextObjectImage ? 1 : 0);

                    MsSqlHelper.ExecuteNonQuery(sqlCmd);
                });
            });

            return true;
        }

        /// <summary>
        /// Links an existing primitive document to a context object, described by program, table,
        /// ID column, company and object ID. It reports success only when the procedure returns
        /// exactly one affected row.
        /// </summary>
        public static bool InsertPrimitiveDocumentContextObject(RestrictedContext restrictedContextInstance,
                                                                    EnumWFProgram contextObjectKindWFProgramID, string contextObjectKindTableName, string contextObjectKindIDColumnName,
                                                                    long primitiveDocumentID, decimal firmID, decimal contextObjectID, DateTime contextObjectDate,
                                                                    string contextObjectTypeSignature, bool? contextObjectCorrection, bool? contextObjectEFacture, bool? contextObjectImageFacture, string contextObjectDescription)
        {

            bool successful = false;

            string[] spLit;

            MsSqlDbAuthorization da = MsSqlHelper.GetDbAuthorization(restrictedContextInstance);

            spLit = da.DbOptions.GetDescription(da.ServerAuthorization).Split('.');

            strConnString = "Data Source=" + da.ServerAuthorization.ServerName +
                                ";User Id=" + da.ServerAuthorization.UserID +
                                ";Password=" + da.ServerAuthorization.Password +
                                ";Initial Catalog=" + spLit[1].Replace("[", "").Replace("]", "")
                                + ";app='e-dokumenty';Connect Timeout=60";

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, delegate(SqlConnection sqlConn)
            {
                string spuName = "[dbo].[ZD_sp_UtworzObiektKontekstuDokumentuPodstawowego]";

                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, delegate(SqlCommand sqlCmd)
                {
                    // The enum is turned into its int text and parsed as short. short.Parse throws
                    // OverflowException for an enum value outside the Int16 range.
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_PROGRAMU_WF_RODZAJU_OBIEKTU_KONTEKSTU", SqlDbType.SmallInt,
                                                                short.Parse(((int)contextObjectKindWFProgramID).ToString()));
                    MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_TABELI_RODZAJU_OBIEKTU_KONTEKSTU", SqlDbType.NVarChar, 128,
                                                                contextObjectKindTableName);
                    MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_KOLUMNY_ID_RODZAJU_OBIEKTU_KONTEKSTU", SqlDbType.NVarChar, 128,
                                                                contextObjectKindIDColumnName);

                    MsSqlHelper.AddParameter(sqlCmd, "@ID_DOKUMENTU_PODSTAWOWEGO", SqlDbType.BigInt, primitiveDocumentID);
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_FIRMY", System.Data.SqlDbType.Decimal, 18, 0, (decimal?)firmID);
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_OBIEKTU_KONTEKSTU", SqlDbType.Decimal, 18, 0, (decimal?)contextObjectID);
                    // Only the date part is sent, so a value at 14:30 on some day is stored as
                    // midnight of that day.
                    MsSqlHelper.AddParameter(sqlCmd, "@DATA_OBIEKTU_KONTEKSTU", System.Data.SqlDbType.DateTime, contextObjectDate.Date);
                    MsSqlHelper.AddParameter(sqlCmd, "@SYGNATURA_TYPU", System.Data.SqlDbType.VarChar, 32,
                                                                contextObjectTypeSignature);
                    // The correction, e-invoice and image flags are nullable and are passed as
                    // they arrive.
                    MsSqlHelper.AddParameter(sqlCmd, "@KOREKTA", System.Data.SqlDbType.Bit, contextObjectCorrection);
                    MsSqlHelper.AddParameter(sqlCmd, "@EFAKTURA", System.Data.SqlDbType.Bit, contextObjectEFacture);
                    MsSqlHelper.AddParameter(sqlCmd, "@OBRAZ_FAKTURY", System.Data.SqlDbType.Bit, contextObjectImageFacture);
                    MsSqlHelper.AddParameter(sqlCmd, "@OPIS", System.Data.SqlDbType.VarChar, 1000, contextObjectDescription);
                    // This method does not use AddProcessLockParameters, so it declares its own
                    // row-count output.
                    SqlParameter pRowsCount = MsSqlHelper.AddParameter(sqlCmd, "@LICZBA_WIERSZY", SqlDbType.BigInt, ParameterDirection.Output);
                    AddActionParameters(restrictedContextInstance, sqlCmd);
                    MsSqlHelper.ExecuteNonQuery(sqlCmd);
                    long? rowsCount = MsSqlHelper.GetNullableStructValue<long>(pRowsCount.Value);
                    // A null count becomes 0, so both a null and a count of 2 give false.
                    successful = (rowsCount ?? 0) == 1;
                });
            });
            return successful;
        }



        /// <summary>
        /// Removes a document's link to a context object. The cascade flag, document ID and company
        /// ID are nullable and are forwarded as they are. The success rule is looser than the
        /// insert's.
        /// </summary>
        public static bool DeletePrimitiveDocumentContextObject(RestrictedContext restrictedContextInstance,
                                                                    EnumWFProgram contextObjectKindWFProgramID, string contextObjectKindTableName, string contextObjectKindIDColumnName,
                                                                    bool? cascade, long? primitiveDocumentID, decimal? firmID, decimal contextObjectID)
        {

            bool successful = false;

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, delegate(SqlConnection sqlConn)
            {

                string spuName = "[dbo].[ZD_sp_UsunObiektKontekstuDokumentuPodstawowego]";

                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, delegate(SqlCommand sqlCmd)
                {
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_PROGRAMU_WF_RODZAJU_OBIEKTU_KONTEKSTU", SqlDbType.SmallInt,
                                                             short.Parse(((int)contextObjectKindWFProgramID).ToString()));
                    MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_TABELI_RODZAJU_OBIEKTU_KONTEKSTU", SqlDbType.NVarChar, 128,
                                                                contextObjectKindTableName);
                    MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_KOLUMNY_ID_RODZAJU_OBIEKTU_KONTEKSTU", SqlDbType.NVarChar, 128,
                                                                contextObjectKindIDColumnName);

                    MsSqlHelper.AddParameter(sqlCmd, "@KASKADOWO", System.Data.SqlDbType.Bit, cascade);
                    // The nullable document ID is passed directly, so a null here sends no
                    // specific document to the procedure.
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_DOKUMENTU_PODSTAWOWEGO", SqlDbType.BigInt, primitiveDocumentID);
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_FIRMY", System.Data.SqlDbType.Decimal, 18, 0, firmID);
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_OBIEKTU_KONTEKSTU", SqlDbType.Decimal, 18, 0, (decimal?)contextObjectID);
                    SqlParameter pRowsCount = MsSqlHelper.AddParameter(sqlCmd, "@LICZBA_WIERSZY", SqlDbType.BigInt, ParameterDirection.Output);
                    AddActionParameters(restrictedContextInstance, sqlCmd);

                    MsSqlHelper.ExecuteNonQuery(sqlCmd);
                    long? rowsCount = MsSqlHelper.GetNullableStructValue<long>(pRowsCount.Value);
                    // Success means at least one affected row, so one row or several rows both
                    // return true.
                    successful = (rowsCount ?? 0) >= 1;
                });

            });
            return successful;
        }


        /// <summary>
        /// Counts documents that match the optional filter state and the context object filter. A
        /// null output count gives 0. The initial -1 is returned only if the delegate never assigns
        /// the count.
        /// </summary>
        public static long GetPrimitiveDocumentsCount(RestrictedContext restrictedContextInstance, IFilterSelectorState filterSelectorState)
        {
            long itemsCount = -1;

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, delegate(SqlConnection sqlConn)
            {
                string spuName = "[dbo].[ZD_sp_PoliczDokumentyPodstawowe]";

                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, delegate(SqlCommand sqlCmd)
                {
                    // A null filter state adds no filter parameters, and the count then depends on
                    // the context filter alone.
                    if (filterSelectorState != null)
                    {
                        filterSelectorState.AddStateParameters(sqlCmd);
                    }

                    // Order matters: filter state parameters go in before the context filter, so
                    // an @ID_FIRMY supplied by the filter state is kept.
                    AddContextObjectFilterParameters(restrictedContextInstance, sqlCmd);
                    AddActionParameters(restrictedContextInstance, sqlCmd);

                    SqlParameter pRowsCount = MsSqlHelper.AddParameter(sqlCmd, "@LICZBA_WIERSZY", SqlDbType.BigInt, ParameterDirection.Output);

                    MsSqlHelper.ExecuteNonQuery(sqlCmd);
                    long? rowsCount = MsSqlHelper.GetNullableStructValue<long>(pRowsCount.Value);
                    itemsCount = rowsCount ?? 0;
                });
            });

            return itemsCount;
        }

        /// <summary>
        /// Returns the row only when the query for that ID yields exactly one row. Zero rows,
        /// several rows or a null table give null.
        /// </summary>
        public static DataRow GetPrimitiveDocumentDataRow(RestrictedContext restrictedContextInstance, bool? getBinaryData, long primitiveDocumentID)
        {
            DataTable table = GetPrimitiveDocumentsDataTable(restrictedContextInstance, (ILayoutPagerStateManager)null, getBinaryData, primitiveDocumentID);
            return table != null && table.Rows.Count == 1 ? table.Rows[0] : null;
        }

        /// <summary>
        /// Fetches a page of documents, or one document when an ID is given. Before the query, the
        /// pager state manager receives GetPrimitiveDocumentsCount as a delegate, so it can work
        /// out the total item count with the same context.
        /// </summary>
        public static DataTable GetPrimitiveDocumentsDataTable(RestrictedContext restrictedContextInstance, ILayoutPagerStateManager layoutPagerStateManager,
                                                                bool? getBinaryData, long? primitiveDocumentID)
        {
            if (layoutPagerStateManager != null)
            {
                layoutPagerStateManager.HandleStateManagerItemsGetting(restrictedContextInstance, GetPrimitiveDocumentsCount);
            }

            DataTable dataTable = null;

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, delegate(SqlConnection sqlConn)
            {
                string spuName = "[dbo].[ZD_sp_PobierzDokumentyPodstawowe]";

                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, delegate(SqlCommand sqlCmd)
                {
                    // The default ordering is descending by modification date. The sort selector
                    // state, when present, adds its own parameters after these.
                    MsSqlHelper.AddParameter(sqlCmd, "@SORTOWANIE_MALEJACO", System.Data.SqlDbType.Bit, 1);
                    MsSqlHelper.AddParameter(sqlCmd, "@KOLUMNA_SORTOWANIA", System.Data.SqlDbType.VarChar,
                                                        "DATA_MODYFIKACJI");

                    // A null flag leaves @POBIERZ_DANE_BINARNE out entirely instead of sending
                    // false.
                    if (getBinaryData != null)
                    {
                        MsSqlHelper.AddParameter(sqlCmd, "@POBIERZ_DANE_BINARNE", System.Data.SqlDbType.Bit, getBinaryData.Value);
                    }

                    // Filter, sort and page parameters are added only for the states that are
                    // non-null. Without a pager, none of them is sent.
                    if (layoutPagerStateManager != null)
                    {
                        if (layoutPagerStateManager.FilterSelectorState != null)
                        {
                            layoutPagerStateManager.FilterSelectorState.AddStateParameters(sqlCmd);
                        }
                        if (layoutPagerStateManager.SortSelectorState != null)
                        {
                            layoutPagerStateManager.SortSelectorState.AddStateParameters(sqlCmd);
                        }
                        if (layoutPagerStateManager.PageSelectorState != null)
                        {
                            layoutPagerStateManager.PageSelectorState.AddStateParameters(sqlCmd);
                        }
                    }

                    // Without an ID the query is bounded only by the filter parameters. With an ID
                    // the procedure is asked for that one document.
                    if (primitiveDocumentID != null)
                    {
                        MsSqlHelper.AddParameter(sqlCmd, "@ID_DOKUMENTU_PODSTAWOWEGO", System.Data.SqlDbType.BigInt, primitiveDocumentID.Value);
                    }

                    // As in the count method, the context filter comes after the filter state
                    // parameters, so a state-supplied @ID_FIRMY takes precedence.
                    AddContextObjectFilterParameters(restrictedContextInstance, sqlCmd);
                    AddActionParameters(restrictedContextInstance, sqlCmd);

                    dataTable = MsSqlHelper.GetDataTable(sqlCmd);
                });
            });

            return dataTable;
        }

        /// <summary>
        /// Generates an export result. The caller's callback reads the result sets, and the updated
        /// parameter XML and the result XML are written back into nodesSet. Arguments are checked
        /// before any connection is opened: a null nodesSet, an empty action GUID or empty
        /// parameter XML throws.
        /// </summary>
        public static bool GetPrimitiveDocumentsExportXmlResult(RestrictedContext restrictedContextInstance, PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataTransfer.ExportXmlParametersXmlNodesSet nodesSet, Action<SqlDataReader> actionOnSqlDataReader)
        {
            bool successful = false;

            if (nodesSet == null)
            {
                throw new ArgumentNullException("Argument nodesSet jest wymagany.");
            }

            if (String.IsNullOrEmpty(nodesSet.ExportActionGuid))
            {
                throw new ArgumentNullException("Argument nodesSet.ExportActionGuid jest wymagany.");
            }

            if (String.IsNullOrEmpty(nodesSet.ExportXmlParametersXmlNodeOuterXml))
            {
                throw new ArgumentNullException("Argument nodesSet.ExportXmlParametersXmlNodeOuterXml jest wymagany.");
            }


            const string spuName = "[dbo].[ZD_sp_GenerujWynikEksportu]";

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, delegate(SqlConnection sqlConn)
            {
                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, delegate(SqlCommand sqlCmd)
                {
                    // Asks the procedure to return the XML result through the output parameter.
                    // The binary-data flag added below asks for the binary result rows.
                    MsSqlHelper.AddParameter(sqlCmd, "@POBIERZ_XML_WYNIK_EKSPORTU", SqlDbType.Bit, true);

                    SqlParameter pExportActionGuid = MsSqlHelper.AddParameter(sqlCmd, "@GUID_AKCJI_EKSPORTU", SqlDbType.VarChar, ParameterDirection.Input, 36, nodesSet.ExportActionGuid);
                    // The parameter XML is InputOutput, so the procedure can return an altered
                    // version, which replaces nodesSet's value after execution.
                    SqlParameter pExportXmlParametersXmlNodeOuterXml = MsSqlHelper.AddParameter(sqlCmd, "@XML_PARAMETRY_EKSPORTU", SqlDbType.Xml, ParameterDirection.InputOutput, nodesSet.ExportXmlParametersXmlNodeOuterXml);
                    SqlParameter pExportXmlResultXmlNodeOuterXml = MsSqlHelper.AddParameter(sqlCmd, "@XML_WYNIK_EKSPORTU", SqlDbType.Xml, ParameterDirection.Output);
                    pExportXmlResultXmlNodeOuterXml.Size = 1; // 1 B dla flagi SQLa o pobraniu XMLa;

                    MsSqlHelper.AddParameter(sqlCmd, "@POBIERZ_TAB_DANE_BINARNE_WYNIKU_EKSPORTU", SqlDbType.Bit, true);
                    AddActionParameters(restrictedContextInstance, sqlCmd);

                    // The reader lives only inside this using block, so the callback must consume
                    // everything it needs before returning. A null callback leaves the rows
                    // unread.
                    using (SqlDataReader sqlDataReader = sqlCmd.ExecuteReader())
                    {
                        if (actionOnSqlDataReader != null)
                        {
                            actionOnSqlDataReader(sqlDataReader);
                        }
                    }

                    // Output parameters of a command executed through a data reader are filled in
                    // only after the reader is closed, so these reads must stay after the using
                    // block.
                    nodesSet.ExportXmlParametersXmlNodeOuterXml = MsSqlHelper.GetClassValue<string>(pExportXmlParametersXmlNodeOuterXml.Value);
                    nodesSet.ExportXmlResultXmlNodeOuterXml = MsSqlHelper.GetClassValue<string>(pExportXmlResultXmlNodeOuterXml.Value);

                    // True is set only after the reader and output reads have completed inside the
                    // delegate.
                    successful = true;
                });
            });

            return successful;
        }

        /// <summary>
        /// Imports a document from import-parameter XML plus its binary content and returns the new
        /// ID, or -1 when the output is null. The XML must be non-empty and the binary data
        /// non-null, otherwise it throws before connecting.
        /// </summary>
        public static long ImportPrimitiveDocumentFromXmlParameters(RestrictedContext restrictedContextInstance, int idMKZrDanych, decimal idTransakcji, short prgkod, string eDocumentImportXmlParametersXmlNodesOuterXml, BinaryDataHolder binaryDataHolder)
        {
            long primitiveDocumentID = UndefinedPrimitiveDocumentID;

            if (String.IsNullOrEmpty(eDocumentImportXmlParametersXmlNodesOuterXml))
            {
                throw new ArgumentNullException("Argument eDocumentImportXmlParametersXmlNodesOuterXml jest wymagany.");
            }
            else if (binaryDataHolder == null || binaryDataHolder.BinaryData == null)
            {
                throw new ArgumentNullException("Argument binaryDataHolder.BinaryData jest wymagany.");
            }


            const string spuName = "[dbo].[ZD_sp_ImportujDokumentPodstawowy]";

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, delegate(SqlConnection sqlConn)
            {
                {
                    MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, delegate(SqlCommand sqlCmd)
                    {
                        SqlParameter pPrimitiveDocumentID = MsSqlHelper.AddParameter(sqlCmd, "@ID_DOKUMENTU_PODSTAWOWEGO", SqlDbType.BigInt, ParameterDirection.Output);

                        MsSqlHelper.AddParameter(sqlCmd, "@ID_MK_ZRDANYCH", SqlDbType.Int, idMKZrDanych);
                        // The transaction ID goes in as a Decimal with no explicit precision or
                        // scale, unlike the Decimal(18,0) used for IDs elsewhere.
                        MsSqlHelper.AddParameter(sqlCmd, "@ID_TRANSAKCJI", SqlDbType.Decimal, idTransakcji);
                        MsSqlHelper.AddParameter(sqlCmd, "@PRGKOD", SqlDbType.SmallInt, prgkod);
                        MsSqlHelper.AddParameter(sqlCmd, "@XML_PARAMETRY_IMPORTU_DOKUMENTU_PODSTAWOWEGO", SqlDbType.Xml, eDocumentImportXmlParametersXmlNodesOuterXml);
                        MsSqlHelper.AddParameter(sqlCmd, "@DANE_BINARNE_DOKUMENTU_PODSTAWOWEGO", SqlDbType.VarBinary, binaryDataHolder.BinaryData);

                        AddActionParameters(restrictedContextInstance, sqlCmd);
                        // The command runs directly through SqlCommand.ExecuteNonQuery rather than
                        // the MsSqlHelper wrapper the other methods use.
                        sqlCmd.ExecuteNonQuery();

                        // The output ID is read after execution, and null is converted to the -1
                        // sentinel.
                        primitiveDocumentID = MsSqlHelper.GetNullableStructValue<long>(pPrimitiveDocumentID.Value) ?? UndefinedPrimitiveDocumentID;
                    });
                }
            });

            return primitiveDocumentID;
        }

        /// <summary>
        /// Builds the file name for saving. With addGuid false and a non-empty name, the name is
        /// kept as it is. Otherwise the name without its extension, the document GUID and the
        /// extension part are joined with dots, and an empty name also takes this path even when
        /// addGuid is false.
        /// </summary>
        public static string GetFileNameForWrite(BaseBinaryDataKind binaryDataKind, string fileName, string primitiveDocumentGuid, bool addGuid)
        {
            string fullFileName = (!addGuid && !String.IsNullOrEmpty(fileName)) ? fileName : Strings.Join(".", new string[] { PathHelper.GetFileNameWithoutExtension(fileName), primitiveDocumentGuid, PathHelper.GetFileNameExtension(fileName, true) });
            // The kind-specific helper then makes sure the result carries a save extension for the
            // given binary data kind.
            fullFileName = BaseBinaryDataKind.EnsureSaveFileNameExtensionEx(binaryDataKind, fullFileName);
            return fullFileName;
        }

        /// <summary>
        /// Returns null without a query for IDs at or below -1. An ID of 0 or more is queried, and
        /// it also returns null when no single matching row comes back.
        /// </summary>
        public static PrimitiveDocumentBinaryDataHolder GetPrimitiveDocumentBinaryDataHolder(RestrictedContext restrictedContextInstance, long primitiveDocumentID)
        {
            PrimitiveDocumentBinaryDataHolder bdh = null;

            if (primitiveDocumentID > UndefinedPrimitiveDocumentID)
            {

                // The binary data is requested, so the row includes the content that the holder is
                // built from.
                bool getBinaryData = true;

                DataRow rec = GetPrimitiveDocumentDataRow(restrictedContextInstance, getBinaryData, primitiveDocumentID);
                if (rec != null)
                {
                    if (getBinaryData)
                    {
                        bdh = DataAccessPrimitiveDocument.GetFileContentDataHolderFromDataRow(rec);
                    }
                }
            }

            return bdh;
        }

        /// <summary>
        /// Returns the stored bytes and the file name. Both are null when no holder was found for
        /// the ID.
        /// </summary>
        public static byte[] GetPrimitiveDocumentBinaryData(RestrictedContext restrictedContextInstance, long primitiveDocumentID, out string fileName)
        {
            PrimitiveDocumentBinaryDataHolder bdh = GetPrimitiveDocumentBinaryDataHolder(restrictedContextInstance, primitiveDocumentID);
            byte[] uncharngedBinaryData = null;
            // The out argument must be assigned on every path, so it is set to null before the
            // holder check.
            fileName = null;

            if (bdh != null)
            {
                uncharngedBinaryData = bdh.GetUnchangedBinaryData();
                fileName = bdh.FileName;
            }

            return uncharngedBinaryData;
        }

        /// <summary>
        /// Dispatches by kind: e-declarations use their own helper. Any other non-null kind goes to
        /// the private overload, and null falls through to default and throws
        /// ArgumentNullException.
        /// </summary>
        public static bool DeletePrimitiveDocument(RestrictedContext restrictedContextInstance, EnumPrimitiveDocumentKind? primitiveDocumentKindID, long primitiveDocumentID, bool deletePermanently, ref byte[] rowVersionStamp)
        {
            switch (primitiveDocumentKindID)
            {
                case EnumPrimitiveDocumentKind.EDeclaration:
                    return EDeclarationDocumentDbHelper.DeleteEDeclarationDocument(restrictedContextInstance, primitiveDocumentID, deletePermanently, ref rowVersionStamp);
                default:
                    if (primitiveDocumentKindID == null)
                    {
                        throw new ArgumentNullException("Error in DeletePrimitiveDocument: Unexpected primitiveDocumentKindID value: null.");
                    }
                    return DeletePrimitiveDocument(restrictedContextInstance, primitiveDocumentID, deletePermanently, ref rowVersionStamp);
            }
        }

        /// <summary>
        /// Deletes one document, permanently or not depending on deletePermanently, with optimistic
        /// concurrency. It sends a copy of the caller's row stamp, returns true only when exactly
        /// one row is reported, and replaces the caller's stamp only when the procedure returns a
        /// non-null one.
        /// </summary>
        private static bool DeletePrimitiveDocument(RestrictedContext restrictedContextInstance, long primitiveDocumentID, bool deletePermanently, ref byte[] rowVersionStamp)
        {
            bool successful = false;

            // Cloning the array keeps the caller's array unchanged. The caller sees a new stamp
            // only through the write-back below.
            byte[] rowVersionStampLocal = rowVersionStamp == null ? null : (byte[])rowVersionStamp.Clone();

            const string spuName = "[dbo].[ZD_sp_UsunDokumentPodstawowy]";

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, delegate(SqlConnection sqlConn)
            {
                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, delegate(SqlCommand sqlCmd)
                {
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_DOKUMENTU_PODSTAWOWEGO", System.Data.SqlDbType.BigInt, primitiveDocumentID);
                    MsSqlHelper.AddParameter(sqlCmd, "@TRWALE_USUN", System.Data.SqlDbType.Bit, deletePermanently);

                    SqlParameter pRowVersionStamp = AddProcessLockParameters(sqlCmd, rowVersionStampLocal, false,
                                                                        DefaultProcessLockDurationMiliseconds,
                                                                        Strings.GetNewGuidInShortestFormat()
                                                                    );
                    // The row-count parameter was created inside AddProcessLockParameters, so it
                    // can only be fetched by name after that call.
                    SqlParameter pRowsCount = sqlCmd.Parameters["@LICZBA_WIERSZY"];
                    AddActionParameters(restrictedContextInstance, sqlCmd);
                    MsSqlHelper.ExecuteNonQuery(sqlCmd);
                    // The refreshed stamp from the InputOutput parameter. If the procedure returns
                    // null here, the caller keeps its original stamp.
                    rowVersionStampLocal = MsSqlHelper.GetClassValue<byte[]>(pRowVersionStamp.Value);
                    long? rowsCount = MsSqlHelper.GetNullableStructValue<long>(pRowsCount.Value);
                    successful = (rowsCount ?? 0) == 1;
                });
            });

            if (rowVersionStampLocal != null)
            {
                rowVersionStamp = rowVersionStampLocal;
            }
            return successful;
        }


        /// <summary>
        /// Touches a document row, optionally taking a process lock for the given duration and
        /// GUID, and returns the new row stamp and the action time. Success requires exactly one
        /// affected row.
        /// </summary>
        public static bool ModifyPrimitiveDocument(RestrictedContext restrictedContextInstance, long primitiveDocumentID, ref byte[] rowVersionStamp, out DateTime? actionDate,
                                                    bool processLock, int processLockDurationMiliseconds, string processLockGuidInShortestFormat)
        {
            bool successful = false;

            // Same copy-then-write-back handling of the stamp as in delete, so the caller's array
            // is only replaced with a non-null result.
            byte[] rowVersionStampLocal = rowVersionStamp == null ? null : (byte[])rowVersionStamp.Clone();
            actionDate = null;
            DateTime? actionDateLocal = null;

            const string spuName = "[dbo].[ZD_sp_ModyfikujDokumentPodstawowy]";

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, delegate(SqlConnection sqlConn)
            {
                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, delegate(SqlCommand sqlCmd)
                {
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_DOKUMENTU_PODSTAWOWEGO", System.Data.SqlDbType.BigInt, primitiveDocumentID);
                    SqlParameter pRowVersionStamp = AddProcessLockParameters(sqlCmd, rowVersionStampLocal, processLock,
                                                                    processLockDurationMiliseconds,
                                                                    processLockGuidInShortestFormat
                                                                );
                    SqlParameter pRowsCount = sqlCmd.Parameters["@LICZBA_WIERSZY"];
                    // The returned action-date parameter is kept so the execution time set by the
                    // procedure can be read after the call.
                    SqlParameter pActionDate = AddActionParameters(restrictedContextInstance, sqlCmd);
                    MsSqlHelper.ExecuteNonQuery(sqlCmd);
                    rowVersionStampLocal = MsSqlHelper.GetClassValue<byte[]>(pRowVersionStamp.Value);
                    // The procedure's date is treated as UTC and converted to local time.
                    actionDateLocal = MsSqlHelper.GetNullableUtcAsLocalTimeValue(pActionDate.Value);
                    long? rowsCount = MsSqlHelper.GetNullableStructValue<long>(pRowsCount.Value);
                    successful = (rowsCount ?? 0) == 1;
                });
            });

            // The action date is published only together with a non-null stamp. With a null stamp,
            // actionDate stays null even if a date came back.
            if (rowVersionStampLocal != null)
            {
                rowVersionStamp = rowVersionStampLocal;
                actionDate = actionDateLocal;
            }
            return successful;
        }


        /// <summary>
        /// Changes selected properties: name, e-invoice flag and description. Each group is sent
        /// only when its modify flag is true, and it uses the same stamp and row-count handling as
        /// ModifyPrimitiveDocument, without a process lock.
        /// </summary>
        [Obsolete("Dokończyś modyfikowanie")]
        public static bool ModifyPrimitiveDocumentProperty(RestrictedContext restrictedContextInstance, long primitiveDocumentID,
                                                            bool modifyDocumentName, string documentName,
                                                            bool modyfiyEFactureImage, bool eFactureImage,
                                                            bool modyfiyDescription, string description,
                                                            ref byte[] rowVersionStamp, out DateTime? actionDate)
        {
            bool successful = false;

            byte[] rowVersionStampLocal = rowVersionStamp == null ? null : (byte[])rowVersionStamp.Clone();
            actionDate = null;
            DateTime? actionDateLocal = null;

            const string spuName = "[dbo].[ZD_sp_ModyfikujWlasciwoscDokumentuPodstawowego]";

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, delegate(SqlConnection sqlConn)
            {
                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, delegate(SqlCommand sqlCmd)
                {
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_DOKUMENTU_PODSTAWOWEGO", System.Data.SqlDbType.BigInt, primitiveDocumentID);

                    // When a modify flag is false, neither the flag nor its value is added, so the
                    // procedure receives no value for that property.
                    if (modifyDocumentName)
                    {
                        MsSqlHelper.AddParameter(sqlCmd, "@MODYFIKUJ_NAZWE_DOKUMENTU", System.Data.SqlDbType.Bit, modifyDocumentName);
                        MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_DOKUMENTU", System.Data.SqlDbType.VarChar, 256, documentName);
                    }

                    if (modyfiyEFactureImage)
                    {
                        MsSqlHelper.AddParameter(sqlCmd, "@MODYFIKUJ_EFAKTURA", System.Data.SqlDbType.Bit, modyfiyEFactureImage);
                        MsSqlHelper.AddParameter(sqlCmd, "@EFAKTURA", System.Data.SqlDbType.Bit, eFactureImage);
                    }

                    if (modyfiyDescription)
                    {
                        MsSqlHelper.AddParameter(sqlCmd, "@MODYFIKUJ_OPIS", System.Data.SqlDbType.Bit, modyfiyDescription);
                        MsSqlHelper.AddParameter(sqlCmd, "@OPIS", System.Data.SqlDbType.VarChar, 1000, description);
                    }

                    // No lock is requested. The default duration and a new GUID are sent only
                    // because the parameter group needs them.
                    SqlParameter pRowVersionStamp = AddProcessLockParameters(sqlCmd, rowVersionStampLocal, false,
                                                                            DefaultProcessLockDurationMiliseconds,
                                                                            Strings.GetNewGuidInShortestFormat()
                                                                        );
                    SqlParameter pRowsCount = sqlCmd.Parameters["@LICZBA_WIERSZY"];
                    SqlParameter pActionDate = AddActionParameters(restrictedContextInstance, sqlCmd);
                    MsSqlHelper.ExecuteNonQuery(sqlCmd);
                    rowVersionStampLocal = MsSqlHelper.GetClassValue<byte[]>(pRowVersionStamp.Value);
                    actionDateLocal = MsSqlHelper.GetNullableUtcAsLocalTimeValue(pActionDate.Value);
                    long? rowsCount = MsSqlHelper.GetNullableStructValue<long>(pRowsCount.Value);
                    successful = (rowsCount ?? 0) == 1;
                });
            });

            // As in ModifyPrimitiveDocument, both out values are updated only when a non-null
            // stamp was returned.
            if (rowVersionStampLocal != null)
            {
                rowVersionStamp = rowVersionStampLocal;
                actionDate = actionDateLocal;
            }
            return successful;
        }

        /// <summary>
        /// Reads a transform from the database by form code, form variant and HTML flag, and
        /// returns it as a string. It returns null when the output parameter comes back null.
        /// </summary>
        public static string GetPrimitiveDocumentTransform(RestrictedContext restrictedContextInstance, string kodFormularza, int wariantFormularza, bool czy_html)
        {
            string transform = null;

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, delegate(SqlConnection sqlConn)
            {
                string spuName = "[dbo].[ZD_sp_PobierzTransformateDokumentuJPK]";

                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, delegate(SqlCommand sqlCmd)
                {
                    // The transform arrives through an XML output parameter, not a result set, so
                    // ExecuteNonQuery is enough.
                    SqlParameter pTransform = MsSqlHelper.AddParameter(sqlCmd, "@TRANSFORMATA", SqlDbType.Xml, ParameterDirection.Output);
                    MsSqlHelper.AddParameter(sqlCmd, "@KOD_FORMULARZA", System.Data.SqlDbType.VarChar, 25, kodFormularza);
                    MsSqlHelper.AddParameter(sqlCmd, "@WARIANTFORMULARZA", System.Data.SqlDbType.Int, wariantFormularza);
                    MsSqlHelper.AddParameter(sqlCmd, "@CZY_HTML", System.Data.SqlDbType.Bit, czy_html);

                    MsSqlHelper.ExecuteNonQuery(sqlCmd);
                    transform = MsSqlHelper.GetClassValue<string>(pTransform.Value);
                });
            });
            return transform;
        }

    }

}
