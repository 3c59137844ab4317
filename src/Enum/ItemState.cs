namespace AlnoTra.Enum
{
    /// <summary>
    /// State of one product's button: getting its URL, downloading, installing and starting.
    /// </summary>
    public enum ItemState
    {
        None,
        GetURLing,
        GetURLFailed,
        DownloadSuccessed,
        DownloadFailed,
        Installing,
        InstallSuccessed,
        InstallFailed,
        Starting,
        StartSuccessful,
        StartFaile
    }
}
