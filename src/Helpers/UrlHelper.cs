using System.Diagnostics;

namespace AlnoTra.Helpers
{
    internal static class UrlHelper
    {
        /// <summary>
        /// Opens the folder in the file manager.
        /// </summary>
        internal static void OpenFolder(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
