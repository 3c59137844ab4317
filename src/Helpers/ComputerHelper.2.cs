/*
 * Reports facts about the running machine for other parts of the program: a cache folder, the OS
 * name and version read through WMI, that version joined with the OS bitness, and the current
 * culture name. GetOSVersionAndBit builds on GetOSVersion, calling it up to twice, so each call
 * can run two WMI queries. The WMI-based methods wrap their work in a do/while(false) block, where
 * a successful try ends with break and skips the "x86" fallback, which is reached only after a
 * ManagementException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace AlnoTra.Helpers
{
    /// <summary>
    /// ComputerHelper class
    /// </summary>
    public abstract class ComputerHelper
    {
        /// <summary>
        /// get Cache Directory Path
        /// </summary>
        /// <returns></returns>
        public static string GetCacheDirPath()
        {
            // Passes true to the product data path lookup; a null or empty result falls back to
            // the application's base directory.
            string result = TSCommon.Helpers.ComputerHelper.GetProductDataPath(true);

            if (string.IsNullOrEmpty(result))
            {
                result = System.IO.Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
            }

            // The cache folder is always the "Temp" subfolder of whichever base was chosen.
            return TS.Base.PathHelper.CombineWinPath(result, "Temp");
        }

        /// <summary>
        /// get OS Version
        /// </summary>
        /// <returns></returns>
        public static string GetOSVersion()
        {
            string result;

            do
            {
                try
                {
                    // Queries every instance of the Win32_OperatingSystem WMI class; the query
                    // itself runs when the results are first enumerated below.
                    IEnumerable<ManagementObject> qc = from ManagementObject mgt in new ManagementObjectSearcher((((((("SELECT * FROM Win32_OperatingSystem"))))))).Get().Cast<ManagementObject>()
                                                       select mgt;

                    string version = string.Empty;
                    // Reads the Name property of the first instance only; when there is none, win
                    // is null and the method returns an empty string.
                    object win = qc.Select(x => x["Name"]).FirstOrDefault();
                    if (win != null)
                    {
                        string[] prost = win.ToString().Split(' ');
                        // Keeps the second and third space-separated words of the name, so a name
                        // "A B C D" yields "B C".
                        version = string.Format((((((((("{0} {1}")))))))), prost[1], prost[2]);
                    }

                    result = version;
                    // Leaving the loop here skips the fallback below, so the "x86" value is only
                    // produced when WMI throws.
                    break;
                }
                catch (ManagementException)
                {
                }

                result = (((((((("x86"))))))));

            } while (false);

            return result;

        }

        /// <summary>
        /// get OS Version and Bit
        /// </summary>
        /// <returns></returns>
        public static string GetOSVersionAndBit()
        {
            string result;
            do
            {
                try
                {
                    string picOsBit = "x86";
                    // Reflects the operating system's bitness, not the current process's, so a
                    // 32-bit process on a 64-bit OS still reports "x64".
                    if (Environment.Is64BitOperatingSystem)
                    {
                        picOsBit = "x64";
                    }

                    // An empty OS version is replaced by "x86" in the formatted text, e.g.
                    // "x86(x64)".
                    if (string.IsNullOrEmpty(ComputerHelper.GetOSVersion()))
                    {
                        result = string.Format((((((((("{0}({1})")))))))), "x86", picOsBit);
                    }
                    else
                    {
                        // GetOSVersion runs again here, so a version "B C" on a 64-bit OS gives "B
                        // C(x64)".
                        result = string.Format((((((((("{0}({1})")))))))), ComputerHelper.GetOSVersion(), picOsBit);
                    }

                    break;
                }
                catch (ManagementException)
                {
                }

                result = (((((((("x86"))))))));

            } while (false);

            return result;
        }

        /// <summary>
        /// Get OS language
        /// </summary>
        /// <returns></returns>
        public static string GetOSLanguage()
        {
            // Returns the culture name of the calling thread, such as "en-US", so results can
            // differ between threads.
            return System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
        }
    }
}
