namespace AlnoTra.Helpers
{
    /// <summary>
    /// Where the program's own resources are.
    /// </summary>
    internal static class Info
    {
        /// <summary>
        /// The folder of the language dictionaries inside the assembly.
        /// </summary>
        internal const string LanguageFileRelativePath = "Assets/Language";
    }
}
