/*
 * Static entry points that let unmanaged callers select a certificate, sign e-declaration files,
 * send a file, receive a UPO and validate XML. Strings cross the boundary as LPStr, and each call
 * is forwarded to EDeklaracje_NET or SignerHelper. The static constructor calls
 * Common.Helpers.AssemblyResolver.Init once, before the first member of the class runs. Calls that
 * may show UI create a ViewsFactory for that one call and dispose it when the call returns,
 * including when it throws. Sending, receiving and validation use no factory.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.API;
using PELSANIA.RALSAVEL.DMS.Presentation.Core;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using PELSANIA.RALSAVEL.DMS.Presentation.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers;
using PELSANIA.RALSAVEL.DMS.Library.Forms;

namespace PELSANIA.RALSAVEL.DMS.Library.API
{
    /// <summary>
    /// Klasa która zawiera starą wersję API wykorzystywaną z programu WF-KaPeR w poprzedniej wersji biblioteki (jeszcze z "WaproeDeklaracjeLibrary.dll")
    /// </summary>
    [Obsolete("Klasa EDeklaracje_DllExported_Deprecated zawiera starą wersję API wykorzystywaną z programu WF-KaPeR w poprzedniej wersji biblioteki - jeszcze z WaproeDeklaracjeLibrary.dll")]
    public static class EDeklaracje_DllExported_Deprecated
    {
        /// <summary>
        /// A static constructor runs before any exported method executes, so the Init call happens
        /// before the first forwarded call whatever entry point the caller uses first.
        /// </summary>
        static EDeklaracje_DllExported_Deprecated()
        {
            Common.Helpers.AssemblyResolver.Init();
        }

        /// <summary>
        /// Shows certificate selection through a factory that lives only for this call; nothing is
        /// returned to the caller.
        /// </summary>
        public static void WybierzCertifycat()
        {
            using (ViewsFactory factory = ViewsFactory.GetNewInstance())
            {
                EDeklaracje_NET.SelectStaticCertificate(factory);
            }            
        }

        /// <summary>
        /// Signs with SignEDeclarationFileUsingStaticCertificate, while PodpisPlik below calls
        /// SignEDeclarationFile; otherwise both take the same source and destination paths.
        /// </summary>
        public static void PodpisPlikZapamietajCert([MarshalAs(UnmanagedType.LPStr)]string sourceFilePath, [MarshalAs(UnmanagedType.LPStr)]string destinationFilePath)
        {
            using (ViewsFactory factory = ViewsFactory.GetNewInstance())
            {
                EDeklaracje_NET.SignEDeclarationFileUsingStaticCertificate(factory, sourceFilePath, destinationFilePath);
            }
        }

        public static void PodpisPlik([MarshalAs(UnmanagedType.LPStr)]string sourceFilePath, [MarshalAs(UnmanagedType.LPStr)]string destinationFilePath)
        { 
            using (ViewsFactory factory = ViewsFactory.GetNewInstance())
            {
                EDeklaracje_NET.SignEDeclarationFile(factory, sourceFilePath, destinationFilePath);
            }
        }

        /// <param name="sourceDirectoryPath">ścieżka do katalogu źródłowego z plikami do podpisania (i wszytkimi zależnościami)</param>
        /// <param name="separatedFilesNames">nazwy plikow ktore maja byc podpisane oddzielone średnikiem ("np. plik1.xml;plik2.xml")</param>
        /// <param name="destinationFileExtension">rozszerzenie pliku docelowego po podpisie</param>
        ///<returns>
        /// result = "sourceFileName1;sourceFileName2;sourceFileName3" - files signed succesfull
        /// result = "" - file signing was incorrect
        /// exception = something bad happend during signing
        ///</returns>

        [return: MarshalAs(UnmanagedType.LPStr)]
        public static string PodpisPliki(
            [MarshalAs(UnmanagedType.LPStr)]string sourceDirectoryPath,
            [MarshalAs(UnmanagedType.LPStr)]string separatedFilesNames,
            [MarshalAs(UnmanagedType.LPStr)]string destinationFileExtension)
        {
            using (ViewsFactory factory = ViewsFactory.GetNewInstance())
            {                
                // The helper takes the file names and extension before the directory, so arguments
                // are reordered here, and null fills its last parameter. Per the doc comment, an
                // empty string means signing failed, and an exception means an error during
                // signing.
                return SignerHelper.SignEDeclarationFiles(factory, separatedFilesNames, destinationFileExtension, sourceDirectoryPath, null);
            }
        }

        [return: MarshalAs(UnmanagedType.LPStr)]
        public static string WysljiPlik(
            [MarshalAs(UnmanagedType.LPStr)]string filePath, 
            [MarshalAs(UnmanagedType.LPStr)]string textWithZeroForTestGateService, 
            [MarshalAs(UnmanagedType.U4)]int timeout)
        {
            // The test-gate flag is derived from the caller's text by GetUseTestGate; the timeout
            // is passed through unchanged.
            bool useTestGate = EDeklaracje_NET.GetUseTestGate(textWithZeroForTestGateService);
            return EDeklaracje_NET.SendEDeclarationFile(filePath, useTestGate, timeout);
        }

        [return: MarshalAs(UnmanagedType.LPStr)]
        public static string OdbierzUPO(
            [MarshalAs(UnmanagedType.LPStr)]string refId, 
            [MarshalAs(UnmanagedType.LPStr)]string textWithZeroForTestGateService,
            [MarshalAs(UnmanagedType.U4)]int timeout)
        {
            // Same gate selection as WysljiPlik, so a caller must pass the same gate text used for
            // sending to query the same service.
            bool useTestGate = EDeklaracje_NET.GetUseTestGate(textWithZeroForTestGateService);
            return EDeklaracje_NET.ReceiveEDeclarationUpo(refId, useTestGate, timeout);
        }

        [return: MarshalAs(UnmanagedType.LPStr)]
        public static string WalidujPlik(
         [MarshalAs(UnmanagedType.LPStr)]string filePath,
         [MarshalAs(UnmanagedType.LPStr)]string schemaLocation)
        {
            // Returns the validation result string as produced by ValidateXmlFile, without
            // interpreting it.
            return EDeklaracje_NET.ValidateXmlFile(filePath, schemaLocation);
        }	
    }
}
