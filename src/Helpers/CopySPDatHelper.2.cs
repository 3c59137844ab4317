/*
 * Copies an executable in the working directory to a new name beside it, overwriting any existing
 * copy, and logs failures. Both paths come from the working directory captured once at type
 * initialization.
 */
using System;
using System.IO;

namespace AlnoTra.Helpers
{
    public class CopySPDatHelper
    {
        private static DirectoryInfo _currentDir = new DirectoryInfo(Environment.CurrentDirectory + "\\");
        private static string sourceFileName = _currentDir.FullName + "UltHardSolution" + ".exe";

        public static void CopySpFile(string subProName)
        {
            try
            {
                // For subProName "Tool" this is the working directory plus "Tool.exe".
                string destFileName = _currentDir.FullName + subProName + ".exe";
                if (File.Exists(sourceFileName))
                {
                    File.Copy(sourceFileName, destFileName, true);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("CopySpFileException", ex);
            }
        }
    }
}
