/*
 * Hooks the current AppDomain's AssemblyResolve and AssemblyLoad events in a static constructor.
 * When the runtime cannot find an assembly, it is loaded from the directory of this assembly by
 * its simple name plus ".dll". Init has an empty body, and calling it only forces the type
 * initializer to run, so both handlers are registered once. Diagnostic output to the console, a
 * file, or both is governed by _testOutputType. With its value of None, every diagnostic block is
 * skipped.
 */
using System;
using System.IO;
using System.Reflection;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers
{
    internal static class AssemblyResolver
    {
        #region Testowanie
        /// <summary>
        /// The values are bit flags, and All (3) equals File | Console (1 | 2).
        /// </summary>
        [Flags]
        private enum TestOutputType
        {
            None = 0,
            File = 1,
            Console = 2,
            All = 3
        }

        /// <summary>
        /// With None, both AppendTestMessage branches and all diagnostic blocks in the handlers are
        /// skipped.
        /// </summary>
        private static TestOutputType _testOutputType = TestOutputType.None;
        private static readonly string _testOutputName = "PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers.AssemblyResolver";
        #endregion

        #region Inicjacja
        /// <summary>
        /// The static constructor runs once per AppDomain, before the first static member access,
        /// so the handlers are never added twice.
        /// </summary>
        static AssemblyResolver()
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);
        }

        public static void Init()
        {
        } 
        #endregion

        private static string GetAssemblyFileNameWithoutExtension(string assemblyFullName)
        {
            string result = null;
            if (!string.IsNullOrEmpty(assemblyFullName))
            {
                int index = assemblyFullName.IndexOf(',');
                result = (index > -1 ? (index > 0 ? assemblyFullName.Substring(0, index) : string.Empty) : assemblyFullName);
            }
            return result;
        }

        #region Testowanie
        private static void AppendTestMessage(string testMessage)
        {
            if ((_testOutputType & TestOutputType.Console) == TestOutputType.Console)
            {
                Console.WriteLine(testMessage);
            }
            if ((_testOutputType & TestOutputType.File) == TestOutputType.File)
            {
                // The second argument opens the file in append mode, so every message adds a line
                // to one file named after _testOutputName.
                using (var sw = new StreamWriter(string.Format("C:\\{0}.txt", _testOutputName), true))
                {
                    sw.WriteLine(testMessage);
                }
            }
        } 
        #endregion

        /// <summary>
        /// Only the simple name is used, so version, culture and key are ignored when matching the
        /// file. Returning null leaves the assembly unresolved.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                string executingAssemblyPath = Path.GetDirectoryName(executingAssembly.Location);

                string assemblyToResolveFilePath = null;
                string assemblyToResolveFileNameWithoutExtension = GetAssemblyFileNameWithoutExtension(args.Name);
                if (!string.IsNullOrEmpty(assemblyToResolveFileNameWithoutExtension))
                {
                    string assemblyToResolveFileName = assemblyToResolveFileNameWithoutExtension + ".dll";
                    assemblyToResolveFilePath = Path.Combine(executingAssemblyPath, assemblyToResolveFileName);
                }

                // LoadFrom is called only if the file exists; otherwise the handler returns null.
                Assembly result = (!string.IsNullOrEmpty(assemblyToResolveFilePath) && File.Exists(assemblyToResolveFilePath) ? Assembly.LoadFrom(assemblyToResolveFilePath) : null);

                #region Testowanie
                if (_testOutputType != TestOutputType.None)
                {
                    // Checks whether the requested name matches a direct reference of this
                    // assembly, for the diagnostic message only. It does not change the result.
                    AssemblyName[] referencedAssemblies = executingAssembly.GetReferencedAssemblies();
                    bool isReferencedAssembly = false;
                    foreach(AssemblyName referencedAssembly in referencedAssemblies)
                    {
                        if (assemblyToResolveFileNameWithoutExtension == GetAssemblyFileNameWithoutExtension(referencedAssembly.FullName))
                        {
                            isReferencedAssembly = true;
                            break;
                        }
                    }
                    string testMessage = string.Format("DEBUGGING.*_DllExported - {0} - CurrentDomain_AssemblyResolve - args.Name: \"{1}\" - assemblyToResolveFilePath: \"{2}\" - isReferencedAssembly: \"{3}\" - found: \"{4}\"", _testOutputName, args.Name, assemblyToResolveFilePath, isReferencedAssembly, result != null);
                    AppendTestMessage(testMessage);
                } 
                #endregion

                return result;
            }
            catch(Exception ex)
            {
                #region Testowanie
                if (_testOutputType != TestOutputType.None)
                {
                    string testMessage = string.Format("DEBUGGING.*_DllExported - {0} - CurrentDomain_AssemblyResolve - args.Name: \"{1}\" - Exception: {2}", _testOutputName, args.Name, ex);
                    AppendTestMessage(testMessage);
                } 
                #endregion

                // Any exception during lookup or loading is swallowed here and turned into an
                // unresolved result.
                return null;
            }
        }

        /// <summary>
        /// Has an effect only when diagnostics are enabled; it then records the full name of every
        /// assembly loaded.
        /// </summary>
        private static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            #region Testowanie
            if (_testOutputType != TestOutputType.None)
            {
                string testMessage = string.Format("DEBUGGING.*_DllExported - {0} - CurrentDomain_AssemblyLoad - args.LoadedAssembly.FullName: \"{1}\"", _testOutputName, args.LoadedAssembly.FullName);
                AppendTestMessage(testMessage);
            } 
            #endregion
        }
    }
}
