/*
 * Starts a separate executable and passes it a file path, after copying product-specific files
 * through CopySPDatHelper, and returns whether the process started. The caller does not wait for
 * the process to exit.
 */
using AlnoTra.Helper;
using System;
using System.Diagnostics;
using System.IO;

namespace AlnoTra.Helpers
{
    class SubProgressHelper
    {
        public static bool StartSubProgress(string fn, string productName, string productEnName)
        {
            Process proc = null;
            bool ret;
            // The executable path is built from DebugMode.d fragments around the application base
            // directory. When productName is empty, only the prefix and the base directory are
            // used.
            string fileName = DebugMode.d("p") + AppDomain.CurrentDomain.BaseDirectory;
            LogHelper.WriteLog(DebugMode.d("q") + productName);
            CopySPDatHelper.CopySpFile(productEnName);
            if (!string.IsNullOrEmpty(productName))
                fileName = fileName + DebugMode.d("u") + productName + DebugMode.d("v");
            LogHelper.WriteLog(DebugMode.d("s") + fileName);
            proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = fileName;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.Arguments = fn;
            proc.StartInfo.RedirectStandardInput = false;
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            // The working directory is the folder of fn, which is also the argument. This call
            // runs before the try, so an exception it throws reaches the caller.
            proc.StartInfo.WorkingDirectory = Path.GetDirectoryName(fn);
            try
            {
                // Start returning false is logged and gives false. An exception, such as a missing
                // executable, is logged and also gives false.
                if (!proc.Start())
                {
                    LogHelper.WriteLog(DebugMode.d("w") + fn);
                    ret = false;
                }
                else
                    ret = true;
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(DebugMode.d("y"), ex);
                ret = false;
            }
            return ret;
        }
    }
}
