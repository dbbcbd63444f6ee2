/*
 * Reads the identity of the local machine and user: user name, host name, domain, a MAC address
 * and an IP address. Each method catches its own exceptions, logs them through
 * ErrorLogging.EventLogging and returns a fixed fallback text. Callers therefore never see an
 * exception but must recognise those fallback values. GetIPAddress depends on GetMachineName and
 * resolves the host name it returns.
 */
using System;
using System.Management;
using System.Net;

namespace NeedfulThings
{
    public static class Networking
    {
        /// <summary>
        /// Gets the Logged In User Name. Only When in a Domain or in Workgroup
        /// </summary>
        /// <returns>string</returns>
        public static string GetLoggedInUserName()
        {
            try
            {
                if (System.Windows.Forms.SystemInformation.Network == true)
                {
                    System.Security.Principal.WindowsPrincipal adminPrincipal0 =
                                    new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent());
                    return adminPrincipal0.Identity.Name.ToString();
                }
                else
                    return System.Windows.Forms.SystemInformation.UserName;                
            }
            catch (System.Exception exc)
            {
                System.Diagnostics.StackTrace StackTrace = new System.Diagnostics.StackTrace(true);
                string LoggingDescriptionString = "Function: " + StackTrace.GetFrame(0).GetMethod().ToString() +
                                                  "in File: " + StackTrace.GetFrame(0).GetFileName() +
                                                  " in Line: " + StackTrace.GetFrame(0).GetFileLineNumber();
                ErrorLogging.EventLogging.WriteEventLog(LoggingDescriptionString + " failed...\n",
                                                            System.Reflection.Assembly.GetExecutingAssembly(),
                                                            exc, System.Diagnostics.EventLogEntryType.Error);
            }
            // Reached only after a logged failure, where an empty string stands for an unknown
            // user.
            return "";
        }
        /// <summary>
        /// Gets Machine Name
        /// </summary>
        /// <returns>Machine Name</returns>
        public static string GetMachineName()
        {
            string strHostName = "Unknown Machine";
            try
            {
                byte[] ipBytes = new byte[4];
                ipBytes[0] = 127;
                ipBytes[3] = 1;
                strHostName = Dns.GetHostEntry(new IPAddress(ipBytes)).HostName;
            }
            catch (System.Exception exc)
            {
                System.Diagnostics.StackTrace StackTrace = new System.Diagnostics.StackTrace(true);
                string LoggingDescriptionString = "Function: " + StackTrace.GetFrame(0).GetMethod().ToString() +
                                                  "in File: " + StackTrace.GetFrame(0).GetFileName() +
                                                  " in Line: " + StackTrace.GetFrame(0).GetFileLineNumber();
                ErrorLogging.EventLogging.WriteEventLog(LoggingDescriptionString + " failed...\n",
                                                            System.Reflection.Assembly.GetExecutingAssembly(),
                                                            exc, System.Diagnostics.EventLogEntryType.Error);
            }
            return strHostName;
        }
        /// <summary>
        /// Name of the Domain. Only when in domain
        /// </summary>
        /// <returns>string</returns>
        public static string GetDomainName()
        {
            try
            {
                // Without a network connection, or after a failure, "n/a" is returned instead of a
                // domain.
                if (System.Windows.Forms.SystemInformation.Network == true)
                {
                    return System.Environment.UserDomainName;
                }
            }
            catch (System.Exception exc)
            {
                System.Diagnostics.StackTrace StackTrace = new System.Diagnostics.StackTrace(true);
                string LoggingDescriptionString = "Function: " + StackTrace.GetFrame(0).GetMethod().ToString() +
                                                  "in File: " + StackTrace.GetFrame(0).GetFileName() +
                                                  " in Line: " + StackTrace.GetFrame(0).GetFileLineNumber();
                ErrorLogging.EventLogging.WriteEventLog(LoggingDescriptionString + " failed...\n",
                                                            System.Reflection.Assembly.GetExecutingAssembly(),
                                                            exc, System.Diagnostics.EventLogEntryType.Error);
            }                
            return "n/a";
        }
        /// <summary>
        /// Gets MAC Address that can be used to identify an EAI-Client.
        /// </summary>
        /// <returns>string</returns>
        public static string GetMACAddress()
        {
            string strMacAddress = String.Empty;
            try
            {
                if (System.Windows.Forms.SystemInformation.Network == true)
                {
                    // Queries WMI for every Win32_NetworkAdapter instance and takes the first one,
                    // in WMI's enumeration order, that reports a non-empty MacAddress. Adapters
                    // without one are skipped.
                    ManagementClass managementClassToReturn = new ManagementClass("Win32_NetworkAdapter");
                    if (managementClassToReturn != null)
                    {
                        ManagementObjectCollection moc = managementClassToReturn.GetInstances();
                        foreach (ManagementObject mo in moc)
                        {
                            if (mo != null)
                            {
                                if (mo["MacAddress"] != null)
                                    strMacAddress = mo["MacAddress"].ToString();
                                if (strMacAddress != String.Empty)
                                    break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                System.Diagnostics.StackTrace StackTrace = new System.Diagnostics.StackTrace(true);
                string LoggingDescriptionString = "Function: " + StackTrace.GetFrame(0).GetMethod().ToString() +
                                                  "in File: " + StackTrace.GetFrame(0).GetFileName() +
                                                  " in Line: " + StackTrace.GetFrame(0).GetFileLineNumber();
                ErrorLogging.EventLogging.WriteEventLog(LoggingDescriptionString + " failed...\n",
                                                            System.Reflection.Assembly.GetExecutingAssembly(),
                                                            exc, System.Diagnostics.EventLogEntryType.Error);
            }               
	        // With no network, no adapter reporting an address, or a failure, the all-FF value is
	        // returned, so the result is never empty.
	        if (strMacAddress == String.Empty)
	        {
		        strMacAddress = "FF-FF-FF-FF-FF-FF";
	        }
            return strMacAddress;
        }
        /// <summary>
        /// Gets IP-Adresse
        /// </summary>
        /// <returns>string</returns>
        public static string GetIPAddress()
        {
            string strIPAddress = "255.255.255.255";
            try
            {
                // If GetMachineName fell back to "Unknown Machine", this lookup fails and the
                // fallback address is returned.
                string strMachineName = GetMachineName();
                IPHostEntry objIPHost = Dns.GetHostEntry(strMachineName);
                // Takes the first resolved address, which may be IPv6 depending on the resolver's
                // order. An empty list throws and also leads to the fallback.
                strIPAddress = objIPHost.AddressList[0].ToString().Replace("{", "").Replace("}", "");
            }
            catch (System.Exception exc)
            {
                System.Diagnostics.StackTrace StackTrace = new System.Diagnostics.StackTrace(true);
                string LoggingDescriptionString = "Function: " + StackTrace.GetFrame(0).GetMethod().ToString() +
                                                  "in File: " + StackTrace.GetFrame(0).GetFileName() +
                                                  " in Line: " + StackTrace.GetFrame(0).GetFileLineNumber();
                ErrorLogging.EventLogging.WriteEventLog(LoggingDescriptionString + " failed...\n",
                                                            System.Reflection.Assembly.GetExecutingAssembly(),
                                                            exc, System.Diagnostics.EventLogEntryType.Error);
            }            
            return strIPAddress;
        }
    }
}
