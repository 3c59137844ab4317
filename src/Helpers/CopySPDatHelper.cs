/*
 * Copies SP_Flash_Tool.exe from the sp_flash_tool folder under the application directory's parent
 * into the same relative path under a named sibling folder of that parent.
 */
using System;
using System.IO;

namespace AlnoTra.Helpers
{
    public class CopySPDatHelper
    {
        /// <summary>
        /// Both paths are computed once, when the type is first used, so later changes to the base
        /// directory are not seen.
        /// </summary>
        private static DirectoryInfo _currentDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        private static string sourceFileName = Path.Combine(_currentDir.Parent.FullName, @"sp_flash_tool\SP_Flash_Tool.exe");

        /// <summary>
        /// Copy the SP_Flash_ Tool. Exe file to another location
        /// </summary>
        /// <param name="subProName"></param>
        public static void CopySpFile(string subProName)
        {
            try
            {
                var targetFileName = Path.Combine(Path.Combine(_currentDir.Parent.FullName, subProName), @"sp_flash_tool\SP_Flash_Tool.exe");
                // A missing source skips the copy without logging, and an existing target is
                // overwritten.
                if (File.Exists(sourceFileName))
                    File.Copy(sourceFileName, targetFileName, true);
            }
            catch (Exception ex)
            {
                // Failures such as a missing target folder are logged, not rethrown.
                LogHelper.WriteLog("copy SP_Flash_Tool.exe error ", ex);
            }
        }
    }
}
