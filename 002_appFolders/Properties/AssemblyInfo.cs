using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("PELSANIA.RALSAVEL.DMS e-Deklaracje")]
[assembly: AssemblyDescription("Import, weryfikacja, podpisywanie i wysyłanie e-Deklaracji do bramki Ministerstwa Finansów oraz odbiór UPO")]
[assembly: AssemblyCompany("PELSANIA RALSAVEL")]
[assembly: AssemblyProduct("PELSANIA.RALSAVEL.DMS")]
[assembly: AssemblyCopyright("Copyright © PELSANIA RALSAVEL")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
