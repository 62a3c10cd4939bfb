/*
 * Handles assemblies the runtime cannot find by loading the DLL with the same simple name from the
 * directory of the assembly that contains this code, and returns null when that file is absent.
 * Both handlers are attached to the current AppDomain in the static constructor. The empty Init
 * method exists so that calling it forces that constructor to run exactly once. Diagnostic
 * messages go to the console and/or a file according to _testOutputType, which defaults to None,
 * so no trace is written.
 */
using System;
using System.IO;
using System.Reflection;

namespace PELSANIA.RALSAVEL.DMS.Library.Helpers
{
    static class AssemblyResolver
    {
        [Flags]
        private enum TestOutputType
        {
            None    = 0x0,
            File    = 0x1,
            Console = 0x2,
            All     = 0x3,
        }

        /// <summary>
        /// Set to Console, File or All to trace resolve and load events. File appends to a text
        /// file named after _testOutputName in the root of drive C.
        /// </summary>
        private static TestOutputType _testOutputType = TestOutputType.None;

        private static readonly string _testOutputName = "PELSANIA.RALSAVEL.DMS.Library.Helpers.AssemblyResolver";
        static AssemblyResolver()
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            AppDomain.CurrentDomain.AssemblyLoad += CurrentDomain_AssemblyLoad;
        }

        /// <summary>
        /// The body is empty; the call exists only to trigger the static constructor, which
        /// attaches the handlers.
        /// </summary>
        public static void Init()
        {
        }

        private static string GetAssemblyFileNameWithoutExtension(string assemblyFullName)
        {
            string fileNameWithoutExtension = null;
            if (!string.IsNullOrEmpty(assemblyFullName))
            {
                int indexOfComma = assemblyFullName.IndexOf(',');
                fileNameWithoutExtension = indexOfComma > -1
                    ? indexOfComma > 0 ? assemblyFullName.Substring(0, indexOfComma) : ""
                    : assemblyFullName;
            }
            return fileNameWithoutExtension;
        }

        private static void AppendTestMessage(string testMessage)
        {
            if ((_testOutputType & TestOutputType.Console) == TestOutputType.Console) {
                Console.WriteLine(testMessage);
            }
            if ((_testOutputType & TestOutputType.File) == TestOutputType.File) {
                using (var sw = new StreamWriter($"C:\\{_testOutputName}.txt", true)) {
                    sw.WriteLine(testMessage);
                }
            }
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                // GetExecutingAssembly is this library, not the host process, so probing happens
                // next to the library file.
                Assembly assemblyHoldingResolveEvent = Assembly.GetExecutingAssembly();
                string directoryOfExecutingAssembly = Path.GetDirectoryName(assemblyHoldingResolveEvent.Location);

                string assemblyToResolveFilePath = null;
                string argsFileNameWithoutExtension = GetAssemblyFileNameWithoutExtension(args.Name);
                if (!string.IsNullOrEmpty(argsFileNameWithoutExtension)) {
                    string argsFileNameWithExtension = argsFileNameWithoutExtension + ".dll";
                    assemblyToResolveFilePath = Path.Combine(directoryOfExecutingAssembly, argsFileNameWithExtension);
                }
                // A missing file yields null, which lets the runtime treat the assembly as not
                // found.
                Assembly result = !string.IsNullOrEmpty(assemblyToResolveFilePath)
                    && File.Exists(assemblyToResolveFilePath)
                    ? Assembly.LoadFrom(assemblyToResolveFilePath)
                    : null;

                if (_testOutputType != TestOutputType.None)
                {
                    // This reference check only feeds the diagnostic message; it does not affect
                    // the returned assembly.
                    AssemblyName[] assemblyNames = assemblyHoldingResolveEvent.GetReferencedAssemblies();
                    bool isReferencedAssembly = false;
                    foreach (var assemblyName in assemblyNames)
                    {
                        if (argsFileNameWithoutExtension == GetAssemblyFileNameWithoutExtension(assemblyName.FullName))
                        {
                            isReferencedAssembly = true;
                            break;
                        }
                    }
                    string msg = $"DEBUGGING.*_DllExported - {_testOutputName} - CurrentDomain_AssemblyResolve - args.Name: \"{args.Name}\" " +
                        $"- assemblyToResolveFilePath: \"{assemblyToResolveFilePath}\" - isReferencedAssembly: \"{isReferencedAssembly}\" - found: \"{result != null}\"";
                    AppendTestMessage(msg);
                }
                return result;
            }
            catch (Exception exception)
            {
                if (_testOutputType != TestOutputType.None)
                {
                    string msg = $"DEBUGGING.*_DllExported - {_testOutputName} - CurrentDomain_AssemblyResolve - args.Name: \"{args.Name}\" - Exception: {exception}";
                    AppendTestMessage(msg);
                }
                // Returning null instead of throwing from the handler keeps a probing error
                // reported as an ordinary failed resolution.
                return null;
            }
        }

        /// <summary>
        /// Only writes a trace line for each loaded assembly; it has no effect on loading.
        /// </summary>
        private static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            if (_testOutputType != TestOutputType.None)
            {
                string msg = $"DEBUGGING.*_DllExported - {_testOutputName} - CurrentDomain_AssemblyLoad - args.LoadedAssembly.FullName: \"{args.LoadedAssembly.FullName}\"";
                AppendTestMessage(msg);
            }
        }
    }
}
