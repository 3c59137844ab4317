namespace AlnoTra.Manager
{
    /// <summary>
    /// Facts about the launcher itself.
    /// </summary>
    internal class AboutMgr
    {
        internal static AboutMgr Instance { get; } = new AboutMgr();

        /// <summary>
        /// The launcher's own product id, the one its update entry and product list carry.
        /// </summary>
        internal int Pid => Constants.Values.UFDISK_PID;
    }
}
