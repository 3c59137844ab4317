using System;
using System.Reflection;

namespace AlnoTra.TempData
{
    /// <summary>
    /// The program's name and version as the feedback window shows them.
    /// </summary>
    internal class Configuration
    {
        internal static Configuration Instance { get; } = new Configuration();

        internal Version CurVersion => Assembly.GetExecutingAssembly().GetName().Version;

        internal string AppName => "AlnoTra";
    }
}
