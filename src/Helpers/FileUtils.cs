using System;
using System.IO;

namespace AlnoTra.Helpers
{
    internal static class FileUtils
    {
        /// <summary>
        /// The folder of the program's log, where the tools' logs are collected too.
        /// </summary>
        internal static string GetLogFilePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
        }
    }
}
