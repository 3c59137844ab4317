// Stand-in for the obfuscator's runtime string table (Resources2.StringTable): it decodes nothing.
// A string is a placeholder made from its id, written as an opaque colour ("#FF" and the id in hex)
// so that the controls that parse one still start.
namespace Resources2
{
    public static class StringTable
    {
        public static string L3hoFlcqP6(int id) => "#FF" + (id & 0xFFFFFF).ToString("X6");

        /// <summary>The table's set-up; there is nothing to set up here.</summary>
        public static void w65ov7siki()
        {
        }
    }
}

namespace App.Sample
{
    /// <summary>Stand-in for the obfuscator's start-up hook; there is nothing to start.</summary>
    public static class StartupCoordinator
    {
        public static void Run()
        {
        }
    }
}
