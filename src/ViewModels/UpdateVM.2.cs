/*
 * Runs the application's update window as a state machine driven by the State property. On load it
 * asks UpdateMgr for updates and fills UpdateItems on the UI thread. The ticked items are then
 * downloaded one at a time into a new temp folder, each through its own DownloadManager, with the
 * completion handler moving to the next item. After the user confirms, OnPrepareInstall writes the
 * install list as JSON, copies the application to a temp work folder, launches that copy and shuts
 * down. A window loaded in the Installing state instead installs each package on a background
 * task, with a timer moving the bar, then starts the updater program, restarts products that were
 * running and shuts down. _downloadInfos, _downloaditer and _saveFolder are set when downloading
 * starts and are read by every later handler.
 */
using AlnoTra.Dialogs;
using AlnoTra.Enum;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Message;
using AlnoTra.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using TS.Base;
using TS.Common;
using TS.Downloader;
using TS.MvvmLight.Command;

namespace AlnoTra.ViewModels
{
    /// <summary>
    /// The bound properties raise PropertyChanged only when the new value differs from the stored
    /// one, so setting the same state twice notifies once.
    /// </summary>
    public class UpdateVM : VMBase
    {
        #region Fields
        UpdaterState _state;
        ObservableCollection<UpdateInfo> _updateItems;
        /// <summary>
        /// Percentage from 0 to 100 over the bytes of all selected packages, computed in
        /// OnDownloadProgressChangedEventHandle.
        /// </summary>
        protected double _downloadProgress;
        long _downloadedSize;
        /// <summary>
        /// Sum of FileSize over _downloadInfos; while it is zero, DownloadProgress is not
        /// recomputed.
        /// </summary>
        long _totolSize;

        /// <summary>
        /// _installingWeight is the ceiling the bar may reach so far and grows by 100 / package
        /// count per package; _installingRange is the step added on each 500 ms tick.
        /// </summary>
        protected double _installingProgress;
        protected double _installingWeight;
        protected double _installingRange;

        bool _isCheckbox;

        /// <summary>
        /// Points at the package being downloaded; the completion handler advances it and a retry
        /// downloads its Current again.
        /// </summary>
        protected IEnumerator<UpdateInfo> _downloaditer;
        /// <summary>
        /// DownloadManager of the active download; set to null after success, failure or cancel, so
        /// closing the window stops only a live download.
        /// </summary>
        DownloadManager _curDownloadObj;

        /// <summary>
        /// Snapshot of the ticked items, used for the size totals, the progress sums and the
        /// install data.
        /// </summary>
        protected List<UpdateInfo> _downloadInfos;
        /// <summary>
        /// Per-run folder under the system temp path that receives all downloaded packages.
        /// </summary>
        protected string _saveFolder;
        public bool _isAutomaticCheck;

        /// <summary>
        /// Close-confirmation dialog kept through the out parameter, so a finished download can
        /// close it before prompting to install.
        /// </summary>
        protected Window _msgDlg;
        #endregion
        #region Properties

        #region Command
        /// <summary>
        /// Each get returns a new DelegateCommand around the handler.
        /// </summary>
        public DelegateCommand<CancelEventArgs> ExecuteWindowClosing
        {
            get
            {
                return new DelegateCommand<CancelEventArgs>(OnWindowClosing);
            }
        }

        public DelegateCommand ExecuteWindowLoaded
        {
            get
            {
                return new DelegateCommand(OnWindowLoaded);
            }
        }

        public DelegateCommand ExecuteWindowUnloaded
        {
            get
            {
                return new DelegateCommand(OnWindowUnloaded);
            }
        }

        public DelegateCommand ExecuteDownloadUpdatePackage
        {
            get
            {
                return new DelegateCommand(OnDownloadUpdatePackage);
            }
        }

        public DelegateCommand ExecuteRetryInstallPackage
        {
            get
            {
                return new DelegateCommand(OnRetryInstallPackage);
            }
        }

        public DelegateCommand ExecuteRetryDownloadPackage
        {
            get
            {
                return new DelegateCommand(OnRetryDownloadPackage);
            }
        }

        public DelegateCommand ExecuteBoxCheck
        {
            get
            {
                return new DelegateCommand(OnCheckDown);
            }
        }

