using System;
using System.Reflection;
using System.Windows;

namespace AlnoTra.Helpers
{
    /// <summary>
    /// MainAssemblyHelper class
    /// </summary>
    public abstract class MainAssemblyHelper
    {
        /// <summary>
        /// Title 
        /// </summary>
        public static readonly string Title;

        /// <summary>
        /// Trademark of product
        /// </summary>
        public static readonly string Trademark;

        /// <summary>
        /// copy right
        /// </summary>
        public static readonly string Copyright;

        /// <summary>
        /// Version
        /// </summary>
        public static readonly string Version;
        public static readonly string Version3;

        /// <summary>
        /// Release Time
        /// </summary>
        public static readonly DateTime ReleaseTime;

        /// <summary>
        /// whether the trademark marks the XZ edition
        /// </summary>
        public static readonly bool IsNxzEdition;

        static MainAssemblyHelper()
        {
            Title = string.Empty;
            Trademark = string.Empty;
            Copyright = string.Empty;
            Version = string.Empty;
            Version3 = string.Empty;
            // Until the assembly is read this holds the moment of first use, which is also the
            // value kept when reading is skipped.
            ReleaseTime = DateTime.Now;
            IsNxzEdition = false;

            if (!TSMonitorCLR.TSMonitorCLR_Config.IsFenreLin)
            {
                var assembly = Application.ResourceAssembly;
                Version = assembly.GetName().Version.ToString(4);
                Version3 = assembly.GetName().Version.ToString(3);
                // The release time is the assembly file's last-write time on disk, so copying or
                // rewriting the file changes it.
                ReleaseTime=System.IO.File.GetLastWriteTime(
                    Application.ResourceAssembly.Location);
                // AssemblyTitleAttribute
                Title = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(
                    assembly,
                    typeof(AssemblyTitleAttribute)
                    )).Title;
                // AssemblyTrademarkAttribute
                Trademark = ((AssemblyTrademarkAttribute)Attribute.GetCustomAttribute(
                    assembly,
                    typeof(AssemblyTrademarkAttribute)
                    )).Trademark;
                // AssemblyCopyrightAttribute
                Copyright = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(
                    assembly,
                    typeof(AssemblyCopyrightAttribute)
                    )).Copyright;
                // A case-insensitive substring test, so a trademark containing "xz" anywhere also
                // sets the flag.
                IsNxzEdition = Trademark.Contains("XZ", StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
