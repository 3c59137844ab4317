using System.IO;

namespace AlnoTra.Helpers
{
    internal static class FileHelper
    {
        /// <summary>
        /// Copies the file, creating the target's folder and replacing a file already there.
        /// </summary>
        internal static void CopyFile(string source, string target)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(target)));
            File.Copy(source, target, true);
        }

        /// <summary>
        /// Recursive copy that overwrites files of the same name; files only in target stay.
        /// </summary>
        internal static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            foreach (string sub in Directory.GetDirectories(source))
            {
                CopyDirectory(sub, Path.Combine(target, Path.GetFileName(sub)));
            }
        }
    }
}