        #endregion
        public UpdaterState State
        {
            get { return _state; }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    this.RisePropertyChanged("State");
                }
            }
        }

        public ObservableCollection<UpdateInfo> UpdateItems
        {
            get { return _updateItems; }
            set
            {
                if (_updateItems != value)
                {
                    _updateItems = value;
                    RisePropertyChanged("UpdateItems");
                }
            }

        }

        public double DownloadProgress
        {
            get { return _downloadProgress; }
            set
            {
                if (_downloadProgress != value)
                {
                    _downloadProgress = value;
                    RisePropertyChanged("DownloadProgress");
                }
            }
        }

        public long DownloadedSize
        {
            get { return _downloadedSize; }
            set
            {
                if (_downloadedSize != value)
                {
                    _downloadedSize = value;
                    RisePropertyChanged("DownloadedSize");
                }
            }
        }

        public long TotolSize
        {
            get { return _totolSize; }
            set
            {
                if (_totolSize != value)
                {
                    _totolSize = value;
                    RisePropertyChanged("TotolSize");
                }
            }
        }

        public double InstallingProgress
        {
            get { return _installingProgress; }
            set
            {
                if (_installingProgress != value)
                {
                    _installingProgress = value;
                    RisePropertyChanged("InstallingProgress");
                }
            }
        }

        /// <summary>
        /// True when at least one item is ticked after OnCheckDown; starts true and is reset to
        /// true on every new check.
        /// </summary>
        public bool IsCheckBox
        {
            get { return _isCheckbox; }
            set
            {
                if (_isCheckbox != value)
                {
                    _isCheckbox = value;
                    RisePropertyChanged("IsCheckBox");
                }
            }
        }
        #endregion

        #region Command Events
        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        /// <param name="e"></param>
        void OnWindowClosing(CancelEventArgs e)
        {
            // Only an active download guards closing; in every other state the window closes
            // without a prompt.
            if (State == UpdaterState.Downloading)
            {
                string strMsg = GVarMulti._LanMgr.RM.GetString("MESSAGE_DOWNLOADING");

                bool? dlgRet = MessageDialog.ShowDialog(strMsg, GVarMulti._LanMgr.RM.GetString("TITLE_QUESTION"), GVarMulti._LanMgr.RM.GetString("COMMON_YES"), (ImageSource)Application.Current.FindResource("IconQuestion"), out _msgDlg);
                // Yes stops the active download and lets the window close; any other result
                // cancels the close.
                if (dlgRet == true)
                {
                    if (_curDownloadObj != null)
                    {
                        _curDownloadObj.StopDownload();
                    }
                    return;
                }
                e.Cancel = true;
            }
        }

        protected void OnWindowLoaded()
        {
            // A window loaded in the Installing state goes straight to installing; CheckSuccess
            // keeps the earlier result without checking again.
            if (State == UpdaterState.Installing)
            {
                InstallPackage();
            }
            else if (State != UpdaterState.CheckSuccess)
            {
                IsCheckBox = true;
                State = UpdaterState.Checking;
                UpdateMgr.Instance.CheckUpdateAsync(1);
                // The handler is removed again in OnWindowUnloaded.
                UpdateMgr.Instance.CheckUpdateDoneEvent += OnCheckUpdateDoneEventHandle;
            }
        }

        protected void OnWindowUnloaded()
        {
            UpdateMgr.Instance.CheckUpdateDoneEvent -= OnCheckUpdateDoneEventHandle;
            // Resetting to None makes the next load run a fresh check.
            State = UpdaterState.None;
        }

        protected void OnCheckUpdateDoneEventHandle(object obj, CheckUpdateCompletedEventArgs args)
        {
            // Null args are ignored, so State stays Checking.
            if (args == null)
            {
                return;
            }

            // The check result arrives through the event, so the list and the state change inside
            // Dispatcher.Invoke; Invoke waits, so the count below is read after the list is
            // filled.
            if (args.CheckReslut)
            {
                // The bound list is changed on the UI thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UpdateItems.Clear();
                    foreach (UpdateInfo updatefo in args.UpdateInfos)
                    {
                        UpdateItems.Add(updatefo);
                    }
                    State = UpdaterState.CheckSuccess;
                });
                if (args.UpdateInfos.Count > 0)
                {
                    GAManager.Instance.SendGAReportAsyn(GAction.Update_popup, GVarMulti._LanMgr.RM.GetString("COMMON_MANUAL"));
                }
            }
            else
            {
                State = UpdaterState.CheckFail;
            }
        }

        protected void OnCheckDown()
        {
            // Null entries are skipped; only items with IsCheck set are kept.
            _downloadInfos = UpdateItems.Where(info => info == null ? false : info.IsCheck).ToList();

            IsCheckBox = (_downloadInfos.Count == 0) ? false : true;
        }

        protected void OnDownloadUpdatePackage()
        {
            // Re-reads the ticks here, so boxes ticked since the last OnCheckDown are counted too.
            _downloadInfos = UpdateItems.Where(info => info == null ? false : info.IsCheck).ToList();
            {
                string tempPath = Path.GetTempPath();
                int count = 0;
                String saveFloder;
                // Formats the TEMP_FOLDER resource with 0, 1, 2 and so on until the path does not
                // exist. If the names for 0 and 1 exist, the one for 2 is used. The folder itself
                // is not created here.
                do
                {
                    saveFloder = Path.Combine(tempPath, string.Format(GVarMulti._LanMgr.RM.GetString("TEMP_FOLDER"), count));
                    count++;
                } while (Directory.Exists(saveFloder));

                _saveFolder = saveFloder;
            }

            DownloadedSize = 0;
            TotolSize = 0;
            foreach (var item in _downloadInfos)
            {
                TotolSize += item.FileSize;

            }
            State = UpdaterState.Downloading;
            // With nothing selected the step is only logged; the first MoveNext then fails,
            // Current stays null and DownloadPackage returns at once.
            if (_downloadInfos.Count == 0)
            {
                LogHelper.WriteLog(string.Format(GVarMulti._LanMgr.RM.GetString("MESSAGE_DOWNLOADCOUNT"), _downloadInfos.Count));
            }

            _downloaditer = _downloadInfos.GetEnumerator();
            GAManager.Instance.SendGAReportAsyn(GAction.Update_now, (_isAutomaticCheck == true ? GVarMulti._LanMgr.RM.GetString("COMMON_AUTO") : GVarMulti._LanMgr.RM.GetString("COMMON_MANUAL")));
            // TotolSize is divided twice by 1024 with long division, so 5,500,000 is reported as
            // 5.
            GAManager.Instance.SendGAReportAsyn(GAction.Update_download_info, string.Format("{0}_{1}_{2}", _downloadInfos.Count, UpdateItems.Count, (TotolSize / 1024 / 1024).ToString()));
            // A new List enumerator has a null Current before the first MoveNext, so this moves it
            // onto the first selected item.
            if (_downloaditer.Current == null)
            {
                _downloaditer.MoveNext();
            }
            DownloadPackage(_downloaditer.Current);
        }
        /// <summary>
        /// 重试安装包
        /// </summary>
        protected void OnRetryInstallPackage()
        {
            State = UpdaterState.Installing;
            InstallPackage();
        }
        /// <summary>
        /// 重试下载包
        /// </summary>
        protected void OnRetryDownloadPackage()
        {
            // A null iterator means no download was ever started, so there is nothing to retry.
            if (_downloaditer == null)
            {
                _logger.Info(GVarMulti._LanMgr.RM.GetString("MESSAGE_REDOWNLOAD"));
                return;
            }
            // Only the current package is fetched again, with a new DownloadManager; packages that
            // already finished are kept.
            DownloadPackage(_downloaditer.Current);
        }

        private void OnDownloadStartedEventHandle(object obj, EventArgs args)
        {
        }

        private void OnDownloadProgressChangedEventHandle(object obj, DownloadProgressChangedEventArgs args)
        {
            // Adds the FileSize of every item before the current one, then the bytes received for
            // the current one. With sizes 100, 200 and 300, and 50 received on the third,
            // DownloadedSize is 350 and DownloadProgress is 350 * 100 / 600 = 58, since long
            // division drops the fraction.
            long downloadSize = 0;
            foreach (var item in _downloadInfos)
            {

                if (_downloaditer.Current == item)
                {
                    break;
                }

                downloadSize += item.FileSize;
            }

            DownloadedSize = downloadSize + args.BytesReceived;
            if(TotolSize == 0)
            {
                return;
            }

            DownloadProgress = DownloadedSize * 100 / TotolSize;
        }

        private void OnDownloadCompletedEventHandle(object obj, DownloadCompletedEventArgs args)
        {
            if (args.IsSuccess)
            {
                _curDownloadObj = null;
                // Success chains to the next selected package; only the last success reaches the
                // code below.
                if (_downloaditer.MoveNext())
                {
                    DownloadPackage(_downloaditer.Current);
                    return;
                }

                // Final values are set directly, so the bar ends at 100 even if the sizes reported
                // in progress events did not add up exactly.
                DownloadProgress = 100;
                DownloadedSize = TotolSize;
                State = UpdaterState.DownloadSuccessed;
                GaHelper.DownloadSizeAndTime(GAction.Download_success_update, _saveFolder);
                // Closes a close-confirmation dialog still open on the UI thread before the
                // install prompt appears.
                if (_msgDlg != null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(CloseMessageDialog));
                }
                // Invoke waits, so PromptInstall runs on the UI thread and this handler returns
                // after the user answers.
                Application.Current.Dispatcher.Invoke(new Action(PromptInstall));
            }
            else
            {
                _curDownloadObj = null;
                State = UpdaterState.DownloadFailed;
                GaHelper.DownloadSizeAndTime(GAction.Download_fail_amount_update, _saveFolder);
                // The file name for the report comes from the sender; a sender that is not a
                // DownloadManager gives an empty name.
                DownloadManager download = obj as DownloadManager;
                GAManager.Instance.SendGAReportAsyn(GAction.Download_fail_product_update, (download != null ? Path.GetFileName(download.DownloadedFilePath) : string.Empty));
                GaHelper.UploadDownloadFail(GAction.Update_error_code, args?.ErrorCode ?? 0);
            }
        }

        private void CloseMessageDialog()
        {
            _msgDlg.Close();
        }

        private void PromptInstall()
        {
            // Yes leads to OnPrepareInstall, which launches the installer copy and shuts down; any
            // other answer closes the open MessageDialog window.
            bool? updateFinished = MessageDialog.ShowDialog(GVarMulti._LanMgr.RM.GetString("MESSAGE_INSTALLFINISH"), GVarMulti._LanMgr.RM.GetString("MESSAGE_INSTALLFINISHREBOOT"), GVarMulti._LanMgr.RM.GetString("COMMON_YES"), (ImageSource)Application.Current.FindResource("IconQuestion"));
            if (updateFinished == true)
            {
                GAManager.Instance.SendGAReportAsyn(GAction.Install_update, "Install");
                OnPrepareInstall();
                return;
            }
            Window window = GetWindowByClassName("AlnoTra.Dialogs.MessageDialog");
            if (window != null)
                window.Close();
        }

        /// <summary>
        /// Compares the full type name string and returns the first open window that matches, or
        /// null.
        /// </summary>
        Window GetWindowByClassName(string className)
        {
            foreach (Window window in Application.Current.Windows)
            {
                if (window.GetType().ToString().Equals(className))
                {
                    return window;
                }
            }
            return null;
        }

        /// <summary>
        /// A cancel is handled like a failed download, so the retry command can restart the current
        /// package.
        /// </summary>
        private void OnDownloadCancelledEventHandle(object obj, EventArgs args)
        {
            _curDownloadObj = null;
            State = UpdaterState.DownloadFailed;
        }
        #endregion

        #region Function
        /// <summary>
        /// A null item returns without changing State. Each call creates a new DownloadManager and
        /// subscribes the four handlers before StartDownload.
        /// </summary>
        protected void DownloadPackage(UpdateInfo info)
        {
            if (info == null)
            {
                return;
            }

            _curDownloadObj = new DownloadManager();
            _curDownloadObj.DownloadStaredEvent += OnDownloadStartedEventHandle;
            _curDownloadObj.DownloadProgressEvent += OnDownloadProgressChangedEventHandle;
            _curDownloadObj.DownloadCompletedEvent += OnDownloadCompletedEventHandle;
            _curDownloadObj.DownloadCancelledEvent += OnDownloadCancelledEventHandle;

            _curDownloadObj.StartDownload(_saveFolder, info.Download);
        }

        protected void InstallPackage()
        {
            // The install list is read from the config path supplied to StartupParameterHelper,
            // not from _downloadInfos.
            string configpath = StartupParameterHelper.Instance.ConfigPath;
            UpdateInstallInfoMgr.Instance.InitConfig(configpath);
            List<UpdateInstallInfo> infos = UpdateInstallInfoMgr.Instance.InstallInfos;
            List<UpdateInstallInfo> reStartPro = new List<UpdateInstallInfo>();

            System.Timers.Timer timer = new Timer(500);
            // One package's share of the bar fills in about 30 seconds of 500 ms ticks. With 2
            // packages the step is 500 * 100 / 60000, about 0.83, and 60 ticks reach the 50
            // ceiling.
            _installingRange = ((double)500) * 100 / (30000 * infos.Count);
            _installingWeight = 0;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimer);

            timer.Enabled = true;
            // The loop runs on a background task; the timer fires on thread-pool threads and only
            // reads the weight written here.
            Task.Factory.StartNew(() =>
            {
                foreach (var info in infos)
                {
                    // The weight is raised before the existence check, so a missing package still
                    // moves the ceiling forward.
                    _installingWeight += 100d / infos.Count;
                    bool isRunning = false;
                    if (!File.Exists(info.Package))
                    {
                        continue;
                    }
                    // Whether the product is running is read before installing, so it can be
                    // restarted afterwards.
                    if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(info.StartName)).Length != 0)
                    {
                        isRunning = true;
                    }

                    int result = new InstalledMgr(info.Package).InstallProgress(info.Target);
                    // A nonzero result sets InstallFailed and ends the loop; later packages are
                    // skipped, and the ContinueWith still stops the timer.
                    if (result != 0)
                    {
                        State = UpdaterState.InstallFailed;
                        GAManager.Instance.SendGAReportAsyn(GAction.Install_fail_update, result.ToString());
                        GAManager.Instance.SendGAReportAsyn(GAction.Install_fail_product_update, Path.GetFileNameWithoutExtension(info.Target));
                        return;
                    }
                    if (isRunning)
                    {
                        reStartPro.Add(info);
                    }
                }
                // The install result is reported against the folder of the first package.
                GaHelper.InstallResult(GAction.Install_success_update, Path.GetDirectoryName(infos[0].Package));

                // The updater program's file name comes from the UPDATOR_PROGRAM resource under
                // the toolkit path; if it fails to start, the error is only logged and the
                // restarts and shutdown still follow.
                string fullpath = Path.Combine(StartupParameterHelper.Instance.GalvirelToolkitPath, GVarMulti._LanMgr.RM.GetString("UPDATOR_PROGRAM"));
                Process p = new Process();
                p.StartInfo.Arguments = string.Empty;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.FileName = fullpath;
                p.StartInfo.CreateNoWindow = false;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                p.StartInfo.WorkingDirectory = Path.GetDirectoryName(fullpath);
                try
                {
                    p.Start();
                    _logger.Info(GVarMulti._LanMgr.RM.GetString("MESSAGE_STARTPRO"));
                }
                catch (Exception ex)
                {
                    _logger.Error(ex.Message, ex);
                }
                // Restarts each product that was running before its package was installed.
                foreach (var info in reStartPro)
                {
                    SubProgressHelper.StartSubProgress(info.LaunchPath, info.ProductName, info.StartName);
                    GaHelper.StartProgramRecomand(info.StartName);
                }
                {
                    Action action = new Action(() =>
                    {
                        Application.Current.Shutdown();
                    });
                    Application.Current.Dispatcher.Invoke(action);
                }
            }).ContinueWith(p =>
            {
                timer.Enabled = false;
            });
        }

        protected void OnTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Each tick adds one step while the bar is below the ceiling, so it can pass the
            // ceiling by less than one step.
            if (InstallingProgress < _installingWeight)
            {
                InstallingProgress += _installingRange;
            }
        }

        /// <summary>
        /// Maps each downloaded update to the package file in saveFloder, named after the last part
        /// of its Download value, and to an install target. ToolBox_common targets the parent of
        /// the application folder. Other products target the toolkit root joined with the English
        /// product name, and the method throws when no ProductInfo has the matching Pid.
        /// </summary>
        protected List<UpdateInstallInfo> AssembleInstallData(List<UpdateInfo> updates, List<ProductInfo> products, string saveFloder)
        {
            List<UpdateInstallInfo> result = new List<UpdateInstallInfo>();
            foreach (var item in updates)
            {
                if (item.Pid == Pid.ToolBox_common)
                {
                    UpdateInstallInfo info = new UpdateInstallInfo();
                    info.Package = Path.Combine(saveFloder, Path.GetFileName(item.Download));
                    DirectoryInfo di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                    info.Target = di.Parent.FullName;
                    result.Add(info);
                    continue;
                }

                ProductInfo ri = products.Find(p => p.Pid == item.Pid);
                if (ri == null)
                    throw new Exception(GVarMulti._LanMgr.RM.GetString("ERROR_NOTPROINFO"));

                UpdateInstallInfo info1 = new UpdateInstallInfo();
                info1.Package = Path.Combine(saveFloder, Path.GetFileName(item.Download));
                String RootPath = SubProcessMgr.GetToolKitRootPath();
                info1.Target = Path.Combine(RootPath, ri.ProductName[GVarMulti._LanMgr.RM.GetString("PRODUCT_ENG")]);

                InstalledInfo individuleInfo = InstalledInfoMgr.Instance.GetInstalledInfo(ri.Pid);
                // LaunchPath is filled only when an installed record exists and its file is
                // present; otherwise it stays unset.
                if (individuleInfo != null && File.Exists(individuleInfo.LaunchPath))
                {
                    info1.LaunchPath = individuleInfo.LaunchPath;
                }

                string proName = CurrentLangSubProductName(ri);
                info1.ProductName = proName;
                info1.StartName = InstalledInfoMgr.Instance.GetExeFileName(InstalledInfoMgr.Instance.GetNetFrameCheckPath(ri.ProductName[GVarMulti._LanMgr.RM.GetString("PRODUCT_ENG")]));
                result.Add(info1);
            }
            return result;
        }

        /// <summary>
        /// Returns an empty string for null, the current-language name when the dictionary has that
        /// key, and the English name otherwise.
        /// </summary>
        protected string CurrentLangSubProductName(ProductInfo ri)
        {
            String productName;
            if (ri == null)
            {
                productName = String.Empty;
            }
            else if (GVarMulti._LanMgr.CurLanguage != null && ri.ProductName.ContainsKey(GVarMulti._LanMgr.CurLanguage))
            {
                productName = ri.ProductName[GVarMulti._LanMgr.CurLanguage];
            }
            else
            {
                productName = ri.ProductName[GVarMulti._LanMgr.RM.GetString("PRODUCT_ENG")];
            }

            return productName;
        }
        #endregion

        #region Life Cycle
        /// <summary>
        /// The list starts empty so the check handler can call Clear and Add without a null test.
        /// </summary>
        public UpdateVM()
        {
            _updateItems = new ObservableCollection<UpdateInfo>();
            _isCheckbox = true;
            _saveFolder = string.Empty;
        }

        /// <summary>
        /// Copies the whole application folder into a temp work folder and starts the copied
        /// executable, then shuts this process down. This process must not run before the user's
        /// confirmation, since it ends the application.
        /// </summary>
        protected void OnPrepareInstall()
        {
            string baseFolder = AppDomain.CurrentDomain.BaseDirectory;
            string workFolder = Path.Combine(Path.GetTempPath(), GVarMulti._LanMgr.FM.GetString("SUB_WORK"));
            Directory.CreateDirectory(workFolder);
            FileHelper.CopyDirectory(baseFolder, workFolder);
            string exeName = Path.GetFileName(Assembly.GetEntryAssembly().Location);

            List<ProductInfo> products = ProductInfoMgr.Instance.RecommendInfos;
            // The install list is written as JSON, although the file is named test.xml.
            string config = JsonConvert.SerializeObject(AssembleInstallData(_downloadInfos, products, _saveFolder));
            string configFile = Path.Combine(Path.GetTempPath(), "test.xml");
            File.WriteAllText(configFile, config, Encoding.UTF8);
            string target = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;

            Process process = new Process();
            // Passes one quoted "-o" value made of the config file path and the target folder
            // joined by a colon.
            process.StartInfo.Arguments = "-o \"" + configFile + ":" + target + "\"";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.FileName = Path.Combine(workFolder, exeName);
            process.StartInfo.CreateNoWindow = false;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            process.StartInfo.WorkingDirectory = workFolder;
            process.Start();

            Action action = new Action(() =>
            {
                Application.Current.Shutdown();
            });
            // Shutdown is requested through the dispatcher so it runs on the UI thread.
            Application.Current.Dispatcher.Invoke(action);
        }

        #endregion
    }
}
