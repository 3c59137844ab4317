using System.IO;
using System.Text;

namespace AlnoTra.Helpers
{
    internal static class IOHelper
    {
        /// <summary>
        /// Writes the text to the file as UTF-8, creating its folder.
        /// </summary>
        internal static void WriteFile(string path, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, content, Encoding.UTF8);
        }
    }
}
