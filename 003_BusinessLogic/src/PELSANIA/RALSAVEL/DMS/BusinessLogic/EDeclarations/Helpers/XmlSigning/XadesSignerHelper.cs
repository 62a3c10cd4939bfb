/*
 * Signs e-declaration XML, or removes its signatures, either for loose files named in a
 * '?'-separated string or for document objects, and reports success per item. RunSignXMLAction
 * chooses the path by whether DocumentsList is null. Each path builds one signer from the
 * request's Holder and loops over the items, stopping on cancellation and appending "name=1" or
 * "name=0" to a '?'-joined result. When Holder is null, a removing signer is picked per item from
 * the document's signature type. The request's progress callbacks are optional, and each one is
 * null-checked before it is called.
 */
using System;
using System.Linq;
using System.Text;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlSigning
{
  public static class XadesSignerHelper
  {
    /// <summary>
    /// Returns null for a null request. A null DocumentsList routes to file-name processing, and
    /// any non-null list, even an empty one, routes to document processing, which returns null for
    /// an empty list.
    /// </summary>
    public static RunSignXMLActionResult RunSignXMLAction(RunSignXMLActionRequest request)
    {
      RunSignXMLActionResult result = null;

      if (request != null)
      {
        if (request.DocumentsList == null)
          result = RunSignXMLActionFiles(request); // pliki xml
        else
          result = RunSignEDeclarationDocuments(request); // e-Deklaracje
      }

      return result;
    }

    /// <summary>
    /// Returns null unless the request is a sign or a remove action.
    /// </summary>
    private static RunSignXMLActionResult RunSignXMLActionFiles(RunSignXMLActionRequest request)
    {
      RunSignXMLActionResult result = null;
      IXmlSigner signer = null;

      if (request != null)
      {
        if (request.IsSignAction || request.IsRemoveSignAction)
        {
          // pasek postępu
          if (request.SetProgressCaption != null) request.SetProgressCaption(request.GetProgressCaption());

          StringBuilder signFilesResult = new StringBuilder();
          // Each '?'-separated entry is "fileName" or "fileName:amount", and empty entries are
          // dropped; for example "a.xml:12.50?b.xml" gives two entries.
          string[] filesParts = request.SeparatedFilesNames.Split(new[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
          
          if (request.SetProgressMaximum != null) request.SetProgressMaximum(filesParts.Length);

          // Anything other than a CertificateHolder, including null, is cast to
          // AuthorizationDataHolder; with a null Holder the loop replaces this signer for each
          // file.
          if (request.Holder is CertificateHolder)
            signer = new XadesSigner((CertificateHolder)request.Holder);
          else // request.Holder is AuthorizationDataHolder
            signer = new AuthorizationDataSigner((AuthorizationDataHolder)request.Holder);

          bool signResult = true; // na początek
          int i = 0;

          foreach (string filePart in filesParts)
          {
            // Każdy plik pełny plik zostanie rozbity na pod-części wewnątrz pętli
            string[] parts = filePart.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            string fileName = parts.ElementAtOrDefault(0);

            // W zależności od nadawcy (ZUS, US) część zawierająca dane do podpisania autoryzacji może nie istnieć w nazwie pliku.
            decimal amountOfTax = 0;
            // amountOfTax stays 0 when the second part is absent or does not parse, because
            // TryParse writes 0 on failure; parsing follows the current culture.
            if (!string.IsNullOrEmpty(parts.ElementAtOrDefault(1)))
              decimal.TryParse(parts.ElementAtOrDefault(1), out amountOfTax);

            // pasek postępu
            if (request.ProgressArgs.IsCanceled) break;
            // Cancellation is checked before the item is processed, so cancelled items add no
            // entry to the result.
            i++;

            // If SourceDirectoryPath is empty, fullFileName stays an empty string.
            string fullFileName = string.Empty;
            string destinationFullFileName = string.Empty;

            if (!string.IsNullOrEmpty(request.SourceDirectoryPath))
            {
              fullFileName = PathHelper.CombineEx(request.SourceDirectoryPath, fileName);
            }
            if (!String.IsNullOrEmpty(request.DestinationDirectoryPath))
            {
              destinationFullFileName = request.DestinationDirectoryPath;
            }
            else
            {
              destinationFullFileName = request.SourceDirectoryPath;
            }

            // The destination is the destination directory, or the source directory when none is
            // set, joined with the file name; the extension is then appended, so "a.xml" with
            // extension "xades" ends in "a.xml.xades".
            destinationFullFileName = PathHelper.CombineEx(destinationFullFileName, fileName);
            destinationFullFileName = destinationFullFileName + "." + request.DestinationFileExtension;

            try
            {
              if (request.Holder is AuthorizationDataHolder)
              {
                Encoding originalEncoding = null;
                // The file is read to parse its header, with windows-1250 passed as an encoding
                // argument. The parsed authorization data and this entry's tax amount are then
                // written into the shared holder before signing, so each file is signed with its
                // own data.
                string fileContents = FileHelper.GetFileContentEncodedString(fullFileName, false, Encoding.GetEncoding("windows-1250"), true, null, true, ref originalEncoding);
                var eDHeaderParser = EDeclarationDocumentHeaderParserFactory.GetEDeclarationDocumentHeaderParser(fileContents);

                ((AuthorizationDataHolder)request.Holder).AuthorizationData = eDHeaderParser.GetAuthorizationData();
                ((AuthorizationDataHolder)request.Holder).AuthorizationData.AmountOfTax = amountOfTax;

                // Signing or removal runs only when EnsureCertificate(true) returns a non-null
                // value.
                if (((AuthorizationDataHolder)request.Holder).EnsureCertificate(true) != null)
                  signResult = request.IsRemoveSignAction ? signer.RemoveSignFromXmlFile(fullFileName, destinationFullFileName, request.IsSignAction) : signer.SignFile(fullFileName, destinationFullFileName);
              }
              else
              {
                Encoding encoding = null;
                // With no holder, the header is read using XadesSigner.SignedXmlDefaultEncoding to
                // learn the signature type, and a removing signer of the matching kind replaces
                // the current one.
                if (request.Holder == null)
                  signer = GetRemovingSigner(EDeclarationDocumentHeaderParserFactory.GetEDeclarationDocumentHeaderParser(FileHelper.GetFileContentEncodedString(fullFileName, false, XadesSigner.SignedXmlDefaultEncoding, true, null, true, ref encoding)).GetSignatureType());
                // Removal passes IsSignAction as the third argument; signing writes to
                // destinationFullFileName.
                signResult = request.IsRemoveSignAction ? signer.RemoveSignFromXmlFile(fullFileName, destinationFullFileName, request.IsSignAction) : signer.SignFile(fullFileName, destinationFullFileName);
              }
            }
            catch (Exception error1)
            {
              // Any exception marks the item as failed. It is logged with the full exception,
              // shown through the progress description and followed by a pause before the next
              // item.
              signResult = false;
              string error2 = String.Format("Wystąpił błąd podczas {2} e-Deklaracji \"{0}\". Szczegóły: {1}", fullFileName, error1.Message, request.GetActionNameForErrorMessage());

              Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", error2, error1);

              if (request.SetProgressDescription != null) request.SetProgressDescription(error2);

              // ochrona przed zbyt szybkim wyświetleniem błędów podczas działania funkcji SignFile()
              TaskProgressHelper.AfterErrorSleep();
            }

            // Each entry is "fileName=1" for success or "fileName=0" for failure, ended by '?'.
            signFilesResult.Append(fileName);
            signFilesResult.Append("=");
            signFilesResult.Append(signResult ? "1" : "0");
            signFilesResult.Append('?');

            // pasek postępu
            if (request.IncrementProgress != null) request.IncrementProgress(signResult);

            // Usunięcie oryginalnych plików
            if (request.IsRemoveSignAction == false)
            {
              // Jesli podpisywanie działa na innym katalogu niż oryginalny
              if (signResult && (!String.IsNullOrEmpty(request.DestinationDirectoryPath)))
              {
                // The source file is deleted only after a successful signing into a separate
                // destination directory; removal never deletes it.
                FileHelper.DelayedEnsureFileDelete(fullFileName);
              }
            }

            TaskProgressHelper.TemporaryTestSleep();
          }

          // The trailing '?' is cut off, giving for example "a.xml=1?b.xml=0"; with no entries the
          // text is empty.
          result = new RunSignXMLActionResult(request, signFilesResult.Length > 0 ? signFilesResult.ToString(0, signFilesResult.Length - 1) : string.Empty);
        }
      }

      return result;
    }

    /// <summary>
    /// Returns null unless the request is a sign or remove action, a destination workflow status is
    /// set and DocumentsList has at least one document.
    /// </summary>
    private static RunSignXMLActionResult RunSignEDeclarationDocuments(RunSignXMLActionRequest request)
    {
      RunSignXMLActionResult result = null;
      IXmlSigner signer = null;

      if (request != null)
      {
        if ((request.IsSignAction || request.IsRemoveSignAction) && request.DestinationEDeclarationDocumentWorkflowStatusType != null && (request.DocumentsList != null && request.DocumentsList.Any()))
        {
          // pasek postępu
          if (request.SetProgressCaption != null) request.SetProgressCaption(request.GetProgressCaption());

          StringBuilder signEDeclarationDocumentsResult = new StringBuilder();

          if (request.SetProgressMaximum != null) request.SetProgressMaximum(request.DocumentsList.Count);

          // The same holder rule applies here; with an AuthorizationDataHolder, this signer's
          // Holder is reused and refilled for each document.
          if (request.Holder is CertificateHolder)
            signer = new XadesSigner((CertificateHolder)request.Holder);
          else // request.Holder is AuthorizationDataHolder
            signer = new AuthorizationDataSigner((AuthorizationDataHolder)request.Holder);

          bool signResult = true; // na początek
          int i = 0;
          // The request's UseTestGate overrides the user setting only when it is non-null.
          bool useTestGate = (request.UseTestGate ?? EDeclarationsUserSettings.DefaultInstance.UseTestGate);
          
          foreach (BaseEDeclarationDocument eDeclarationDocument in request.DocumentsList)
          {
            // pasek postępu
            if (request.ProgressArgs.IsCanceled) break;
            i++;

            // The document's FileName is the key in the result string.
            string fileName = eDeclarationDocument.FileName;

            try
            {
              // Uwaga: Przypisanie danych uwierzytelniających musi być zrobione zanim rozpocznie się podpisywanie dokumentu
              if (request.Holder is AuthorizationDataHolder)
                ((AuthorizationDataSigner)signer).Holder.AuthorizationData = eDeclarationDocument.GetAuthorizationData();
              else if (request.Holder == null)
                signer = GetRemovingSigner(eDeclarationDocument.GetSignatureType());
              
              // Both branches pass the destination workflow status; removal also passes
              // IsSignAction, and signing passes useTestGate.
              signResult = request.IsRemoveSignAction? eDeclarationDocument.RemoveSignFromDocument(signer, request.DestinationEDeclarationDocumentWorkflowStatusType, request.IsSignAction) : eDeclarationDocument.SignDocument(signer, request.DestinationEDeclarationDocumentWorkflowStatusType, useTestGate);
            }
            catch (Exception error1)
            {
              signResult = false;
              string error2 = String.Format("Wystąpił błąd podczas {2} e-Deklaracji \"{0}\". Szczegóły: {1}", eDeclarationDocument.FileName, error1.Message, request.GetActionNameForErrorMessage());

              Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", error2, error1);

              if (request.SetProgressDescription != null) request.SetProgressDescription(error2);

              // ochrona przed zbyt szybkim wyświetleniem błędów podczas działania funkcji SignFile()
              TaskProgressHelper.AfterErrorSleep();
            }

            signEDeclarationDocumentsResult.Append(fileName);
            signEDeclarationDocumentsResult.Append("=");
            signEDeclarationDocumentsResult.Append(signResult ? "1" : "0");
            signEDeclarationDocumentsResult.Append('?');

            // pasek postępu
            if (request.IncrementProgress != null) request.IncrementProgress(signResult);

            TaskProgressHelper.TemporaryTestSleep();
          }

          // Same "name=1?name=0" format, with the trailing separator removed.
          result = new RunSignXMLActionResult(request, signEDeclarationDocumentsResult.Length > 0 ? signEDeclarationDocumentsResult.ToString(0, signEDeclarationDocumentsResult.Length - 1) : string.Empty);
        }
      }

      return result;
    }

    // usuwanie bez podpisywania: podpis certyfikatem albo danymi autoryzującymi, zależnie od dokumentu
    private static IXmlSigner GetRemovingSigner(EnumEDeclarationSignatureType signatureType)
    {
      // QualifiedCertificate gives a XadesSigner with no holder, and every other signature type
      // gives an AuthorizationDataSigner with no holder.
      return signatureType == EnumEDeclarationSignatureType.QualifiedCertificate ? (IXmlSigner)new XadesSigner(null) : new AuthorizationDataSigner(null);
    }
  }
}
