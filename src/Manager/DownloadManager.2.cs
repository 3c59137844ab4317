/*
 * Wraps a single MultiDownloadClient download and relays its callbacks as this class's own events.
 * StartDownload builds a new client, wires its progress and completion handlers, starts the
 * download, records the expected local file path and raises the start event. Progress is forwarded
 * as is. Completion becomes either the cancel event or a completed event carrying a success flag
 * and error code. The client field is shared by IsDownloading and StopDownload, which act on
 * whichever client was created last.
 */
using System;
using System.IO;
using AlnoTra.Command;
using AlnoTra.Helpers;
using AlnoTra.Message;

namespace AlnoTra.Manager
{
    class DownloadManager
    {
        #region Properties

        /// <summary>
        /// False until StartDownload has created a client; after that it follows the client's own
        /// busy state.
        /// </summary>
        public bool IsDownloading
        {
            get { return _downloadObj != null && _downloadObj.IsBusy; }
        }

        private string _downloadedFilePath;
        public string DownloadedFilePath
        {
            get { return _downloadedFilePath; }
            private set { _downloadedFilePath = value; }
        }

        #endregion

        #region Public Function

        public void StartDownload(string saveFolder, string remotePath)
        {
            try
            {
                // A fresh client is made on every call, so the earlier client stays subscribed and
                // StopDownload can no longer reach it.
                _downloadObj = new TS.Downloader.MultiDownloadClient();
                _downloadObj.ProgressChanged += OnDownloadProgressChanged;
                _downloadObj.DownloadFileCompleted += OnDownloadFileCompleted;
                _downloadObj.Timeout = 30000;
                _downloadObj.ReadWriteTimeout = -1;
                _downloadObj.DownloadFileTaskAsync(remotePath, saveFolder, null);

                DownloadedFilePath = Path.Combine(saveFolder, Path.GetFileName(remotePath));

                // Copying the delegate first means a handler removed between the null check and
                // the call cannot cause a null invocation.
                var downloadStared = DownloadStaredEvent;
                if (downloadStared != null)
                    downloadStared(this, new EventArgs());
            }
            catch (Exception ex)
            {
                // Any exception here is logged and swallowed, so if it happens before the start
                // event, that event is not raised and DownloadedFilePath may keep its old value.
                LogHelper.WriteLog("Download silent driver package error. " + ex.Message, ex);
            }
            
        }



        private void OnDownloadProgressChanged(object sender, TS.Downloader.DownloadProgressChangedEventArgs e)
        {
            var downloadProgressEvent = DownloadProgressEvent;
            if (downloadProgressEvent == null)
                return;

            downloadProgressEvent(this, e);
        }

        private void OnDownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Cancellation is checked first, and a cancelled download raises only
            // DownloadCancelledEvent, never DownloadCompletedEvent.
            var downloadCompleted = new DownloadCompletedEventArgs();
            //判断下载是否成功，如取消任务
            if (e.Cancelled)
            {
                var downloadCancel = DownloadCancelledEvent;
                if (downloadCancel == null)
                    return;

                downloadCancel(this, new EventArgs());
                return;
            }

            if (e.Error == null)
            {
                downloadCompleted.IsSuccess = true;
            }
            else
            {
                downloadCompleted.IsSuccess = false;

                // The log call has its own try block, so a failure while writing the message
                // cannot stop the completed event from being raised.
                try
                {
                    LogHelper.WriteLog("Download silent driver package completed. Url:"
                        + e.Error.Message.ToString() + e.Error.HResult);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("Write silent driver download log error. " + ex);
                }

                // ErrorCode is the HResult of the reported exception.
                downloadCompleted.ErrorCode = e.Error != null ? e.Error.HResult : -1;
            }

            var downloadCompletedEvent = DownloadCompletedEvent;
            if (downloadCompletedEvent == null)
                return;
            
            downloadCompletedEvent(this, downloadCompleted);
        }

        public void StopDownload()
        {
            // Does nothing if StartDownload has never created a client.
            if (_downloadObj == null) return;

            _downloadObj.CancelAsync();
        }

        #endregion

        #region Events

        /// <summary>
        /// These are plain internal delegate fields, not C# events, so callers in the assembly
        /// assign or combine handlers directly.
        /// </summary>
        internal DownloadStaredEventHandler DownloadStaredEvent;
        internal DownloadProgressEventHandler DownloadProgressEvent;
        internal DownloadCompletedEventHandler DownloadCompletedEvent;
        internal DownloadCancelEventHandler DownloadCancelledEvent;

        #endregion

        #region Private Method

        private TS.Downloader.MultiDownloadClient _downloadObj;

        #endregion

    }
}
