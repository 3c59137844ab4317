// Stand-in for the maker's updater (ToolkitUpdater.exe). The update dialog (UpdateVM.OnPrepareInstall)
// copies it into <toolkit>/ToolkitUpdate/, writes the install list UpdateInstallInfo.json into
// <toolkit> and starts it. Its arguments are built from hidden strings, so it reads only the last,
// the launcher's name. It waits for the running launcher to end, moves the install list into
// <toolkit>/config and starts the launcher again with /Update <toolkit>/config, which installs the
// downloaded packages.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace ToolkitUpdater
{
    internal static class Program
    {
        private const string InstallList = "UpdateInstallInfo.json";

        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: ToolkitUpdater [...] <launcher name>");
                return 1;
            }
            string launcherName = args[args.Length - 1];
            Process launcher = Process.GetProcessesByName(launcherName).FirstOrDefault();
            if (launcher == null)
            {
                Console.Error.WriteLine(launcherName + " is not running.");
                return 1;
            }
            string launcherPath = launcher.MainModule.FileName;
            launcher.WaitForExit();

            string toolkit = Path.GetDirectoryName(Path.GetDirectoryName(typeof(Program).Assembly.Location));
            string config = Path.Combine(toolkit, "config");
            string installList = Path.Combine(config, InstallList);
            Directory.CreateDirectory(config);
            File.Delete(installList);
            File.Move(Path.Combine(toolkit, InstallList), installList);

            Process.Start(new ProcessStartInfo(launcherPath, $"/Update \"{toolkit}/config\"")
            {
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(launcherPath)
            });
            return 0;
        }
    }
}
