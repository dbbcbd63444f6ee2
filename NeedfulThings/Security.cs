using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace NeedfulThings
{
    /// <summary>
    /// Check sums and the check of a Windows account.
    /// </summary>
    public static class Security
    {
        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        [DllImport("advapi32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword,
                                             int dwLogonType, int dwLogonProvider, out IntPtr phToken);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// MD5 sum of the text as hex string.
        /// </summary>
        public static string CalculateMD5Sum(string param_Text)
        {
            using (MD5 l_MD5 = MD5.Create())
            {
                byte[] l_Hash = l_MD5.ComputeHash(Encoding.UTF8.GetBytes(param_Text));
                StringBuilder l_Result = new StringBuilder();
                foreach (byte l_Byte in l_Hash)
                    l_Result.Append(l_Byte.ToString("x2"));
                return l_Result.ToString();
            }
        }

        /// <summary>
        /// True if user name and password log on to a Windows account of this computer.
        /// </summary>
        public static bool IsWindowsAccountValid(string param_UserName, string param_Password)
        {
            IntPtr l_Token;
            if (!LogonUser(param_UserName, ".", param_Password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out l_Token))
                return false;
            try
            {
                CloseHandle(l_Token);
            }
            catch (DllNotFoundException) { }
            catch (EntryPointNotFoundException) { }
            return true;
        }
    }
}
