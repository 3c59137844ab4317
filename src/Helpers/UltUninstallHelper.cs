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
            return !string.IsNullOrEmpty(NamedExe(target));
        }

        /// <summary>
        /// 0 once the product folder names an executable in its NetFrameCheck.txt, else -1.
        /// </summary>
        internal static int InstallPropress(string target)
        {
            string exe = NamedExe(target);
            return !string.IsNullOrEmpty(exe) && File.Exists(Path.Combine(target, exe)) ? 0 : -1;
        }

        /// <summary>
        /// The executable the folder's NetFrameCheck.txt names; empty when there is none.
        /// </summary>
        private static string NamedExe(string target)
        {
            string check = Path.Combine(target, "NetFrameCheck.txt");
            return File.Exists(check) ? InstalledInfoMgr.Instance.GetExeFileName(check) : string.Empty;
        }
    }
}
