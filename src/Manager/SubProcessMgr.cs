/*
 * Helpers for the toolkit folder layout. They resolve a product's folder name, and they gather the
 * Logs folders of every sibling folder under the toolkit root into this application's own Logs
 * folder.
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
        /// Uses the "Eng" product name as the folder name, and logs and returns an empty string
        /// when there is none.
        /// </summary>
        internal static string GetProcessFolerName(ProductInfo info)
        {
            if (info.ProductName.ContainsKey("Eng"))
            {
                return info.ProductName["Eng"];
            }
            else
            {
                LogHelper.WriteLog("Can not find folder name.");
                return string.Empty;
            }
        }

        internal static string GetToolKitRootPath()
        {
            // Goes two levels up from the executable, so Root\App\app.exe gives Root.
            return Path.GetDirectoryName(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName));
        }

        internal static void UpdateLogsFile()
        {
            string location = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
            // This includes this application's own folder, which the path comparison below skips.
            string[] folders = Directory.GetDirectories(GetToolKitRootPath());

            for (int i = 0; i < folders.Length; ++i)
            {
                var folder = folders[i];
                var logs = Path.Combine(folder, "Logs");

                // The comparison ignores case to match Windows paths that differ only in case.
                if (string.Equals(logs, location, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                if (!Directory.Exists(logs))
                {
                    continue;
                }

                var name = Path.GetFileName(folder);
                var dst = Path.Combine(location, name);
                // Each source folder gets a same-named subfolder, and CreateDirectory does nothing
                // if it already exists.
                Directory.CreateDirectory(dst);

                if (name.Contains(".log"))
                {
                    // This relative path is resolved against the process's current directory, not
                    // the base directory.
                    var archivedLogs = "Logs\\Archived\\";

                    if (Directory.Exists(archivedLogs))
                    {
                        FileHelper.CopyDirectory(archivedLogs, dst);
                    }
                }

                // When archived logs were copied above, they land in the same destination before
                // the folder's own Logs.
                FileHelper.CopyDirectory(logs, dst);
            }
        }
    }
}
