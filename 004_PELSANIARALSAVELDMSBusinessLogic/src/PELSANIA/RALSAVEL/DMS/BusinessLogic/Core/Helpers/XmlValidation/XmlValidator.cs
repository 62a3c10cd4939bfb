/*
 * Validates an XML document against XSD schemas, using either a location passed to the constructor
 * or one read from the document's own xsi:noNamespaceSchemaLocation or xsi:schemaLocation
 * attribute. ValidateXml is the public entry point: it calls ValidateXmlEx, which resets per-run
 * state, resolves the location, builds a schema set and reads the whole document through a
 * validating reader. A handler on that reader collects one message per validation event.
 * ValidateXml then turns any exception into a message and leaves exactly that message in the error
 * buffer. Schema sets can be shared across instances through a static cache guarded by a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlValidation
{
    /// <summary>
    /// Klasa umożliwiająca weryfikację dokumentów XML'owych przy użyciu podanej lokalizacji schematu lub rozpoznania lokalizacji schematu z deklaracji dokumentu.
    ///     Wszystkie weryfikowane dokumenty XML'owe muszą posiadać przestrzeń nazw (parametr xmlns) lub lokalizację schematu (parametr xsi:schemaLocation / xsi:noNamespaceSchemaLocation).
    /// </summary>
    public class XmlValidator : IXmlValidator
    {
        #region Pola i właściwości

        /// <summary>
        /// Every read and write of the static cache below happens inside a lock on this object.
        /// </summary>
        protected static object schemasCacheBySchemaLocationSyncLockObject = new object();
        /// <summary>
        /// Keyed by the raw, unsplit location string, compared case-insensitively. It is shared by
        /// all instances and entries are never removed, so the schemas for a location load once per
        /// process.
        /// </summary>
        protected static Dictionary<string, XmlSchemaSet> schemasCacheBySchemaLocation = new Dictionary<string, XmlSchemaSet>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Set only in the constructor. When false, ClearAll wipes SchemaLocation before each run,
        /// so every document is checked against its own declared schema.
        /// </summary>
        private bool gvn_givenSchemaLocationValidation;
        /// <summary>
        /// Parametr określający czy w klasie walidatora podano lokalizację schematu (nie będzie auto-wykrywana z deklaracji dokumentu weryfikowanego).
        /// </summary>
        public bool GivenSchemaLocationValidation
        {
            get { return gvn_givenSchemaLocationValidation; }
            private set { gvn_givenSchemaLocationValidation = value; }
        }

        /// <summary>
        /// Holds either the location given to the constructor or the one detected in the last
        /// validated document.
        /// </summary>
        private string gvn_schemaLocation;
        /// <summary>
        /// Parametr przechowujący lokalizację schematu weryfikowanego dokumentu na wejście lub rozpoznana.
        /// </summary>
        public string SchemaLocation
        {
            get { return gvn_schemaLocation; }
            private set { gvn_schemaLocation = value; }
        }

        /// <summary>
        /// Incremented once per validation event. ValidateXml does not reset it, so it keeps the
        /// count from the last run.
        /// </summary>
        private int gvn_lastValidationErrorsCount;
        /// <summary>
        /// Parametr przechowujący ilość (liczbę) wyjątków generowanych podczas weryfikacji ostatnio weryfikowanego dokumentu.
        /// </summary>
        public int LastValidationErrorsCount
        {
            get { return gvn_lastValidationErrorsCount; }
            private set { gvn_lastValidationErrorsCount = value; }
        }

        /// <summary>
        /// True after a run only if the reader finished with no validation events. ValidateXml then
        /// overwrites it with the final result.
        /// </summary>
        private bool gvn_lastValidationSuccessful;
        /// <summary>
        /// Parametr przechowujący informację o statusie ostatniej weryfikacji (czy powiodła się).
        /// </summary>
        public bool LastValidationSuccessful
        {
            get { return gvn_lastValidationSuccessful; }
            private set { gvn_lastValidationSuccessful = value; }
        }

        /// <summary>
        /// Set only by ValidateXml: null when no exception occurred, otherwise the caught
        /// exception.
        /// </summary>
        private Exception gvn_lastValidationInnerEx;
        /// <summary>
        /// Parametr przechowujący wyjątek wewnętrzny powstały w wyniku weryfikacji ostatnio weryfikowanego dokumentu.
        /// </summary>
        public Exception LastValidationInnerEx
        {
            get { return gvn_lastValidationInnerEx; }
            private set { gvn_lastValidationInnerEx = value; }
        }

        /// <summary>
        /// Collects one line per validation event during ValidateXmlEx. After ValidateXml it holds
        /// only that method's final message.
        /// </summary>
        private StringBuilder errorMessageBuilder = new StringBuilder();

        #endregion

        #region Main method

        /// <summary>
        /// A null or empty location means the schema is detected separately for each document.
        /// </summary>
        public XmlValidator( string schemaLocation )
        {
            GivenSchemaLocationValidation = !string.IsNullOrEmpty(schemaLocation);
            SchemaLocation = schemaLocation;
            ClearAll();
        }

        /// <summary>
        /// Runs before every validation. It keeps a given location but drops an auto-detected one,
        /// so the next document cannot inherit the previous document's schema.
        /// </summary>
        private void ClearAll()
        {
            if (!GivenSchemaLocationValidation)
            {
                SchemaLocation = null;
            }
            if (errorMessageBuilder.Length > 0)
            {
                errorMessageBuilder.Remove(0, errorMessageBuilder.Length);
            }
            LastValidationErrorsCount = 0;
            LastValidationSuccessful = false;
            LastValidationInnerEx = null;
        }

        /// <summary>
        /// Produces lines such as "Linia 3, pozycja 5: message." from the exception position.
        /// Setting the success flag to false here overrides the true that ValidateXmlEx sets before
        /// reading.
        /// </summary>
        private void setting_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            var message = string.Format("Linia {0}, pozycja {1}: {2}.", e.Exception.LineNumber, e.Exception.LinePosition, Strings.TrimEndOfErrorMessage(e.Message));
            errorMessageBuilder.AppendLine(message);

            LastValidationErrorsCount += 1;
            LastValidationSuccessful = false;
        }

        #endregion

        #region Additional methods

        /// <summary>
        /// Metoda zwracająca ostatnio odczytany komunikat z weryfikacji.
        /// </summary>
        /// <returns></returns>
        public string GetLastValidationMessage()
        {
            string lastMessage = null;
            // Returns null after success. After failure with no collected lines, it returns the
            // fixed fallback text instead of an empty string.
            if (!LastValidationSuccessful)
            {
                lastMessage = errorMessageBuilder.ToString();
                if (string.IsNullOrEmpty(lastMessage))
                {
                    lastMessage = "Brak szczegółów opisujących błąd weryfikacji dokumentu.";
                }
            }
            return lastMessage;
        }

        /// <summary>
        /// Metoda zwracająca wyekstrahowaną lokalizację schematu z weryfikowanego albo podanego dokumentu XML'owego.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileContentEncodedString"></param>
        /// <param name="schemaLocation"></param>
        /// <returns></returns>
        public static string EnsureSchemaLocation(string filePath, string fileContentEncodedString, string schemaLocation)
        {
            // A non-empty location is returned unchanged without opening the document. Otherwise
            // the document is scanned for the attribute.
            if (string.IsNullOrEmpty(schemaLocation))
            {
                using (XmlTextReader xmlTextReader = FileHelper.GetXmlTextReader(filePath, fileContentEncodedString))
                {
                    // With no resolver, the scan does not fetch external DTDs or entities.
                    xmlTextReader.XmlResolver = null;
                    // Scans nodes in document order and stops at the first node carrying either
                    // attribute. The value is returned raw, for example "urn:a a.xsd". Only the
                    // literal "xsi:" prefix is matched.
                    while (xmlTextReader.Read())
                    {
                        if (xmlTextReader.HasAttributes)
                        {
                            while (xmlTextReader.MoveToNextAttribute())
                            {
                                if (xmlTextReader.Name.Equals("xsi:noNamespaceSchemaLocation"))
                                {
                                    // Schema bez przestrzeni nazw
                                    schemaLocation = xmlTextReader.Value;
                                    break;
                                }
                                else if (xmlTextReader.Name.Equals("xsi:schemaLocation"))
                                {
                                    // Schema z przestrzenią nazw
                                    schemaLocation = xmlTextReader.Value;
                                    break;
                                }
                            }

                            if (!string.IsNullOrEmpty(schemaLocation))
                            {
                                break;
                            }
                            else
                            {
                                // Moves the reader back from the attributes to the element so the
                                // outer Read loop can continue.
                                xmlTextReader.MoveToElement();
                            }
                        }
                    }
                }
            }
            // Returns the null or empty input when no attribute was found.
            return schemaLocation;
        }

        /// <summary>
        /// Metoda wykonująca faktycznie walidację dokumentu XML'owego bez obsługi wyjątków.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileContentEncodedString"></param>
        /// <param name="useCache"></param>
        /// <returns></returns>
        private bool ValidateXmlEx(string filePath, string fileContentEncodedString, bool useCache)
        {
            // Clears the previous run's errors and count, and drops an auto-detected location
            // before it is detected again.
            ClearAll();

            // Passes null here unless a location was given, which makes EnsureSchemaLocation read
            // the document.
            SchemaLocation = EnsureSchemaLocation(filePath, fileContentEncodedString, SchemaLocation);

            // A fresh reader is needed because the scan in EnsureSchemaLocation consumed its own
            // reader.
            using (XmlTextReader xmlTextReader = FileHelper.GetXmlTextReader(filePath, fileContentEncodedString))
            {
                // A missing location is not thrown. The method returns false with a message in the
                // buffer, which GetLastValidationMessage then returns.
                if (string.IsNullOrEmpty(SchemaLocation))
                {
                    errorMessageBuilder.AppendLine("Brak atrybutu xsi:noNamespaceSchemaLocation lub xsi:schemaLocation w pliku określającego schemat XSD walidacji.");
                    LastValidationSuccessful = false;
                    return LastValidationSuccessful;
                }

                xmlTextReader.XmlResolver = null;

                // Inicjalizowanie ustawień XmlReader'a.

                var settings = new XmlReaderSettings();
                // Makes the wrapping reader validate every node against settings.Schemas.
                settings.ValidationType = ValidationType.Schema;

                // s - string exception data / t - inner exception data.
                string s = null;
                Exception t = null;
                // Any failure while loading schemas, including network errors for URL locations
                // and the ArgumentExceptions below, is caught and rethrown as one
                // ApplicationException that names the location.
                try
                {
                    // Wersja z cache.
                    if (useCache)
                    {
                        XmlSchemaSet sets = null;
                        // The set is built inside the lock so concurrent callers do not load the
                        // same location twice. A build that throws is never stored, so a later
                        // call tries again.
                        lock (schemasCacheBySchemaLocationSyncLockObject)
                        {
                            if (schemasCacheBySchemaLocation.ContainsKey(SchemaLocation))
                            {
                                sets = schemasCacheBySchemaLocation[SchemaLocation];
                            }
                            else
                            {
                                sets = new XmlSchemaSet();

                                // One item is a no-namespace schema. An even count is read as
                                // namespace/location pairs, for example [ns1, a.xsd, ns2, b.xsd]
                                // adds two schemas. An odd count above one, or zero items, throws.
                                string[] schemasArray = Strings.SplitSimpleFileNames(SchemaLocation);
                                if (schemasArray.Length == 1)
                                {
                                    // Schema bez deklaracji przestrzeni nazw xsi:noNameSpaceSchemaLocation.
                                    sets.Add(null, schemasArray[0]);
                                }
                                else if (schemasArray.Length > 1)
                                {
                                    if (schemasArray.Length % 2 == 0)
                                    {
                                        // Schema z deklaracją przestrzeni nazw xsi:schemaLocation.
                                        for(int kkr = 0; kkr < schemasArray.Length; kkr += 2)
                                        {
                                            // Index kkr holds the namespace and index kkr + 1
                                            // holds the file or URL for it.
                                            sets.Add(schemasArray[kkr], schemasArray[kkr + 1]);
                                        }
                                    }
                                    else
                                    {
                                        throw new ArgumentException("Lokalizacja schematu złożona z więcej niż jednego elementu powinna zawierać parzystą liczbę elementów (pary nazwa przestrzeni nazw - lokalizacja pliku ze schematem XSD dla danej przestrzeni nazw).");
                                    }
                                }
                                else
                                {
                                    throw new ArgumentException("Lokalizacja schematu nie może być pusta.");
                                }

                                schemasCacheBySchemaLocation.Add(SchemaLocation, sets);
                            }

                            // The cached set, whether new or reused, is merged into this run's
                            // settings.
                            settings.Schemas.Add(sets);
                        }
                    }
                    // Wersja bez cache.
                    else
                    {
                        // Follows the same splitting rules as the cached branch, but adds directly
                        // to settings.Schemas and reloads the schemas on every call.
                        string[] schemasArray = Strings.SplitSimpleFileNames(SchemaLocation);
                        if (schemasArray.Length == 1)
                        {
                            settings.Schemas.Add(null, schemasArray[0]);
                        }
                        else if (schemasArray.Length > 1)
                        {
                            if (schemasArray.Length % 2 == 0)
                            {
                                for (int kkr = 0; kkr < schemasArray.Length; kkr += 2)
                                {
                                    settings.Schemas.Add(schemasArray[kkr], schemasArray[kkr + 1]);
                                }
                            }
                            else
                            {
                                throw new ArgumentException("Lokalizacja schematu złożona z więcej niż jednego elementu powinna zawierać parzystą liczbę elementów (pary nazwa przestrzeni nazw - lokalizacja pliku ze schematem XSD dla danej przestrzeni nazw).");
                            }
                        }
                        else
                        {
                            throw new ArgumentException("Lokalizacja schematu nie może być pusta.");
                        }
                    }
                }
                catch (WebException webEx)
                {
                    // Caught separately only so the message names a connection problem.
                    s = string.Format("Wewnętrzny wyjątek dotyczący połączenia internetowego: {0}", webEx.Message);
                    t = webEx;
                }
                catch (Exception ex)
                {
                    s = string.Format("Wewnętrzny wyjątek ogólny: {0}", ex.Message);
                    t = ex;
                }

                // A non-empty s marks a failed schema setup. The original exception is kept as the
                // inner exception.
                if (!string.IsNullOrEmpty(s))
                {
                    s = string.Format("{0}. Błąd podczas próby ustawienia lokalizacji schematu XSD '{1}'.", Strings.TrimEndOfErrorMessage(s), SchemaLocation);
                    throw new ApplicationException(s, t);
                }

                // With a handler attached, validation problems are reported to it rather than
                // thrown, so all of them are collected in one pass.
                settings.ValidationEventHandler += setting_ValidationEventHandler;

                using (XmlReader reader = XmlReader.Create(xmlTextReader, settings))
                {
                    // Success is assumed before reading and cleared by the handler on any event.
                    // The empty loop reads the whole document. Malformed XML throws from Read and
                    // propagates to ValidateXml.
                    LastValidationSuccessful = true;

                    while (reader.Read()) ;
                }
            }

            return LastValidationSuccessful;
        }

        /// <summary>
        /// Metoda wykonująca faktycznie walidację dokumentu XML'owego.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileContentEncodedString"></param>
        /// <returns></returns>
        public bool ValidateXml(string filePath, string fileContentEncodedString)
        {
            bool res = false;
            string message = null;
            Exception ex = null;

            try
            {
                // Whether the static schema cache is used comes from
                // AdvancedOption.ValidateXmlExUseCache.
                res = ValidateXmlEx(filePath, fileContentEncodedString, AdvancedOption.ValidateXmlExUseCache);
                // On failure this carries all collected line messages. On success it is null.
                message = GetLastValidationMessage();
            }
            catch (WebException webEx)
            {
                ex = webEx;
                message = string.Format("Wyjątek dotyczący połączenia internetowego: {0}", ex.Message);
            }
            catch (ApplicationException appEx)
            {
                // The ApplicationException from ValidateXmlEx already carries its full
                // description, so no prefix is added.
                ex = appEx;
                message = string.Format("{0}", ex.Message);
            }
            catch (Exception exEx)
            {
                ex = exEx;
                message = string.Format("Wyjątek ogólny: {0}", ex.Message);
            }

            // res stays false when any exception was caught, so a thrown run always reports
            // failure.
            LastValidationSuccessful = res;
            LastValidationInnerEx = ex;

            // The buffer is replaced by the single final message. After an exception, the line
            // messages collected so far are discarded and only the exception text remains.
            if (errorMessageBuilder.Length > 0)
            {
                errorMessageBuilder.Remove(0, errorMessageBuilder.Length);
            }

            if (!string.IsNullOrEmpty(message))
            {
                errorMessageBuilder.Append(message);
            }

            return res;
        }

        #endregion
    }
}
