using System;
using System.IO;

namespace AlnoTra.Helpers
{
    /// <summary>
    /// Folders of the program.
    /// </summary>
    internal class AppPathHelper
    {
        internal static AppPathHelper Instance { get; } = new AppPathHelper();

        /// <summary>
        /// The program's own folder.
        /// </summary>
        internal string Path()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// The program's folder in the user's documents, created on first use.
        /// </summary>
        internal string ProductDocumentsPath
        {
            get
            {
                string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "AlnoTra");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
