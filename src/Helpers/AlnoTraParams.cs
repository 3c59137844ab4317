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
        /// The page named by the StartupUrl setting; None when it is absent or unknown.
        /// </summary>
        internal static StartupUrl StartupUrl =>
            System.Enum.TryParse(ConfigHelper.GetAppConfig("StartupUrl"), out StartupUrl url) ? url : StartupUrl.None;
    }
}
