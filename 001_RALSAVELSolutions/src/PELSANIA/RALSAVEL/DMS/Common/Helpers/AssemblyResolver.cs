/*
 * Hooks the application domain's assembly resolve and load events once, from the static
 * constructor that Init triggers. When the runtime cannot find an assembly, the handler takes the
 * simple name from the requested full name. It then loads a matching .dll from the folder of the
 * assembly holding this class, if that file exists. Diagnostic messages are written only when
 * _testOutputType is not None, to the console, a file, or both.
 */
using System;
using System.IO;
using System.Reflection;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    public static class AssemblyResolver
    {
        [Flags]
        private enum TestOutputType
        {
            None = 0x0,
            File = 0x1,
            Console = 0x2,
            All = 0x3
        }
        /// <summary>
        /// Fixed at None, which turns off all diagnostic output; the flag values pick console, file
        /// or both.
        /// </summary>
        private static TestOutputType _testOutputType = TestOutputType.None;
        private static readonly string _testOutputName = typeof(AssemblyResolver).FullName;

        static AssemblyResolver()
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            AppDomain.CurrentDomain.AssemblyLoad += CurrentDomain_AssemblyLoad;
        }

        public static void Init()
        {
            //Wymuszenie wykonania konstruktora statycznego
        }

        private static string GetAssemblyFileNameWithoutExtension(string assemblyFullName)
        {
            string returnValue = null;
            if (!String.IsNullOrEmpty(assemblyFullName))
            {
                int commaPosition = assemblyFullName.IndexOf(',');
                returnValue = (commaPosition > -1) ? ((commaPosition > 0) ? assemblyFullName.Substring(0, commaPosition) : String.Empty) : assemblyFullName;
            }
            return returnValue;
        }

        private static void AppendTestMessage(string testMessage)
        {
            if ((_testOutputType & TestOutputType.Console) == TestOutputType.Console)
            {
                Console.WriteLine(testMessage);
            }
            if ((_testOutputType & TestOutputType.File) == TestOutputType.File)
            {
                // Appends to a text file at the root of drive C named after this class's full
                // name, opening and closing it for each message.
                using (StreamWriter streamWriter = new StreamWriter(String.Format(@"C:\{0}.txt", _testOutputName), true))
                {
                    streamWriter.WriteLine(testMessage);
                }
            }
        }
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                // Looks beside the assembly holding this resolver, not beside the process
                // executable.
                string executingAssemblyDirectoryPath = Path.GetDirectoryName(executingAssembly.Location);
                string assemblyToResolveFilePath = null;
                string referencedAssemblyName = GetAssemblyFileNameWithoutExtension(args.Name);
                if (!String.IsNullOrEmpty(referencedAssemblyName))
                {
                    string dllFileName = referencedAssemblyName + ".dll";
                    assemblyToResolveFilePath = Path.Combine(executingAssemblyDirectoryPath, dllFileName);
                }
                // Null tells the runtime that this handler could not supply the assembly, which is
                // the result when no name was found or the file is absent.
                Assembly returnValue = string.IsNullOrEmpty(assemblyToResolveFilePath) || !File.Exists(assemblyToResolveFilePath) ? null : Assembly.LoadFrom(assemblyToResolveFilePath);
                if (_testOutputType != TestOutputType.None)
                {
                    // For diagnostics only: checks whether the requested name is among this
                    // assembly's direct references.
                    AssemblyName[] referencedAssemblies = executingAssembly.GetReferencedAssemblies();
                    bool isReferencedAssembly = false;
                    foreach (AssemblyName assemblyName in referencedAssemblies)
                    {
                        if (referencedAssemblyName == GetAssemblyFileNameWithoutExtension(assemblyName.FullName))
                        {
                            isReferencedAssembly = true;
                            break;
                        }
                    }
                    string testMessage = String.Format("DEBUGGING.*_DllExported - {0} - CurrentDomain_AssemblyResolve - args.Name: \"{1}\" - assemblyToResolveFilePath: \"{2}\" - isReferencedAssembly: \"{3}\" - found: \"{4}\"", _testOutputName, args.Name, assemblyToResolveFilePath, isReferencedAssembly, returnValue != null);
                    AppendTestMessage(testMessage);
                }
                return returnValue;
            }
            catch (Exception ex)
            {
                if (_testOutputType != TestOutputType.None)
                {
                    string testMessage = String.Format("DEBUGGING.*_DllExported - {0} - CurrentDomain_AssemblyResolve - args.Name: \"{1}\" - Exception: {2}", _testOutputName, args.Name, ex);
                    AppendTestMessage(testMessage);
                }
                // Any exception is caught and null returned, so a failed lookup reads as not
                // found.
                return null;
            }
        }
        private static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            if (_testOutputType != TestOutputType.None)
            {
                string testMessage = String.Format("DEBUGGING.*_DllExported - {0} - CurrentDomain_AssemblyLoad - args.LoadedAssembly.FullName: \"{1}\"", _testOutputName, args.LoadedAssembly.FullName);
                AppendTestMessage(testMessage);
            }
        }
    }
}
