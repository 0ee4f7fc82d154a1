/*
 * Reports on the "sqlcba" Windows service: the account it runs under, read from its registry key,
 * and whether the service control manager lists it. Both static methods share only the service
 * name and catch every exception, returning an empty string or false.
 */
using System;
using System.ServiceProcess;
using Microsoft.Win32;

namespace TalreRix.GuiTool.Engine
{
    internal class AgentProperties
    {
        public static readonly String ServiceName = "sqlcba";
        
        /// <summary>
        /// Returns user name this service was installed under
        /// </summary>
        /// <returns>User name</returns>
        public static string FindServiceUser()
        {
            try
            {
                // Read data from registry
                using (RegistryKey serviceStorageKey = Registry.LocalMachine.OpenSubKey(String.Format(@"SYSTEM\CurrentControlSet\services\{0}", ServiceName)))
                {
                    // A missing service key makes OpenSubKey return null, so this line throws and
                    // the catch returns an empty string; a value that is not a string also ends
                    // there.
                    String userValue = (String)serviceStorageKey.GetValue("ObjectName", String.Empty);
                    if (userValue.Equals("LocalSystem", StringComparison.InvariantCultureIgnoreCase))
                        return @"NT AUTHORITY\SYSTEM";
                    if (userValue.Equals("NetworkService", StringComparison.InvariantCultureIgnoreCase))
                        return @"NT AUTHORITY\NETWORK SERVICE";
                    if (userValue.Equals("LocalService", StringComparison.InvariantCultureIgnoreCase))
                        return @"NT AUTHORITY\LocalService";

                    return userValue;
                }
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Returns true if SQLCloudBackupService installed in system
        /// </summary>
        /// <returns></returns>
        public static bool IsServiceInstalled()
        {
            try
            {
                ServiceController[] scServices = ServiceController.GetServices();

                foreach (ServiceController item in scServices)
                {
                    // This comparison is ordinal and case-sensitive, unlike the registry lookup.
                    if (item.ServiceName == ServiceName)
                        return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
