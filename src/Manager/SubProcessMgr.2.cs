/*
 * Helpers for locating product folders and gathering log folders from the sibling folders of the
 * running install. UpdateLogsFile walks every folder beside the running one and mirrors each one's
 * logs into this install's logs folder under that folder's name, copying recursively and
 * overwriting.
 */
using System;
using System.Diagnostics;
using System.IO;
using AlnoTra.Helpers;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    class SubProcessMgr
    {
        /// <summary>
        /// Returns an empty string, after logging, when the product has no name under
        /// DEVICE_PLATFORM_KEY.
        /// </summary>
        internal static string GetProcessFolerName(ProductInfo info)
        {
            string folder = String.Empty;
            if(info.ProductName.ContainsKey("DEVICE_PLATFORM_KEY")){
                folder = info.ProductName["DEVICE_PLATFORM_KEY"];
            }
            else{
                LogHelper.WriteLog("Can't get folder name from l10n file");
            }
            return folder;
        }

        internal static string GetToolKitRootPath()
        {
            // Two levels up from the executable: the parent of the folder holding it.
            return Path.GetDirectoryName(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName));
        }

        internal static void UpdateLogsFile()
        {
            string logsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data/logs");
            var folders = Directory.GetDirectories(GetToolKitRootPath());
            foreach (string dir in folders)
            {
                string subLogs = Path.Combine(dir, "data/logs");
                // BaseDirectory ends with a separator, so for the running folder both sides become
                // the same text and its own logs are skipped.
                if (string.Equals(subLogs, logsDir, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }
                if (!Directory.Exists(subLogs))
                {
                    continue;
                }
                string name = Path.GetFileName(dir);
                string target = Path.Combine(logsDir, name);
                Directory.CreateDirectory(target);
                if (name.Contains("ToolKit"))
                {
                    // Relative path, so it resolves against the current working directory, not the
                    // install folder.
                    string extra = "Resource/UpdateConfig/Logs";
                    if (Directory.Exists(extra))
                    {
                        CopyDirectory(extra, target);
                    }
                }
                CopyDirectory(subLogs, target);
            }
        }

        private static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                // Existing files of the same name are overwritten.
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            foreach (string sub in Directory.GetDirectories(source))
            {
                CopyDirectory(sub, Path.Combine(target, Path.GetFileName(sub)));
            }
        }
    }
}
