/*
 * Hooks the current AppDomain so that an assembly the runtime cannot find is looked for as a .dll
 * in the folder of this assembly's own file and loaded from there. The static constructor attaches
 * both handlers, so callers only need to touch the class, for example through the empty Init,
 * before such loads happen. Diagnostic output from both handlers is gated by one flag field.
 */
using System;
using System.IO;
using System.Reflection;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Helpers
{
    internal static class AssemblyResolver
    {
        #region Fields (2) 

        /// <summary>
        /// Flag set choosing where diagnostic messages go; while it is None, both handlers skip all
        /// reporting, including the referenced-assembly scan.
        /// </summary>
        private static TestOutputType _testOutputType = TestOutputType.None;
        /// <summary>
        /// Full type name, used both as a tag inside each message and as the name of the diagnostic
        /// file.
        /// </summary>
        private static readonly string _testOutputName;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Runs once per AppDomain before the first use of any static member, so the handlers are
        /// attached exactly once no matter how often Init is called.
        /// </summary>
        static AssemblyResolver()
        {
            _testOutputName = typeof(AssemblyResolver).FullName;

            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            AppDomain.CurrentDomain.AssemblyLoad += CurrentDomain_AssemblyLoad;
        }

        #endregion Constructors 

        #region Methods (5) 

        // Public Methods (1) 

        public static void Init()
        {
        }

        // Private Methods (4) 

        private static string GetAssemblyFileNameWithoutExtension(string assemblyFullName)
        {
            string assemblyFileNameWithoutExtension = null;
            if (!string.IsNullOrEmpty(assemblyFullName))
            {
                int assemblyFileNameEndingIndex = assemblyFullName.IndexOf(',');
                assemblyFileNameWithoutExtension = assemblyFileNameEndingIndex > -1 ? assemblyFileNameEndingIndex > 0 ? assemblyFullName.Substring(0, assemblyFileNameEndingIndex) : "" : assemblyFullName;
            }
            return assemblyFileNameWithoutExtension;
        }

        private static void AppendTestMessage(string testMessage) {
            if ((_testOutputType & TestOutputType.Console) == TestOutputType.Console) {
                Console.WriteLine(testMessage);
            }
            if ((_testOutputType & TestOutputType.File) == TestOutputType.File) {
                // Opens in append mode and disposes the writer after each message, so every call
                // adds one line to a text file in the root of drive C named after this type's full
                // name.
                using (StreamWriter streamWriter = new StreamWriter(string.Format(@"C:\{0}.txt", _testOutputName), true)) {
                    streamWriter.WriteLine(testMessage);
                }
            }
        }

        /// <summary>
        /// Returning null tells the runtime this handler could not supply the assembly, so
        /// resolution fails as it normally would; any exception, for example from LoadFrom on a
        /// file that is not a valid assembly, is caught and also turned into null.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                Assembly assemblyExecutingAssembly = Assembly.GetExecutingAssembly();

                string assemblyDirectoryFolder = Path.GetDirectoryName(assemblyExecutingAssembly.Location);
                string assemblyToResolveFilePath = null;

                string assemblyNameToResolveFileNameWithoutExtension = GetAssemblyFileNameWithoutExtension(args.Name);
                if (!string.IsNullOrEmpty(assemblyNameToResolveFileNameWithoutExtension))
                {
                    string fileNameWithExtension = assemblyNameToResolveFileNameWithoutExtension + ".dll";
                    assemblyToResolveFilePath = Path.Combine(assemblyDirectoryFolder, fileNameWithExtension);
                }

                // Loads only when a simple name was found and the file exists; e.g. a request for
                // "Foo.Bar, Version=..." probes "Foo.Bar.dll" in this assembly's folder.
                Assembly assemblyResolved = (!string.IsNullOrEmpty(assemblyToResolveFilePath) && File.Exists(assemblyToResolveFilePath)) ? Assembly.LoadFrom(assemblyToResolveFilePath) : null;

                if (_testOutputType != TestOutputType.None) {
                    // The reference scan only feeds the diagnostic message and has no effect on
                    // the returned assembly.
                    var referencedAssemblyNameList = assemblyExecutingAssembly.GetReferencedAssemblies();
                    bool isReferencedAssembly = false;
                    foreach (var referencedAssembly in referencedAssemblyNameList) {
                        if (assemblyNameToResolveFileNameWithoutExtension == GetAssemblyFileNameWithoutExtension(referencedAssembly.FullName)) {
                            isReferencedAssembly = true;
                            break;
                        }
                    }
                    string testMessage = string.Format("DEBUGGING Win32Test - {0} - CurrentDomain_AssemblyResolve - args.Name: \"{1}\" - assemblyToResolveFilePath: \"{2}\" - isReferencedAssembly: \"{3}\" - found: \"{4}\"", _testOutputName, args.Name, assemblyToResolveFilePath, isReferencedAssembly, assemblyResolved != null);
                    AppendTestMessage(testMessage);
                }

                return assemblyResolved;
            }
            catch (Exception exception)
            {
                if (_testOutputType != TestOutputType.None) {
                    string testMessage = string.Format("DEBUGGING Win32Test - {0} - CurrentDomain_AssemblyResolve - args.Name: \"{1}\" - Exception: {2}", _testOutputName, args.Name, exception);
                    AppendTestMessage(testMessage);
                }

                return null;
            }
        }

        private static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            if (_testOutputType != TestOutputType.None) {
                string testMessage = string.Format("DEBUGGING Win32Test - {0} - CurrentDomain_AssemblyLoad - args.LoadedAssembly.FullName: \"{1}\"", _testOutputName, args.LoadedAssembly.FullName);
                AppendTestMessage(testMessage);
            }
        }

        #endregion Methods 

        /// <summary>
        /// Bit flags so File and Console can be combined; All (3) enables both targets at once.
        /// </summary>
        [Flags]        
        private enum TestOutputType
        {
            None = 0,
            File = 1,
            Console = 2,
            All = File | Console,
        }
    }
}
