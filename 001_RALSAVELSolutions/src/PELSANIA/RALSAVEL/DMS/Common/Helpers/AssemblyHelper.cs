/*
 * Reads descriptive attributes from the entry assembly, or from the executing assembly when there
 * is no entry assembly, and builds display texts such as titles, version descriptions and a help
 * caption. Most properties read their value once and cache it in a static field, with null meaning
 * not yet read, so it stays fixed for the process. The static constructor starts AssemblyResolver
 * before any member runs. Other methods return an assembly's folder or make it the current
 * directory.
 */
using System;
using System.IO;
using System.Reflection;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    public static class AssemblyHelper
    {
        private static string defaultTitle = null;
        private static string aboutTitle = null;
        private static string assemblyTitle = null;
        private static string assemblyCompany = null;
        private static string assemblyDescription = null;
        private static string assemblyFileVersion = null;
        private static string assemblyInformationalVersion = null;
        private static string assemblyCopyright = null;
        private static string mainHelpPDFFilePath = null;
        private static string mainHelpPDFText = null;

        static AssemblyHelper()
        {
            // Touching AssemblyResolver runs its static constructor, which hooks the resolve
            // handlers before any member of this class is used.
            AssemblyResolver.Init();
        }

        public static string SetCallingAssemblyDirectoryAsCurrentDirectory()
        {
            // The calling assembly is taken here, so it is the assembly of the code that called
            // this method.
            Assembly assembly = System.Reflection.Assembly.GetCallingAssembly();
            string directoryPath = SetAssemblyDirectoryAsCurrentDirectory(assembly);
            return directoryPath;
        }

        public static string SetAssemblyDirectoryAsCurrentDirectory(System.Reflection.Assembly assembly)
        {
            string directoryPath = PathHelper.GetAssemblyDirectoryPath(assembly);
            // Changes the current directory for the whole process, not only the calling thread.
            Directory.SetCurrentDirectory(directoryPath);
            return directoryPath;
        }

        public static string GetCallingAssemblyDirectoryPath()
        {
            string returnValue = PathHelper.GetAssemblyDirectoryPath(System.Reflection.Assembly.GetCallingAssembly());
            return returnValue;
        }

        public static Assembly GetAssembly()
        {
            // GetEntryAssembly returns null when there is no managed entry point, such as when
            // hosted by unmanaged code; the assembly holding this class is used then.
            Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
            if (assembly == null)
            {
                assembly = System.Reflection.Assembly.GetExecutingAssembly();
            }
            return assembly;
        }

        public static string GetAssemblyVersion(Assembly assembly)
        {
            string returnValue = null;
            if (assembly != null)
            {
                AssemblyName assemblyName = assembly.GetName();
                returnValue = String.Format("{0} {1}", assemblyName.Name, assemblyName.Version);
            }
            return returnValue;
        }

        public static string DefaultTitle
        {
            get
            {
                if (defaultTitle == null)
                {
                    // Turns a null or empty AssemblyTitle into an empty string, so this never
                    // returns null.
                    defaultTitle = String.IsNullOrEmpty(AssemblyTitle) ? "" : AssemblyTitle;
                }
                return defaultTitle;
            }
        }
        public static string AboutTitle
        {
            get
            {
                if (aboutTitle == null)
                {
                    // Appends a fixed suffix to DefaultTitle and caches the result.
                    aboutTitle = String.Format("{0} - Informacje", DefaultTitle);
                }
                return aboutTitle;
            }
        }
        public static string AssemblyTitle
        {
            get
            {
                // If the assembly or its title attribute is missing, the field stays null, so the
                // lookup repeats on each read and null is returned. DefaultTitle and
                // MainHelpPDFText check for null or empty.
                if (assemblyTitle == null)
                {
                    Assembly assembly = GetAssembly();
                    if (assembly != null)
                    {
                        AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)AssemblyTitleAttribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));
                        if (titleAttribute != null)
                        {
                            assemblyTitle = String.IsNullOrEmpty(titleAttribute.Title) ? string.Empty : titleAttribute.Title;
                        }
                    }
                }
                return assemblyTitle;
            }

        }
        public static string AssemblyCompany
        {
            get
            {
                if (assemblyCompany == null)
                {
                    AssemblyCompanyAttribute companyAttribute = (AssemblyCompanyAttribute)AssemblyCompanyAttribute.GetCustomAttribute(GetAssembly(), typeof(AssemblyCompanyAttribute));
                    assemblyCompany = String.IsNullOrEmpty(companyAttribute.Company) ? string.Empty : companyAttribute.Company;
                }
                return assemblyCompany;
            }

        }
        public static string AssemblyDescription
        {
            get
            {
                if (assemblyDescription == null)
                {
                    AssemblyDescriptionAttribute descriptiontAttribute = (AssemblyDescriptionAttribute)AssemblyDescriptionAttribute.GetCustomAttribute(GetAssembly(), typeof(AssemblyDescriptionAttribute));
                    assemblyDescription = String.IsNullOrEmpty(descriptiontAttribute.Description) ? string.Empty : descriptiontAttribute.Description;
                }
                return assemblyDescription;
            }
        }

        public static string AssemblyFileVersion
        {
            get
            {
                if (assemblyFileVersion == null)
                {
                    AssemblyFileVersionAttribute fileVersionAttribute = (AssemblyFileVersionAttribute)AssemblyFileVersionAttribute.GetCustomAttribute(GetAssembly(), typeof(AssemblyFileVersionAttribute));
                    assemblyFileVersion = String.IsNullOrEmpty(fileVersionAttribute.Version) ? string.Empty : fileVersionAttribute.Version;
                }
                return assemblyFileVersion;
            }

        }
        public static string AssemblyInformationalVersion
        {
            get
            {
                if (assemblyInformationalVersion == null)
                {
                    // Uses as with a null check, so a missing attribute or a null informational
                    // version ends as an empty string instead of an exception.
                    AssemblyInformationalVersionAttribute informationalVersionAttribute = AssemblyInformationalVersionAttribute.GetCustomAttribute(GetAssembly(), typeof(AssemblyInformationalVersionAttribute)) as AssemblyInformationalVersionAttribute;
                    if (informationalVersionAttribute != null)
                    {
                        assemblyInformationalVersion = informationalVersionAttribute.InformationalVersion;
                    }
                    if (assemblyInformationalVersion == null)
                    {
                        assemblyInformationalVersion = string.Empty;
                    }
                }
                return assemblyInformationalVersion;
            }

        }
        public static DateTime? GetAssemblyInformationalVersionDate(string assemblyInformationalVersion)
        {
            DateTime? returnValue = null;
            if (!String.IsNullOrEmpty(assemblyInformationalVersion))
            {
                // Parses the whole informational version as a date, passing null as the second
                // argument; null or empty input returns null without parsing.
                returnValue = Strings.GetNullableDateTime(assemblyInformationalVersion, null);
            }
            return returnValue;
        }
        public static string GetAssemblyInformationalVersionDateDescriptionSuffix(string assemblyInformationalVersion)
        {
            DateTime? informationalVersionDate = GetAssemblyInformationalVersionDate(assemblyInformationalVersion);
            // Gives a fixed text followed by the formatted date when the version parses as a date,
            // otherwise null, which String.Format renders as nothing.
            string returnValue = informationalVersionDate.HasValue ? String.Format(" z dnia {0}", Strings.ToInvariantCultureDateString(informationalVersionDate)) : null;
            return returnValue;
        }
        public static string GetAssemblyTitleAndFileVersionDescription()
        {
            return String.Format("{0} - {1}", AssemblyTitle, GetAssemblyFileVersionDescription());
        }

        public static string GetAssemblyFileVersionDescription()
        {
            string assemblyFileVersion = AssemblyFileVersion;
            string assemblyInformationalVersion = AssemblyInformationalVersion;
            return String.Format("Wersja {0}{1}", assemblyFileVersion, GetAssemblyInformationalVersionDateDescriptionSuffix(assemblyInformationalVersion));
        }

        public static string GetEnvironmentVersionDescription()
        {
            // Reports the version of the runtime running the process, from Environment.Version.
            return String.Format("Microsoft .NET Framework - Wersja {0}", Environment.Version);
        }
        public static string AssemblyCopyright
        {
            get
            {
                if (assemblyCopyright == null)
                {
                    AssemblyCopyrightAttribute copyrightAttribute = (AssemblyCopyrightAttribute)AssemblyCopyrightAttribute.GetCustomAttribute(GetAssembly(), typeof(AssemblyCopyrightAttribute));
                    assemblyCopyright = String.IsNullOrEmpty(copyrightAttribute.Copyright) ? string.Empty : copyrightAttribute.Copyright;
                }
                return assemblyCopyright;
            }
        }
        public static string MainHelpPDFFilePath
        {
            get
            {
                if (mainHelpPDFFilePath == null)
                {
                    // Resolved from the mainHelpPDFFilePath setting with true as the second
                    // argument. A null result is not cached, so it is looked up again on the next
                    // read.
                    mainHelpPDFFilePath = PathHelper.GetAppSettingFullPath("mainHelpPDFFilePath", true);
                }
                return mainHelpPDFFilePath;
            }
        }
        public static string MainHelpPDFText
        {
            get
            {
                if (mainHelpPDFText == null)
                {
                    // With a null or empty AssemblyTitle, the null argument renders as nothing and
                    // only the fixed word remains; otherwise the title and a dash come first.
                    mainHelpPDFText = String.Format("{0}Pomoc", String.IsNullOrEmpty(AssemblyTitle) ? null : AssemblyTitle + " - ");
                }
                return mainHelpPDFText;
            }
        }
    }
}
