using System.IO;

namespace AlnoTra.Helpers
{
    internal static class AppConfigUtility
    {
        /// <summary>
        /// Folder of the cached banner images, created on first use.
        /// </summary>
        internal static string BannerCachePath
        {
            get
            {
                string path = Path.Combine(ComputerHelper.GetCacheDirPath(), "Banner");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
