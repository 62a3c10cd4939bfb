/*
 * Makes sure the Windows service of a local SQL Server instance is running, but only when the app
 * setting MsSqlServiceHelper.EnsureStartLocalMsSqlServerService is true. It reads the data source
 * from a connection string, splits it into machine and instance name, and stops there if the
 * machine is not this computer. It then looks up the service name in the registry and starts that
 * service. StartService is also usable on its own: it waits out pending states, starts or resumes
 * the service, and blocks until it reports Running.
 */
namespace PELSANIA.RALSAVEL.DMS.Common.DbHelpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data.SqlClient;
    using System.ServiceProcess;
    using Microsoft.Win32;

    using PELSANIA.RALSAVEL.DMS.Common.Helpers;

    public static class MsSqlServiceHelper
    {
        /// <summary>
        /// Keys of the dictionary built from the data source. They are used only inside this class.
        /// </summary>
        private const string MACHINE_NAME_KEY = "MACHINE_NAME_KEY";
        private const string NAMED_INSTANCE_NAME_KEY = "NAMED_INSTANCE_NAME_KEY";

        public static void StartService(string serviceName)
        {
            using (ServiceController sc = new ServiceController(serviceName))
            {
                try
                {
                    // A service that is already starting or resuming is left alone and only waited
                    // on below.
                    if (sc.Status.Equals(ServiceControllerStatus.StartPending) ||
                        sc.Status.Equals(ServiceControllerStatus.ContinuePending))
                    {
                        // do nothing
                    }
                    else
                    {
                        if (sc.Status.Equals(ServiceControllerStatus.StopPending))
                        {
                            // A stop or pause already under way is allowed to finish first, so
                            // Start or Continue is not sent while the service is changing state.
                            sc.WaitForStatus(ServiceControllerStatus.Stopped);
                        }
                        else if (sc.Status.Equals(ServiceControllerStatus.PausePending))
                        {
                            sc.WaitForStatus(ServiceControllerStatus.Paused);
                        }
                        else
                        {
                            // do nothing
                        }

                        if (sc.Status.Equals(ServiceControllerStatus.Stopped))
                        {
                            sc.Start();
                        }
                        else if (sc.Status.Equals(ServiceControllerStatus.Paused))
                        {
                            sc.Continue();
                        }
                        else
                        {
                            // do nothing
                        }
                    }
                    //
                    sc.WaitForStatus(ServiceControllerStatus.Running);
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                    //
                    throw new ApplicationException(
                        String.Format(
                            "Błąd podczas próby uruchomienia usługi Windows \"{2}\".{0}{0}Komunikat wyjątku:{0}{1}",
                            Environment.NewLine,
                            ex.Message,
                            serviceName),
                        ex);
                }
            }
        }

        public static void StartMSSQLServerService(string connectionString)
        {
            bool ensureStartLocalMsSqlServerService = false;
            // Defaults to false, so nothing happens unless the setting is present and true.
            ensureStartLocalMsSqlServerService = NameValueCollectionExtensions.ConfigurationAppSettings.GetBoolean("MsSqlServiceHelper.EnsureStartLocalMsSqlServerService", false);
            if (ensureStartLocalMsSqlServerService)
            {
                string connectionStringDataSource = GetDataSourceFromConnectionString(connectionString);
                Dictionary<string, string> machineAndInstanceNames = GetMachineAndInstanceNameFromConnectionStringDataSource(connectionStringDataSource);
                //
                if (IsLocalMachineName(machineAndInstanceNames[MACHINE_NAME_KEY]))
                {
                    string serviceName = GetSqlServiceNameFromRegistry(machineAndInstanceNames[NAMED_INSTANCE_NAME_KEY]);
                    // A missing registry value leaves the name null, and the start is skipped
                    // without an error.
                    if (!String.IsNullOrEmpty(serviceName))
                    {
                        StartService(serviceName);
                    }
                }
            }
        }

        private static string GetDataSourceFromConnectionString(string connectionString)
        {
            // Throws when the connection string cannot be parsed.
            SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder(connectionString);
            return scsb.DataSource; 
        }

        private static Dictionary<string, string> GetMachineAndInstanceNameFromConnectionStringDataSource(string connectionStringDataSource)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            
            // Splits at the last backslash. Example: "localhost\SQLEXPRESS" gives machine
            // "localhost" and instance "SQLEXPRESS". Without a backslash the whole data source is
            // the machine name and the instance is null, which means the default instance.
            if (connectionStringDataSource.Contains(@"\"))
            {
                int pos = connectionStringDataSource.LastIndexOf(@"\");
                dict[MACHINE_NAME_KEY] = connectionStringDataSource.Substring(0, pos);
                dict[NAMED_INSTANCE_NAME_KEY] = connectionStringDataSource.Substring(pos + 1, connectionStringDataSource.Length - 1 - pos);
            }
            else
            {
                dict[MACHINE_NAME_KEY] = connectionStringDataSource;
                dict[NAMED_INSTANCE_NAME_KEY] = null;
            }

            return dict;
        }

        private static bool IsLocalMachineName(string machineName)
        {
            // Only ".", "localhost" and this computer's name count as local, in any letter case.
            // Any other form of the data source is treated as remote.
            return ".".Equals(machineName, StringComparison.InvariantCultureIgnoreCase) || 
                    "localhost".Equals(machineName, StringComparison.InvariantCultureIgnoreCase) || 
                    Environment.MachineName.Equals(machineName, StringComparison.InvariantCultureIgnoreCase);
        }

        private static string GetSqlServiceNameFromRegistry(string namedInstanceName)
        {
            string serviceName = null;
            string baseKeyName = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\Services\SQL Server";
            // Odczyt nazwy usługi dla domyślnej instancji
            if (String.IsNullOrEmpty(namedInstanceName))
            {
                // Registry.GetValue returns the null default when the value is missing, and
                // returns null when the key itself does not exist.
                serviceName = Microsoft.Win32.Registry.GetValue(baseKeyName, "Name", null) as string;
            }
            // Odczyt nazwy usługi dla nazwanej instancji
            else
            {
                // Appends the instance name to the "LName" value. If that value is missing, the
                // null converts to an empty string and the result is just the instance name.
                serviceName = (Microsoft.Win32.Registry.GetValue(baseKeyName, "LName", null) as string) + namedInstanceName;
            }

            return serviceName;
        }
    }
}
