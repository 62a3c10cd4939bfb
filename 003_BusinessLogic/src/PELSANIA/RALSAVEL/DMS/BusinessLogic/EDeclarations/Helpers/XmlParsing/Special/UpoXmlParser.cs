/*
 * Reads fields of a UPO confirmation XML, given as a string, through XPath paths under
 * //Potwierdzenie that use no namespace prefixes. Most getters run one query and turn any
 * exception, including a missing node, into string.Empty or null. GetSubjectTaxID picks PESEL over
 * NIP and reports which one it found, and the Subject and Type properties are built on it. Urzad
 * looks up the tax-office name and shows errors through ModelSection when that is set. Dispose
 * releases the XmlStringNavigator; after that, getters with a catch return their fallback values.
 */
using System;
using System.Windows.Forms;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special
{
    public class UpoXmlParser : IDisposable
    {
        /// <summary>
        /// Optional; when null, errors in Urzad are not shown to the user.
        /// </summary>
        protected IModelSection ModelSection { get; private set; }

        #region konstruktory

        /// <summary>
        /// The navigator is created from the string here and owned by this instance until Dispose.
        /// </summary>
        public UpoXmlParser(string upoFileContentEncodedString, IModelSection modelSection)
        {
            this._xmlStringNavigator = new XmlStringNavigator(upoFileContentEncodedString);
            this.ModelSection = modelSection;
        }

        #endregion

        #region implementacja interfejsu IDisposable

        private XmlStringNavigator _xmlStringNavigator = null;

        /// <summary>
        /// Finalization calls Dispose(false), which releases nothing; only an explicit Dispose
        /// frees the navigator.
        /// </summary>
        ~UpoXmlParser()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Setting the field to null makes repeated Dispose calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && this._xmlStringNavigator != null)
            {
                this._xmlStringNavigator.Dispose();
                this._xmlStringNavigator = null;
            }
        }

        #endregion

        /// <summary>
        /// Returns true for the test-system receiver name and false for the ministry receiver name,
        /// comparing case-insensitively. It returns null for any other name or an empty one, so
        /// callers can tell "unknown" from "production".
        /// </summary>
        public bool? GetUseTestGate()
        {
            bool? useTestGate = null;
            var reader = Strings.WhiteSpaceToNullOrTrim(this.NazwaPodmiotuPrzyjmujacego);
            if (!string.IsNullOrEmpty(reader))
            {
                if ("e-Deklaracje - system testowy".Equals(reader, StringComparison.InvariantCultureIgnoreCase))
                {
                    useTestGate = true;
                }
                else if("Ministerstwo Finansów".Equals(reader, StringComparison.InvariantCultureIgnoreCase))
                {
                    useTestGate = false;                    
                }
            }
            return useTestGate;
        }

        /// <summary>
        /// NazwaPodmiotuPrzyjmujacego
        /// </summary>
        public string NazwaPodmiotuPrzyjmujacego
        {
            get
            {
                try
                {
                    // SelectSingleNode returns null when the element is missing, and reading
                    // .Value then throws; the catch turns that into string.Empty. The same pattern
                    // is used by the string getters below.
                    return _xmlStringNavigator.DocumentPathNavigator.SelectSingleNode("//Potwierdzenie/NazwaPodmiotuPrzyjmujacego").Value;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// NumerReferencyjnyDokumentu 
        /// </summary>
        public string IdentyfikatorDokumentu
        {
            get
            {
                try
                {
                    return _xmlStringNavigator.DocumentPathNavigator.SelectSingleNode("//Potwierdzenie/NumerReferencyjny").Value;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// DataWplyniecia 
        /// </summary>
        public DateTime? DataWplyniecia
        {
            get
            {
                try
                {
                    // ValueAsDateTime also throws when the text is not a valid XML date, so a
                    // malformed value yields null as well.
                    return _xmlStringNavigator.DocumentPathNavigator.SelectSingleNode("//Potwierdzenie/DataWplyniecia").ValueAsDateTime;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// SkrotOtrzymanyDokument 
        /// </summary>
        public string SkrotOtrzymanyDokument
        {
            get
            {
                try
                {
                    return _xmlStringNavigator.DocumentPathNavigator.SelectSingleNode("//Potwierdzenie/SkrotZlozonejStruktury").Value;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// SkrotZlozonyDokument 
        /// </summary>
        public string SkrotZlozonyDokument
        {
            get
            {
                try
                {
                    return _xmlStringNavigator.DocumentPathNavigator.SelectSingleNode("//Potwierdzenie/SkrotDokumentu").Value;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// NazwaStrukturyLogicznej 
        /// </summary>
        public string NazwaStrukturyLogicznej
        {
            get
            {
                try
                {
                    return _xmlStringNavigator.DocumentPathNavigator.SelectSingleNode("//Potwierdzenie/NazwaStrukturyLogicznej").Value;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// NIP 
        /// </summary>
        public string Subject1TaxID
        {
            get
            {
                var isPeselAsSubjectTaxID = false;
                var taxID = GetSubjectTaxID(true, out isPeselAsSubjectTaxID);
                return taxID;
            }
        }

        /// <summary>
        /// Returns "PESEL" or "NIP" depending on which element supplied the first subject's ID, and
        /// string.Empty when the ID text is empty. Each call repeats the lookup.
        /// </summary>
        public string TypeOfSubject1TaxID
        {
            get
            {
                var isPeselAsSubjectTaxID = false;
                var taxID = GetSubjectTaxID(true, out isPeselAsSubjectTaxID);

                return string.IsNullOrEmpty(taxID) 
                       ? string.Empty 
                       : isPeselAsSubjectTaxID 
                         ? "PESEL"
                         : "NIP";
            }
        }
        
        /// <summary>
        /// NIP 2
        /// </summary>
        public string Subject2TaxID
        {
            get
            {
                var isPeselAsSubjectTaxID = false;
                var taxID = GetSubjectTaxID(false, out isPeselAsSubjectTaxID);
                return taxID;
            }
        }

        public string TypeOfSubject2TaxID
        {
            get
            {
                var isPeselAsSubjectTaxID = false;
                var taxID = GetSubjectTaxID(false, out isPeselAsSubjectTaxID);

                return string.IsNullOrEmpty(taxID) 
                       ? string.Empty 
                       : isPeselAsSubjectTaxID 
                         ? "PESEL"
                         : "NIP";
            }
        }

        /// <summary>
        /// Looks up PESEL plus the subject suffix first, then NIP plus the suffix.
        /// isPeselAsSubjectTaxID is true only when the PESEL element exists. Exceptions are logged
        /// and the method returns string.Empty.
        /// </summary>
        private string GetSubjectTaxID(bool firstSubject, out bool isPeselAsSubjectTaxID)
        {
            string taxID = string.Empty;
            isPeselAsSubjectTaxID = false;

            // The suffix picks the first or second subject's element, e.g. PESEL versus PESEL plus
            // the suffix.
            string subjectNameSuffix = EDeclarationDocumentXmlParser.GetSubjectNodeNameSuffix(firstSubject);

            try
            {
                var nodePath = "//Potwierdzenie/PESEL" + subjectNameSuffix;
                var node = _xmlStringNavigator.DocumentPathNavigator.SelectSingleNode(nodePath);

                if (node != null)
                {
                    isPeselAsSubjectTaxID = true;
                    taxID = node.Value;
                }
                else
                {
                    nodePath = "//Potwierdzenie/NIP" + subjectNameSuffix;
                    node = _xmlStringNavigator.DocumentPathNavigator.SelectSingleNode(nodePath);

                    if (node != null)
                    {
                        taxID = node.Value;
                    }
                }
            }
            catch (Exception x)
            {
                Log.WriteError(x);
            }
            
            return taxID;
        }

        /// <summary>
        /// StempelCzasu
        /// </summary>
        public string StempelCzasu
        {
            get
            {
                try
                {
                    return _xmlStringNavigator.DocumentPathNavigator.SelectSingleNode("//Potwierdzenie/StempelCzasu").Value;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Data Wystawienia Dokumentu
        /// </summary>
        public DateTime? DataWystawieniaDokumentu
        {
            get
            {
                try
                {
                    // StempelCzasu is Base64-decoded to ASCII text, which is then parsed as a
                    // date; any failure, including an empty stamp, gives null.
                    return this.StempelCzasu.ConvertFromBase64ToASCII().GetNullableDateTime(null);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Data Wystawienia Dokumentu2  
        /// </summary>
        public DateTime? DataWystawieniaDokumentu2
        {
            get
            {
                try
                {
                    // Searches the raw XML text, so a SigningTime element is found whatever its
                    // namespace prefix.
                    string xmlStr = _xmlStringNavigator.XmlString.ToString();
                  
                    var pos = 0;
                    pos = xmlStr.IndexOf(":SigningTime");
                    if (xmlStr.IndexOf(":SigningTime>") > -1)
                    {
                        // Skips the 13 characters of ":SigningTime>" and cuts at the next "</";
                        // for example, "<x:SigningTime>V</x:SigningTime>" gives "V".
                        xmlStr = xmlStr.Substring(pos + 13);
                        pos = xmlStr.IndexOf("</");
                        xmlStr = xmlStr.Substring(0, pos);
                        return xmlStr.GetNullableDateTime(null);
                    }
                    else
                    {
                        return null;
                    }
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// KodUrzedu 
        /// </summary>
        public string Urzad
        {
            // Reads KodUrzedu and maps it to an office name through TaxOfficesDictionary. A read
            // failure or a dictionary error message is shown as a dialog when ModelSection is set.
            // The result is the office name, or string.Empty on any error.
            get
            {
                string errorMessageSend = null;
                var sendTaxOfficeCode = string.Empty;

                try
                {
                    sendTaxOfficeCode = _xmlStringNavigator.DocumentPathNavigator.SelectSingleNode("//Potwierdzenie/KodUrzedu").Value;
                }
                catch (Exception x)
                {
                    Log.WriteError(x);
                    errorMessageSend = string.Format("Błąd pobrania kodu urzędu skarbowego z xml UPO.{0}{0}Komunikat wyjątku:{0}{1}", Environment.NewLine, x.Message); 
                }
                var sendTaxOfficeName = string.Empty;
                // The dictionary is consulted only when reading the code succeeded.
                if (string.IsNullOrEmpty(errorMessageSend))
                {
                    sendTaxOfficeName = Dictionaries.TaxOfficesDictionary.Instance.GetTaxOfficeName(sendTaxOfficeCode, out errorMessageSend);
                }
                if (!string.IsNullOrEmpty(errorMessageSend))
                {
                    var errorCaption = "Błąd słownika urzędów skarbowych";
                    if (this.ModelSection != null)
                    {
                        this.ModelSection.ShowMessage(errorMessageSend, errorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                return sendTaxOfficeName;
            }
        }

     
        /// <summary>
        /// Returns null for a null document, "od {from} do {to}" when both period dates are set,
        /// and string.Empty otherwise.
        /// </summary>
        public string GetPeriodText(BaseEDeclarationDocument document)
        {
            string periodText = null;

            if (document != null)
            {
                var periodFrom = document.PeriodFrom;
                var periodTo = document.PeriodTo;

                if (periodFrom.HasValue && periodTo.HasValue)
                {
                    periodText = string.Format("od {0} do {1}", periodFrom.ToInvariantCultureDateString(), periodTo.ToInvariantCultureDateString());
                }
                else
                {
                    periodText = string.Empty;
                }
            }

            return periodText;
        }
    }
}
