/*
 * Wraps a single MultiDownloadClient per StartDownload call, starting an asynchronous download
 * into a folder and relaying its progress and outcome to the delegate fields that callers assign.
 * StartDownload records the expected local file path before the transfer begins and then raises
 * the started delegate. OnDownloadFileCompleted sorts the result into cancelled, success or
 * failure, and a failure carries an error code. IsDownloading and StopDownload act on whichever
 * client was created last, so before the first StartDownload they report false or do nothing.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TS.Downloader;
using AlnoTra.Helpers;
using AlnoTra.Message;

namespace AlnoTra.Manager
{
    class DownloadManager
    {
        private string _downloadedFilePath;

        /// <summary>
        /// These are plain delegate fields rather than events, and each is checked for null before
        /// it is invoked, so any that are unassigned are simply skipped.
        /// </summary>
        internal DownloadStaredEventHandler DownloadStaredEvent;
        internal DownloadProgressEventHandler DownloadProgressEvent;
        internal DownloadCompletedEventHandler DownloadCompletedEvent;
        internal DownloadCancelEventHandler DownloadCancelledEvent;

        /// <summary>
        /// Replaced by a new client on every StartDownload call and null until the first one.
        /// </summary>
        private MultiDownloadClient _downloadObj = null;

        public bool IsDownloading
        {
            get
            {
                if (_downloadObj == null)
                    return false;
                return _downloadObj.IsBusy;
            }
        }

        public string DownloadedFilePath { get => _downloadedFilePath; private set => _downloadedFilePath = value; }

        public void StartDownload(string saveFolder, string remotePath)
        {

            try
            {
                _downloadObj = new MultiDownloadClient();
                _downloadObj.Timeout = 30000;
                _downloadObj.ReadWriteTimeout = -1;
                _downloadObj.DownloadProgressChanged += OnDownloadProgressChanged;
                _downloadObj.DownloadFileCompleted += OnDownloadFileCompleted;
                // Set before the download starts, so it is there when a quick download completes;
                // the path assumes the saved file keeps the last segment of remotePath, e.g.
                // "C:\dl" and ".../a.zip" give "C:\dl\a.zip".
                DownloadedFilePath = System.IO.Path.Combine(saveFolder, System.IO.Path.GetFileName(remotePath));
                _downloadObj.DownloadFileAsync(remotePath, saveFolder, null);
                // The started delegate fires as soon as DownloadFileAsync returns, not when data
                // arrives. If any setup step throws, the exception is only logged and no started
                // callback is raised.
                if (DownloadStaredEvent != null)
                    DownloadStaredEvent(this, new EventArgs());
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("Start download media failed." + ex.Message, ex);
            }
        }


        private void OnDownloadProgressChanged(Object sender, DownloadProgressChangedEventArgs e)
        {
            if (DownloadProgressEvent != null)
                DownloadProgressEvent(this, e);
        }

        private void OnDownloadFileCompleted(Object sender, AsyncCompletedEventArgs e)
        {
            // Cancellation returns before Error is examined, so a cancelled download raises only
            // the cancelled delegate and never the completed one.
            if (e.Cancelled == true)
            {
                if (DownloadCancelledEvent != null)
                    DownloadCancelledEvent(this, new EventArgs());

                return;
            }

            DownloadCompletedEventArgs args;

            if (e.Error == null)
            {
                args = new DownloadCompletedEventArgs();
                args.IsSuccess = true;
            }
            else
            {
                args = new DownloadCompletedEventArgs();
                args.IsSuccess = false;

                // Logging is wrapped in its own try so that a failure while building the message
                // still lets ErrorCode be set and the completed delegate be raised.
                try
                {
                    LogHelper.WriteLog("Download failed: " + e.Error.Message + e.Error.HResult);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("Download media error" + ex);
                }

                // This is only a default: Error is non-null in this branch, so the next step
                // always overwrites it with the exception's HResult.
                args.ErrorCode = -1;

                if (e.Error != null)
                {
                    args.ErrorCode = e.Error.HResult;
                }
            }

            if (DownloadCompletedEvent != null)
                DownloadCompletedEvent(this, args);
        }



        /// <summary>
        /// Only requests cancellation on the most recent client, and does nothing if no download
        /// was ever started.
        /// </summary>
        public void StopDownload()
        {
            if (_downloadObj != null)
            {
                _downloadObj.CancelAsync();
            }
        }

    }
}
