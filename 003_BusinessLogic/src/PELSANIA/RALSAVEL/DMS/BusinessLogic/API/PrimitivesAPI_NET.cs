using System;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.API.Helpers;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.API
{
    /// <summary>
    /// Klasa zawiera metody przeznaczone do wywołania  z poziomu programu 32-bitowego (.NET) dla dostępu do obiektów biznesowych prymitywnych dokumentów.
    /// </summary>
    public static class PrimitivesAPI_NET
    {
        /// <summary>
        /// Read once, when the type is initialized; later changes to the option are not seen.
        /// </summary>
        private static readonly bool UseWindowsForms = AdvancedOption.UseWindowsFormsFileDialogs;
        /// <summary>
        /// Static and shared by all callers; every call of the strPath overload overwrites it.
        /// </summary>
        static string strConnString="";
        /// <summary>
        /// Metoda dodaje prymitywny dokument wraz z informacją o rodzaju danych binarnych i sposobem ich przechowywania. 
        /// Metoda używana do współpracy z produktami innych dostawców (np. Kadrami, Płacami lub Systemem Obiegu Dokumentów).
        /// </summary>
        /// <param name="viewsFactoryInstance">Instancja fabryki widoków.</param>
        /// <param name="restrictedContextInstance">Obiekt "Deklaracja Dostępu".</param>
        /// <param name="primitiveDocumentKindID">Identyfikator rodzaju prymitywnego dokumentu - kolumna <b>ID_TYPE_A</b> tabeli <b>TYPE_A</b>.</param>
        /// <param name="binaryDataKindID">Idetyfikator rodzaju danych binarnych prymitywnego dokumentu. Jeżeli parametr nie jest określony (parametr ma wartość <- 1), wówczas rodzaj danych binarnych określany jest na podstawie rozszerzenia pliku.</param>
        /// <param name="binaryDataStoringMethodID">Identyfikator sposobu przechowywania danych binarnych.</param>
        /// <param name="binaryData">Zawartość prymitywnego dokumentu. W przypadku określenia tego parametru parametr <b>fileName</b> nie jest używany (powinien mieć wartość <b>null</b>).</param>
        /// <param name="fileName">Pełna ścieżka z nazwą pliku będącego zawartością dokumentu. Parametr używany jest,jeżeli nie określono parametru <b>binaryData</b>. W przypadku określenia tego parametru powinien być podawany parametr <b>binaryDataKindID</b>, niemniej jednak jeżeli nie jest podawany, wówczas rodzaj danych określany jest na podstawie rozszerzenia pliku. Jeżeli rozszerznie pliku nie zostanie określone (stosowany zapis typu ".doc"), wówczas rozszerzenie ustalane jest na podstawie rozpoznawania formatu pliku.</param>
        /// <param name="documentName">Nazwa dokumentu (określana nazwą pliku, jeżeli parametr nie jest określony).</param>
        /// <param name="metrykaDokumentu">Metryka dokumentu.</param>
        /// <returns>Identyfikator prymitywnego dokumentu.</returns>
        /// <seealso cref="InsertPrimitiveDocumentFromSourceFilePath"/>
        public static long InsertPrimitiveDocument(IViewsFactory viewsFactoryInstance, RestrictedContext restrictedContextInstance, int primitiveDocumentKindID, int binaryDataKindID, int binaryDataStoringMethodID, byte[] binaryData, string fileName, string documentName, string metrykaDokumentu)
        {
            // -1 is the failure value. Exceptions are logged and not rethrown, so callers must
            // test for -1.
            long result = -1;

            try
            {
                // An empty name falls back to the context object's document name. Without a
                // context filter it stays empty and is passed on as is.
                if (string.IsNullOrEmpty(documentName))
                {
                    if (restrictedContextInstance != null && restrictedContextInstance.ContextObjectFilter != null)
                    {
                        documentName = restrictedContextInstance.ContextObjectFilter.ContextObjectPrimitiveDocumentName;
                    }
                }
                // The kind is resolved from the ID together with the file name, so fileName
                // affects the kind even when binaryData is given.
                EnumBinaryDataKind? binaryDataKind = PrimitiveDocumentDbHelper.GetSafeBinaryDataKindID(binaryDataKindID, fileName, restrictedContextInstance);
                EnumBinaryDataStoringMethod? binaryDataStoringMethod = MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumBinaryDataStoringMethod>(binaryDataStoringMethodID);
                BinaryDataHolder binaryDataHolder = new BinaryDataHolder() { BinaryData = binaryData };

                result = PrimitiveDocumentDbHelper.InsertPrimitiveDocument(restrictedContextInstance, (EnumPrimitiveDocumentKind)primitiveDocumentKindID, binaryDataKind, binaryDataHolder, binaryDataStoringMethod, fileName, documentName,metrykaDokumentu);
            }
            catch (Exception ex)
            {
                viewsFactoryInstance.LogExInstance.LogError(ex, "DEBUGGING.*_NET - PrimitivesAPI_NET - InsertPrimitiveDocument - exception");
            } //catch

            return result;
        } //InsertPrimitiveDocument

        /// <summary>
        /// Metoda dodaje prymitywny dokument wraz z informacjami opisującymi rodzaj danych binarnych i sposób ich przechowywania na podstawie podanej informacji o ścieżce pliku, tzn. rodzaj danych określany jest na podstawie rozszerzenia pliku (w części "binaryDataKind" zostanie podana informacja ustalona automatycznie na podstawie rozszerzenia pliku). Metoda używana do współpracy z produktami innych dostawców (np. Kadrami, Płacami lub Systemem Obiegu Dokumentów).
        /// </summary>
        /// <param name="viewsFactoryInstance">Instancja fabryki widoków.</param>
        /// <param name="restrictedContextInstance">Obiekt "Deklaracja Dostępu".</param>
        /// <param name="primitiveDocumentKindID">Identyfikator rodzaju prymitywnego dokumentu - kolumna <b>ID_TYPE_A</b> tabeli <b>TYPE_A</b>.</param>
        /// <param name="binaryDataKindID">Idetyfikator rodzaju danych binarnych prymitywnego dokumentu. Jeżeli parametr nie jest określony (parametr ma wartość <- 1), wówczas rodzaj danych binarnych określany jest na podstawie rozszerzenia pliku.</param>
        /// <param name="binaryDataStoringMethodID">Identyfikator sposobu przechowywania danych binarnych.</param>
        /// <param name="sourceFilePath">Pełna ścieżka pliku, którego zawartość będzie podstawą dodania prymitywnego dokumentu. W przypadku określenia tego parametru powinien być podawany parametr <b>binaryDataKindID</b>, niemniej jednak jeżeli nie jest podawany, wówczas rodzaj danych określany jest na podstawie rozszerzenia pliku. Jeżeli rozszerznie pliku nie zostanie określone (stosowany zapis typu ".doc"), wówczas rozszerzenie ustalane jest na podstawie rozpoznawania formatu pliku.</param>
        /// <returns>Identyfikator prymitywnego dokumentu.</returns>
        /// <seealso cref="InsertPrimitiveDocument"/>
        public static long InsertPrimitiveDocumentFromSourceFilePath(IViewsFactory viewsFactoryInstance, RestrictedContext restrictedContextInstance, int primitiveDocumentKindID, int binaryDataKindID, int binaryDataStoringMethodID, string sourceFilePath)
        {
            // Same -1 failure convention as InsertPrimitiveDocument; exceptions are logged, not
            // thrown.
            long result = -1;

            try
            {
                string metrykaDokumentu = null;
                string documentName = null;
                bool transformJPK = false;

                // A JPK file is transformed first. Empty metadata aborts with -1 before the file
                // is read, and transformJPK changes how GetFileContent reads it.
                if (primitiveDocumentKindID == (int)EnumPrimitiveDocumentKind.JPK)
                {
                    metrykaDokumentu = viewsFactoryInstance.TransformJPKFile(restrictedContextInstance, sourceFilePath);
                    if (string.IsNullOrEmpty(metrykaDokumentu)) { return result; }
                    transformJPK = true;
                }
                FileContent fileContent = viewsFactoryInstance.GetFileContent(restrictedContextInstance, sourceFilePath, transformJPK);

                if (fileContent != null)
                {
                    // documentName is always null here, so InsertPrimitiveDocument falls back to
                    // the context object's name.
                    string outputDocumentName = documentName;

                    // The name from fileContent.Info is stored, not the full sourceFilePath.
                    result = InsertPrimitiveDocument(viewsFactoryInstance, restrictedContextInstance, primitiveDocumentKindID, binaryDataKindID, binaryDataStoringMethodID, fileContent.Bytes, fileContent.Info.Name, outputDocumentName, metrykaDokumentu);
                } //if
            }
            catch (Exception ex)
            {
                viewsFactoryInstance.LogExInstance.LogError(ex, "DEBUGGING.*_NET - PrimitivesAPI_NET - InsertPrimitiveDocumentFromSourceFilePath - exception");
            } //catch

            return result;
        } //InsertPrimitiveDocumentFromSourceFilePath
        /// <summary>
        /// sourceFilePath is passed as null, so which file is read is left to GetFileContent. The
        /// kind is Undefined and the storing method is -1.
        /// </summary>
        public static long InsertPrimitiveDocumentFromSourceFilePathEx(IViewsFactory viewsFactoryInstance, RestrictedContext restrictedContextInstance, ref EnumPrimitiveDocumentKind primitiveDocumentKindID, bool ensureInsertPrimitiveDocumentContextObject)
        {
            if (ensureInsertPrimitiveDocumentContextObject)
            {
                // Value cannot fail here, because GetNewDocumentsPrimitiveDocumentKindID falls
                // back to the argument, which is never null. The updated kind is handed back
                // through ref.
                primitiveDocumentKindID = GetNewDocumentsPrimitiveDocumentKindID(restrictedContextInstance, primitiveDocumentKindID).Value;
            } //if

            // When this returns -1, EnsureInsertPrimitiveDocumentContextObject below does nothing.
            long result = InsertPrimitiveDocumentFromSourceFilePath(viewsFactoryInstance, restrictedContextInstance, (int)primitiveDocumentKindID, (int)EnumBinaryDataKind.Undefined, -1, null);

            if (ensureInsertPrimitiveDocumentContextObject)
            {
                EnsureInsertPrimitiveDocumentContextObject(viewsFactoryInstance, restrictedContextInstance, result);
            } //if

            return result;
        } //InsertPrimitiveDocumentFromSourceFilePath
        /// <summary>
        /// Works only when strPath is empty, by showing a multi-select file dialog. A non-empty
        /// strPath inserts nothing and returns 0.
        /// </summary>
        public static long InsertPrimitiveDocumentFromSourceFilePathEx(IViewsFactory viewsFactoryInstance, RestrictedContext restrictedContextInstance, ref EnumPrimitiveDocumentKind primitiveDocumentKindID, bool ensureInsertPrimitiveDocumentContextObject,string strPath)
        {
            MsSqlDbAuthorization DbLoginInfo = MsSqlHelper.GetDbAuthorization(restrictedContextInstance);
            // The database name is the second dot-separated part of the description with brackets
            // removed; for example "[A].[B]" gives "B". A description without a dot makes index 1
            // throw.
            string[] DataBaseName = DbLoginInfo.DbOptions.GetDescription(DbLoginInfo.ServerAuthorization).Split('.');
            strConnString = "Data Source=" + DbLoginInfo.ServerAuthorization.ServerName + ";User Id=" + DbLoginInfo.ServerAuthorization.UserID + ";Password=" + DbLoginInfo.ServerAuthorization.Password + ";Initial Catalog=" + DataBaseName[1].Replace("[", "").Replace("]", "") + ";app='e-dokumenty';Connect Timeout=60";
            string[] sFiles=null;
            // 0 is returned when the dialog is cancelled. With several files only the last file's
            // result is returned, which is -1 if that one failed.
            long result = 0;
            if (ensureInsertPrimitiveDocumentContextObject)
            {
                primitiveDocumentKindID = GetNewDocumentsPrimitiveDocumentKindID(restrictedContextInstance, primitiveDocumentKindID).Value;
            } //if

            if (string.IsNullOrEmpty(strPath))
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Multiselect = true;
                    DialogResult dr = ofd.ShowDialog();
                    if (dr == DialogResult.OK)
                    {
                        // Multiselect is set true just above, so this branch always runs and
                        // sFiles is always assigned before the loop.
                        if (ofd.Multiselect)
                        {
                            sFiles = ofd.FileNames;
                        }
                        for (int i = 0; i < sFiles.Length; i++)
                        {
                            FileContent fileContent = new FileContent();
                            // This read only checks that the file can be loaded.
                            // InsertPrimitiveDocumentFromSourceFilePath reads the same path again.
                            fileContent = viewsFactoryInstance.GetFileContent(restrictedContextInstance, sFiles[i], false);
                            if (fileContent != null)
                            {
                                // Files are inserted one at a time, so a failure on one file
                                // leaves the earlier files inserted.
                                result = InsertPrimitiveDocumentFromSourceFilePath(viewsFactoryInstance, restrictedContextInstance, (int)primitiveDocumentKindID, (int)EnumBinaryDataKind.Undefined, -1, sFiles[i]);
                                if (ensureInsertPrimitiveDocumentContextObject)
                                {
                                    // Each inserted file gets its own context link; a -1 result is
                                    // skipped inside the call.
                                    EnsureInsertPrimitiveDocumentContextObject(viewsFactoryInstance, restrictedContextInstance, result);
                                }
                            }
                        }
                    }
                }

            }
           
            return result;
        } //InsertPrimitiveDocumentFromSourceFilePath
        /// <summary>
        /// The context wins over the argument. Firm-only properties give FirmRelated; otherwise the
        /// context's kind ID is used. The argument is used only when the context yields no value.
        /// restrictedContextInstance must not be null.
        /// </summary>
        public static EnumPrimitiveDocumentKind? GetNewDocumentsPrimitiveDocumentKindID(RestrictedContext restrictedContextInstance, EnumPrimitiveDocumentKind? primitiveDocumentKindID)
        {
            EnumPrimitiveDocumentKind? result = null;

            if (restrictedContextInstance.ContextObjectFilter != null)
            {
                int? tempResult = restrictedContextInstance.ContextObjectFilter.AreFirmOnlyPropertiesDefined() ? (int?)EnumPrimitiveDocumentKind.FirmRelated : restrictedContextInstance.ContextObjectFilter.ContextObjectPrimitiveDocumentKindID;

                result = MsSqlHelper.GetNullableStructAsNullableEnumValue<int, EnumPrimitiveDocumentKind>(tempResult);
            } //if

            if (result.HasValue == false)
            {
                result = primitiveDocumentKindID;
            } //if

            return result;
        } //GetNewDocumentsPrimitiveDocumentKindID

        /// <summary>
        /// Metoda dodaje prymitywny dokument za pomocą wybranego filtru i rodzaju prymitywnego dokumentu.
        /// </summary>
        /// <param name="primitiveFilter">Filtr, na podstawie którego dodawany jest prymitywny dokument.</param>
        /// <param name="primitiveDocumentKindID">Identyfikator rodzaju prymitywnego dokumentu - kolumna <b>ID_TYPE_A</b> tabeli <b>TYPE_A</b>.</param>
        /// <returns>Identyfikator prymitywnego dokumentu.</returns>
        public static long AddNewDocument(BasePrimitiveFilter primitiveFilter, EnumPrimitiveDocumentKind primitiveDocumentKindID)
        {
            // A null strPath makes this open the file dialog. The kind is updated by ref to the
            // one derived from the context.
            long result = PrimitivesAPI_NET.InsertPrimitiveDocumentFromSourceFilePathEx(primitiveFilter.ParentMainState.ViewsFactoryInstance, primitiveFilter.ParentMainState.RestrictedContextInstanceClone, ref primitiveDocumentKindID, true, null);

            // A cancelled dialog returns 0, which also passes this test, so the kind refresh
            // starts then as well.
            if (result != -1)
            {
                BasePrimitiveDocumentKind primitiveDocumentKind = primitiveFilter.GetPrimitiveDocumentKindByPrimitiveDocumentKindID(primitiveDocumentKindID);

                if (primitiveDocumentKind != null)
                {
                    primitiveDocumentKind.StartEnsureRefreshKindContentTask();
                } //if
            } //if

            return result;
        } //AddNewDocument

        /// <summary>
        /// Metoda wstawia nowy obiekt kontekstu dokumentu prymitywnego. Metoda stosowana jeżeli w tabeli <b>PRIMIX_KONTEKST</b> nie został wprowadzony rekord powiązujący prymitywny dokument z obiektem, od którego zależy.
        /// Metoda sprawdza poprawność uzupelnienia pól w strukturze <b>restrictedContextInstance</b> - obiekt <b>ContextObjectFilter</b> będący klasą <b>PrimitiveDocumentContextObjectFilter</b>:
        /// <code>
        /// ContextObjectFilter.ContextObjectKindWFProgramID - id programu np.: 49 - ewidencja księgowa;
        /// ContextObjectFilter.ContextObjectKindTableName - "FAKTUR_K" - nazwa tabeli Ralsavel w której znajdują się dane tabelaryczne na temat obiektu;
        /// ContextObjectFilter.ContextObjectKindIDColumnName - "ID_FAKTURY" - nazwa kolumny zawierającej identyfikator obiektu;
        /// ContextObjectFilter.ContextObjectID - id obiektu np.: 21232;
        /// ContextObjectFilter.ContextObjectDateDateTimeTxt - data ->
        /// ContextObjectFilter.ContextObjectTypeSignature - sygnatura ->
        /// ContextObjectFilter.ContextObjectCorrection - korekta 1-TAK, 0-NIE;
        /// ContextObjectFilter.ContextObjectEFacture - faktura elektroniczna 1-TAK, 0-NIE;
        /// ContextObjectFilter.ContextObjectDescription = "DMS-1963" - taki ciąg znaków może być potrzebny do wyszukiwania obiektów w obserwowaniu elementów;
        /// </code>
        /// </summary>
        /// <param name="viewsFactoryInstance">Instancja fabryki widoków.</param>
        /// <param name="restrictedContextInstance">Obiekt "Deklaracja Dostępu".</param>
        /// <param name="primitiveDocumentID">Identyfikator prymitywnego dokumentu - kolumna <b>ID_PRIMIX_DOKUMENT</b> tabeli <b>PRIMIX_DOKUMENT</b>.</param>
        /// <returns>Fag informujący o prawidłowości wykonania metody.</returns>
        public static bool EnsureInsertPrimitiveDocumentContextObject(IViewsFactory viewsFactoryInstance, RestrictedContext restrictedContextInstance, long primitiveDocumentID)
        {
            bool result = false;

            // -1 marks a failed insert, so no link is written for it.
            if (primitiveDocumentID != -1)
            {
                bool areAllBasicPropertiesDefined = false;
                bool areFirmOnlyPropertiesDefined = false;

                if (restrictedContextInstance != null && restrictedContextInstance.ContextObjectFilter != null)
                {
                    PrimitiveDocumentContextObjectFilter filter = restrictedContextInstance.ContextObjectFilter;

                    areAllBasicPropertiesDefined = filter.AreAllBasicPropertiesDefined();
                    areFirmOnlyPropertiesDefined = filter.AreFirmOnlyPropertiesDefined();

                    
                    // Either the full property set or the firm-only set is enough. With firm-only
                    // properties the link points at table FIRMA and column ID_FIRMY, and the firm
                    // ID doubles as the object ID.
                    if (areAllBasicPropertiesDefined || areFirmOnlyPropertiesDefined)
                    {
                        // ContextObjectKindWFProgramID and ContextObjectFirmID must have values in
                        // both branches, since Value is read without a check and this method has
                        // no try.
                        result = InsertPrimitiveDocumentContextObject(viewsFactoryInstance, restrictedContextInstance, restrictedContextInstance.ContextObjectFilter.ContextObjectKindWFProgramID.Value,
                            areFirmOnlyPropertiesDefined ? "FIRMA" : restrictedContextInstance.ContextObjectFilter.ContextObjectKindTableName, areFirmOnlyPropertiesDefined ? "ID_FIRMY" : restrictedContextInstance.ContextObjectFilter.ContextObjectKindIDColumnName, primitiveDocumentID, restrictedContextInstance.ContextObjectFilter.ContextObjectFirmID.Value,
                            areFirmOnlyPropertiesDefined ? restrictedContextInstance.ContextObjectFilter.ContextObjectFirmID.Value : restrictedContextInstance.ContextObjectFilter.ContextObjectID.Value, restrictedContextInstance.ContextObjectFilter.ContextObjectDateDateTimeTxt,
                            restrictedContextInstance.ContextObjectFilter.ContextObjectTypeSignature, restrictedContextInstance.ContextObjectFilter.ContextObjectCorrection, restrictedContextInstance.ContextObjectFilter.ContextObjectEFacture,restrictedContextInstance.ContextObjectFilter.ContextObjectImageFacture, restrictedContextInstance.ContextObjectFilter.ContextObjectDescription);
                    } //if
                } //if
            } //if

            return result;
        } //EnsureInsertPrimitiveDocumentContextObject

        /// <summary>
        /// Metoda wstawia nowy obiekt kontekstu dokumentu prymitywnego. Metoda stosowana jeżeli w tabeli <b>PRIMIX_KONTEKST</b> nie został wprowadzony rekord powiązujący prymitywny dokument z obiektem, od którego zależy.
        /// </summary>
        /// <param name="viewsFactoryInstance">Instancja fabryki widoków.</param>
        /// <param name="restrictedContextInstance">Obiekt "Deklaracja Dostępu".</param>
        /// <param name="contextObjectKindWFProgramID">Identyfikator programu - kolumna <b>ID_PROGRAMU</b> tabeli <b>PROGRAMY</b>.</param>
        /// <param name="contextObjectKindTableName">Nazwa tabeli zawierającej informację o obiekcie.</param>
        /// <param name="contextObjectKindIDColumnName">Nazwa kolumny w tabeli <b>"contextObjectKindTableName"</b> zawierającej identyfikator obiektu.</param>
        /// <param name="primitiveDocumentID">Identyfikator prymitywnego dokumentu - kolumna <b>ID_PRIMIX_DOKUMENT</b> tabeli <b>PRIMIX_DOKUMENT</b>.</param>
        /// <param name="firmID">Identyfikator firmy RALSAVEL (jest to identyfikator domyślny) - kolumna <b>ID_FIRMY</b>.</param>
        /// <param name="contextObjectID">Identyfikator obiektu, od którego zależy prymitywny dokument (identyfikator dokumentu, definicji itp).</param>
        /// <param name="contextObjectDateDateTimeTxt">Data określona w tekście.</param>
        /// <param name="contextObjectTypeSignature">Sygnatura obiektu.</param>
        /// <param name="contextObjectCorrection">Informacja mówiąca o tym czy podany obiekt (dokument) jest korektą (TRUE - parametr ma wartość <b>1</b>, FALSE - parametr ma wartość <b>0</b>).</param>
        /// <param name="contextObjectEFacture">Informacja mówiąca o tym czy podany obiekt (dokument) jest fakturą elektroniczną (TRUE - parametr ma wartość <b>1</b>, FALSE - parametr ma wartość <b>0</b>).</param>
        /// <param name="contextObjectImageFacture">Informacja mówiąca o tym czy podany obiekt (dokument) jest wydrukowaną faktrą w rozumieniu przepisów o rachunkowości (TRUE - parametr ma wartość <b>1</b>, FALSE - parametr ma wartość <b>0</b>).</param>
        /// <param name="contextObjectDescription">Opis obiektu.</param>
        /// <returns>Fag informujący o prawidłowości wykonania metody.</returns>
        public static bool InsertPrimitiveDocumentContextObject(IViewsFactory viewsFactoryInstance, RestrictedContext restrictedContextInstance, short contextObjectKindWFProgramID, string contextObjectKindTableName, string contextObjectKindIDColumnName, long primitiveDocumentID, long firmID, long contextObjectID, string contextObjectDateDateTimeTxt, string contextObjectTypeSignature, int? contextObjectCorrection, int? contextObjectEFacture, int? contextObjectImageFacture, string contextObjectDescription)
        {
            // false on any exception, which is logged and not rethrown.
            bool result = false;

            try
            {
                // DateTime.Now is supplied as the default for the date text. The Value read below
                // relies on the result being non-null.
                DateTime? contextObjectDate = Strings.GetNullableDateTime(contextObjectDateDateTimeTxt, DateTime.Now);

                // The IDs are converted to decimal and the program ID is cast to EnumWFProgram
                // before the database call.
                result= PrimitiveDocumentDbHelper.InsertPrimitiveDocumentContextObject(restrictedContextInstance, (EnumWFProgram)contextObjectKindWFProgramID, contextObjectKindTableName, contextObjectKindIDColumnName, primitiveDocumentID, Convert.ToDecimal(firmID), Convert.ToDecimal(contextObjectID), contextObjectDate.Value, contextObjectTypeSignature, Strings.GetNullableBooleanFromInt32(contextObjectCorrection), Strings.GetNullableBooleanFromInt32(contextObjectEFacture), Strings.GetNullableBooleanFromInt32(contextObjectImageFacture),contextObjectDescription);
            }
            catch (Exception ex)
            {
                viewsFactoryInstance.LogExInstance.LogError(ex, "DEBUGGING.*_NET - PrimitivesAPI_NET - InsertPrimitiveDocumentContextObject - exception");
            } //catch

            return result;
        } //InsertPrimitiveDocumentContextObject

        /// <summary>
        /// EXTENSION: Metoda pobiera dane binarne prymitywnego dokumentu na podstawie podanej nazwy pliku wraz ze ścieżką.
        /// </summary>
        /// <param name="viewsFactoryInstance">Instancja fabryki widoków.</param>
        /// <param name="restrictedContextInstance">Obiekt "Deklaracja Dostępu".</param>
        /// <param name="primitiveDocumentID">Identyfikator prymitywnego dokumentu - kolumna <b>ID_PRIMIX_DOKUMENT</b> tabeli <b>PRIMIX_DOKUMENT</b>.</param>
        /// <param name="destinationDirectoryPath">Pełna ścieżka katalogu na dysku przeznaczonego do zapisu danych binarnych.</param>
        /// <param name="destinationFileName">Nazwa pliku do którego będą zapisane dane binarne prymitywnego dokumentu.</param>
        /// <returns>Pełna ścieżka utworzonego pliku, w którym zapisane są dane binarne prymitywnego dokumentu.</returns>
        public static string GetPrimitiveDocumentBinaryDataByDestinationFilePath(IViewsFactory viewsFactoryInstance, RestrictedContext restrictedContextInstance, long primitiveDocumentID, string destinationDirectoryPath, string destinationFileName)
        {
            string result = null;

            try
            {
                bool actionStatus = false;
                // The view status is not needed when only getting the file, so it is discarded.
                result = ShowOrGetPrimitiveDocumentBinaryDataByDestinationFilePath(viewsFactoryInstance, restrictedContextInstance, primitiveDocumentID, destinationDirectoryPath, destinationFileName, false, out actionStatus);
            } //try
            catch (Exception ex)
            {
                // If the exception came from the call above, result is still null here, so the
                // logged location is empty.
                viewsFactoryInstance.LogExInstance.LogError(ex, "DEBUGGING.*_NET - PrimitivesAPI_NET - GetPrimitiveDocumentBinaryDataByDestinationFilePath - exception - Prawdopodobną przyczyną może być problem z zapisaniem pliku w lokalizacji \"{0}\"", result);
                // null is returned on any failure so callers can test a single value.
                result = null;
            } //catch

            return result;
        } //GetPrimitiveDocumentBinaryDataByDestinationFilePath

        /// <summary>
        /// EXTENSION: Metoda wyświetla dane binarne prymitywnego dokumentu (na podstawie podanej nazwy pliku wraz ze ścieżką).
        /// </summary>
        /// <param name="viewsFactoryInstance">Instancja fabryki widoków.</param>
        /// <param name="restrictedContextInstance">Obiekt "Deklaracja Dostępu".</param>
        /// <param name="primitiveDocumentID">Identyfikator prymitywnego dokumentu - kolumna <b>ID_PRIMIX_DOKUMENT</b> tabeli <b>PRIMIX_DOKUMENT</b>.</param>
        /// <param name="destinationDirectoryPath">Pełna ścieżka katalogu na dysku przeznaczonego do zapisu danych binarnych.</param>
        /// <param name="destinationFileName">Nazwa pliku do którego będą zapisane dane binarne prymitywnego dokumentu.</param>
        /// <returns>Fag informujący o prawidłowości wykonania metody.</returns>
        public static bool ShowPrimitiveDocumentBinaryDataByDestinationFilePath(IViewsFactory viewsFactoryInstance, RestrictedContext restrictedContextInstance, long primitiveDocumentID, string destinationDirectoryPath, string destinationFileName)
        {
            bool result = false;
            string fileFullPath = null;

            try
            {
                bool showBinaryData = true;
                fileFullPath = ShowOrGetPrimitiveDocumentBinaryDataByDestinationFilePath(viewsFactoryInstance, restrictedContextInstance, primitiveDocumentID, destinationDirectoryPath, destinationFileName, showBinaryData, out result);
            } //try
            catch (Exception ex)
            {
                // As in the get variant, fileFullPath is still null when the call itself threw.
                viewsFactoryInstance.LogExInstance.LogError(ex, "DEBUGGING.*_NET - PrimitivesAPI_NET - ShowPrimitiveDocumentBinaryDataByDestinationFilePath - exception - Prawdopodobną przyczyną może być problem z zapisaniem pliku w lokalizacji \"{0}\"", fileFullPath);

            } //catch

            return result;
        } //ShowPrimitiveDocumentBinaryDataByDestinationFilePath

        /// <summary>
        /// EXTENSION
        /// </summary>
        private static string ShowOrGetPrimitiveDocumentBinaryDataByDestinationFilePath(IViewsFactory viewsFactoryInstance, RestrictedContext restrictedContextInstance, long primitiveDocumentID, string destinationDirectoryPath, string destinationFileName, bool showBinaryData, out bool successfulView)
        {

            // The save dialog is allowed only when getting a file, never when showing it.
            bool allowShowSaveFileDialog = !showBinaryData;

            return ShowOrGetPrimitiveDocumentBinaryDataByDestinationFilePath(viewsFactoryInstance, restrictedContextInstance, primitiveDocumentID, destinationDirectoryPath, destinationFileName, showBinaryData, allowShowSaveFileDialog, out successfulView);
        }
        
        /// <summary>
        /// EXTENSION
        /// </summary>
        private static string ShowOrGetPrimitiveDocumentBinaryDataByDestinationFilePath(IViewsFactory viewsFactoryInstance, RestrictedContext restrictedContextInstance, long primitiveDocumentID, string destinationDirectoryPath, string destinationFileName, bool showBinaryData, bool allowShowSaveFileDialog, out bool successfulView)
        {
            string result = null;
            successfulView = false;

            string fileName = destinationFileName;
            // Passed on as addGuid, so a GUID in the generated file name is requested only when
            // showing.
            bool saveBinaryData = showBinaryData;

            PrimitiveDocumentBinaryDataHolder binaryDataHolder1 = PrimitivesHelper.Instance.GetPrimitiveDocumentBinaryDataHolderEx(viewsFactoryInstance, restrictedContextInstance, primitiveDocumentID, fileName, saveBinaryData);

            if (binaryDataHolder1 != null)
            {
                byte[] unchangedBinaryData = binaryDataHolder1.GetUnchangedBinaryData();
                // Thrown for an empty write name; the public callers catch it, log it, and return
                // null or false.
                if (String.IsNullOrEmpty(binaryDataHolder1.FileNameForWrite))
                {
                    throw new ArgumentNullException("UWAGA: binaryDataHolder.FileNameForWrite powinno być zawsze określone w PrimitivesHelper.Instance.GetPrimitiveDocumentBinaryDataHolderEx.");
                } //if

                fileName = binaryDataHolder1.FileNameForWrite;

                if (String.IsNullOrEmpty(destinationFileName))
                {
                    destinationFileName = fileName;
                } //if

                #region ShowPrimitiveDocumentBody- optional
                // If the in-app viewer succeeds, nothing is written to disk and the returned path
                // stays null while successfulView is true.
                bool showPrimitiveDocumentBody = true;
                if (showBinaryData)
                {
                    // Passed on as the formatXml argument of TryViewPrimitiveDocumentBody.
                    bool throwExIfCantViewFile = true;

                    //Uwaga: dlatego opakowana jest to GetBinaryData, ponieważ strumień danych, z którego wczytywane są dane jest obłsugiwane jako dispoasble i jest odpalane z programu, co wymusza ponowne pobranie danych.
                    Func<byte[]> getBinaryDataFunc = () => unchangedBinaryData;

                    //Optional (negotiable/optional)
                    if (PrimitivesHelper.Instance.TryViewPrimitiveDocumentBody(viewsFactoryInstance, restrictedContextInstance, destinationFileName, binaryDataHolder1.BinaryDataKind, throwExIfCantViewFile, getBinaryDataFunc, true, out successfulView))
                    {
                        // Skips writing and external opening below, because the document is
                        // already shown in the application.
                        showPrimitiveDocumentBody = false;
                    } //if
                } //if
                #endregion

                //ShowPrimitiveDocumentBody- optional
                if (showPrimitiveDocumentBody)
                {
                    bool showSaveFileDialog = false;

                    // A dialog is considered only when the file name or the directory is missing.
                    if (String.IsNullOrEmpty(destinationFileName) || String.IsNullOrEmpty(destinationDirectoryPath))
                    {
                        if (allowShowSaveFileDialog)
                        {
                            showSaveFileDialog = true;
                        } //if

                        if (String.IsNullOrEmpty(destinationDirectoryPath))
                        {
                            // Showing uses the temporary output directory. Getting with a dialog,
                            // or after a save has already run once, leaves the directory null so
                            // the bare name goes to the dialog. Otherwise the configured output
                            // directory is used.
                            destinationDirectoryPath = showBinaryData ? AdvancedOption.PrimitivesTemporaryOutputDirectoryPath : showSaveFileDialog || viewsFactoryInstance.FileDialogHelperInstance.SaveFileExecutedAtLeastOnce ? null : AdvancedOption.PrimitivesOutputDirectoryPath;
                        } //if
                    } //if

                    if (!String.IsNullOrEmpty(destinationDirectoryPath))
                    {
                        destinationDirectoryPath = PathHelper.GetFullPath(destinationDirectoryPath);

                        // The directory is created if needed before the full path is built, so the
                        // write below has a target.
                        PathHelper.EnsureDirectory(destinationDirectoryPath);

                        result = PathHelper.GetNormalizedFullPath(destinationDirectoryPath, destinationFileName);
                    } //if
                    else
                    {
                        // With no directory, result is only the file name.
                        result = destinationFileName;
                    } //else

                    if (showSaveFileDialog)
                    {
                        string filtr = BaseBinaryDataKind.GetFileDialogFilterEx(binaryDataHolder1.BinaryDataKind);

                        result = viewsFactoryInstance.FileDialogHelperInstance.SaveFile(PrimitivesAPI_NET.UseWindowsForms, unchangedBinaryData, result, filtr);
                    } //if
                    else
                    {
                        // A failed write turns the result into null, which also stops the external
                        // open below.
                        if (FileHelper.SaveFileContentBinaryData(result, unchangedBinaryData) == false)
                        {
                            result = null;
                        } //if
                    } //else

                    if (showBinaryData && !String.IsNullOrEmpty(result))
                    {
                        // Only when showing: the saved file is opened with the system, and
                        // successfulView reflects whether that start succeeded.
                        successfulView = SystemHelper.ProcessStart(restrictedContextInstance, result, viewsFactoryInstance.SetStatusMessageByShowMessage);
                    } //if
                } //if
            } //if
            else
            {
                result = null;
            } //else

            return result;
        }

        /// <summary>
        /// Metoda umożliwiająca podpisanie tekstu w formacie XMLProgram.
        /// </summary>
        /// <param name="selector">Object zawierający informację o certyfikacie posiadanym przez zbiornik certyfikatów .NET, który posłuży do podpisania dokumentu.</param>
        /// <param name="sourceText">Tekst podpisywanego dokumentu (format XMLProgram).</param>
        /// <param name="destinationText">Tekst dokumentu, który został podpisany.</param>
        /// <returns>Flag informujący o prawidłowości podpisania dokumentu.</returns>
        public static bool SignXmlText(ICertificateSelector selector, string sourceText, out string destinationText)
        {
            XadesSigner xadesSigner = new XadesSigner(new CertificateHolder(selector));
            // The signer's default encoding is always used; the caller cannot choose another.
            return xadesSigner.SignXmlText(sourceText, XadesSigner.SignedXmlDefaultEncoding, out destinationText);
        } //SignXmlText
    }
}
