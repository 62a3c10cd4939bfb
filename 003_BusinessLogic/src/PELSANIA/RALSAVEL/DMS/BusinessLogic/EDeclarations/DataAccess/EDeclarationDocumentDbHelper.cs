/*
 * Wraps the stored procedures for e-declaration documents. It lists folders, workflow status types
 * and documents, counts documents for paged views, reads one document's file content, and inserts,
 * modifies, deletes and moves documents through workflow statuses. It also records import runs and
 * rewrites header fields. Most methods open the context connection with
 * MsSqlHelper.DoActionOnContextSqlConnection, build the command in DoSpuActionOnSqlCommand, and
 * add PrimitiveDocumentDbHelper's context filter or action parameters before executing. Insert and
 * modify first decode the raw XML and parse its header, then share
 * PrepareEDeclarationDocumentParameters. Output values are copied into locals inside the lambdas
 * and handed to ref and out arguments only after the connection work ends.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.DataAccess
{
    /// <summary>
    /// Holds no state; every call gets its connection, object filter and action parameters from the
    /// RestrictedContext it is passed.
    /// </summary>
    public static class EDeclarationDocumentDbHelper
    {
        #region Public methods

        /// <summary>
        /// Returns the folder list exactly as the procedure produces it; no parameters are added
        /// here.
        /// </summary>
        public static DataTable GetEDeclarationDocumentFoldersDataTable(RestrictedContext restrictedContextInstance)
        {
            return MsSqlHelper.GetDataTableOnContextSqlConnection(restrictedContextInstance, "[dbo].[ZD_sp_PobierzFolderyDokumentuEDeklaracja]");
        }

        /// <summary>
        /// Same pattern for the workflow status types; the rows and columns are whatever the
        /// procedure returns.
        /// </summary>
        public static DataTable GetEDeclarationDocumentWorkflowStatusTypesDataTable(RestrictedContext restrictedContextInstance)
        {
            return MsSqlHelper.GetDataTableOnContextSqlConnection(restrictedContextInstance, "[dbo].[ZD_sp_PobierzTypStatusuObieguDokumentuEDeklaracja]");
        }

        /// <summary>
        /// Folder listing without paging and without a document ID, so only the folder filter, the
        /// optional binary flag and the context parameters reach the procedure.
        /// </summary>
        public static DataTable GetFolderEDeclarationDocumentsDataTable(RestrictedContext restrictedContextInstance, bool? getBinaryData, EnumEDeclarationDocumentFolder eDeclarationDocumentFolderID)
        {
            return GetEDeclarationDocumentsDataTable(restrictedContextInstance, null, getBinaryData, eDeclarationDocumentFolderID, null);
        }

        /// <summary>
        /// Loads one document with its binary data and returns a holder for the file content, with
        /// the stored file name in fileName. Both stay null when the ID is negative, when the
        /// lookup finds no row, or when it finds more than one row, because
        /// GetEDeclarationDocumentDataRow returns null in those cases.
        /// </summary>
        public static BinaryDataHolder GetEDeclarationDocumentBinaryDataHolder(
            RestrictedContext restrictedContextInstance,
            long primitiveDocumentID,
            out string fileName)
        {
            BinaryDataHolder binaryDataHolder = null;
            fileName = null;

            // Negative IDs, such as the -1 that the insert and modify methods return when no
            // document is created, skip the query altogether.
            if (primitiveDocumentID > -1)
            {
                bool getBinaryData = true;
                // Binary data is requested explicitly, so the row carries the content columns the
                // holder is built from.
                DataRow dataRow = GetEDeclarationDocumentDataRow(restrictedContextInstance, getBinaryData, primitiveDocumentID);

                if (dataRow != null)
                {
                    if (getBinaryData)
                    {
                        // The holder is built from the row by DataAccessEDeclarationDocument,
                        // which reads the content columns loaded by the query above.
                        binaryDataHolder = BO.DataAccess.DataAccessEDeclarationDocument.GetFileContentDataHolderFromDataRow(dataRow);
                    }

                    // The file name is read from the NAZWA_PLIKU column and is set whenever a
                    // single row was found.
                    fileName = MsSqlHelper.GetClassValue<String>(dataRow["NAZWA_PLIKU"]);
                }
            }

            return binaryDataHolder;
        }

        #endregion

        #region Public methods supporting layout pager state managers

        public static long GetEDeclarationDocumentsCount(
            RestrictedContext restrictedContextInstance,
            IFilterSelectorState filterSelectorState
            )
        {
            string spuName = "[dbo].[ZD_sp_PoliczDokumentyEDeklaracje]";
            long itemsCount = -1;

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, sqlConn =>
            {
                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, sqlCmd =>
                {
                    // A null filter state adds no filter parameters, so the count covers every
                    // document the context filter lets through.
                    if (filterSelectorState != null)
                    {
                        filterSelectorState.AddStateParameters(sqlCmd);
                    }

                    // These are the same context filter and action parameters that
                    // GetEDeclarationDocumentsDataTable adds, so the count and the page query work
                    // on the same set of rows.
                    PrimitiveDocumentDbHelper.AddContextObjectFilterParameters(restrictedContextInstance, sqlCmd);

                    PrimitiveDocumentDbHelper.AddActionParameters(restrictedContextInstance, sqlCmd);

                    // The output parameter is registered before execution, and its value is read
                    // only after ExecuteNonQuery returns.
                    SqlParameter prmOutItemsCount =
                        MsSqlHelper.AddParameter(sqlCmd, "@LICZBA_WIERSZY", SqlDbType.BigInt, ParameterDirection.Output);

                    MsSqlHelper.ExecuteNonQuery(sqlCmd);

                    // For example, a returned 42 gives 42 and DBNull gives 0. The initial -1 is
                    // returned only if this assignment is never reached.
                    itemsCount = MsSqlHelper.GetNullableStructValue<long>(prmOutItemsCount.Value) ?? 0;
                });
            });

            return itemsCount;
        }

        #endregion

        #region Public methods working on given DataTable instances

        /// <summary>
        /// Queries by document ID alone and accepts the result only when exactly one row comes
        /// back. Zero rows, several rows or a null table all yield null. getBinaryData is forwarded
        /// unchanged, so null leaves the choice to the procedure's default.
        /// </summary>
        public static DataRow GetEDeclarationDocumentDataRow(
            RestrictedContext restrictedContextInstance,
            bool? getBinaryData,
            long primitiveDocumentID
            )
        {
            DataTable dataTable = GetEDeclarationDocumentsDataTable(
                restrictedContextInstance,
                null,
                getBinaryData,
                null,
                primitiveDocumentID
                );

            // For example, a table with 2 rows returns null rather than the first row.
            return dataTable != null && dataTable.Rows.Count == 1 ? dataTable.Rows[0] : null;
        }
        /// <summary>
        /// Central list query used by the single-row lookup, the folder listing and paged views.
        /// With a pager manager, the paging states supply the parameters and the folder and
        /// document ID arguments are ignored. Without one, those two arguments filter the rows. In
        /// both cases the context object filter and action parameters are added last, and the
        /// procedure's result set comes back as a DataTable.
        /// </summary>
        public static DataTable GetEDeclarationDocumentsDataTable(
            RestrictedContext restrictedContextInstance,
            ILayoutPagerStateManager layoutPagerStateManager,
            bool? getBinaryData,
            EnumEDeclarationDocumentFolder? eDeclarationDocumentFolderID,
            long? primitiveDocumentID
            )
        {
            if (layoutPagerStateManager != null)
            {
                // The manager receives GetEDeclarationDocumentsCount as a delegate so it can get
                // the total count for paging; this call happens before the page query below runs.
                layoutPagerStateManager.HandleStateManagerItemsGetting(restrictedContextInstance, GetEDeclarationDocumentsCount);
            }

            string spuName = "[dbo].[ZD_sp_PobierzDokumentyEDeklaracje]";
            // Stays null if the callback never assigns it, and callers such as
            // GetEDeclarationDocumentDataRow check for that.
            DataTable dataTable = null;

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, sqlConn =>
            {
                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, sqlCmd =>
                {
                    // A null flag adds no parameter, leaving the procedure's own default for
                    // binary columns in place.
                    if (getBinaryData.HasValue)
                    {
                        MsSqlHelper.AddParameter(sqlCmd, "@POBIERZ_DANE_BINARNE", SqlDbType.Bit, getBinaryData.Value);
                    }

                    // The filter, sort and page states are each optional, and a null state adds
                    // nothing. For example, a manager that has only a page state adds only the
                    // page parameters.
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
                    else
                    {
                        if (eDeclarationDocumentFolderID.HasValue)
                        {
                            // The folder enum is passed as its int value.
                            MsSqlHelper.AddParameter(sqlCmd, "@ID_FOLDERU_DOKUMENTU_EDEKLARACJA", SqlDbType.Int, (int)eDeclarationDocumentFolderID.Value);
                        }

                        if (primitiveDocumentID.HasValue)
                        {
                            MsSqlHelper.AddParameter(sqlCmd, "@ID_DOKUMENTU_PODSTAWOWEGO", SqlDbType.BigInt, primitiveDocumentID.Value);
                        }
                    }

                    // This runs in both branches, so every listing is restricted by the context's
                    // object filter.
                    PrimitiveDocumentDbHelper.AddContextObjectFilterParameters(restrictedContextInstance, sqlCmd);

                    PrimitiveDocumentDbHelper.AddActionParameters(restrictedContextInstance, sqlCmd);

                    dataTable = MsSqlHelper.GetDataTable(sqlCmd);
                });
            });

            return dataTable;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Decodes the raw bytes to XML text and parses the document header from it. Returns false
        /// only when binaryData is null. An empty decoded string or a null parser still returns
        /// true with a null header, which leads the callers to omit the header parameters. spuName
        /// is used only in the error message.
        /// </summary>
        private static bool ParseEDeclarationDocumentBinaryData(
            string spuName, 
            byte[] binaryData, 
            out IEDeclarationDocumentHeader eDeclarationDocumentHeader)
        {
            bool successful = false;
            eDeclarationDocumentHeader = null;

            if (binaryData != null)
            {
                try
                {
                    Encoding encoding = null;
                    // The bytes are decoded with XadesSigner.UnsignedXmlDefaultEncoding as the
                    // default, and the encoding variable passed by reference is not read
                    // afterwards.
                    string eDeclarationDocumentXmlContent = Strings.GetEncodedString(binaryData, XadesSigner.UnsignedXmlDefaultEncoding, ref encoding);
                    
                    if (!String.IsNullOrEmpty(eDeclarationDocumentXmlContent))
                    {
                        // The factory chooses a parser from the XML content and may return null. A
                        // using statement skips disposal of a null resource, and a real parser is
                        // disposed once the header has been read.
                        using (IEDeclarationDocumentHeaderParser eDeclarationDocumentHeaderParser = EDeclarationDocumentHeaderParserFactory.GetEDeclarationDocumentHeaderParser(eDeclarationDocumentXmlContent))
                        {
                            if (eDeclarationDocumentHeaderParser != null)
                            {
                                eDeclarationDocumentHeader = eDeclarationDocumentHeaderParser.GetEDeclarationDocumentHeader();
                            }
                        }
                    }
                    
                    // Reached whenever no exception occurs, even when no header was produced.
                    successful = true;
                }
                catch(Exception ex)
                {
                    // In the log text, {0} is the line break, {1} the procedure name and {2} the
                    // exception message.
                    string logMsg = String.Format("Błąd podczas próby przygotowania parametrów do uruchomienia procedury MS SQL \"{1}\".{0}{0}Komunikat wyjątku:{0}{2}",
                        Environment.NewLine,
                        spuName,
                        ex.Message
                        );

                    // The message and the exception go to
                    // MsSqlHelper.LogErrorAndThrowInnerException; if control ever returns here,
                    // successful stays false.
                    MsSqlHelper.LogErrorAndThrowInnerException(logMsg, ex);
                }
            }

            return successful;
        }

        /// <summary>
        /// Adds every parameter the create and modify procedures share and returns the output
        /// parameter that will hold the resulting document ID. It also returns, through
        /// primitiveDocumentGuid, a newly generated GUID sent with the document. The caller adds
        /// any procedure-specific parameters and executes the command.
        /// </summary>
        private static SqlParameter PrepareEDeclarationDocumentParameters( 
            RestrictedContext restrictedContextInstance, 
            SetDocumentProcessLockRequest processLockRequest, 
            SqlCommand sqlCmd,
            BinaryDataHolder binaryDataHolder,
            EnumBinaryDataStoringMethod? binaryDataStoringMethodID, 
            string fileName,
            string documentName,
            IEDeclarationDocumentHeader eDeclarationDocumentHeader,
            int? eDeclarationDocumentsImportStatusHistoryID,
            out string primitiveDocumentGuid)
        {
            // A fresh GUID is generated on each call, so a modification also sends a new GUID
            // rather than an existing one.
            primitiveDocumentGuid = Strings.GetNewGuidInShortestFormat();

            SqlParameter prmOutPrimitiveDocumentID = MsSqlHelper.AddParameter(sqlCmd, "@ID_DOKUMENTU_PODSTAWOWEGO", SqlDbType.BigInt, ParameterDirection.Output);
            MsSqlHelper.AddParameter(sqlCmd, "@GUID_DOKUMENTU_PODSTAWOWEGO", SqlDbType.VarChar, 36, primitiveDocumentGuid);

            // This must run before the binary parameters below, because BinaryData, BinaryDataHash
            // and BinaryDataStoringMethodID are read from the holder afterwards. A null storing
            // method falls back to BinaryDataHolder.DefaultBinaryDataStoringMethodID, and the file
            // name and current UTC time are passed along.
            binaryDataHolder.EnsureBinaryDataProperties(
                binaryDataStoringMethodID ?? BinaryDataHolder.DefaultBinaryDataStoringMethodID,
                fileName,
                DateTime.UtcNow
                );

            MsSqlHelper.AddParameter(sqlCmd, "@DANE_BINARNE_DOKUMENTU_PODSTAWOWEGO", SqlDbType.VarBinary, binaryDataHolder.BinaryData);
            MsSqlHelper.AddParameter(sqlCmd, "@SKROT_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO", SqlDbType.VarChar, 64, binaryDataHolder.BinaryDataHash);
            MsSqlHelper.AddParameter<EnumBinaryDataStoringMethod>(sqlCmd, "@ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO", SqlDbType.Int, binaryDataHolder.BinaryDataStoringMethodID);
            // The binary data kind is a fixed value from BaseEDeclarationDocument, the same for
            // every document stored through this method.
            MsSqlHelper.AddParameter(sqlCmd, "@ID_RODZAJU_DANYCH_BINARNYCH_DOKUMENTU_PODSTAWOWEGO", SqlDbType.Int, BaseEDeclarationDocument.EDeclarationBinaryDataKindID);
            MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_PLIKU", SqlDbType.NVarChar, 256, fileName);
            MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_DOKUMENTU", SqlDbType.VarChar, 256, documentName);

            // The header values come from the header that ParseEDeclarationDocumentBinaryData
            // parsed out of the XML.
            if (eDeclarationDocumentHeader != null)
            {
                MsSqlHelper.AddParameter(sqlCmd, "@KOD_FORMULARZA", SqlDbType.VarChar, 32, eDeclarationDocumentHeader.EDeclarationFormCode);
                MsSqlHelper.AddParameter(sqlCmd, "@ROK", SqlDbType.Int, eDeclarationDocumentHeader.Year);
                MsSqlHelper.AddParameter(sqlCmd, "@PODMIOT_1", SqlDbType.NVarChar, 256, eDeclarationDocumentHeader.Subject1Name);
                MsSqlHelper.AddParameter(sqlCmd, "@ROLA_PODMIOTU_1", SqlDbType.NVarChar, 32, eDeclarationDocumentHeader.Subject1Role);
                MsSqlHelper.AddParameter(sqlCmd, "@IDENTYFIKATOR_PODATKOWY_PODMIOTU_1", SqlDbType.VarChar, 32, eDeclarationDocumentHeader.Subject1TaxID);
                MsSqlHelper.AddParameter(sqlCmd, "@PODMIOT_2", SqlDbType.NVarChar, 256, eDeclarationDocumentHeader.Subject2Name);
                MsSqlHelper.AddParameter(sqlCmd, "@ROLA_PODMIOTU_2", SqlDbType.NVarChar, 32, eDeclarationDocumentHeader.Subject2Role);
                MsSqlHelper.AddParameter(sqlCmd, "@IDENTYFIKATOR_PODATKOWY_PODMIOTU_2", SqlDbType.VarChar, 32, eDeclarationDocumentHeader.Subject2TaxID);
                MsSqlHelper.AddParameter(sqlCmd, "@OKRES_OD", SqlDbType.DateTime, eDeclarationDocumentHeader.PeriodFrom);
                MsSqlHelper.AddParameter(sqlCmd, "@OKRES_DO", SqlDbType.DateTime, eDeclarationDocumentHeader.PeriodTo);
                MsSqlHelper.AddParameter(sqlCmd, "@KOREKTA", SqlDbType.Bit, eDeclarationDocumentHeader.IsCorrection);
            }
            else
            {
                // not here, parameters with null values are optional
            }

            // Added unconditionally, even when the import history ID is null, unlike the header
            // fields.
            MsSqlHelper.AddParameter(sqlCmd, "@ID_HISTORII_STATUSU_IMPORTU_DOKUMENTOW_EDEKLARACJA", SqlDbType.Int, eDeclarationDocumentsImportStatusHistoryID);
            // Input-output parameter seeded with InitCustomStateID as the starting workflow
            // status.
            MsSqlHelper.AddParameter(sqlCmd, "@ID_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA", SqlDbType.Int, ParameterDirection.InputOutput, (int?)(int)EnumEDeclarationDocumentWorkflowStatusType.InitCustomStateID);
            MsSqlHelper.AddParameter(sqlCmd, "@ID_HISTORII_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA", SqlDbType.Int, ParameterDirection.Output);

            // Without a lock request, a default from SetDocumentProcessLockRequest.Create(false)
            // supplies the lock flag, duration and GUID.
            if (processLockRequest == null)
            {
                processLockRequest = SetDocumentProcessLockRequest.Create(false);
            }

            // No row version stamp is passed here (null), unlike delete and status changes, which
            // send the caller's stamp.
            SqlParameter prmOutProcessLockNewRowVersionStamp =
                PrimitiveDocumentDbHelper.AddProcessLockParameters(sqlCmd, null, processLockRequest.ProcessLock, processLockRequest.ProcessLockDurationMiliseconds, processLockRequest.ProcessLockGuidInShortestFormat);

            // Action parameters go last, after the lock parameters.
            PrimitiveDocumentDbHelper.AddActionParameters(restrictedContextInstance, sqlCmd);

            return prmOutPrimitiveDocumentID;
        }

        #endregion

        #region Public methods accepting transactions (requiring restricted context)

        /// <summary>
        /// Creates a document from the binary content. The header is parsed first. If parsing
        /// returns false, which happens only for null content, no procedure runs, the result is -1
        /// and the GUID is null. Otherwise the result is the ID from the procedure's output, or -1
        /// when that output is null, and primitiveDocumentGuid receives the GUID generated for the
        /// call.
        /// </summary>
        public static long InsertEDeclarationDocument(
            RestrictedContext restrictedContextInstance,
            SetDocumentProcessLockRequest processLockRequest,
            BinaryDataHolder binaryDataHolder,
            EnumBinaryDataStoringMethod? binaryDataStoringMethodID,
            string fileName,
            string documentName,
            int? eDeclarationDocumentsImportStatusHistoryID,
            out string primitiveDocumentGuid)
        {
            // -1 is the value returned when no document is created.
            long primitiveDocumentID = -1;
            string primitiveDocumentGuidLocal = null;
            string spuName = "[dbo].[ZD_sp_UtworzDokumentEDeklaracja]";
            IEDeclarationDocumentHeader eDeclarationDocumentHeader = null;

            // The unchanged binary data is parsed before EnsureBinaryDataProperties runs inside
            // the parameter preparation.
            if (ParseEDeclarationDocumentBinaryData(spuName, binaryDataHolder.GetUnchangedBinaryData(), out eDeclarationDocumentHeader))
            {
                MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, sqlConn =>
                {
                    MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, sqlCmd =>
                    {
                        SqlParameter prmOutPrimitiveDocumentID = PrepareEDeclarationDocumentParameters(
                            restrictedContextInstance,
                            processLockRequest,
                            sqlCmd,
                            binaryDataHolder,
                            binaryDataStoringMethodID,
                            fileName,
                            documentName,
                            eDeclarationDocumentHeader,
                            eDeclarationDocumentsImportStatusHistoryID,
                            out primitiveDocumentGuidLocal);

                        MsSqlHelper.ExecuteNonQuery(sqlCmd);

                        // A DBNull output gives -1, the same value used for "not created".
                        primitiveDocumentID = MsSqlHelper.GetNullableStructValue<long>(prmOutPrimitiveDocumentID.Value) ?? -1;
                    });
                });
            }

            // C# does not allow out parameters inside lambdas, so the GUID is carried in a local
            // and assigned here, after the connection work.
            primitiveDocumentGuid = primitiveDocumentGuidLocal;

            return primitiveDocumentID;
        }

        public static long ModifyEDeclarationDocument(
            RestrictedContext restrictedContextInstance,
            SetDocumentProcessLockRequest processLockRequest,
            long modifiedPrimitiveDocumentID,
            BinaryDataHolder binaryDataHolder,
            EnumBinaryDataStoringMethod? binaryDataStoringMethodID,
            string fileName,
            string documentName,
            int? eDeclarationDocumentsImportStatusHistoryID,
            out string primitiveDocumentGuid)
        {
            long primitiveDocumentID = -1;
            string primitiveDocumentGuidLocal = null;
            string spuName = "[dbo].[ZD_sp_ModyfikujDokumentEDeklaracja]";
            IEDeclarationDocumentHeader eDeclarationDocumentHeader = null;

            if (ParseEDeclarationDocumentBinaryData(spuName, binaryDataHolder.GetUnchangedBinaryData(), out eDeclarationDocumentHeader))
            {
                MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, sqlConn =>
                {
                    MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, sqlCmd =>
                    {
                        // Added before the shared parameters, which do not include the target ID.
                        MsSqlHelper.AddParameter(sqlCmd, "@ID_MODYFIKOWANEGO_DOKUMENTU_PODSTAWOWEGO", SqlDbType.BigInt, modifiedPrimitiveDocumentID);

                        SqlParameter prmOutPrimitiveDocumentID = PrepareEDeclarationDocumentParameters(
                            restrictedContextInstance,
                            processLockRequest,
                            sqlCmd,
                            binaryDataHolder,
                            binaryDataStoringMethodID,
                            fileName,
                            documentName,
                            eDeclarationDocumentHeader,
                            eDeclarationDocumentsImportStatusHistoryID,
                            out primitiveDocumentGuidLocal);

                        MsSqlHelper.ExecuteNonQuery(sqlCmd);

                        // A DBNull output gives -1, matching the insert method.
                        primitiveDocumentID = MsSqlHelper.GetNullableStructValue<long>(prmOutPrimitiveDocumentID.Value) ?? -1;
                    });
                });
            }

            // Null when parsing returned false and the procedure never ran.
            primitiveDocumentGuid = primitiveDocumentGuidLocal;

            return primitiveDocumentID;
        }

        public static bool DeleteEDeclarationDocument(RestrictedContext restrictedContextInstance, long primitiveDocumentID, bool deletePermanently, ref byte[] rowVersionStamp)
        {
            bool successful = false;
            string spuName = "[dbo].[ZD_sp_UsunDokumentEDeklaracja]";
            // A copy is needed because ref parameters cannot be used inside the lambdas. The clone
            // also leaves the caller's array untouched until a new stamp arrives.
            byte[] rowVersionStampLocal = rowVersionStamp != null ? (byte[])rowVersionStamp.Clone() : null;

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, sqlConn =>
            {
                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, sqlCmd =>
                {
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_DOKUMENTU_PODSTAWOWEGO", SqlDbType.BigInt, primitiveDocumentID);
                    MsSqlHelper.AddParameter(sqlCmd, "@TRWALE_USUN", SqlDbType.Bit, deletePermanently);

                    SqlParameter prmOutProcessLockNewRowVersionStamp =
                        PrimitiveDocumentDbHelper.AddProcessLockParameters(sqlCmd, rowVersionStampLocal, false, 60 * 1000, Strings.GetNewGuidInShortestFormat());

                    // Looked up by name, not added here. SqlParameterCollection's name indexer
                    // throws when the parameter is absent, so an earlier call must already have
                    // put @LICZBA_WIERSZY on the command.
                    SqlParameter prmOutItemsCount = sqlCmd.Parameters["@LICZBA_WIERSZY"];

                    PrimitiveDocumentDbHelper.AddActionParameters(restrictedContextInstance, sqlCmd);

                    MsSqlHelper.ExecuteNonQuery(sqlCmd);

                    // May be null, in which case the caller's stamp is kept below.
                    rowVersionStampLocal = MsSqlHelper.GetClassValue<byte[]>(prmOutProcessLockNewRowVersionStamp.Value);

                    long? itemsCount = MsSqlHelper.GetNullableStructValue<long>(prmOutItemsCount.Value);
                    // For example, a count of 1 gives true, while 0, 2 or DBNull give false.
                    successful = (itemsCount ?? 0) == 1;
                });
            });

            // Keeps the caller's original stamp when none was returned.
            if (rowVersionStampLocal != null)
            {
                rowVersionStamp = rowVersionStampLocal;
            }

            return successful;
        }

        /// <summary>
        /// Moves a document to a new workflow status and, in the same procedure call, can record
        /// validation, sign, send and UPO receive status entries. Each status object is optional.
        /// One whose history ID is still null is treated as new: its binary properties are filled
        /// before the call, and its history ID and CreatedDate are set from the results afterwards.
        /// One that already has an ID is sent as is and left unchanged. The method succeeds only
        /// when a positive workflow history ID comes back and exactly one row is reported, and the
        /// out values are null otherwise.
        /// </summary>
        public static bool ModifyEDeclarationDocumentWorkflowStatus(
            BaseEDeclarationDocument document,
            SetDocumentProcessLockRequest processLockRequest,
            long primitiveDocumentID,
            EnumEDeclarationDocumentWorkflowStatusType eDeclarationDocumentWorkflowStatusTypeID,
            ref byte[] rowVersionStamp,
            out int? eDeclarationDocumentWorkflowStatusHistoryID,
            out DateTime? actionDate,
            bool isRemoveSignActionOnly,
            bool isMoveBackToSignedActionOnly,
            EDeclarationDocumentValidationStatusData validationStatus,
            EDeclarationDocumentSignStatusData signStatus,
            EDeclarationDocumentSendStatusData sendStatus,
            EDeclarationDocumentUpoReceiveStatusData upoReceiveStatus)
        {
            bool successful = false;
            string spuName = "[dbo].[ZD_sp_ModyfikujStatusObieguDokumentuEDeklaracja]";

            // The connection context is taken from the document's folders holder, not from a
            // parameter.
            RestrictedContext restrictedContextInstance = document.FoldersHolder.ParentMainState.RestrictedContextInstanceClone;
            // These locals stand in for the ref and out parameters, which cannot be used inside
            // the lambdas.
            byte[] rowVersionStampLocal = rowVersionStamp != null ? (byte[])rowVersionStamp.Clone() : null;
            int? eDeclarationDocumentWorkflowStatusHistoryIDLocal = null;
            DateTime? actionDateLocal = null;

            // A null lock request falls back to the default from
            // SetDocumentProcessLockRequest.Create(false).
            if (processLockRequest == null)
            {
                processLockRequest = SetDocumentProcessLockRequest.Create(false);
            }

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, sqlConn =>
            {
                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, sqlCmd =>
                {
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_DOKUMENTU_PODSTAWOWEGO", SqlDbType.BigInt, primitiveDocumentID);
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_TYPU_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA", SqlDbType.Int, (object)eDeclarationDocumentWorkflowStatusTypeID);
                    SqlParameter prmOutEDeclarationDocumentWorkflowStatusHistoryID = 
                        MsSqlHelper.AddParameter(sqlCmd, "@ID_HISTORII_STATUSU_OBIEGU_DOKUMENTU_EDEKLARACJA", SqlDbType.Int, ParameterDirection.Output);

                    MsSqlHelper.AddParameter(sqlCmd, "@TYLKO_AKCJA_USUNIECIA_PODPISU", SqlDbType.Bit, isRemoveSignActionOnly);
                    MsSqlHelper.AddParameter(sqlCmd, "@TYLKO_AKCJA_COFNIECIA_DO_PODPISANYCH", SqlDbType.Bit, isMoveBackToSignedActionOnly);

                    // Input-output parameter. An existing history ID is sent in, and a null one is
                    // filled from the returned value after execution.
                    SqlParameter prmInOutEDeclarationDocumentValidationStatusHistoryID = 
                        MsSqlHelper.AddParameter(sqlCmd, "@ID_HISTORII_STATUSU_WALIDACJI_DOKUMENTU_EDEKLARACJA", SqlDbType.Int, ParameterDirection.InputOutput, validationStatus == null ? (int?)null : validationStatus.EDeclarationDocumentValidationStatusHistoryID);
                    MsSqlHelper.AddParameter(sqlCmd, "@LOKALIZACJA_SCHEMATU_NARZUCONA_ZEWNETRZNIE", SqlDbType.Bit, validationStatus == null ? (bool?)null : validationStatus.GivenSchemaLocationValidation);
                    MsSqlHelper.AddParameter(sqlCmd, "@LOKALIZACJA_SCHEMATU", SqlDbType.NVarChar, 1024, validationStatus == null ? (string)null : validationStatus.SchemaLocation);
                    MsSqlHelper.AddParameter(sqlCmd, "@SUKCES_WALIDACJI", SqlDbType.Bit, validationStatus == null ? (bool?)null : validationStatus.ValidationSuccess);
                    // A size of -1 declares an NVarChar(max) parameter for the validation message.
                    MsSqlHelper.AddParameter(sqlCmd, "@KOMUNIKAT_WALIDACJI", SqlDbType.NVarChar, -1, validationStatus == null ? (string)null : validationStatus.ValidationMessage);

                    // Only a new sign entry gets binary properties. At this point actionDateLocal
                    // is still null, so DateTime.UtcNow is used as the date.
                    if (signStatus != null && !signStatus.EDeclarationDocumentSignStatusHistoryID.HasValue)
                    {
                        signStatus.EnsureBinaryDataProperties(
                            BinaryDataHolder.DefaultBinaryDataStoringMethodID,
                            document.GetExtensionEnsuredForSaveSignedFileName(),
                            actionDateLocal ?? DateTime.UtcNow);
                    }

                    // The value sent is null both when signStatus is null and when the entry is
                    // new.
                    SqlParameter prmInOutSignEDeclarationDocumentSignStatusHistoryID = 
                        MsSqlHelper.AddParameter(sqlCmd, "@ID_HISTORII_STATUSU_PODPISANIA_DOKUMENTU_EDEKLARACJA", SqlDbType.Int, ParameterDirection.InputOutput, signStatus == null ? (int?)null : signStatus.EDeclarationDocumentSignStatusHistoryID);
                    MsSqlHelper.AddParameter(sqlCmd, "@DANE_BINARNE_PODPISANEGO_DOKUMENTU_EDEKLARACJA", SqlDbType.VarBinary, signStatus == null ? (Byte[])null : signStatus.BinaryData);
                    MsSqlHelper.AddParameter(sqlCmd, "@SKROT_DANYCH_BINARNYCH_PODPISANEGO_DOKUMENTU_EDEKLARACJA", SqlDbType.VarChar, 64, signStatus == null ? (string)null : signStatus.BinaryDataHash);
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_PODPISANEGO_DOKUMENTU_EDEKLARACJA", SqlDbType.Int, signStatus == null ? (EnumBinaryDataStoringMethod?)null : signStatus.BinaryDataStoringMethodID);

                    // The send status carries no binary data, so it has no
                    // EnsureBinaryDataProperties step.
                    SqlParameter prmInOutSendEDeclarationDocumentSendStatusHistoryID = 
                        MsSqlHelper.AddParameter(sqlCmd, "@ID_HISTORII_STATUSU_WYSLANIA_DOKUMENTU_EDEKLARACJA", SqlDbType.Int, ParameterDirection.InputOutput, sendStatus == null ? (int?)null : sendStatus.EDeclarationDocumentSendStatusHistoryID);
                    MsSqlHelper.AddParameter(sqlCmd, "@WYSLANO_NA_BRAMKE_TESTOWA", SqlDbType.Bit, sendStatus == null ? (bool?)null : sendStatus.UseTestGate);
                    MsSqlHelper.AddParameter(sqlCmd, "@GUID_REFERENCJI_WYSLANIA", SqlDbType.VarChar, 64, sendStatus == null ? (string)null : sendStatus.RefId);
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_ZEWNETRZNEGO_STATUSU_WYSLANIA", SqlDbType.Int, sendStatus == null ? (int?)null : sendStatus.ExternalStatusID);

                    // Same rule as the sign entry: only a new UPO entry is prepared, using the UPO
                    // file name from the document and the current UTC time.
                    if (upoReceiveStatus != null && !upoReceiveStatus.EDeclarationDocumentUpoReceiveStatusHistoryID.HasValue)
                    {
                        upoReceiveStatus.EnsureBinaryDataProperties(
                            BinaryDataHolder.DefaultBinaryDataStoringMethodID,
                            document.GetExtensionEnsuredForSaveUpoFileName(),
                            actionDateLocal ?? DateTime.UtcNow);
                    }

                    SqlParameter prmInOutUpoEDeclarationDocumentUpoReceiveStatusHistoryID = 
                        MsSqlHelper.AddParameter(sqlCmd, "@ID_HISTORII_STATUSU_ODEBRANIA_UPO_DOKUMENTU_EDEKLARACJA", SqlDbType.Int, ParameterDirection.InputOutput, upoReceiveStatus == null ? (int?)null : upoReceiveStatus.EDeclarationDocumentUpoReceiveStatusHistoryID);
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_ZEWNETRZNEGO_STATUSU_ODEBRANIA_UPO", SqlDbType.Int, upoReceiveStatus == null ? (int?)null : upoReceiveStatus.ExternalStatusID);
                    MsSqlHelper.AddParameter(sqlCmd, "@DANE_BINARNE_ODEBRANEGO_UPO", SqlDbType.VarBinary, upoReceiveStatus == null ? (Byte[])null : upoReceiveStatus.BinaryData);
                    MsSqlHelper.AddParameter(sqlCmd, "@SKROT_DANYCH_BINARNYCH_ODEBRANEGO_UPO", SqlDbType.VarChar, 64, upoReceiveStatus == null ? (string)null : upoReceiveStatus.BinaryDataHash);
                    MsSqlHelper.AddParameter(sqlCmd, "@ID_METODY_PRZECHOWANIA_DANYCH_BINARNYCH_ODEBRANEGO_UPO", SqlDbType.Int, upoReceiveStatus == null ? (EnumBinaryDataStoringMethod?)null : upoReceiveStatus.BinaryDataStoringMethodID);

                    SqlParameter prmOutProcessLockNewRowVersionStamp =
                        PrimitiveDocumentDbHelper.AddProcessLockParameters(sqlCmd, rowVersionStampLocal, processLockRequest.ProcessLock, processLockRequest.ProcessLockDurationMiliseconds, processLockRequest.ProcessLockGuidInShortestFormat);

                    // Looked up by name rather than added, so it must already be on the command,
                    // because SqlParameterCollection's name indexer throws otherwise.
                    SqlParameter prmOutItemsCount = sqlCmd.Parameters["@LICZBA_WIERSZY"];

                    // AddActionParameters returns the output parameter that carries the action
                    // date, which is read after execution.
                    SqlParameter prmOutNewActionDate = 
                        PrimitiveDocumentDbHelper.AddActionParameters(restrictedContextInstance, sqlCmd);

                    MsSqlHelper.ExecuteNonQuery(sqlCmd);

                    eDeclarationDocumentWorkflowStatusHistoryIDLocal = 
                        MsSqlHelper.GetNullableStructValue<int>(prmOutEDeclarationDocumentWorkflowStatusHistoryID.Value);

                    // The action date comes back as UTC and is converted to local time.
                    actionDateLocal =
                        MsSqlHelper.GetNullableUtcAsLocalTimeValue(prmOutNewActionDate.Value);

                    // Only entries that had no ID before the call receive the returned ID and the
                    // action date; entries that already had an ID keep their values.
                    if (validationStatus != null && !validationStatus.EDeclarationDocumentValidationStatusHistoryID.HasValue)
                    {
                        validationStatus.EDeclarationDocumentValidationStatusHistoryID =
                            MsSqlHelper.GetNullableStructValue<int>(prmInOutEDeclarationDocumentValidationStatusHistoryID.Value);

                        validationStatus.CreatedDate = actionDateLocal;
                    }

                    if (signStatus != null && !signStatus.EDeclarationDocumentSignStatusHistoryID.HasValue)
                    {
                        signStatus.EDeclarationDocumentSignStatusHistoryID =
                            MsSqlHelper.GetNullableStructValue<int>(prmInOutSignEDeclarationDocumentSignStatusHistoryID.Value);

                        signStatus.CreatedDate = actionDateLocal;
                    }

                    if (sendStatus != null && !sendStatus.EDeclarationDocumentSendStatusHistoryID.HasValue)
                    {
                        sendStatus.EDeclarationDocumentSendStatusHistoryID =
                            MsSqlHelper.GetNullableStructValue<int>(prmInOutSendEDeclarationDocumentSendStatusHistoryID.Value);

                        sendStatus.CreatedDate = actionDateLocal;
                    }

                    if (upoReceiveStatus != null && !upoReceiveStatus.EDeclarationDocumentUpoReceiveStatusHistoryID.HasValue)
                    {
                        upoReceiveStatus.EDeclarationDocumentUpoReceiveStatusHistoryID =
                            MsSqlHelper.GetNullableStructValue<int>(prmInOutUpoEDeclarationDocumentUpoReceiveStatusHistoryID.Value);

                        upoReceiveStatus.CreatedDate = actionDateLocal;
                    }

                    // Null when no new stamp came back, in which case the caller's stamp is kept.
                    rowVersionStampLocal = MsSqlHelper.GetClassValue<byte[]>(prmOutProcessLockNewRowVersionStamp.Value);

                    long? itemsCount = MsSqlHelper.GetNullableStructValue<long>(prmOutItemsCount.Value);
                    // For example, a history ID of 17 with 1 row gives true. A history ID that is
                    // null or 0, or a row count other than 1, gives false.
                    successful = (eDeclarationDocumentWorkflowStatusHistoryIDLocal ?? 0) > 0 && (itemsCount ?? 0) == 1;
                });
            });

            if (rowVersionStampLocal != null)
            {
                rowVersionStamp = rowVersionStampLocal;
            }

            // On failure both out values are set to null even if the procedure returned values, so
            // callers only see them together with true.
            if (successful)
            {
                eDeclarationDocumentWorkflowStatusHistoryID = eDeclarationDocumentWorkflowStatusHistoryIDLocal;
                actionDate = actionDateLocal;
            }
            else
            {
                eDeclarationDocumentWorkflowStatusHistoryID = null;
                actionDate = null;
            }

            return successful;
        }

        /// <summary>
        /// Records one import run with the machine name, user name, domain and working folder path.
        /// Returns the new history ID from the output parameter, or null when none comes back. The
        /// int? result has the same type as the eDeclarationDocumentsImportStatusHistoryID argument
        /// of the insert and modify methods.
        /// </summary>
        public static int? InsertEDeclarationDocumentsImportStatusHistory(
            RestrictedContext restrictedContextInstance, 
            string environmentMachineName,
            string environmentUserName,
            string environmentUserDomainName,
            string importEDeclarationFilesWorkingDirectoryPath)
        {
            // Stays null unless the output parameter carries a value.
            int? eDeclarationDocumentsImportStatusHistoryID = null;
            string spuName = "[dbo].[ZD_sp_UtworzHistorieStatusuImportuDokumentowEDeklaracja]";

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, sqlConn =>
            {
                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, sqlCmd =>
                {
                    SqlParameter prmOutEDeclarationDocumentsImportStatusHistoryID =
                        MsSqlHelper.AddParameter(sqlCmd, "@ID_HISTORII_STATUSU_IMPORTU_DOKUMENTOW_EDEKLARACJA", SqlDbType.Int, ParameterDirection.Output);

                    MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_MASZYNY", SqlDbType.NVarChar, 128, environmentMachineName);
                    MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_UZYTKOWNIKA_MASZYNY", SqlDbType.NVarChar, 128, environmentUserName);
                    MsSqlHelper.AddParameter(sqlCmd, "@NAZWA_DOMENY_UZYTKOWNIKA_MASZYNY", SqlDbType.NVarChar, 128, environmentUserDomainName);
                    MsSqlHelper.AddParameter(sqlCmd, "@LOKALIZACJA_FOLDERU", SqlDbType.NVarChar, 1024, importEDeclarationFilesWorkingDirectoryPath);

                    PrimitiveDocumentDbHelper.AddActionParameters(restrictedContextInstance, sqlCmd);

                    MsSqlHelper.ExecuteNonQuery(sqlCmd);

                    eDeclarationDocumentsImportStatusHistoryID =
                        MsSqlHelper.GetNullableStructValue<int>(prmOutEDeclarationDocumentsImportStatusHistoryID.Value);
                });
            });

            return eDeclarationDocumentsImportStatusHistoryID;
        }

        /// <summary>
        /// Rewrites the stored header fields of the document identified by its GUID, reading each
        /// value from the parser's getter methods. Returns true whenever ExecuteNonQuery completes,
        /// without checking an affected row count. The parser is not disposed here, so whoever
        /// created it must dispose it.
        /// </summary>
        public static bool ResreshEDeclarationDocumentHeader(RestrictedContext restrictedContextInstance, IEDeclarationDocumentHeaderParser eDeclarationDocumentHeaderParser, string primitiveDocumentGuid)
        {
            bool successful = false;
            string spuName = "[dbo].[ZD_sp_ModyfikujRozwiniecieDokumentuEDeklaracja]";

            MsSqlHelper.DoActionOnContextSqlConnection(restrictedContextInstance, sqlConn =>
            {
                MsSqlHelper.DoSpuActionOnSqlCommand(spuName, sqlConn, sqlCmd =>
                {
                    // These parameters are added without explicit sizes, unlike the sized header
                    // parameters in the insert path.
                    MsSqlHelper.AddParameter(sqlCmd, "@PRIMITIVEDOCUMENTGUID", SqlDbType.VarChar, primitiveDocumentGuid);
                    MsSqlHelper.AddParameter(sqlCmd, "@KOD_FORMULARZA", SqlDbType.VarChar, eDeclarationDocumentHeaderParser.GetEDeclarationFormCode());
                    MsSqlHelper.AddParameter(sqlCmd, "@ROK", SqlDbType.Int, eDeclarationDocumentHeaderParser.GetYear());
                    MsSqlHelper.AddParameter(sqlCmd, "@PODMIOT_1", SqlDbType.VarChar, eDeclarationDocumentHeaderParser.GetSubject1Name());
                    MsSqlHelper.AddParameter(sqlCmd, "@ROLA_PODMIOTU_1", SqlDbType.VarChar, eDeclarationDocumentHeaderParser.GetSubject1Role());
                    MsSqlHelper.AddParameter(sqlCmd, "@IDENTYFIKATOR_PODATKOWY_PODMIOTU_1", SqlDbType.VarChar, eDeclarationDocumentHeaderParser.GetSubject1TaxID());
                    MsSqlHelper.AddParameter(sqlCmd, "@PODMIOT_2", SqlDbType.VarChar, eDeclarationDocumentHeaderParser.GetSubject2Name());
                    MsSqlHelper.AddParameter(sqlCmd, "@ROLA_PODMIOTU_2", SqlDbType.VarChar, eDeclarationDocumentHeaderParser.GetSubject2Role());
                    MsSqlHelper.AddParameter(sqlCmd, "@IDENTYFIKATOR_PODATKOWY_PODMIOTU_2", SqlDbType.VarChar, eDeclarationDocumentHeaderParser.GetSubject2TaxID());
                    MsSqlHelper.AddParameter(sqlCmd, "@OKRES_OD", SqlDbType.DateTime, eDeclarationDocumentHeaderParser.GetPeriodFrom());
                    MsSqlHelper.AddParameter(sqlCmd, "@OKRES_DO", SqlDbType.DateTime, eDeclarationDocumentHeaderParser.GetPeriodTo());
                    MsSqlHelper.AddParameter(sqlCmd, "@KOREKTA", SqlDbType.Bit, eDeclarationDocumentHeaderParser.GetIsCorrection());
                    
                    // No action or context parameters are added for this procedure, unlike the
                    // other write methods.
                    MsSqlHelper.ExecuteNonQuery(sqlCmd);

                    successful = true;
                });
            });

            return successful;
        }
        #endregion
    }
}
