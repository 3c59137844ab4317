using System;
using System.IO;

namespace AlnoTra.Helpers
{
    /// <summary>
    /// Folders of the program's own data.
    /// </summary>
    public static class PathHelpper
    {
        /// <summary>
        /// The program's folder under the user's local application data, created when asked.
        /// </summary>
        public static string GetAlnoTraCacheDirPath(bool create)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlnoTra");
            if (create)
                Directory.CreateDirectory(path);
            return path;
        }
    }
}
