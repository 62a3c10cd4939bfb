/*
 * Lets the process load dependency assemblies that the runtime cannot find on its own. It looks in
 * the directory of this assembly for a file named after the requested simple name plus .dll. The
 * static constructor attaches a resolve handler and a load handler to the current AppDomain, and
 * calling Init forces that constructor to run. The resolve handler returns the loaded assembly, or
 * null when no file is found or anything throws. Both handlers write diagnostic lines through
 * AppendTestMessage only when the output flags are not None.
 */
using System;
using System.IO;
using System.Reflection;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers
{
    internal static class AssemblyResolver
    {
        //
        // Kiedy parametry _testOutputType i _testOutputName zostaną ustawione
        // to w miejscach, które badają te ich wartości zostaną dodane
        // dodatkowe (testowe) linijki wyjściowe wyglądające mniej więcej tak:
        // ------
        // DEBUGGING.*_DllExported - PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.AssemblyResolver - CurrentDomain_AssemblyResolve - args.Name: "Npgsql, Version=2.1.2.0, Culture=neutral, PublicKeyToken=5d8b90d52f46fda7" - assemblyToResolveFilePath: "C:\Program Files (x86)\WAPRO\PELSANIA.RALSAVEL.DMS.Presentation\Npgsql.dll" - isReferencedAssembly: "True" - found: "False"
        // DEBUGGING.*_DllExported - PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.AssemblyResolver - CurrentDomain_AssemblyResolve - args.Name: "Devart.Data, PublicKeyToken=09af7300eec23701" - Exception: System.NullReferenceException: Object reference not set to an instance of an object.
        //    at System.Reflection.AssemblyName.op_Equality(AssemblyName left, AssemblyName right)
        //    at System.Reflection.AssemblyName.ReferenceMatchesDefinition(AssemblyName refName, AssemblyName defName)
        //    at System.Reflection.Assembly.ReferenceMatchesDefinition(AssemblyName refName, AssemblyName defName)
        //    at System.AppDomain.OnResourceResolveEvent(String resourceName)
        // ------
        //
        [Flags]
        private enum TestOutputType
        {
            /// <summary>
            /// These are flags that combine, so All makes AppendTestMessage write to both the
            /// console and the file.
            /// </summary>
            None = 0,
            File = 1,
            Console = 2,
            All = File | Console
        }

        /// <summary>
        /// Runs once per AppDomain, on first use of the class, so the handlers are never attached
        /// twice.
        /// </summary>
        static AssemblyResolver()
        {
            System.AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            System.AppDomain.CurrentDomain.AssemblyLoad += CurrentDomain_AssemblyLoad;
        }

        /// <summary>
        /// Has no body, but calling it still counts as first use of the class and so triggers the
        /// static constructor. It must be called before the first reference to a dependency that
        /// has to be resolved here.
        /// </summary>
        public static void Init()
        {

        }

        private static string GetAssemblyFileNameWithoutExtension(string assemblyFullName)
        {
            string result = null;
            if (!string.IsNullOrEmpty(assemblyFullName))
            {
                var commaIndex = assemblyFullName.IndexOf(',');
                if (commaIndex > -1)
                {
                    // Jak coś jest przed przecinkiem to bierzemy to coś
                    // a jak pod zerowym indeksem to zwracamy pusty string
                    result = (commaIndex > 0) ? assemblyFullName.Substring(0, commaIndex) : "";
                }
                else
                {
                    result = assemblyFullName;
                }
            }
            return result;
        }

        // DEBUGGING OUTPUT
        private static TestOutputType _testOutputType = TestOutputType.None;
        private static readonly string _testOutputName = "PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.AssemblyResolver";
        private static void AppendTestMessage(string testMessage)
        {
            // Each flag is tested separately, so with All the message goes to both targets.
            if ((_testOutputType & TestOutputType.Console) == TestOutputType.Console)
            {
                Console.WriteLine(testMessage);
            }
            if ((_testOutputType & TestOutputType.File) == TestOutputType.File)
            {
                // Opened in append mode and disposed after every message, so each call reopens the
                // file named after _testOutputName in the root of drive C.
                using (var fileStream = new StreamWriter(string.Format("C:\\{0}.txt", _testOutputName), true))
                {
                    fileStream.WriteLine(testMessage);
                }
            }
        }

        /// <summary>
        /// The runtime calls this only after its normal probing fails. Returning null lets that
        /// load failure proceed as usual.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                var executingAssembly = Assembly.GetExecutingAssembly();

                // Tworzymy pełną ścieżkę do pliku z assemblą mającą zostać załadowaną
                var executingAssemblyDirectoryPath = Path.GetDirectoryName(executingAssembly.Location);
                string assemblyToResolveFilePath = null;
                // A display name starting with a comma gives an empty simple name, and an empty
                // request gives null. Either case leaves the path null, so no file is tried.
                var assembyToResolveFileNameWithoutExtension = GetAssemblyFileNameWithoutExtension(args.Name);
                if (!string.IsNullOrEmpty(assembyToResolveFileNameWithoutExtension))
                {
                    var assemblyToResolveFileName = assembyToResolveFileNameWithoutExtension + ".dll";
                    assemblyToResolveFilePath = Path.Combine(executingAssemblyDirectoryPath, assemblyToResolveFileName);
                }

                // LoadFrom loads by path and compares nothing else. The version, culture and
                // public key token in args.Name are ignored, so any file with the matching simple
                // name is loaded.
                var result = (!string.IsNullOrEmpty(assemblyToResolveFilePath) && File.Exists(assemblyToResolveFilePath))
                    ? Assembly.LoadFrom(assemblyToResolveFilePath)
                    : null;

                // DEBUGGING OUTPUT
                if (_testOutputType != TestOutputType.None)
                {
                    // Used only for the log line: reports whether the requested simple name
                    // appears among this assembly's references, compared by simple name alone.
                    var referencedAssemblies = executingAssembly.GetReferencedAssemblies();
                    var isReferencedAssembly = false;
                    foreach (var referencedAssemblie in referencedAssemblies)
                    {
                        if (assembyToResolveFileNameWithoutExtension == GetAssemblyFileNameWithoutExtension(referencedAssemblie.FullName))
                        {
                            isReferencedAssembly = true;
                            break;
                        }
                    }

                    var testMessage = string.Format("DEBUGGING.*_DllExported - {0} - CurrentDomain_AssemblyResolve - args.Name: \"{1}\" - assemblyToResolveFilePath: \"{2}\" - isReferencedAssembly: \"{3}\" - found: \"{4}\"", _testOutputName, args.Name, assemblyToResolveFilePath, isReferencedAssembly, result != null);
                    AppendTestMessage(testMessage);
                }

                return result;
            }
            catch (Exception exc)
            {
                // DEBUGGING OUTPUT
                if (_testOutputType != TestOutputType.None)
                {
                    var testMessage = string.Format("DEBUGGING.*_DllExported - {0} - CurrentDomain_AssemblyResolve - args.Name: \"{1}\" - Exception: {2}", _testOutputName, args.Name, exc);
                    AppendTestMessage(testMessage);
                }

                // Any failure, whether from building the path or from loading, ends as null, so
                // the exception never escapes the resolve event.
                return null;
            }
        }

        /// <summary>
        /// Only logs each loaded assembly's full name, and does nothing while the output type is
        /// None.
        /// </summary>
        private static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            // DEBUGGING OUTPUT
            if (_testOutputType != TestOutputType.None)
            {
                var testMessage = string.Format("DEBUGGING.*_DllExported - {0} - CurrentDomain_AssemblyLoad - args.LoadedAssembly.FullName: \"{1}\"", _testOutputName, args.LoadedAssembly.FullName);
                AppendTestMessage(testMessage);
            }
        }
    }
}
