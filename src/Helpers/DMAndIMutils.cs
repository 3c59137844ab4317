namespace AlnoTra.Helpers
{
    /// <summary>
    /// Shared values of the download and install managers.
    /// </summary>
    internal static class DMAndIMutils
    {
        /// <summary>
        /// Key of a product's English name, the one the logs and reports use.
        /// </summary>
        internal const string UFKey = "Eng";
    }
}
