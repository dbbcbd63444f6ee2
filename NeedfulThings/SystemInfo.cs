using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;

namespace NeedfulThings
{
    /// <summary>
    /// Folders, version and culture formats of the running program.
    /// </summary>
    public static class SystemInfo
    {
        /// <summary>
        /// The folder of the program, without a trailing separator ("\\Icons", "\\XML\\" are appended).
        /// </summary>
        public static string CurrentDirectory
        {
            get { return System.IO.Path.GetDirectoryName(typeof(SystemInfo).Assembly.Location); }
        }

        /// <summary>
        /// Decimal separator of the current culture.
        /// </summary>
        public static string DecimalPointSeperator
        {
            get { return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
        }

        /// <summary>
        /// Date pattern of the current culture.
        /// </summary>
        public static string GetDateFormat
        {
            get { return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern; }
        }

        /// <summary>
        /// Time pattern with seconds.
        /// </summary>
        public static string GetTimeFormat
        {
            get { return "HH:mm:ss"; }
        }

        /// <summary>
        /// Date and time pattern ending in ":ss.ffff"; callers cut the fraction to what they need.
        /// </summary>
        public static string GetDateTimeFormat
        {
            get { return GetDateFormat + " " + GetTimeFormat + ".ffff"; }
        }

        /// <summary>
        /// Version information of the main program.
        /// </summary>
        public static FileVersionInfo GetFileInfoFromMainProgramm()
        {
            return FileVersionInfo.GetVersionInfo(typeof(SystemInfo).Assembly.Location);
        }

        /// <summary>
        /// Special folders of the user and the system.
        /// </summary>
        public static class DirectoryPath
        {
            public static string Personal
            {
                get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal); }
            }

            public static string MyDocuments
            {
                get { return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments); }
            }

            public static string LocalApplicationData
            {
                get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); }
            }

            public static string System32
            {
                get { return Environment.SystemDirectory; }
            }
        }
    }
}
