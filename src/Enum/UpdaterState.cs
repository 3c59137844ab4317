namespace AlnoTra.Enum
{
    /// <summary>
    /// Stage of the update dialog: check, download and install.
    /// </summary>
    public enum UpdaterState
    {
        None,
        Checking,
        CheckSuccess,
        CheckFail,
        NoUpdate,
        Downloading,
        DownloadSuccessed,
        DownloadFailed,
        Installing,
        InstallFailed
    }
}
