namespace AlnoTra.Constants
{
    /// <summary>
    /// Names and keys of the update install.
    /// </summary>
    internal static class Values
    {
        /// <summary>The install list, in the folder the updater passes with /config.</summary>
        internal const string UpdateJsonFile = "UpdateInstallInfo.json";

        /// <summary>The install list the update dialog writes into the toolkit folder.</summary>
        internal const string UpdateJsonNAME = UpdateJsonFile;

        internal const string UpdaterEXE = "ToolkitUpdater.exe";

        /// <summary>Ending of a setup program that does not install in place.</summary>
        internal const string UltSetupEXE = "Setup.exe";

        /// <summary>The launcher's own entry in the update list.</summary>
        internal const int UFDISK_PID = 1475808;

        /// <summary>Key of a product's English name, its folder name.</summary>
        internal const string ENUS = "en-us";

        /// <summary>Ends the toolkit path argument of the updater.</summary>
        internal const string CurCMD = "\" ";

        /// <summary>Ends the config path argument of the updater.</summary>
        internal const string ParamSplit = "\" ";
    }
}
