using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using AlnoTra.Manager;

namespace AlnoTra.Helpers
{
    /// <summary>
    /// Static helpers for cache location and OS description strings; the class is abstract only so
    /// it is never instantiated.
    /// </summary>
    public abstract class ComputerHelper
    {
        public static string GetCacheDirPath()
        {
            var cacheDirPath = PathHelpper.GetAlnoTraCacheDirPath(true);
            // Falls back to the folder holding this assembly when the toolkit cache path is null
            // or empty, so the result is always some "Cache" subfolder.
            if (string.IsNullOrEmpty(cacheDirPath))
            {
                cacheDirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }

            return Path.Combine(cacheDirPath, "Cache");
        }

        public static string GetOSVersion()
        {
            try
            {
                var os = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem")
                    .Get().Cast<ManagementObject>().Select(x => x["Caption"]).FirstOrDefault();

                if (os != null)
                {
                    // Caption is split on spaces and the words 2 and 3 after "Windows" are kept,
                    // e.g. "Microsoft Windows 10 Pro" gives "Windows 10 Pro"; a caption with fewer
                    // than four words throws IndexOutOfRange, which the catch below does not handle.
                    var words = os.ToString().Split(' ');
                    return string.Format("{0} {1} {2}", "Windows", words[2], words[3]);
                }

                // Empty when WMI returns no operating system row.
                return String.Empty;
            }
            // Mono has no WMI: its searcher throws NotImplementedException.
            catch (Exception e) when (e is ManagementException || e is NotImplementedException)
            {
                return "Windows";
            }
        }

        public static string GetOSVersionAndBit()
        {
            try
            {
                var bit = string.Empty;
                // On a 32-bit OS bit stays empty and the string ends with a trailing space.
                if (Environment.Is64BitOperatingSystem)
                {
                    bit = "x64";
                }

                if (!string.IsNullOrWhiteSpace(GetOSVersion()))
                {
                    // GetOSVersion runs a second WMI query here; its result already starts with
                    // "Windows", e.g. "Windows 10 Pro x64".
                    return string.Format("{0} {1}", GetOSVersion(), bit);
                }
                else
                {
                    return string.Format("{0} {1}", "Windows", bit);
                }
            }
            catch (ManagementException)
            {
                return "Windows";
            }
        }

        public static string GetOSLanguage()
        {

            return System.Globalization.CultureInfo.InstalledUICulture.Name;
        }
    }
}
