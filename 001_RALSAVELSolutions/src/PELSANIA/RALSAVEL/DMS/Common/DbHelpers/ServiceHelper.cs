/*
 * Starts Windows services, in particular the local SQL Server service named by a connection
 * string. StartMSSQLServerService runs only when an app setting enables it. It takes the
 * connection string's data source, splits it into machine and instance name, and for the local
 * machine looks up the service name in the registry before handing it to StartService.
 * StartService waits out pending transitions, starts or resumes the service, and blocks until it
 * runs, turning any failure into an ApplicationException.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using Microsoft.Win32;
using System.ServiceProcess;

namespace PELSANIA.RALSAVEL.DMS.Common.DbHelpers
{
    public static class ServiceHelper
    {
        #region StartService

        static public void StartService(string serviceName)
        {
            // The controller is disposed when the method exits, including when the wrapped
            // exception is thrown.
            using (ServiceController service = new ServiceController(serviceName))
            {
                try
                {
                    // only if the service is not starting or resuming do any operation on it
                    if (!service.Status.Equals(ServiceControllerStatus.StartPending)
                        && !service.Status.Equals(ServiceControllerStatus.ContinuePending))
                    {
                        // wait for service to stop if pending stop
                        if (service.Status.Equals(ServiceControllerStatus.StopPending))
                        {
                            // WaitForStatus without a timeout blocks until the status is reached,
                            // so a service stuck in a transition holds this call indefinitely.
                            service.WaitForStatus(ServiceControllerStatus.Stopped);
                        }
                        // wait for service to pause if pending pause
                        else if (service.Status.Equals(ServiceControllerStatus.PausePending))
                        {
                            service.WaitForStatus(ServiceControllerStatus.Paused);
                        }
                        // start the service if the current status is stopped
                        if (service.Status.Equals(ServiceControllerStatus.Stopped))
                        {
                            // Example: a service in StopPending is first waited into Stopped and
                            // then started here; one already Running skips both branches and only
                            // the final wait runs.
                            service.Start();
                        }
                        // continue the service if the current status is paused
                        else if (service.Status.Equals(ServiceControllerStatus.Paused))
                        {
                            service.Continue();
                        }
                    }
                    // wait until the service is started
                    service.WaitForStatus(ServiceControllerStatus.Running);
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                    // The error is logged, then rethrown with the service name and the original
                    // message, keeping the original as the inner exception.
                    throw new ApplicationException(
                        $"Błąd podczas próby uruchomienia usługi Windows \"{serviceName}\".{Environment.NewLine}{Environment.NewLine}Komunikat wyjątku:{Environment.NewLine}{ex.Message}", ex);
                }
            }
        }

        #endregion StartService

        #region StartMSSQLServerService

        public static void StartMSSQLServerService(string connectionString)
        {
            // Off unless the app setting says true; when off, nothing is checked or started.
            bool ensureStartLocalMsSqlServerService = NameValueCollectionExtensions.GetBoolean(NameValueCollectionExtensions.ConfigurationAppSettings, "ServiceHelper.EnsureStartLocalMsSqlServerService", false);
            if (ensureStartLocalMsSqlServerService)
            {
                string dataSource = GetDataSourceFromConnectionString(connectionString);
                Dictionary<string, string> machineAndInstanceNameFromConnectionStringDataSource = GetMachineAndInstanceNameFromConnectionStringDataSource(dataSource);
                // Remote servers are skipped; only services on this machine can be started here.
                bool isLocalMachineName = IsLocalMachineName(machineAndInstanceNameFromConnectionStringDataSource[ServiceHelper.MACHINE_NAME_KEY]);
                if (isLocalMachineName)
                {
                    string sqlServiceNameFromRegistry = GetSqlServiceNameFromRegistry(machineAndInstanceNameFromConnectionStringDataSource[ServiceHelper.NAMED_INSTANCE_NAME_KEY]);
                    // A null or empty name from the registry means no service is started and no
                    // error is raised.
                    if (!string.IsNullOrEmpty(sqlServiceNameFromRegistry))
                    {
                        ServiceHelper.StartService(sqlServiceNameFromRegistry);
                    }
                }
            }
        }

        static private string GetDataSourceFromConnectionString(string connectionString)
        {
            SqlConnectionStringBuilder sqlConnectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
            return sqlConnectionStringBuilder.DataSource;
        }

        static private Dictionary<string, string> GetMachineAndInstanceNameFromConnectionStringDataSource(string connectionStringDataSource)
        {
            // Keys are matched ignoring case.
            Dictionary<string, string> dictionary = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            // Splits at the last backslash: ".\SQLEXPRESS" gives machine "." and instance
            // "SQLEXPRESS", while "localhost" gives machine "localhost" and a null instance.
            if (connectionStringDataSource.Contains("\\"))
            {
                int lastIndexOfBackslash = connectionStringDataSource.LastIndexOf("\\");
                dictionary[ServiceHelper.MACHINE_NAME_KEY] = connectionStringDataSource.Substring(0, lastIndexOfBackslash);
                dictionary[ServiceHelper.NAMED_INSTANCE_NAME_KEY] = connectionStringDataSource.Substring(lastIndexOfBackslash + 1, connectionStringDataSource.Length - 1 - lastIndexOfBackslash);
            }
            else
            {
                dictionary[ServiceHelper.MACHINE_NAME_KEY] = connectionStringDataSource;
                dictionary[ServiceHelper.NAMED_INSTANCE_NAME_KEY] = null;
            }
            return dictionary;
        }

        static private bool IsLocalMachineName(string machineName)
        {
            // Only ".", "localhost" and this computer's name count as local, all compared ignoring
            // case; any other spelling of the local machine is treated as remote.
            return ".".Equals(machineName, StringComparison.InvariantCultureIgnoreCase) || "localhost".Equals(machineName, StringComparison.InvariantCultureIgnoreCase) || Environment.MachineName.Equals(machineName, StringComparison.InvariantCultureIgnoreCase);
        }

        private static string GetSqlServiceNameFromRegistry(string namedInstanceName)
        {
            string result = null;
            string text = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\Services\SQL Server";
            if (string.IsNullOrEmpty(namedInstanceName))
            {
                // Default instance: the service name is the registry value "Name" under this key;
                // Registry.GetValue returns null when the key does not exist.
                result = (Registry.GetValue(text, "Name", null) as string);
            }
            else
            {
                string text2 = Registry.GetValue(text, "LName", null) as string;
                // Named instance: the "LName" value is a prefix to the instance name; if the value
                // is missing, null concatenates as empty and the instance name alone is returned.
                result = text2 + namedInstanceName;
            }
            return result;
        }

        #region consts

        private const string MACHINE_NAME_KEY = "MACHINE_NAME_KEY";
        private const string NAMED_INSTANCE_NAME_KEY = "NAMED_INSTANCE_NAME_KEY";

        #endregion consts

        #endregion StartMSSQLServerService
    }
}
