/*
 * Downloads an item's package, then checks its signature and installs it, keeping the item's state
 * and progress current and sending analytics along the way. StartDownload creates one
 * DownloadManager per item and subscribes four handlers. It stores the item under that manager,
 * and each handler uses the event sender to look the item up again. The started handler creates a
 * stopwatch under the same key, which the completed and cancelled handlers stop. On success the
 * file is verified, installed and deleted, and InstallCompletedEvent is raised. On failure the
 * report is held back until at least 3000 ms after the download started.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using TS.Downloader;
using AlnoTra.Enum;
using AlnoTra.Helpers;
using AlnoTra.Message;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    /// <summary>
    /// Downlaod and install the tool
    /// </summary>
    class DownloadAndInstallMgr
    {
        /// <summary>
        /// Minimum time in milliseconds a failed download is reported after it started
        /// </summary>
        const long MinimumFailedDownloadTime = 3000L;

        /// <summary>
        /// Singleton object
        /// </summary>
        static DownloadAndInstallMgr _instance = new DownloadAndInstallMgr();

        /// <summary>
        /// Returns the one instance created by the static initializer; the protected constructor
        /// stops code outside subclasses from creating others.
        /// </summary>
        public static DownloadAndInstallMgr Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// The installation event handler delegate
        /// </summary>
        internal InstallCompletedEventHandler InstallCompletedEvent;

        /// <summary>
        /// The collection is store the download object and object's key is DownloadManager
        /// </summary>
        ConcurrentDictionary<DownloadManager, BaseItem> _downloadObjs;

        /// <summary>
        /// The collection is store the download item stop watch
        /// Used to calculate unit time
        /// </summary>
        ConcurrentDictionary<DownloadManager, Stopwatch> _downloadWatch;

        public TimeSpan ElapsedTime { get; private set; }

        protected DownloadAndInstallMgr()
        {
            // Both maps are keyed by the DownloadManager instance, which every handler receives as
            // its sender.
            _downloadObjs = new ConcurrentDictionary<DownloadManager, BaseItem>();
            _downloadWatch = new ConcurrentDictionary<DownloadManager, Stopwatch>();
        }

        public void Init()
        {

        }

        /// <summary>
        /// Downloads the item's package into its save path (the cache folder when none is set);
        /// the handlers below take it on to the install.
        /// </summary>
        public void StartDownload(BaseItem item)
        {
            // A fresh manager per call gives each download its own key, so simultaneous downloads
            // never share an item or stopwatch.
            DownloadManager downloadMgr = new DownloadManager();
            downloadMgr.DownloadStaredEvent += OnDownloadStartedEventHandle;
            downloadMgr.DownloadProgressEvent += OnDownloadProgressChangedEventHandle;
            downloadMgr.DownloadCompletedEvent += OnDownloadCompletedEventHandle;
            downloadMgr.DownloadCancelledEvent += OnDownloadCancelledEventHandle;
            // Registered before the download starts so the handlers can find the item; the indexer
            // overwrites an existing key instead of throwing.
            _downloadObjs[downloadMgr] = item;

            DownloadingInfo downloadingInfo = item.DownloadInfo;
            // A null or empty path falls back to the cache folder and is written back into the
            // item, so the later analytics calls receive the same path.
            if (string.IsNullOrEmpty(downloadingInfo.SavePath))
            {
                downloadingInfo.SavePath = ComputerHelper.GetCacheDirPath();
            }
            // Reset to zero so a retry does not show the old percentage; the success path sets it
            // to 100.
            downloadingInfo.DownloadProgress = 0;
            downloadMgr.StartDownload(downloadingInfo.SavePath, item.ProductInfo.Download);
        }

        #region downloadMgr event handle

        void OnDownloadStartedEventHandle(object obj, EventArgs args)
        {
            // Only this handler creates a stopwatch, so the completed and cancelled handlers check
            // ContainsKey in case a download ends without a started event.
            _downloadWatch[obj as DownloadManager] = new Stopwatch();
            _downloadWatch[obj as DownloadManager].Start();
        }

        void OnDownloadProgressChangedEventHandle(object obj, DownloadProgressChangedEventArgs args)
        {
            // Assumes StartDownload registered this sender; an unknown manager makes the indexer
            // throw.
            _downloadObjs[obj as DownloadManager].DownloadInfo.DownloadProgress = args.ProgressPercentage;
        }

        /// <summary>
        /// InstallFail_Product
        /// Install_fail
        /// DownloadFail
        /// Install_success
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        void OnDownloadCompletedEventHandle(object obj, DownloadCompletedEventArgs args)
        {
            DownloadManager downloadMgr = obj as DownloadManager;
            if (downloadMgr == null)
            {
                return;
            }

            // Stopping here freezes ElapsedMilliseconds, and the failure delay further down relies
            // on that frozen value.
            if (_downloadWatch.ContainsKey(downloadMgr))
            {
                _downloadWatch[downloadMgr].Stop();
            }

            // The indexer throws for an unregistered manager; the null check only covers a null
            // item stored under a known key.
            BaseItem baseItem = _downloadObjs[downloadMgr];
            if (baseItem == null)
            {
                return;
            }

            DownloadingInfo downloadingInfo = baseItem.DownloadInfo;
            GaHelper.DownloadSizeAndTime(args.IsSuccess ? GAction.Download_success : GAction.Download_fail, downloadingInfo.SavePath);

            if (args.IsSuccess)
            {
                downloadingInfo.DownloadProgress = 100d;
                baseItem.State = ItemState.DownloadSuccessed;
                LogHelper.WriteLog("Download succeeded: " + baseItem.ProductInfo.ProductName[DMAndIMutils.UFKey]);

                // The installer is given the path the manager actually wrote, not the SavePath
                // folder.
                string file = downloadMgr.DownloadedFilePath;
                InstalledMgr installedMgr = new InstalledMgr(file);
                // A file that fails the check is deleted and the item is marked DownloadFailed, so
                // no install runs on it.
                if (!installedMgr.CheckSignature())
                {
                    LogHelper.WriteLog($"Signature check invaild: {file}");
                    File.Delete(file);
                    baseItem.State = ItemState.DownloadFailed;
                    return;
                }

                //install
                baseItem.State = ItemState.Installing;
                LogHelper.WriteLog("Start to install this driver : " + baseItem.ProductInfo.ProductName[DMAndIMutils.UFKey]);

                ProductInfo product = baseItem.ProductInfo;
                // The install target is the toolkit root plus a folder name derived from the
                // product.
                string installPath = Path.Combine(SubProcessMgr.GetToolKitRootPath(), SubProcessMgr.GetProcessFolerName(product));
                int res = installedMgr.InstallProgress(installPath);
                // Only a zero result counts as success; any other value is logged and sent as the
                // failure reason.
                if (res == 0)
                {
                    File.Delete(file);
                    baseItem.State = ItemState.InstallSuccessed;
                    LogHelper.WriteLog("Install succeeded: " + baseItem.ProductInfo.ProductName[DMAndIMutils.UFKey]);
                    GaHelper.InstallSizeAndTime(GAction.Install_success, downloadingInfo.SavePath);
                    // The installed record is updated before the event is raised, so listeners
                    // already see the product as installed.
                    InstalledInfoMgr.Instance.Update(product);

                    InstallCompletedEventArgs message = new InstallCompletedEventArgs();
                    message.Item = baseItem;
                    // Copying the delegate to a local first means a handler removed between the
                    // null check and the call cannot cause a null invocation.
                    InstallCompletedEventHandler handler = InstallCompletedEvent;
                    if (handler != null)
                    {
                        handler(this, message);
                    }
                }
                else
                {
                    LogHelper.WriteLog(string.Format("Install error code: {0}", res));
                    baseItem.State = ItemState.InstallFailed;
                    // On install failure the downloaded file is kept, unlike both the success path
                    // and the signature failure path.
                    GAManager.Instance.SendGAReportAsyn(GAction.Install_fail, res.ToString());
                    GAManager.Instance.SendGAReportAsyn(GAction.Install_fail_product, baseItem.ProductInfo.ProductName[DMAndIMutils.UFKey]);
                }
                return;
            }

            // Pads fast failures: a failure after 1200 ms sleeps 1800 ms, so it is reported at
            // 3000 ms; one after 3500 ms does not sleep. The sleep blocks the thread that raised
            // the event.
            if (_downloadWatch.ContainsKey(downloadMgr))
            {
                Stopwatch stopwatch = _downloadWatch[downloadMgr];
                if (stopwatch.ElapsedMilliseconds < MinimumFailedDownloadTime)
                {
                    Thread.Sleep((int)(MinimumFailedDownloadTime - stopwatch.ElapsedMilliseconds));
                }
            }

            baseItem.State = ItemState.DownloadFailed;
            // The error code is kept on the item, where code holding the item can read it
            // alongside the DownloadFailed state.
            downloadingInfo.ErrorCode = args.ErrorCode;
            LogHelper.WriteLog(string.Format("Download failed, error code: {0}", args.ErrorCode));
            GAManager.Instance.SendGAReportAsyn(GAction.Download_fail_product, baseItem.ProductInfo.ProductName[DMAndIMutils.UFKey]);
            GaHelper.UploadDownloadFail(GAction.Download_fail, args.ErrorCode);
        }

        void OnDownloadCancelledEventHandle(object obj, EventArgs args)
        {
            DownloadManager downloadMgr = obj as DownloadManager;
            if (downloadMgr != null)
            {
                if (_downloadWatch.ContainsKey(downloadMgr))
                {
                    _downloadWatch[downloadMgr].Stop();
                }

                // A cancel is recorded as DownloadFailed, but with no delay, no error code and no
                // analytics, unlike the completed handler's failure path.
                _downloadObjs[downloadMgr].State = ItemState.DownloadFailed;
            }
        }
        #endregion
    }
}
