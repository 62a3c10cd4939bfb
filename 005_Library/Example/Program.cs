/*
 * Runs the one file path given on the command line through EDeklaracje_DllExported_Deprecated in
 * order: PodpisPlik with that path and the path plus ".sig", then WalidujPlik and WysljiPlik on
 * the .sig path, then OdbierzUPO with a refId read from WysljiPlik's reply, printing each result;
 * any other argument count prints usage and returns 1.
 */
using System;
using System.IO;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.Library.API;

namespace PELSANIA.RALSAVEL.DMS.Library.Example
{
    internal static class Program
    {
        private const string TestGate = "0";
        private const int Timeout = 30000;

        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("PELSANIA.RALSAVEL.DMS.Library.Example.exe <e-Deklaracja.xml>");
                return 1;
            }

            string sourceFilePath = Path.GetFullPath(args[0]);
            string signedFilePath = sourceFilePath + ".sig";

            EDeklaracje_DllExported_Deprecated.PodpisPlik(sourceFilePath, signedFilePath);
            Console.WriteLine("PodpisPlik: {0}", signedFilePath);

            Console.WriteLine("WalidujPlik: {0}", EDeklaracje_DllExported_Deprecated.WalidujPlik(signedFilePath, null) ?? "OK");

            string sent = EDeklaracje_DllExported_Deprecated.WysljiPlik(signedFilePath, TestGate, Timeout);
            Console.WriteLine("WysljiPlik: {0}", sent);

            // Keeps the text after "refId=" in the first '|'-separated part that starts with it,
            // so "a|refId=7" gives "7"; with no such part refId is null.
            string refId = sent.Split('|').Where(p => p.StartsWith("refId=")).Select(p => p.Substring(6)).FirstOrDefault();
            Console.WriteLine("OdbierzUPO: {0}", EDeklaracje_DllExported_Deprecated.OdbierzUPO(refId, TestGate, Timeout));
            return 0;
        }
    }
}
