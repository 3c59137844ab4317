using System.IO;
using System.IO.Compression;
using System.Linq;

namespace AlnoTra.Helpers
{
    internal static class ZipUtilHelper
    {
        /// <summary>
        /// Unpacks the first file of the zip archive to targetFile.
        /// </summary>
        internal static void DeCompress(string zipFile, string targetFile)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipFile))
            {
                ZipArchiveEntry entry = archive.Entries.First(e => !string.IsNullOrEmpty(e.Name));
                entry.ExtractToFile(targetFile, true);
            }
        }
    }
}
