using System;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Core
{
	/// <summary>
	///	"Fasada" umożliwiająca przetwarzanie dokumentów Edeklaracji e-Deklaracje poprzez serwis Standard Gate.
	/// </summary>
	/// <remarks>
	/// Wszystkie metody i pola są statyczne, aby móc dobrze współpracę z komponentami COM.
	/// </remarks>
	public static class EDeklaracje_NET
	{
		#region Inicjalizacja pól oraz klasy.

		static readonly string TestGateServiceUrl;
		static readonly string ProductionGateServiceUrl;

		/// <summary>
		/// Runs once, before any member of the class is first used, so both URLs and the assembly
		/// resolver are ready before the methods below reach the Helpers types.
		/// </summary>
		static EDeklaracje_NET()
		{
			// wczytanie adresów URL serwisu Standard Gate z odpowiednich ustawień
			TestGateServiceUrl = BusinessLogic.Core.Properties.Settings.Default.CoreTestGateServiceUrl;
			// The URLs are read only here; a settings change made while the process runs is not
			// seen until the next start.
			ProductionGateServiceUrl = BusinessLogic.Core.Properties.Settings.Default.CoreProductionGateServiceUrl;

			// inicjalizacja resolwera zestawów .NET
			Helpers.AssemblyResolver.Init();
		}

		#endregion

		#region Metody wykorzystujące Standard Gate.

		/// <summary>
		/// Pobranie informacji, czy należy wywoływać testowy serwis Standard Gate.
		/// </summary>
		/// <param name="textWithZeroForTestGateService">Tekst zawierający wartość '0' jeżeli należy użyć testowego serwisu Standard Gate, wartość niezdefiniowana w przeciwnym razie.</param>
		/// <returns>true jeżeli należy użyć testowego serwisu Standard Gate, false w przeciwnym razie.</returns>
		public static bool GetUseTestGate(string textWithZeroForTestGateService)
		{
			// należy wykorzystać testowy serwis Standard Gate tylko wtedy, gdy ciąg textWithZeroForTestGateService zawiera dokładnie jeden znak '0'
			return textWithZeroForTestGateService != null && textWithZeroForTestGateService.Equals("0");
		}

		/// <summary>
		/// Pobranie adresu URL serwisu Standard Gate do wywołania.
		/// </summary>
		/// <param name="useTestGate">Zmienna logiczna mówiąca o tym, czy należy wykorzystać testowy serwis Standard Gate.</param>
		/// <returns>Adres URL serwisu Standard Gate do wywołania.</returns>
		public static string GetGateServiceUrl(bool useTestGate)
		{
			return useTestGate ? TestGateServiceUrl : ProductionGateServiceUrl;
		}

		#endregion

		#region Podpisywanie dokumentu Edeklaracja.

		/// <summary>
		/// Wybór certyfikatu, którym zostaną podpisane pliki XML.
		/// </summary>
		/// <param name="selector">Obiekt do wyboru certyfikatu.</param>
		public static void SelectStaticCertificate(Helpers.XmlSigning.ICertificateSelector selector)
		{
			// Any exception from selecting the certificate is swallowed, so a failed selection is
			// not reported to the caller.
			try
			{
				Helpers.XmlSigning.CertificateHolder.SelectStaticCertificate(selector);
			}
			// obsługa publicznie widocznych wyjątków
			catch
			{
				// wyjątek jest ignorowany
			}
		}

		/// <summary>
		/// Shared path for both public signing methods, which differ only in the
		/// useStaticCertificate flag. A new holder and signer are built on every call.
		/// </summary>
		static void SignEDeclarationFileEx(Helpers.XmlSigning.ICertificateSelector selector, string sourceFilePath, string destinationFilePath, bool useStaticCertificate)
		{
			Helpers.XmlSigning.XadesSigner signer = new Helpers.XmlSigning.XadesSigner(new Helpers.XmlSigning.CertificateHolder(selector));
			signer.SignFile(sourceFilePath, destinationFilePath, useStaticCertificate);
		}

		/// <summary>
		/// Podpisanie pliku Edeklaracji za pomocą zaufanego certyfikatu ustalonego na podstawie wygenerowanego pliku EXE oraz konfiguracji.
		/// </summary>
		/// <remarks>
		/// Metoda stara się podpisać plik z wykorzystaniem certyfikatu zaufanego określonego w pliku konfiguracyjnym wygenerowanej aplikacji. Jeżeli wartość 'CoreCertSearchString' nie zostanie wskazana lub
		/// nie zostanie znaleziony zaufany certyfikat zgodny z tą wartością, taki plik nie jest podpisywany.
		/// 
		/// Wartość 'CoreCertSerialNumbers' jest ignorowana.
		/// </remarks>
		/// <param name="selector">Obiekt do wyboru certyfikatu.</param>
		/// <param name="sourceFilePath">Ścieżka do pliku XML, który należy podpisać.</param>
		/// <param name="destinationFilePath">Ścieżka do pliku XML, w którym zostanie umieszczony podpisany plik XML.</param>
		public static void SignEDeclarationFileUsingStaticCertificate(Helpers.XmlSigning.ICertificateSelector selector, string sourceFilePath, string destinationFilePath)
		{
			SignEDeclarationFileEx(selector, sourceFilePath, destinationFilePath, true);
		}

		/// <summary>
		/// Podpisanie pliku Edeklaracji.
		/// </summary>
		/// <remarks>
		/// Metoda stara się podpisać plik z wykorzystaniem certyfikatu wskazanego przez obiekt do wyboru certyfikatu. Jeżeli nie zostanie to wskazane, metoda będzie próbowała dokonać podpisania
		/// za pomocą certyfikatu z wykorzystaniem wartości ustalonej na podstawie wygenerowanego pliku EXE oraz konfiguracji.
		/// </remarks>
		/// <param name="selector">Obiekt do wyboru certyfikatu.</param>
		/// <param name="sourceFilePath">Ścieżka do pliku XML, który należy podpisać.</param>
		/// <param name="destinationFilePath">Ścieżka do pliku XML, w którym zostanie umieszczony podpisany plik XML.</param>
		public static void SignEDeclarationFile(Helpers.XmlSigning.ICertificateSelector selector, string sourceFilePath, string destinationFilePath)
		{
			SignEDeclarationFileEx(selector, sourceFilePath, destinationFilePath, false);
		}

		#endregion


		#region Wysyłanie dokumentu e-Deklaracji oraz pobranie UPO e-Deklaracji.

		/// <summary>
		/// Wysłanie pliku dokumentu e-Deklaracji.
		/// </summary>
		/// <param name="filePath">Ścieżka do pliku dokumentu e-Deklaracji do wysłania.</param>
		/// <param name="useTestGate">Zmienna logiczna mówiąca o tym, czy należy wykorzystać testowy serwis Standard Gate.</param>
		/// <param name="timeout">Timeout (prawidłowo od -1 lub od 0 w górę) dla operacji wysłania plików dokumentów e-Deklaracji. Wartość timeout równa -1 lub brak informacji powoduje, że timeout będzie pobrany z ustawień.</param>
		/// <returns>Struktura DocumentUploadResult spakowana do ciągu znaków w postaci par nazwa pola powiązana ze znakiem '=', te zaś oddzielone znakiem '|'.</returns>
		public static string SendEDeclarationFile(string filePath, bool useTestGate, int? timeout)
		{
			string result = null;

			try
			{
				// A null timeout is passed through unchanged; per the documentation, null or -1
				// makes the timeout come from the settings.
				result = Helpers.ClientWS.GateServiceHolder.Instance.SendDocument(new Helpers.ClientWS.SendDocumentRequest { UseTestGate = useTestGate, FilePath = filePath, Timeout = timeout }).ToString();
			}
			catch (System.Exception ex)
			{
				// Any exception from the gate call becomes the same name=value pairs joined by '|'
				// that a successful result produces, with status 950 and the exception message as
				// statusOpis, so a COM caller always gets a parsable string and never an
				// exception.
				result = String.Format("status=950{0}statusOpis={1}", '|', ex.Message);
			}

			return result;
		}

		/// <summary>
		/// Pobranie pliku UPO pliku dokumentu e-Deklaracji.
		/// </summary>
		/// <param name="refId">Identyfikator referencyjny pliku dokumentu e-Deklaracji, dla którego należy pobrać plik UPO.</param>
		/// <param name="useTestGate">Zmienna logiczna mówiąca o tym, czy należy wykorzystać testowy serwis Standard Gate.</param>
		/// <param name="timeout">Timeout (prawidłowo od -1 lub od 0 w górę) dla operacji pobrania plików UPO. Wartość timeout równa -1 lub brak informacji powoduje, że timeout będzie pobrany z ustawień.</param>
		/// <returns>Struktura ReceiveUpoResult spakowana do ciągu znaków w postaci par nazwa pola powiązana ze znakiem '=', te zaś oddzielone znakiem '|'.</returns>
		public static string ReceiveEDeclarationUpo(string refId, bool useTestGate, int timeout)
		{
			string result = null;

			try
			{
				// Here the timeout is a plain int, so -1 is the only way to request the timeout
				// from the settings.
				result = Helpers.ClientWS.GateServiceHolder.Instance.ReceiveUpoResponse(new Helpers.ClientWS.ReceiveUpoResponseRequest { UseTestGate = useTestGate, RefId = refId, Timeout = timeout }).ToString();
			}
			catch (System.Exception ex)
			{
				// Same exception handling as in SendEDeclarationFile: status 950 with the
				// exception message, in the packed name=value|name=value form.
				result = String.Format("status=950{0}statusOpis={1}", '|', ex.Message);
			}

			return result;
		}

		#endregion

		#region Walidacja plików XML Edeklaracje.

		/// <summary>
		/// Walidacja pliku XML Edeklaracje.</summary>
		/// <param name="filePath">Ścieżka do pliku XML Edeklaracje.</param>
		/// <param name="fileContentEncodedString">Zawartość pliku XML Edeklaracje zakodowanego za pomocą Base64.</param>
		/// <param name="schemaLocation">Odwołania do plików XSD, których opis znajduje się pliku XML Edeklaracje.</param>
		/// <returns>Obiekt odpowiedzi procesu walidacji.</returns>
		static Helpers.XmlValidation.IXmlValidator ValidateXml(string filePath, string fileContentEncodedString, string schemaLocation)
		{
			// A new validator is created on every call, so messages from an earlier validation
			// never carry over.
			Helpers.XmlValidation.IXmlValidator xmlValidator = new Helpers.XmlValidation.XmlValidator(schemaLocation);
			xmlValidator.ValidateXml(filePath, fileContentEncodedString);

			return xmlValidator;
		}

		/// <summary>Sprawdzenie poprawności pliku XML Edeklaracje.</summary>
		/// <param name="filePath">Ścieżka do weryfikowanego pliku XML Edeklaracje.</param>
		/// <param name="schemaLocation">Odwołania do znajdujących się w opisie pliku XML Edeklaracji plików schematów XSD (plik jest poprawny, jeżeli zgodny z nimi).</param>
		/// <returns>Jeżeli operacja się nie powiodła, zwraca ona komunikat opisujący ten błąd, null w przeciwnym razie.</returns>
		public static string ValidateXmlFile(string filePath, string schemaLocation)
		{
			// Only the file path is given and the content is null; the caller gets just the last
			// validation message, or null.
			return ValidateXml(filePath, null, schemaLocation).GetLastValidationMessage();
		}

		/// <summary>Sprawdzenie poprawności zawartości pliku XML Edeklaracje zakodowanej za pomocą Base64.</summary>
		/// <param name="fileContentEncodedString">Zawartość weryfikowanego pliku XML Edeklaracje zakodowana za pomocą Base64.</param>
		/// <param name="schemaLocation">Odwołania do znajdujących się w opisie pliku XML Edeklaracji plików schematów XSD (plik jest poprawny, jeżeli zgodny z nimi).</param>
		/// <returns>Obiekt odpowiedzi procesu walidacji.</returns>
		public static Helpers.XmlValidation.IXmlValidator ValidateXmlFileContentEncodedString(string fileContentEncodedString, string schemaLocation)
		{
			// Only the encoded content is given and the path is null. The whole validator is
			// returned so the caller can read the result itself.
			return ValidateXml(null, fileContentEncodedString, schemaLocation);
		}

		#endregion
	}
}
