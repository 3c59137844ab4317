namespace AlnoTra.Helpers
{
    /// <summary>
    /// Which web page the main window opens when it loads.
    /// </summary>
    internal enum StartupUrl
    {
        None,
        Home,
        AllTool
    }

    internal static class AlnoTraParams
    {
        /// <summary>
        /// No start argument asks for a page, so none is opened.
        /// </summary>
        internal static StartupUrl StartupUrl => StartupUrl.None;
    }
}
