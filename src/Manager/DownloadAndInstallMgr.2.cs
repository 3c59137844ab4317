namespace AlnoTra.Manager
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using AlnoTra.Enum;
    using AlnoTra.Helpers;
    using AlnoTra.Message;
    using AlnoTra.Models;
    using TS.Downloader;

    /// <summary>
    /// Class DownloadAndInstallMgr.
    /// </summary>
    internal class DownloadAndInstallMgr
    {
        #region Variables

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static DownloadAndInstallMgr _instance = new DownloadAndInstallMgr();

        /// <summary>Delegate Event InstallCompletedEventHandler </summary>
        internal InstallCompletedEventHandler InstallCompletedEvent;

        /// <summary>
        /// Download object obervation dictionary
        /// </summary>
        private ConcurrentDictionary<DownloadManager, BaseItem> _downloadObjs;

        /// <summary>
        /// Download timer observation dictionary
        /// </summary>
        private ConcurrentDictionary<DownloadManager, Stopwatch> _downloadWatch;

        /// <summary>
        /// time
        /// </summary>
        private TimeSpan ht;

        /// <summary>
        /// Gets the time.
        /// </summary>
        /// <value>The time.</value>
        public TimeSpan ElapsedTime
        {
            get { return ht; }
            private set { ht = value; }
        }

        /// <summary>
        /// Gets the object instance.
        /// </summary>
        /// <value>The _instance.</value>
        public static DownloadAndInstallMgr Instance
        {
            get
            {
               
                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadAndInstallMgr" /> class.
        /// </summary>
        protected DownloadAndInstallMgr()
        {
            // Both dictionaries are keyed by the DownloadManager that raises the events, so each
            // handler finds its item and its timer by sender.
            _downloadObjs = new ConcurrentDictionary<DownloadManager, BaseItem>();
            _downloadWatch = new ConcurrentDictionary<DownloadManager, Stopwatch>();
        }

        #region Method

        /// <summary>
        /// The method of DownloaderAndInstallerMgr instance initialization
        /// </summary>
        public void Init()
        {
        }

        /// <summary>
        /// Sets the download progress of a downloading info object.
        /// </summary>
        /// <param name="downloadInfo">The downloading info.</param>
        /// <param name="value">The progress value.</param>
        internal static void SetDownloadProgress(object downloadInfo, double value)
        {
            ((DownloadingInfo)downloadInfo).DownloadProgress = value;
        }

        /// <summary>
        /// Sets the state of an item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="value">The new state.</param>
        internal static void SetItemState(object item, ItemState value)
        {
            ((BaseItem)item).State = value;
        }
        #endregion

        #region Download event handling

        /// <summary>
        /// The download file is triggered when it begins
        /// </summary>
        /// <param name="obj">The object sent by the event.</param>
        /// <param name="args">Event data</param>
        private void OnDownloadStartedEventHandle(object obj, EventArgs args)
        {
            // Timing starts here and is used to hold a failed download for a minimum delay.
            var watch = new Stopwatch();
            watch.Start();
            // The indexer replaces any stopwatch left from an earlier run of the same manager, so
            // timing always starts at this download.
            _downloadWatch[obj as DownloadManager] = watch;
        }

        /// <summary>
        /// Download file progress update processing
        /// </summary>
        /// <param name="obj">The object sent by the event.</param>
        /// <param name="args">contain progress</param>
        private void OnDownloadProgressChangedEventHandle(object obj, DownloadProgressChangedEventArgs args)
        {
            // The indexer throws KeyNotFoundException if the download manager was never registered
            // in the dictionary.
            var downObj = _downloadObjs[obj as DownloadManager];
            SetDownloadProgress(downObj.DownloadInfo, args.Progress);
        }

        /// <summary>
        /// 下载完成的处理流程
        /// </summary>
        /// <param name="obj">The object sent by the event.</param>
        /// <param name="args">成功状态</param>
        private void OnDownloadCompletedEventHandle(object obj, DownloadCompletedEventArgs args)
        {
            DownloadManager downMgr = obj as DownloadManager;

            BaseItem item = null;
            if (downMgr != null)
            {
                // A download can complete without a recorded start, so the stopwatch is looked up
                // only if present.
                if (_downloadWatch.ContainsKey(downMgr))
                {
                    Stopwatch watch = _downloadWatch[downMgr];
                    watch.Stop();
                }
                // Throws if the manager has no entry in the item dictionary; the null check below
                // only covers a sender that is not a DownloadManager.
                item = _downloadObjs[downMgr];
            }
   

            if (null == item)
            {
                return;
            }

            DownloadingInfo downInfo = (DownloadingInfo)item.DownloadInfo;

            // Both outcomes are reported to analytics with the save path before the result is
            // handled.
            GaHelper.DownloadSizeAndTime(args.IsSuccess ? GAction.Download_success : GAction.Download_fail, downInfo.SavePath);

            if (!args.IsSuccess)
            {
                if (_downloadWatch.ContainsKey(downMgr))
                {
                    Stopwatch watch = _downloadWatch[downMgr];
                    if (watch.ElapsedMilliseconds < 3000L)
                    {
                        // Holds a failed download for at least 3000 ms from its start before the
                        // failure state is shown. Example: a failure after 1200 ms sleeps 1800 ms;
                        // one after 3000 ms or more does not wait. The sleep blocks whichever
                        // thread raised the completed event.
                        Thread.Sleep((int)(3000L - watch.ElapsedMilliseconds));
                    }
                }

                item.State = ItemState.DownloadFailed;
                item.DownloadInfo.ErrorCode = args.ErrorCode;

                LogHelper.WriteLog("Download failed:" + args.ErrorCode);
                GAManager.Instance.SendGAReportAsyn(GAction.Download_fail_product, item.ProductInfo.ProductName["toolName"]);
                // args is already dereferenced above, so the fallback of 0 applies only when args
                // is null.
                GaHelper.UploadDownloadFail(GAction.Download_fail, args?.ErrorCode ?? 0);
                return;
            }

            // Progress is forced to 100 on success in case the last progress event reported less.
            SetDownloadProgress(downInfo, 100);
            SetItemState(item, ItemState.DownloadSuccessed);
            LogHelper.WriteLog("Download successed:" + item.ProductInfo.ProductName["toolName"]);

            string filePath = downMgr.DownloadedFilePath;

            InstalledMgr insMgt = new InstalledMgr(filePath);

            // The package is checked before any install step runs. A file that fails the check is
            // deleted and the item is reported as a failed download, not a failed install.
            if (!insMgt.CheckSignature())
            {
                LogHelper.WriteLog("Verify tool file failed:" + filePath);
                File.Delete(filePath);
                item.State = ItemState.DownloadFailed;
                return;
            }

            SetItemState(item, ItemState.Installing);
            LogHelper.WriteLog("Installing tool:" + item.ProductInfo.ProductName["toolName"]);

            ProductInfo prodInfo = (ProductInfo)item.ProductInfo;

            // Each tool installs into its own folder under the toolkit root.
            string installTarget = Path.Combine(SubProcessMgr.GetToolKitRootPath(), SubProcessMgr.GetProcessFolerName(prodInfo));
            int result = insMgt.InstallProgress(installTarget);
            // A result of 0 is the only success; any other value is logged and sent to analytics
            // as the failure code.
            if (0 == result)
            {
                // The package is deleted only after a successful install, so a failed install
                // leaves it at its downloaded path.
                File.Delete(filePath);
                SetItemState(item, ItemState.InstallSuccessed);
                LogHelper.WriteLog("Installation Tools successed:" + item.ProductInfo.ProductName["toolName"]);
                GaHelper.InstallSizeAndTime(GAction.Install_success, downInfo.SavePath);
                // The installed version is recorded before listeners are told, so handlers of the
                // install-completed event see the updated record.
                InstalledInfoMgr.Instance.Update(prodInfo);

                InstallCompletedEventArgs installArgs = new InstallCompletedEventArgs();
                installArgs.Item = item;
                // Copies the delegate to a local first so a handler removed on another thread
                // between the null check and the call does not cause a null call.
                InstallCompletedEventHandler handler = InstallCompletedEvent;
                if (null != handler)
                {
                    handler(this, installArgs);
                }
            }
            else
            {
                LogHelper.WriteLog("Installation Tools,Result:" + result);
                SetItemState(item, ItemState.InstallFailed);
                GAManager.Instance.SendGAReportAsyn(GAction.Install_fail, result.ToString());
                GAManager.Instance.SendGAReportAsyn(GAction.Install_fail_product, item.ProductInfo.ProductName["toolName"]);
            }
        }

        /// <summary>
        /// Cancel Download：stop observing
        /// </summary>
        /// <param name="obj">The object sent by the event.</param>
        /// <param name="args">Event data</param>
        private void OnDownloadCancelledEventHandle(object obj, EventArgs args)
        {
            DownloadManager down = obj as DownloadManager;
            if (null == down)
            {
                return;
            }

            if (_downloadWatch.ContainsKey(down))
            {
                _downloadWatch[down].Stop();
            }

            // Like the other handlers, this throws if the manager has no entry in the item
            // dictionary.
            var downObj = _downloadObjs[down];
            // A cancelled download shows the same state as a failed one.
            SetItemState(downObj, ItemState.DownloadFailed);
        }

        #endregion
    }
}
