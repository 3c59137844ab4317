namespace AlnoTra.Helpers
{
    /// <summary>
    /// How the program names itself to the crash reporter.
    /// </summary>
    internal static class BugsplatConfig
    {
        internal const string ApplicationName = "AlnoTra";
    }
}
