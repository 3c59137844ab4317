namespace AlnoTra.Enum
{
    /// <summary>
    /// Windows that host pages.
    /// </summary>
    public enum EnumPageToken
    {
        MainWindow
    }
}
