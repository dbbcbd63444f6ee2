using System.Diagnostics;
using System.IO;

namespace NeedfulThings
{
    public static class FileOperations
    {
        /// <summary>
        /// Gets File Version
        /// </summary>
        /// <param name="param_str_FileName">Name of the param_STR_ file.</param>
        /// <returns>
        /// 	The version information of the file, or <c>null</c> if the file does not exist or cannot be read.
        /// </returns>
        public static FileVersionInfo GetFileVersion(string param_str_FileName)
        {
            // For a missing file, or when reading the version fails, null is returned and no error
            // is reported.
            if (File.Exists(param_str_FileName))
            {
                try
                {
                    return FileVersionInfo.GetVersionInfo(param_str_FileName);
                }                
                catch
                {
                }
            }
            return null;
        }
    }
}
