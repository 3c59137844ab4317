using System;
using TS.Downloader;

namespace AlnoTra.Message
{
    internal delegate void DownloadStaredEventHandler(object sender, EventArgs e);

    internal delegate void DownloadProgressEventHandler(object sender, DownloadProgressChangedEventArgs e);

    internal delegate void DownloadCompletedEventHandler(object sender, DownloadCompletedEventArgs e);

    internal delegate void DownloadCancelEventHandler(object sender, EventArgs e);

    internal delegate void InstallCompletedEventHandler(object sender, InstallCompletedEventArgs e);

    internal delegate void CheckUpdateDoneEventHandler(object sender, CheckUpdateCompletedEventArgs e);
}
