/*
 * Exports primitive documents to XML with their binary content files, and imports them back.
 * Export reads a parameters document whose daneMZD root holds parametryEksportu elements. It asks
 * PrimitiveDocumentDbHelper for the matching rows, saves each row's bytes under a timestamped
 * result directory and writes wynikEksportu.xml beside them, optionally zipping the directory.
 * Import reads a daneMZD document whose wynikEksportu and parametryEksportu elements are grouped
 * by guidAkcjiEksportu. For each eDokument it loads the binary file, checks its hash, stores it
 * through the database helper and writes a wynikImportu report. Both directions parse with the
 * same forward-only reader pattern: the root must open first, child elements are captured whole as
 * outer XML strings, and any other element throws.
 */
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataTransfer
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;
    using System.Xml;

    using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
    using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;
    using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
    using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
    using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
    using PELSANIA.RALSAVEL.DMS.Common.Helpers;

    /// <summary>
    /// Static entry point whose two public methods fix the output flags and delegate to the nested
    /// classes, which hold all the logic.
    /// </summary>
    public static class PrimitiveDocumentTransferHelper
    {
        /// <summary>
        /// Always writes the result directory and never zips it, so the value returned is the
        /// created result directory path, or null when the parameters hold no parametryEksportu
        /// element. Both the file path and the encoded string are handed to
        /// FileHelper.GetXmlTextReader, which builds the reader.
        /// </summary>
        public static string ExportXmlData(
            RestrictedContext restrictedContextInstance, string exportXmlParametersFilePath, string exportXmlParametersEncodedString, string exportXmlResultDirectoryPath)
        {
            bool writeExportResultOutput = true;
            bool zipExportResultDirectory = false;
            return ExportXmlParametersRootXmlNodeData.ExportXmlData(
                restrictedContextInstance, exportXmlParametersFilePath, exportXmlParametersEncodedString, exportXmlResultDirectoryPath, writeExportResultOutput, zipExportResultDirectory);
        }

        /// <summary>
        /// Always writes the import report. idMKZrDanych, idTransakcji and prgkod are passed
        /// unchanged down to PrimitiveDocumentDbHelper.ImportPrimitiveDocumentFromXmlParameters for
        /// every imported document.
        /// </summary>
        public static string ImportXmlData(
            RestrictedContext restrictedContextInstance,
            int idMKZrDanych,
            decimal idTransakcji,
            short prgkod,
            string importXmlParametersFilePath,
            string importXmlParametersEncodedString,
            string importXmlResultDirectoryPath)
        {
            bool writeImportResultOutput = true;
            return ImportXmlParametersRootXmlNodeData.ImportXmlData(
                restrictedContextInstance,
                idMKZrDanych,
                idTransakcji,
                prgkod,
                importXmlParametersFilePath,
                importXmlParametersEncodedString,
                importXmlResultDirectoryPath,
                writeImportResultOutput);
        }

        /// <summary>
        /// Element and attribute names of the parameter and export result documents. The parsers
        /// compare them with InvariantCultureIgnoreCase, so an element written as "DANEmzd" matches
        /// daneMZD.
        /// </summary>
        private static class CommonXmlLiterals
        {
            public const string daneMZD = "daneMZD";
            public const string parametryEksportu = "parametryEksportu";
            public const string wynikEksportu = "wynikEksportu";
            
            /// <summary>
            /// Holds the same text as wynikEksportu; on import it names the element in the error
            /// raised for a duplicated wynikEksportu.
            /// </summary>
            public const string wynikEksportuJakoParametryImportu = "wynikEksportu";
            /// <summary>
            /// Attribute that groups parametryEksportu and wynikEksportu elements into one nodes
            /// set. On export a missing value is replaced with a fresh GUID; on import a missing
            /// value is an error.
            /// </summary>
            public const string guidAkcjiEksportu = "guidAkcjiEksportu";

            /// <summary>
            /// Each eDokument inside wynikEksportu describes one document to import.
            /// ParseXmlNodesSetEx reads its guidDokumentuPodstawowego, zrodloDanychBinarnych,
            /// idMetodyPrzechowaniaDanychBinarnych and skrotDanychBinarnych attributes.
            /// </summary>
            public const string eDokument = "eDokument";
            public const string guidDokumentuPodstawowego = "guidDokumentuPodstawowego";
            public const string idRodzajuDokumentuPodstawowego_D = "idRodzajuDokumentuPodstawowego_D";
            public const string idRodzajuDokumentuPodstawowego_Z = "idRodzajuDokumentuPodstawowego_Z";
            public const string nazwaDokumentu = "nazwaDokumentu";
            public const string nazwaPliku = "nazwaPliku";
            public const string idRodzajuDanychBinarnych = "idRodzajuDanychBinarnych";
            public const string idMetodyPrzechowaniaDanychBinarnych = "idMetodyPrzechowaniaDanychBinarnych";
            public const string skrotDanychBinarnych = "skrotDanychBinarnych";
            /// <summary>
            /// Path of an eDokument's binary content file. On import it is combined with the
            /// parameters file's folder when a parameters file path was given.
            /// </summary>
            public const string zrodloDanychBinarnych = "zrodloDanychBinarnych";
            public const string obiektKontekstu = "obiektKontekstu";
            
            public const string idFirmy_D = "idFirmy_D";
            public const string idFirmy_Z = "idFirmy_Z";
            
            public const string prgKod_D = "prgKod_D";
            
            public const string nazwaKolumnyId_D = "nazwaKolumnyId_D";
            public const string nazwaKolumnyId_Z = "nazwaKolumnyId_Z";

            public const string nazwaTabeli_D = "nazwaTabeli_D";
            public const string nazwaTabeli_Z = "nazwaTabeli_Z";

            public const string idObiektuKontekstu_D = "idObiektuKontekstu_D";
            public const string idObiektuKontekstu_Z = "idObiektuKontekstu_Z";

            public const string dataObiektuKontekstu_D = "dataObiektuKontekstu_D";
            public const string dataObiektuKontekstu_Z = "dataObiektuKontekstu_Z";

            public const string sygnaturaTypu_D = "sygnaturaTypu_D";
            public const string sygnaturaTypu_Z = "sygnaturaTypu_Z";
            
            public const string korekta = "korekta";
            public const string eFaktura = "eFaktura";
            public const string opis = "opis";
        }

        /// <summary>
        /// Names written into the import report: a daneMZD root, one wynikImportu per export action
        /// and one eDokumentZaimportowany per stored document.
        /// </summary>
        private static class ImportResultXmlLiterals
        {
            public const string daneMZD = "daneMZD";
            public const string wynikImportu = "wynikImportu";
            public const string eDokumentZaimportowany = "eDokumentZaimportowany";
            public const string idDokumentuPodstawowego = "idDokumentuPodstawowego";

            public const string guidAkcjiEksportu = "guidAkcjiEksportu";
        }

        /// <summary>
        /// Parsed export parameters: the daneMZD root holding one nodes set per export action GUID.
        /// An instance exists only after the parser has met the opening daneMZD tag.
        /// </summary>
        private class ExportXmlParametersRootXmlNodeData
        {
            #region Properties

            /// <summary>
            /// Keyed case-insensitively, so guidAkcjiEksportu values "AB" and "ab" land in the same
            /// set, and the second parametryEksportu carrying either is rejected as a duplicate.
            /// </summary>
            public Dictionary<string, ExportXmlParametersXmlNodesSet> NodesSetsByExportActionGuid { get; private set; }

            #endregion Properties

            #region Constructors and Destructors

            public ExportXmlParametersRootXmlNodeData()
            {
                NodesSetsByExportActionGuid =
                    new Dictionary<string, ExportXmlParametersXmlNodesSet>(StringComparer.InvariantCultureIgnoreCase);
            }

            #endregion Constructors and Destructors

            #region Public Methods and Operators

            /// <summary>
            /// Parses the parameters, then for the single nodes set creates a timestamp-and-GUID
            /// folder under exportXmlResultDirectoryPath, fills it with daneBinarne files and
            /// wynikEksportu.xml, and optionally zips it. It returns the folder path when output is
            /// written and the zip file name, not its path, when zipping. It returns null when
            /// nothing is parsed, or when output and zipping are both off.
            /// </summary>
            public static string ExportXmlData(
RestrictedContext restrictedContextInstance,
string exportXmlParametersFilePath,
string exportXmlParametersEncodedString,
string exportXmlResultDirectoryPath,
bool writeExportResultOutput,
bool zipExportResultDirectory)
            {
                string result = null;
                ExportXmlParametersRootXmlNodeData parametersRootXmlNodeData = null;
                parametersRootXmlNodeData = ParseExportXmlParameters(exportXmlParametersFilePath, exportXmlParametersEncodedString);

                int i = 0;
                // A daneMZD root with no parametryEksportu children yields an empty dictionary,
                // which skips the loop and returns null.
                if (parametersRootXmlNodeData != null
                    && parametersRootXmlNodeData.NodesSetsByExportActionGuid != null
                    && parametersRootXmlNodeData.NodesSetsByExportActionGuid.Any())
                {
                    foreach (var keyValuePair in parametersRootXmlNodeData.NodesSetsByExportActionGuid)
                    {
                        var nodesSet = keyValuePair.Value;
                        if (nodesSet != null)
                        {
                            // Only non-null sets are counted, and the check runs inside the loop.
                            // Whichever set the dictionary enumerates first is therefore fully
                            // exported, its files written and possibly zipped, before a second set
                            // raises the ApplicationException.
                            i++;
                            if (i > 1)
                            {
                                throw new ApplicationException(
                                    "W danych wejściowych przekazano więcej niż 1 węzeł z parametrami eksportu. Obsługa takiej sytuacji nie jest w pełni zaimplementowana - dlatego jej wystąpienie jest traktowane jako błąd.");
                            }
                            
                            var exportActionGuid = nodesSet.ExportActionGuid;

                            // The folder name is the second-resolution local timestamp from
                            // Strings.ToInvariantCultureDateTimeNoSeparatorsStringSeconds, a dot,
                            // then the export action GUID. For GUID "abc" it becomes
                            // "<timestamp>.abc", and the zip later becomes "<timestamp>.abc.zip"
                            // in the same parent folder.
                            var exportXmlResultNodeDirectoryName = Strings.ToInvariantCultureDateTimeNoSeparatorsStringSeconds(DateTime.Now) + "." + exportActionGuid;
                            var exportXmlResultNodeDirectoryPath = PathHelper.CombineEx(exportXmlResultDirectoryPath, exportXmlResultNodeDirectoryName);

                            if (writeExportResultOutput)
                            {
                                // The folder is created only when writing; the result file path is
                                // still computed when not writing, but it is never opened.
                                PathHelper.EnsureDirectory(exportXmlResultNodeDirectoryPath);
                            }

                            // The result XML always goes to wynikEksportu.xml inside the node
                            // folder, next to the daneBinarne subfolder.
                            var exportXmlResultNodeFilePath = PathHelper.CombineEx(exportXmlResultNodeDirectoryPath, "wynikEksportu.xml");

                            // The stream and the writer are both null when output is off, so every
                            // writer call below sits behind the same flag. The nested usings
                            // dispose the writer before the stream.
                            using (var outputStream = writeExportResultOutput ? XmlTextWriterHelper.GetOutputStream(exportXmlResultNodeFilePath) : null)
                            {
                                var encoding = Encoding.UTF8;
                                var indentToUse = 1;

                                using (XmlTextWriter outputWriter = writeExportResultOutput ? XmlTextWriterHelper.GeOutputWriter(outputStream, encoding, indentToUse) : null)
                                {
                                    if (writeExportResultOutput)
                                {
                                        // Opens the daneMZD root with a default namespace and an
                                        // xsi:schemaLocation naming wynikEksportu.xsd; the root is
                                        // closed only after the two raw fragments are written.
                                        outputWriter.WriteStartDocument();
                                        outputWriter.WriteStartElement("daneMZD");
                                        outputWriter.WriteAttributeString("xmlns", null, null, "http://www.vendor.example/daneMZD/wynikEksportu/04");
                                        outputWriter.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                                        outputWriter.WriteAttributeString("xsi", "schemaLocation", null, "http://www.vendor.example/daneMZD/wynikEksportu/04 wynikEksportu.xsd");
                                        outputWriter.WriteWhitespace(Environment.NewLine);
                                    }

                                    // PrimitiveDocumentDbHelper.GetPrimitiveDocumentsExportXmlResult
                                    // receives the whole nodes set and hands a SqlDataReader to
                                    // the callback, which writes the binary files while the XML
                                    // root is still open.
                                    var wasAnyPrimitiveDocumentExported = PrimitiveDocumentDbHelper.GetPrimitiveDocumentsExportXmlResult(
                                        restrictedContextInstance,
                                        nodesSet,
                                        (sqlDataReader) =>
                                            {
                                                if (writeExportResultOutput)
                                                {
                                                    if (sqlDataReader != null)
                                                    {
                                                        // Each row's bytes go to
                                                        // daneBinarne/<GUID_DOKUMENTU_PODSTAWOWEGO>, a file
                                                        // named by the document GUID with no extension. The
                                                        // daneBinarne folder is created even when the reader
                                                        // has no rows.
                                                        var binaryDataHoldersRootDirectoryPath = PathHelper.CombineEx(exportXmlResultNodeDirectoryPath, "daneBinarne");
                                                        PathHelper.EnsureDirectory(binaryDataHoldersRootDirectoryPath);

                                                        while (sqlDataReader.Read())
                                                        {
                                                            // The as casts turn DBNull into null instead of
                                                            // throwing, so a row with a missing GUID or missing
                                                            // bytes passes null on to PathHelper.CombineEx or
                                                            // FileHelper.SaveFileContentBinaryData.
                                                            var primitiveDocumentGuidString = sqlDataReader["GUID_DOKUMENTU_PODSTAWOWEGO"] as string;
                                                            var primitiveDocumentBinaryData = sqlDataReader["DANE_BINARNE_DOKUMENTU_PODSTAWOWEGO"] as byte[];
                                                            var binaryDataHolderFilePath = PathHelper.CombineEx(binaryDataHoldersRootDirectoryPath, primitiveDocumentGuidString);
                                                            FileHelper.SaveFileContentBinaryData(binaryDataHolderFilePath, primitiveDocumentBinaryData);
                                                        }
                                                    }
                                                }
                                            });

                                    if (writeExportResultOutput)
                                    {
                                        // The original parametryEksportu element and the nodes
                                        // set's ExportXmlResultXmlNodeOuterXml are copied as raw
                                        // text, and only after the database call has returned.
                                        // WriteRaw does not escape or check these fragments.
                                        outputWriter.WriteRaw(nodesSet.ExportXmlParametersXmlNodeOuterXml);
                                        outputWriter.WriteWhitespace(Environment.NewLine);
                                        outputWriter.WriteRaw(nodesSet.ExportXmlResultXmlNodeOuterXml);
                                        outputWriter.WriteWhitespace(Environment.NewLine);
                                        // Closes daneMZD. The result path is assigned only after
                                        // the whole document has been written.
                                        outputWriter.WriteEndElement();
                                        result = exportXmlResultNodeDirectoryPath;
                                    }
                                }
                            }
                            // Zipping runs after both usings are disposed, so wynikEksportu.xml is
                            // closed before ZipHelper.ZipDirectory reads the folder. The value
                            // returned then switches from the folder path to the bare zip file
                            // name.
                            if (zipExportResultDirectory)
                            {
                                var zipFileName = exportXmlResultNodeDirectoryName + ".zip";
                                var zipFilePath = PathHelper.CombineEx(exportXmlResultDirectoryPath, zipFileName);
                                ZipHelper.ZipDirectory(exportXmlResultNodeDirectoryPath, zipFilePath);
                                result = zipFileName;
                            }
                        }
                    }
                }
                return result;
            }
            #endregion

            #region Methods

            /// <summary>
            /// Streams through the parameters and builds the root object. daneMZD creates it, each
            /// parametryEksportu is captured whole into a nodes set, and closing tags only verify
            /// that the root exists.
            /// </summary>
            private static ExportXmlParametersRootXmlNodeData ParseExportXmlParameters(string exportXmlParametersFilePath, string exportXmlParametersEncodedString)
        {
                ExportXmlParametersRootXmlNodeData result = null;
                using (XmlTextReader xmlTextReader = FileHelper.GetXmlTextReader(exportXmlParametersFilePath, exportXmlParametersEncodedString))
                {
                    // With namespace processing off, Name includes any prefix, so "p:daneMZD" does
                    // not match daneMZD and is rejected as unexpected. The null XmlResolver stops
                    // external DTDs and entities from being fetched.
                    xmlTextReader.Namespaces = false;
                    xmlTextReader.XmlResolver = null;
                    var wasNodeConsumed = false;
                    // When the previous step consumed an element with ReadOuterXml, the reader
                    // already sits on the following node, so Read is skipped once. Calling Read
                    // there would silently drop that node, for example the closing daneMZD tag.
                    while (wasNodeConsumed || xmlTextReader.Read())
                    {
                        wasNodeConsumed = false;
                        switch (xmlTextReader.NodeType)
                        {
                            case XmlNodeType.Element:
                                if (xmlTextReader.IsStartElement())
                                {
                                    // Elementy inne niż daneMZD są czytane w całości (ReadOuterXml) - czytnik stoi już na następnym węźle.
                                    wasNodeConsumed = !CommonXmlLiterals.daneMZD.Equals(xmlTextReader.Name, StringComparison.InvariantCultureIgnoreCase);
                                    result = ParseStartElement(xmlTextReader, result);
                                    // An empty <daneMZD/> produces no EndElement node, so its end
                                    // is handled here, right after the start. Consumed children
                                    // are excluded because after ReadOuterXml, IsEmptyElement
                                    // would describe the next node instead.
                                    if (!wasNodeConsumed && xmlTextReader.IsEmptyElement)
                                    {
                                        result = ParseEndElement(xmlTextReader, result);
                                    }
                                }
                                break;

                            case XmlNodeType.EndElement:
                                result = ParseEndElement(xmlTextReader, result);
                                break;
                        }
                    }
                }
                return result;
            }
            
            /// <summary>
            /// Dispatches on the element name: daneMZD creates the root once, parametryEksportu is
            /// stored in the set for its guidAkcjiEksportu, and any other name throws
            /// ArgumentException.
            /// </summary>
            private static ExportXmlParametersRootXmlNodeData ParseStartElement(XmlTextReader xmlTextReader, ExportXmlParametersRootXmlNodeData parametersRootXmlNodeData)
            {
                var name = xmlTextReader.Name;

                if (CommonXmlLiterals.daneMZD.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    // A second daneMZD can only be nested, since XML allows a single root; it
                    // throws because the root object already exists.
                    if (parametersRootXmlNodeData == null)
                {
                        parametersRootXmlNodeData = new ExportXmlParametersRootXmlNodeData();
                }
                else
                {
                        throw new ArgumentException(string.Format("W parametrach eksportu danych MZD element xml \"{0}\" musi być jedynym elementem.", CommonXmlLiterals.daneMZD));
                }
                }
                else if (CommonXmlLiterals.parametryEksportu.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    // parametryEksportu is valid only after daneMZD has opened; as the document
                    // root it reaches the else branch and throws.
                    if (parametersRootXmlNodeData != null && parametersRootXmlNodeData.NodesSetsByExportActionGuid != null)
                {
                        string exportActionGuid = null;
                        var attributes = XmlTextReaderHelper.ParseCurrentXmlNodeAttributes(xmlTextReader);
                        if (attributes != null && attributes.ContainsKey(CommonXmlLiterals.guidAkcjiEksportu))
                        {
                            exportActionGuid = attributes[CommonXmlLiterals.guidAkcjiEksportu];
                        }

                        // Without a guidAkcjiEksportu, each parametryEksportu gets its own fresh
                        // short GUID. Two such elements therefore form two sets, and ExportXmlData
                        // later rejects the second one.
                        if (string.IsNullOrEmpty(exportActionGuid))
                        {
                            exportActionGuid = Strings.GetNewGuidInShortestFormat();
                        }

                        ExportXmlParametersXmlNodesSet nodesSet = null;
                        if (parametersRootXmlNodeData.NodesSetsByExportActionGuid.ContainsKey(exportActionGuid))
                        {
                            nodesSet = parametersRootXmlNodeData.NodesSetsByExportActionGuid[exportActionGuid];
                        }
                        else
                        {
                            nodesSet = new ExportXmlParametersXmlNodesSet { ExportActionGuid = exportActionGuid };
                            parametersRootXmlNodeData.NodesSetsByExportActionGuid.Add(exportActionGuid, nodesSet);
                        }

                        // ReadOuterXml returns the whole element text and moves the reader past
                        // it, which is why the caller marks the node as consumed. A second element
                        // with the same GUID, compared case-insensitively, finds the string
                        // already filled and throws.
                        if (string.IsNullOrEmpty(nodesSet.ExportXmlParametersXmlNodeOuterXml))
                        {
                            nodesSet.ExportXmlParametersXmlNodeOuterXml = xmlTextReader.ReadOuterXml();
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(
                                        "W parametrach eksportu danych MZD elementy xml \"{0}\" muszą posiadać unikalny atrybut \"{1}\".",
                                        CommonXmlLiterals.parametryEksportu,
                                        CommonXmlLiterals.guidAkcjiEksportu));
                        }
                    }
                    else
                    {
                        throw new ArgumentException(
                                   string.Format(
                                        "W parametrach eksportu danych MZD elementy xml \"{0}\" muszą być podelementami elementu \"{1}\".",
                                        CommonXmlLiterals.parametryEksportu,
                                        CommonXmlLiterals.daneMZD));
                }
                }
                else
                {
                    throw new ArgumentException(string.Format("W parametrach eksportu danych MZD wystąpił element xml \"{0}\" o nieoczekiwanej nazwie.", name));
                }

                return parametersRootXmlNodeData;
            }

            /// <summary>
            /// Guards only the closing daneMZD tag: it throws if no root was built, and any other
            /// end tag passes the root through unchanged.
            /// </summary>
            private static ExportXmlParametersRootXmlNodeData ParseEndElement(XmlTextReader xmlTextReader, ExportXmlParametersRootXmlNodeData parametersRootXmlNodeData)
            {
                var name = xmlTextReader.Name;

                if (CommonXmlLiterals.daneMZD.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (parametersRootXmlNodeData == null)
                    {
                        throw new ArgumentException(string.Format("Argument parametersRootXmlNodeData jest wymagany do wykonania zamknięcia elementu xml \"{0}\".", CommonXmlLiterals.daneMZD));
                    }
                }

                return parametersRootXmlNodeData;
            }

            #endregion Methods
        }

        /// <summary>
        /// Parsed import parameters, keyed case-insensitively by guidAkcjiEksportu. Each nodes set
        /// pairs an optional parametryEksportu with the wynikEksportu of the same export action.
        /// </summary>
        private class ImportXmlParametersRootXmlNodeData
        {
            #region Properties

            public Dictionary<string, ImportXmlParametersXmlNodesSet> NodesSetsByExportActionGuid { get; private set; }

            #endregion Properties

            #region Constructors and Destructors

            public ImportXmlParametersRootXmlNodeData()
            {
                NodesSetsByExportActionGuid =
                    new Dictionary<string, ImportXmlParametersXmlNodesSet>(StringComparer.InvariantCultureIgnoreCase);
            }

            #endregion Constructors and Destructors

            #region Public Methods and Operators

            /// <summary>
            /// First parses the whole parameters document into nodes sets. Then for each set it
            /// opens a report writer, imports the set's documents through
            /// ImportXmlParametersXmlNodesSet.ParseXmlNodesSet and closes the report. With several
            /// sets, the value returned is the one from the set processed last.
            /// </summary>
            public static string ImportXmlData(
                RestrictedContext restrictedContextInstance, 
                int idMKZrDanych, 
                decimal idTransakcji, 
                short prgkod, 
                string importXmlParametersFilePath,
                string importXmlParametersEncodedString, 
                string importXmlResultDirectoryPath,
                bool writeImportResultOutput)
            {
                string result = null;

                ImportXmlParametersRootXmlNodeData parametersRootXmlNodeData = null;

                // Same forward-only loop as the export parser. Text and Attribute nodes are
                // ignored, and the wasNodeConsumed flag keeps the node that follows each
                // ReadOuterXml from being skipped.
                using (XmlTextReader xmlTextReader = FileHelper.GetXmlTextReader(importXmlParametersFilePath, importXmlParametersEncodedString))
                {
                    xmlTextReader.Namespaces = false;
                    xmlTextReader.XmlResolver = null;
                    var wasNodeConsumed = false;
                    while (wasNodeConsumed || xmlTextReader.Read())
                    {
                        wasNodeConsumed = false;
                        switch (xmlTextReader.NodeType)
                        {
                            case XmlNodeType.Element:
                                if (xmlTextReader.IsStartElement())
                                {
                                    // Elementy inne niż daneMZD są czytane w całości (ReadOuterXml) - czytnik stoi już na następnym węźle.
                                    wasNodeConsumed = !CommonXmlLiterals.daneMZD.Equals(xmlTextReader.Name, StringComparison.InvariantCultureIgnoreCase);
                                    parametersRootXmlNodeData = ParseStartElement(xmlTextReader, parametersRootXmlNodeData);
                                    if (!wasNodeConsumed && xmlTextReader.IsEmptyElement)
                                    {
                                        parametersRootXmlNodeData = ParseEndElement(xmlTextReader, parametersRootXmlNodeData);
                                    }
                                }
                                break;
                                
                            case XmlNodeType.Text:
                                break;
                                
                            case XmlNodeType.EndElement:
                                parametersRootXmlNodeData = ParseEndElement(xmlTextReader, parametersRootXmlNodeData);
                                break;
                                
                            case XmlNodeType.Attribute:
                                break;
                        }
                    }
                }
                
                if (parametersRootXmlNodeData != null
                    && parametersRootXmlNodeData.NodesSetsByExportActionGuid != null
                    && parametersRootXmlNodeData.NodesSetsByExportActionGuid.Any())
                {
                    foreach (var keyValuePair in parametersRootXmlNodeData.NodesSetsByExportActionGuid)
                    {
                        var nodesSet = keyValuePair.Value;
                        if (nodesSet != null)
                        {
                            string importXmlResultNodeFilePath = null;
                            if (writeImportResultOutput)
                            {
                                // When no result directory is given, the report file path stays
                                // null, and that null is what reaches
                                // XmlTextWriterHelper.GetOutputStream.
                                if (!string.IsNullOrEmpty(importXmlResultDirectoryPath))
                                {
                                    PathHelper.EnsureDirectory(importXmlResultDirectoryPath);

                                    // The report is named wynikImportu.<timestamp>.<guid>.xml, for
                                    // example "wynikImportu.<timestamp>.abc.xml" for export action
                                    // "abc". The timestamp has one-second resolution, so the GUID
                                    // is what keeps sets processed in the same second apart.
                                    var importXmlResultNodeFileName = string.Format("wynikImportu.{0}.{1}.xml", Strings.ToInvariantCultureDateTimeNoSeparatorsStringSeconds(DateTime.Now), nodesSet.ExportActionGuid);
                                    importXmlResultNodeFilePath = PathHelper.CombineEx(importXmlResultDirectoryPath, importXmlResultNodeFileName);
                                }
                            }
                            using (var outputStream = writeImportResultOutput ? XmlTextWriterHelper.GetOutputStream(importXmlResultNodeFilePath) : null)
                            {
                                var encoding = Encoding.UTF8;
                                var indentToUse = 1;
                                using (XmlTextWriter outputWriter = writeImportResultOutput ? XmlTextWriterHelper.GeOutputWriter(outputStream, encoding, indentToUse) : null)
                                {
                                    if (writeImportResultOutput)
                                    {
                                        // The report root is a plain daneMZD without the namespace
                                        // attributes the export result carries.
                                        outputWriter.WriteStartDocument();
                                        outputWriter.WriteStartElement(ImportResultXmlLiterals.daneMZD);
                                        outputWriter.WriteWhitespace(Environment.NewLine);
                                    }
                                    // The text returned here is used as the method's result only
                                    // when no report is written.
                                    var errorMessage = ImportXmlParametersXmlNodesSet.ParseXmlNodesSet(
                                                        restrictedContextInstance, 
                                                        idMKZrDanych,
                                                        idTransakcji,
                                                        prgkod,
                                                        nodesSet, 
                                                        importXmlParametersFilePath, 
                                                        outputWriter);
                                    if (writeImportResultOutput)
                                    {
                                        outputWriter.WriteEndElement();
                                        // With a parameters file, the result is the report file
                                        // path. With parameters passed as a string, it is the
                                        // report's text read back from the stream by
                                        // Strings.StreamToString after the root has been closed.
                                        result = string.IsNullOrEmpty(importXmlParametersFilePath) ? Strings.StreamToString(outputStream, encoding) : importXmlResultNodeFilePath;
                                    }
                                    else
                                    {
                                        result = errorMessage;
                                    }
                                }
                            }
                        }
                    }
                }
                
                return result;
            }
            #endregion

            #region Methods

            /// <summary>
            /// Like the export parser, but it accepts both parametryEksportu and wynikEksportu
            /// under daneMZD and requires a non-empty guidAkcjiEksportu instead of generating one.
            /// Both elements with the same GUID end up in one nodes set.
            /// </summary>
            private static ImportXmlParametersRootXmlNodeData ParseStartElement(XmlTextReader xmlTextReader, ImportXmlParametersRootXmlNodeData parametersRootXmlNodeData)
            {
                var name = xmlTextReader.Name;

                if (CommonXmlLiterals.daneMZD.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (parametersRootXmlNodeData == null)
                    {
                        parametersRootXmlNodeData = new ImportXmlParametersRootXmlNodeData();
                    }
                    else
                    {
                        throw new ArgumentException(string.Format("W parametrach importu danych MZD element xml \"{0}\" musi być jedynym elementem.", CommonXmlLiterals.daneMZD));
                    }
                }
                else if (CommonXmlLiterals.parametryEksportu.Equals(name, StringComparison.InvariantCultureIgnoreCase)
                    || CommonXmlLiterals.wynikEksportu.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (parametersRootXmlNodeData != null && parametersRootXmlNodeData.NodesSetsByExportActionGuid != null)
                    {
                        string exportActionGuid = null;
                        var attributes = XmlTextReaderHelper.ParseCurrentXmlNodeAttributes(xmlTextReader);
                        if (attributes != null && attributes.ContainsKey(CommonXmlLiterals.guidAkcjiEksportu))
                        {
                            exportActionGuid = attributes[CommonXmlLiterals.guidAkcjiEksportu];
                        }

                        // A missing or empty GUID is fatal here, since the GUID is the only key
                        // that ties a parametryEksportu to its wynikEksportu.
                        if (string.IsNullOrEmpty(exportActionGuid))
                        {
                            throw new ArgumentException(string.Format(
                                                            "W parametrach importu danych MZD elementy xml \"{0}\", \"{1}\" muszą posiadać niepusty atrybut \"{2}\".",
                                                            CommonXmlLiterals.parametryEksportu,
                                                            CommonXmlLiterals.wynikEksportu,
                                                            CommonXmlLiterals.guidAkcjiEksportu));
                        }

                        ImportXmlParametersXmlNodesSet nodesSet = null;
                        // The lookup ignores case, so parametryEksportu with
                        // guidAkcjiEksportu="AB" and wynikEksportu with guidAkcjiEksportu="ab"
                        // pair up in a single set.
                        if (parametersRootXmlNodeData.NodesSetsByExportActionGuid.ContainsKey(exportActionGuid))
                        {
                            nodesSet = parametersRootXmlNodeData.NodesSetsByExportActionGuid[exportActionGuid];
                        }
                        else
                        {
                            nodesSet = new ImportXmlParametersXmlNodesSet { ExportActionGuid = exportActionGuid };
                            parametersRootXmlNodeData.NodesSetsByExportActionGuid.Add(exportActionGuid, nodesSet);
                        }

                        // Each element kind fills its own slot once. A repeat of the same kind
                        // with the same GUID throws, while one element of each kind is the
                        // expected pair.
                        if (CommonXmlLiterals.parametryEksportu.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (string.IsNullOrEmpty(nodesSet.ExportXmlParametersXmlNodeOuterXml))
                            {
                                nodesSet.ExportXmlParametersXmlNodeOuterXml = xmlTextReader.ReadOuterXml();
                            }
                            else
                            {
                                throw new ArgumentException(string.Format(
                                    "W parametrach importu danych MZD elementy xml \"{0}\" muszą posiadać unikalny atrybut \"{1}\".",
                                    CommonXmlLiterals.parametryEksportu,
                                    CommonXmlLiterals.guidAkcjiEksportu));
                            }
                        }
                        else if (CommonXmlLiterals.wynikEksportu.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The wynikEksportu text is what the import works from later.
                            // ReadOuterXml leaves the reader on the following node, which matches
                            // the caller's consumed flag.
                            if (string.IsNullOrEmpty(nodesSet.ImportXmlParametersXmlNodeOuterXml))
                            {
                                nodesSet.ImportXmlParametersXmlNodeOuterXml = xmlTextReader.ReadOuterXml();
                            }
                            else
                            {
                                throw new ArgumentException(string.Format(
                                    "W parametrach importu danych MZD elementy xml \"{0}\" muszą posiadać unikalny atrybut \"{1}\".",
                                    CommonXmlLiterals.wynikEksportuJakoParametryImportu,
                                    CommonXmlLiterals.guidAkcjiEksportu));
                            }
                        }
                        else
                        {
                            throw new ApplicationException("Należy zweryfikować algorytm metody ImportXmlParametersRootXmlNodeData.ParseStartElement.");
                        }
                    }
                    else
                    {
                        throw new ArgumentException(
                                   string.Format(
                                        "W parametrach importu danych MZD elementy xml \"{0}\", \"{1}\", muszą być podelementami elementu \"{2}\".",
                                        CommonXmlLiterals.parametryEksportu,
                                        CommonXmlLiterals.wynikEksportu,
                                        CommonXmlLiterals.daneMZD));
                    }
                }
                else
                {
                    throw new ArgumentException(string.Format("W parametrach importu danych MZD wystąpił element xml \"{0}\" o nieoczekiwanej nazwie.", name));
                }
                return parametersRootXmlNodeData;
            }

            /// <summary>
            /// Same guard as the export version: only a closing daneMZD tag with no root object
            /// throws.
            /// </summary>
            private static ImportXmlParametersRootXmlNodeData ParseEndElement(XmlTextReader xmlTextReader, ImportXmlParametersRootXmlNodeData parametersRootXmlNodeData)
            {
                var name = xmlTextReader.Name;
                if (CommonXmlLiterals.daneMZD.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (parametersRootXmlNodeData == null)
                {
                        throw new ArgumentException(string.Format("Argument parametersRootXmlNodeData jest wymagany do wykonania zamknięcia elementu xml \"{0}\".", CommonXmlLiterals.daneMZD));
                }
                }

                return parametersRootXmlNodeData;
            }

            #endregion Methods
        }
        
        /// <summary>
        /// One export action's captured XML on import: the GUID, the raw parametryEksportu element,
        /// and the raw wynikEksportu element whose eDokument children drive the import.
        /// </summary>
        private class ImportXmlParametersXmlNodesSet
        {
            #region Properties

            public string ExportActionGuid { get; set; }
            
            public string ExportXmlParametersXmlNodeOuterXml { get; set; }

            /// <summary>
            /// Holds the outer XML of the wynikEksportu element; ParseImportXmlParametersXmlNode
            /// reads the eDokument entries from it.
            /// </summary>
            public string ImportXmlParametersXmlNodeOuterXml { get; set; }

            #endregion Properties

            #region Public Methods and Operators

            /// <summary>
            /// Validates the set before importing it: the set must exist, carry an export action
            /// GUID and contain a wynikEksportu element. The result comes straight from
            /// ParseXmlNodesSetEx.
            /// </summary>
            public static string ParseXmlNodesSet(
                RestrictedContext restrictedContextInstance, 
                int idMKZrDanych, 
                decimal idTransakcji, 
                short prgkod, 
                ImportXmlParametersXmlNodesSet nodesSet, 
                string importXmlParametersFilePath,
                XmlTextWriter outputWriter)
            {
                string result = null;
                if (nodesSet == null)
                {
                    throw new ArgumentNullException("W metodzie ImportXmlParametersXmlNodesSet.ParseXmlNodesSet argument nodesSet jest wymagany.");
                }

                if (string.IsNullOrEmpty(nodesSet.ExportActionGuid))
                {
                    throw new ArgumentException(string.Format(
                                                    "W parametrach importu danych MZD elementy xml \"{0}\", \"{1}\" muszą posiadać niepusty atrybut \"{2}\".",
                                                    CommonXmlLiterals.parametryEksportu,
                                                    CommonXmlLiterals.wynikEksportu,
                                                    CommonXmlLiterals.guidAkcjiEksportu));

                }

                // A set built from a lone parametryEksportu arrives here with this string empty
                // and is rejected.
                if (string.IsNullOrEmpty(nodesSet.ImportXmlParametersXmlNodeOuterXml))
                {
                    throw new ArgumentException(string.Format(
                                                    "W parametrach importu danych MZD brakuje wymaganego elementu xml \"{0}\".",
                                                    CommonXmlLiterals.wynikEksportu));
                }


                result = ParseXmlNodesSetEx(
                                restrictedContextInstance, 
                                idMKZrDanych,
                                idTransakcji,
                                prgkod,
                                nodesSet, 
                                importXmlParametersFilePath, 
                                outputWriter);
                return result;
            }
            #endregion

            #region Methods

            /// <summary>
            /// Re-reads the stored wynikEksportu text and returns each eDokument's outer XML, keyed
            /// case-insensitively by its guidDokumentuPodstawowego. The caller has already checked
            /// that the stored text is non-empty, so the file path passed to the reader is null
            /// here.
            /// </summary>
            private static Dictionary<string, string> ParseImportXmlParametersXmlNode(ImportXmlParametersXmlNodesSet nodesSet, string importXmlParametersFilePath)
            {
                var result = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                using (XmlTextReader xmlTextReader = FileHelper.GetXmlTextReader(string.IsNullOrEmpty(nodesSet.ImportXmlParametersXmlNodeOuterXml) ? importXmlParametersFilePath : null, nodesSet.ImportXmlParametersXmlNodeOuterXml))
                {
                    xmlTextReader.Namespaces = false;
                    xmlTextReader.XmlResolver = null;
                    while (xmlTextReader.Read())
                    {
                        if (xmlTextReader.NodeType == XmlNodeType.Element 
                            && CommonXmlLiterals.wynikEksportu.Equals(xmlTextReader.Name, StringComparison.InvariantCultureIgnoreCase) 
                            && xmlTextReader.IsStartElement())
                        {
                            string exportActionGuid = null;
                            var attributes = XmlTextReaderHelper.ParseCurrentXmlNodeAttributes(xmlTextReader);
                            if (attributes != null && attributes.ContainsKey(CommonXmlLiterals.guidAkcjiEksportu))
                            {
                                exportActionGuid = attributes[CommonXmlLiterals.guidAkcjiEksportu];
                            }
                            
                            // The stored element was filed under this same GUID, so the match
                            // holds on its first element. A wynikEksportu that does not match is
                            // skipped.
                            if (nodesSet.ExportActionGuid.Equals(exportActionGuid, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // An empty <wynikEksportu/> yields no documents, and the method
                                // returns an empty dictionary.
                                if (xmlTextReader.IsEmptyElement)
                                {
                                    // nie ma podelementów z danymi do eksportu
                                }
                                else
                                {
                                    var wasNodeConsumed = false;
                                    // Walks the children until the closing wynikEksportu. Elements
                                    // with other names are stepped into, not skipped, so an
                                    // eDokument nested deeper is captured too.
                                    while (wasNodeConsumed || xmlTextReader.Read())
                                    {
                                        wasNodeConsumed = false;
                                        if (xmlTextReader.NodeType == XmlNodeType.Element)
                                        {
                                            if (xmlTextReader.IsStartElement() && CommonXmlLiterals.eDokument.Equals(xmlTextReader.Name, StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                string guidDokumentuPodstawowegoValue = null;
                                                attributes = XmlTextReaderHelper.ParseCurrentXmlNodeAttributes(xmlTextReader);
                                                if (attributes != null && attributes.ContainsKey(CommonXmlLiterals.guidDokumentuPodstawowego))
                                                {
                                                    guidDokumentuPodstawowegoValue = attributes[CommonXmlLiterals.guidDokumentuPodstawowego];
                                                }

                                                if (string.IsNullOrEmpty(guidDokumentuPodstawowegoValue))
                                                {
                                                    throw new ArgumentException(string.Format(
                                                                                    "W parametrach importu danych MZD element xml \"{0}\" musi posiadać niepusty atrybut \"{1}\".",
                                                                                    CommonXmlLiterals.eDokument,
                                                                                    CommonXmlLiterals.guidDokumentuPodstawowego));
                                                }

                                                // After ReadOuterXml the reader stands on the next
                                                // node; the flag prevents an extra Read from
                                                // skipping a sibling eDokument.
                                                var xmlNodeOuterXmlValue = xmlTextReader.ReadOuterXml();
                                                wasNodeConsumed = true;
                                                // Dictionary.Add throws ArgumentException for a
                                                // repeated guidDokumentuPodstawowego, including one
                                                // that differs only in letter case.
                                                result.Add(guidDokumentuPodstawowegoValue, xmlNodeOuterXmlValue);
                                            }
                                        }
                                        else if (xmlTextReader.NodeType == XmlNodeType.EndElement
                                            && CommonXmlLiterals.wynikEksportu.Equals(xmlTextReader.Name, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        break;
                                    }
                                    }
                                }

                                // Only the first matching wynikEksportu is processed; the outer
                                // loop ends here.
                                break;
                            }
                                
                                // Moves past the whole non-matching wynikEksportu, so its
                                // eDokument children are not examined.
                                xmlTextReader.Skip();
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Writes the opening wynikImportu with the export action GUID. Then for each captured
            /// eDokument it resolves and loads the binary file, validates the storing method and
            /// hash, stores the document through PrimitiveDocumentDbHelper and reports the new id
            /// along with the document's XML. An exception on any document ends the loop, and the
            /// documents after it are not attempted.
            /// </summary>
            private static string ParseXmlNodesSetEx(
                RestrictedContext restrictedContextInstance,
                int idMKZrDanych,
                decimal idTransakcji,
                short prgkod,
                ImportXmlParametersXmlNodesSet nodesSet, 
                string importXmlParametersFilePath,
                XmlTextWriter outputWriter)
            {
                if (outputWriter != null)
                {
                    outputWriter.WriteStartElement(ImportResultXmlLiterals.wynikImportu);
                    XmlTextWriterHelper.WriteXmlAttributeString(outputWriter, ImportResultXmlLiterals.guidAkcjiEksportu, nodesSet.ExportActionGuid);
                    outputWriter.WriteWhitespace(Environment.NewLine);
                }
                var xmlNodeOuterXmlByGuidDictionary = ParseImportXmlParametersXmlNode(nodesSet, importXmlParametersFilePath);

                string errorMessage = null;
                string currentDirectoryPath = null;

                // Without a parameters file, that is with parameters passed as a string, the
                // zrodloDanychBinarnych value is used as given. File.Exists then resolves a
                // relative value against the process working directory.
                if (!string.IsNullOrEmpty(importXmlParametersFilePath))
                {
                    currentDirectoryPath = PathHelper.GetParentDirectoryPath(importXmlParametersFilePath);
                }
                
                foreach (var keyValuePair in xmlNodeOuterXmlByGuidDictionary)
                {
                    var guidDokumentuPodstawowego = keyValuePair.Key;
                    var primitiveDocumentOuterXml = keyValuePair.Value;

                    // Each captured eDokument text is parsed again on its own, so that its
                    // attributes can be read from the reader's current element.
                    using (XmlTextReader xmlTextReader = FileHelper.GetXmlTextReader(null, primitiveDocumentOuterXml))
                    {
                        xmlTextReader.XmlResolver = null;
                        while (xmlTextReader.Read())
                        {
                            if (xmlTextReader.NodeType == XmlNodeType.Element 
                                && CommonXmlLiterals.eDokument.Equals(xmlTextReader.Name, StringComparison.InvariantCultureIgnoreCase) 
                                && xmlTextReader.IsStartElement())
                            {
                                var attributes = XmlTextReaderHelper.ParseCurrentXmlNodeAttributes(xmlTextReader);
                                string nazwaPlikuValue = null;
                                // The source path is taken only when the element's GUID equals the
                                // dictionary key. A mismatch leaves it null and raises the missing
                                // zrodloDanychBinarnych error.
                                if (attributes != null 
                                    && attributes.ContainsKey(CommonXmlLiterals.guidDokumentuPodstawowego) 
                                    && guidDokumentuPodstawowego.Equals(attributes[CommonXmlLiterals.guidDokumentuPodstawowego], StringComparison.InvariantCultureIgnoreCase)
                                    && attributes.ContainsKey(CommonXmlLiterals.zrodloDanychBinarnych))
                                {
                                    nazwaPlikuValue = attributes[CommonXmlLiterals.zrodloDanychBinarnych];
                                }

                                if (string.IsNullOrEmpty(nazwaPlikuValue))
                                {
                                    throw new ArgumentException(string.Format(
                                                                    "W parametrach importu danych MZD elementy xml \"{0}\" muszą posiadać niepusty atrybut \"{1}\".",
                                                                    CommonXmlLiterals.eDokument,
                                                                    CommonXmlLiterals.zrodloDanychBinarnych));
                                }

                                // Applies only when a parameters file path was given; the
                                // attribute value is combined with the folder obtained from that
                                // path.
                                if (!string.IsNullOrEmpty(currentDirectoryPath))
                                {
                                    nazwaPlikuValue = PathHelper.CombineEx(currentDirectoryPath, nazwaPlikuValue);
                                }

                                // The existence check comes before the storing method and hash are
                                // validated, so a missing file is reported first.
                                if (!System.IO.File.Exists(nazwaPlikuValue))
                                {
                                    throw new ArgumentException(
                                        string.Format("Błąd importu danych binarnych. Brak pliku w lokalizacji \"{0}\".", nazwaPlikuValue));
                                }

                                EnumBinaryDataStoringMethod? idMetodyPrzechowaniaDanychBinarnychValue = null;
                                if (attributes != null && attributes.ContainsKey(CommonXmlLiterals.idMetodyPrzechowaniaDanychBinarnych))
                                {
                                    // The attribute text is parsed to a nullable int and converted
                                    // to EnumBinaryDataStoringMethod. Text that is not a number,
                                    // or anything the conversion maps to null, triggers the error
                                    // below.
                                    idMetodyPrzechowaniaDanychBinarnychValue = 
                                        (Strings.GetNullableInt32(attributes[CommonXmlLiterals.idMetodyPrzechowaniaDanychBinarnych])).GetNullableStructAsNullableEnumValue<int, EnumBinaryDataStoringMethod>();
                                }

                                if (!idMetodyPrzechowaniaDanychBinarnychValue.HasValue)
                                {
                                    throw new ArgumentException(string.Format(
                                                                    "W parametrach importu danych MZD elementy xml \"{0}\" muszą posiadać niepusty atrybut \"{1}\" z poprawną wartością.",
                                                                    CommonXmlLiterals.eDokument,
                                                                    CommonXmlLiterals.idMetodyPrzechowaniaDanychBinarnych));
                                }

                                string skrotDanychBinarnychValue = null;
                                if (attributes != null && attributes.ContainsKey(CommonXmlLiterals.skrotDanychBinarnych))
                                {
                                    skrotDanychBinarnychValue = attributes[CommonXmlLiterals.skrotDanychBinarnych];
                                }

                                // A missing or empty skrotDanychBinarnych is rejected here, before
                                // the file is read into memory.
                                if (string.IsNullOrEmpty(skrotDanychBinarnychValue))
                                {
                                    throw new ArgumentException(
                                               string.Format(
                                                                    "W parametrach importu danych MZD elementy xml \"{0}\" muszą posiadać niepusty atrybut \"{1}\" z poprawną wartością.",
                                                                    CommonXmlLiterals.eDokument,
                                                                    CommonXmlLiterals.skrotDanychBinarnych));
                                }

                                // The whole file is loaded into memory, and the hash from the XML
                                // and the storing method travel with the bytes.
                                var binaryDataHolder = new BinaryDataHolder
                                                           {
                                                               BinaryData = FileHelper.GetFileContentBytes(nazwaPlikuValue),
                                                               BinaryDataHash = skrotDanychBinarnychValue,
                                                               BinaryDataStoringMethodID = idMetodyPrzechowaniaDanychBinarnychValue.Value
                                                           };

                                // Runs before the database call, so any exception it raises stops
                                // this document before it reaches the database.
                                binaryDataHolder.CheckBinaryDataHash();

                                // Receives the whole eDokument XML plus the loaded bytes; the
                                // returned id is written as a 64-bit attribute in the report.
                                var idValue = PrimitiveDocumentDbHelper.ImportPrimitiveDocumentFromXmlParameters(
                                                restrictedContextInstance,
                                                idMKZrDanych,
                                                idTransakcji,
                                                prgkod,
                                                primitiveDocumentOuterXml,
                                                binaryDataHolder);

                                // Each stored document gets an eDokumentZaimportowany element
                                // holding its new idDokumentuPodstawowego and, as raw text, the
                                // original eDokument XML.
                                if (outputWriter != null)
                                {
                                    outputWriter.WriteStartElement(ImportResultXmlLiterals.eDokumentZaimportowany);
                                    XmlTextWriterHelper.WriteXmlAttributeInt64(outputWriter, ImportResultXmlLiterals.idDokumentuPodstawowego, idValue);
                                    outputWriter.WriteWhitespace(Environment.NewLine);
                                    outputWriter.WriteRaw(primitiveDocumentOuterXml);
                                    outputWriter.WriteEndElement();
                                    outputWriter.WriteWhitespace(Environment.NewLine);
                                }
                            }
                        }
                    }
                }

                // Closes wynikImportu; the caller closes the daneMZD root afterwards.
                if (outputWriter != null)
                {
                    outputWriter.WriteEndElement();
                    outputWriter.WriteWhitespace(Environment.NewLine);
                }
                return errorMessage;
            }
            #endregion
        }
    }
}
