namespace AlnoTra.Configs
{
    /// <summary>
    /// The program's analytics property.
    /// </summary>
    internal static class GAConfig
    {
        internal const string GAId = "G-ALNOTRA01";
    }
}
