/*
 * Reads metadata of the executing assembly once, in the static constructor, into read-only static
 * fields. The values are fixed from first use of the type onward.
 */
using System.Reflection;

namespace AlnoTra.Helpers
{
    public abstract class MainAssemblyHelper
    {
        public static readonly string Title;

        public static readonly string Trademark;

        public static readonly string Copyright;

        public static readonly string Version;

        public static readonly string Version3;

        public static readonly System.DateTime ReleaseTime;

        public static readonly bool IsNXZ;

        static MainAssemblyHelper()
        {
            var assembly = Assembly.GetExecutingAssembly();
            var attributesTrademark = assembly.GetCustomAttributes(typeof(AssemblyTrademarkAttribute), false);
            Trademark = ((AssemblyTrademarkAttribute)attributesTrademark[0]).Trademark;

            var attributesCopyright = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            Copyright = ((AssemblyCopyrightAttribute)attributesCopyright[0]).Copyright;

            // The release time is the assembly file's last-write time on disk, not a value stored
            // in the assembly.
            ReleaseTime = System.IO.File.GetLastWriteTime(assembly.Location);

            var attributesTitle = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            // Title, Version and Version3 are set only inside this block, so without a title
            // attribute all three stay null.
            if (attributesTitle.Length > 0)
            {
                Title = ((AssemblyTitleAttribute)attributesTitle[0]).Title;

                if (string.IsNullOrEmpty(Title))
                {
                    Title = Assembly.GetEntryAssembly().GetName().Name;
                }

                Version = "v" + Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
                // Appends the second digit of the two-digit year of the file's last access, then
                // its day of year padded to three digits. For example, version 2.3.1 accessed on
                // day 7 of a year ending in 4 gives "2.3.1.4007".
                Version3 = Assembly.GetExecutingAssembly().GetName().Version.ToString(3) +
                    "." + System.IO.File.GetLastAccessTime(assembly.Location).ToString("yy").Substring(1, 1) + System.IO.File.GetLastAccessTime(assembly.Location).DayOfYear.ToString("D3");

            }
        }
    }
}
