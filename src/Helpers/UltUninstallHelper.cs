using System.IO;
using AlnoTra.Manager;

namespace AlnoTra.Helpers
{
    /// <summary>
    /// The state of a product's installation during an update.
    /// </summary>
    internal static class UltUninstallHelper
    {
        /// <summary>
        /// Whether the target is an installed product: its folder names its executable in a
        /// NetFrameCheck.txt. The launcher's own entry, the toolkit root, is not.
        /// </summary>
        internal static bool CheckInstalled(string target, string configPath)
        {
            string check = Path.Combine(target, "NetFrameCheck.txt");
            return File.Exists(check) && !string.IsNullOrEmpty(InstalledInfoMgr.Instance.GetExeFileName(check));
        }

        /// <summary>
        /// 0 once the product folder names an executable in its NetFrameCheck.txt, else -1.
        /// </summary>
        internal static int InstallPropress(string target)
        {
            string check = Path.Combine(target, "NetFrameCheck.txt");
            if (!File.Exists(check))
                return -1;
            string exe = InstalledInfoMgr.Instance.GetExeFileName(check);
            return !string.IsNullOrEmpty(exe) && File.Exists(Path.Combine(target, exe)) ? 0 : -1;
        }
    }
}
