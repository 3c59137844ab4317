// Stand-in for the maker's downloader (TS.Downloader): downloads one file over HTTP into a folder
// with progress, completion, error and cancel, handing the transfer on to WebClient.
using System;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace TS.Downloader
{
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        public DownloadProgressChangedEventArgs(long bytesReceived, long totalBytesToReceive)
        {
            BytesReceived = bytesReceived;
            TotalBytesToReceive = totalBytesToReceive;
        }

        public long BytesReceived { get; }

        public long TotalBytesToReceive { get; }

        public int ProgressPercentage => TotalBytesToReceive <= 0 ? 0 : (int)(BytesReceived * 100 / TotalBytesToReceive);
    }

    public class MultiDownloadClient
    {
        private TimedWebClient _client;

        /// <summary>Time in milliseconds to wait for the server's answer.</summary>
        public int Timeout { get; set; } = 100000;

        /// <summary>Time in milliseconds a read or write may stall; -1 for no limit.</summary>
        public int ReadWriteTimeout { get; set; } = -1;

        public bool IsBusy => _client != null && _client.IsBusy;

        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;

        public event AsyncCompletedEventHandler DownloadFileCompleted;

        /// <summary>
        /// Starts the download of remotePath into saveFolder under the URL's file name.
        /// </summary>
        public void DownloadFileAsync(string remotePath, string saveFolder, object userToken)
        {
            Uri uri = new Uri(remotePath);
            Directory.CreateDirectory(saveFolder);
            string target = Path.Combine(saveFolder, Path.GetFileName(uri.LocalPath));
            _client = new TimedWebClient(Timeout, ReadWriteTimeout);
            _client.DownloadProgressChanged += (s, e) =>
                DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs(e.BytesReceived, e.TotalBytesToReceive));
            _client.DownloadFileCompleted += (s, e) => DownloadFileCompleted?.Invoke(this, e);
            _client.DownloadFileAsync(uri, target, userToken);
        }

        public void CancelAsync()
        {
            _client?.CancelAsync();
        }

        private class TimedWebClient : WebClient
        {
            private readonly int _timeout;
            private readonly int _readWriteTimeout;

            public TimedWebClient(int timeout, int readWriteTimeout)
            {
                _timeout = timeout;
                _readWriteTimeout = readWriteTimeout;
            }

            protected override WebRequest GetWebRequest(Uri address)
            {
                WebRequest request = base.GetWebRequest(address);
                request.Timeout = _timeout;
                if (request is HttpWebRequest http)
                    http.ReadWriteTimeout = _readWriteTimeout < 0 ? System.Threading.Timeout.Infinite : _readWriteTimeout;
                return request;
            }
        }
    }
}
