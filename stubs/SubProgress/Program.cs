// Stand-in for a tool's launch helper, the maker's small program that a tool's install puts beside
// AlnoTra.exe as SubProgress_<product name>.exe. SubProgressHelper.StartSubProgress starts it with the
// tool's exe path, unquoted, so a path with spaces arrives as several arguments. It starts that tool
// in the tool's folder and ends.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace SubProgress
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: SubProgress <tool path>");
                return 1;
            }
            string tool = string.Join(" ", args);
            try
            {
                Process.Start(new ProcessStartInfo(tool)
                {
                    UseShellExecute = false,
                    WorkingDirectory = Path.GetDirectoryName(tool)
                });
                return 0;
            }
            catch (Win32Exception e)
            {
                Console.Error.WriteLine(tool + ": " + e.Message);
                return 1;
            }
        }
    }
}
