namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Dictionaries
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using PELSANIA.RALSAVEL.DMS.Common.Helpers;

    /// <summary>
    /// Słownik Urzędów Skarbowych; singleton; postępuje w analogiczny do słownika <code>CountryDictionary</code> sposób
    /// </summary>
    public class TaxOfficesDictionary
    {
        /// <summary>
        /// UWAGA: plik słownika nie zmienia się od wersji 1.0 (21.01.2008) xsd-owego pliku słownika -
        ///     ale jakby co, to wedle zasady:
        /// - pod hardkodowanym %AppDirectory%\data znajduje się plik słownika dołączany w ramach installera
        /// - podana wersja dla słownika w tym pliku (w stosunku do wersji oryginalnej z www) zawiera deklaracje
        ///    atrybutów xml niezbędnych do poprawnego odczytu pliku, w szczególności deklaracje przestrzeni nazw
        /// </summary>
        private string defaultXsdFilePath;

        /// <summary>
        /// Keys compare with InvariantCultureIgnoreCase, so codes that differ only in letter case
        /// count as duplicates during loading.
        /// </summary>
        private Dictionary<string, TaxOffice> taxOffices;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxOfficesDictionary"/> class.
        /// </summary>
        private TaxOfficesDictionary()
        {
            TaxOffices = new Dictionary<string, TaxOffice>(StringComparer.InvariantCultureIgnoreCase);
            // The path is resolved once, when the singleton is built, from the app setting, with
            // the bundled file as the fallback. The private setter is used nowhere else, so later
            // changes to the setting are not picked up.
            DefaultXsdFilePath = PathHelper.GetAppSettingFullPath("TaxOfficesDictionary.DefaultXsdFilePath", true, @"%AppDirectory%\data\KodyUrzedowSkarbowych_v3-0.xsd");
        }

        /// <summary>
        /// Ensures the initialize.
        /// </summary>
        /// <param name="xsdFilePath">The XSD file path.</param>
        /// <param name="errorMessageText">The error message text.</param>
        private bool EnsureInit(string xsdFilePath, out string errorMessageText)
        {
            errorMessageText = null;

            const string xsdDocumentationNodeName = "documentation";
            const string xsdEnumerationNodeName = "enumeration";
            const string xsdSimpleTypeNodeName = "simpleType";

            const string taxOfficesSimpleTypeName = "TKodUS";

            // Lock-free fast path. taxOfficesInit is volatile and set to true only after a
            // complete read, so a thread that sees true also sees the filled dictionary.
            if (taxOfficesInit)
            {
                return true;
            }

            var result = false;

            lock (taxOfficesSyncLockObject)
            {
                // Second check under the lock: another thread may have finished loading while this
                // one waited.
                if (taxOfficesInit)
                {
                    return true;
                }

                // Removes entries left by an earlier failed attempt, so a retry starts from an
                // empty dictionary.
                TaxOffices.Clear();

                string code = null;
                string name = null;

                var taxOfficesSimpleTypeFound = false;

                try
                {
                    using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(xsdFilePath))
                    {
                        while (reader.Read())
                        {
                            // Elements are skipped until a simpleType whose first attribute equals
                            // TKodUS is found. The flag is never reset, so it stays set until the
                            // end of the file.
                            if (!taxOfficesSimpleTypeFound)
                            {
                                if ((reader.NodeType == System.Xml.XmlNodeType.Element) && (reader.LocalName == xsdSimpleTypeNodeName))
                                {
                                    if (reader.HasAttributes)
                                    {
                                        // Only the first attribute is compared, so the type name
                                        // must be the element's first attribute. MoveToElement
                                        // puts the reader back on the element before the next
                                        // Read.
                                        reader.MoveToFirstAttribute();

                                        if (reader.Value == taxOfficesSimpleTypeName)
                                        {
                                            taxOfficesSimpleTypeFound = true;
                                        }

                                        reader.MoveToElement();
                                    }
                                }
                            }
                            else
                            {
                                if (reader.NodeType == System.Xml.XmlNodeType.Element)
                                {
                                    switch (reader.LocalName)
                                    {
                                        case xsdEnumerationNodeName:

                                            if (reader.HasAttributes)
                                            {
                                                // The code is taken from the first attribute of the
                                                // enumeration element, so its value attribute must
                                                // come first.
                                                reader.MoveToFirstAttribute();

                                                code = reader.Value;

                                                reader.MoveToElement();
                                            }

                                            break;

                                        case xsdDocumentationNodeName:

                                            // Steps onto the first child of documentation. Only a
                                            // text node becomes the name; any other node leaves
                                            // the previous name in place.
                                            reader.Read();

                                            if (reader.NodeType == System.Xml.XmlNodeType.Text)
                                            {
                                                name = reader.Value;
                                            }

                                            // An entry is added only when both code and name are
                                            // non-empty. Both are then reset so the next
                                            // enumeration starts a fresh pair.
                                            if (!string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(name))
                                            {
                                                // A duplicate code aborts the whole load. The
                                                // exception is caught below, and the next call
                                                // clears and retries.
                                                if (TaxOffices.ContainsKey(code))
                                                {
                                                    throw new ArgumentException($"Klucz \"{code}\" już istnieje w słowniku - ma wartość \"{TaxOffices[code].Name}\". Nie można dodać nowej wartości \"{name}\".");
                                                }

                                                TaxOffices.Add(code, new TaxOffice(code, name));

                                                code = null;
                                                name = null;
                                            }

                                            break;
                                    }
                                }
                            }
                        }

                        // Reached only after the whole file is read without an exception. A file
                        // with no TKodUS type still counts as success, leaves the dictionary empty
                        // and is never reloaded.
                        result = true;
                        taxOfficesInit = true;
                    }
                }
                catch (Exception exc)
                {
                    // Missing file, malformed XML and duplicate codes all end here. The method
                    // returns false and the flag stays false, so each later call tries to load
                    // again.
                    Log.WriteError(exc);
                    errorMessageText = $"Błąd ładowania słownika urzędów skarbowych z pliku '{xsdFilePath}'.{Environment.NewLine}{Environment.NewLine}Komunikat wyjątku:{Environment.NewLine}{exc.Message}";
                }
            }

            return result;
        }

        /// <summary>
        /// Tries to get the tax office by code; if this cannot be done (ie dictionary not inicialized), then returns taxOfficeCode string content
        /// </summary>
        /// <param name="taxOfficeCode">The tax office code.</param>
        /// <param name="errorMessageText">The error message text.</param>
        /// <returns>tax office name</returns>
        public string GetTaxOfficeName(string taxOfficeCode, out string errorMessageText)
        {
            errorMessageText = null;
            string result;

            // A null or empty code gets an empty name and a message, and never triggers loading.
            if (string.IsNullOrEmpty(taxOfficeCode))
            {
                result = string.Empty;
                errorMessageText = $"Nie można określić nazwy urzędu skarbowego na podstawie przekazanego, {(taxOfficeCode == null ? "nieokreślonego" : "pustego")} kodu urzędu skarbowego.";
            }
            else
            {
                if (EnsureInit(DefaultXsdFilePath, out errorMessageText))
                {
                    if (TaxOffices.ContainsKey(taxOfficeCode))
                    {
                        result = TaxOffices[taxOfficeCode].Name;
                    }
                    else
                    {
                        // An unknown code is returned unchanged with a null message. A failed load
                        // also returns the code, but with a message, so only errorMessageText
                        // tells the two cases apart.
                        result = taxOfficeCode;
                    }
                }
                else
                {
                    result = taxOfficeCode;
                }
            }

            return result;
        }

        /// <summary>
        /// These two fields guard the one-time load. The flag is written only inside the lock,
        /// after a complete read.
        /// </summary>
        protected object taxOfficesSyncLockObject = new object();
        protected volatile bool taxOfficesInit = false;

        /// <summary>
        /// Default path string to XSD file containing dictionary contents.
        /// </summary>
        /// <value>The default XSD file path.</value>
        public string DefaultXsdFilePath
        {
            get
            {
                return this.defaultXsdFilePath;
            }

            private set
            {
                this.defaultXsdFilePath = value;
            }
        }

        /// <summary>
        /// Słownik do którego ładowane są wyszukiwane nazwy urzedów
        /// </summary>
        /// <value>The dic.</value>
        public Dictionary<string, TaxOffice> TaxOffices
        {
            // Empty until GetTaxOfficeName is first called with a non-empty code. Reading this
            // property does not trigger loading.
            get
            {
                return this.taxOffices;
            }

            private set
            {
                this.taxOffices = value;
            }
        }

        /// <summary>
        /// Instancja singleton 
        /// </summary>
        /// <value>The instance.</value>
        public static TaxOfficesDictionary Instance
        {
            get
            {
                // The nested class's static field initializer creates the only instance. The
                // runtime runs it once and thread-safely.
                return TaxOfficesDictionarySingletonChild.ParentSingletonInstance;
            }
        }

        /// <summary>
        /// Internal singleton child class
        ///   this implementation is singleton ("lazy") compliant 
        /// </summary>
        private class TaxOfficesDictionarySingletonChild
        {
            /// <summary>
            /// FIELD: singleton child singleton instance of the parent singleton class
            /// </summary>
            internal static readonly TaxOfficesDictionary ParentSingletonInstance = new TaxOfficesDictionary();

            /// <summary>
            /// Prevents a default instance of the <see cref="TaxOfficesDictionarySingletonChild"/> class from being created.
            /// </summary>
            private TaxOfficesDictionarySingletonChild()
            {
            }
        }
    }
}
