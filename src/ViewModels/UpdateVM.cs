/*
 * Drives an update window that checks for product updates, downloads the checked ones one after
 * another, and then either hands them to a separate updater process or installs them in place. On
 * load, the check starts through UpdateMgr, and its completion event fills UpdateItems. The
 * download command then walks a shared enumerator over the checked items. The progress, completion
 * and retry handlers all read the same enumerator, item list and save folder to know which item is
 * current. The State property is moved through each stage so the view can show it, and the JSON
 * install list and the Installing branch carry the work past this window.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.IO;
using System.Threading.Tasks;
using System.Timers;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using System.Diagnostics;
using System.Reflection;
using AlnoTra.Message;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Models;
using AlnoTra.Dialogs;
using AlnoTra.Constants;
using AlnoTra.Attributes;
using AlnoTra.Enum;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using TS.MvvmLight.Command;

namespace AlnoTra.ViewModels
{
    public partial class UpdateVM : VMBase
    {
        //main
        private UpdaterState _state;
        /// <summary>
        /// Items returned by the last update check; it is cleared and refilled on each check
        /// result.
        /// </summary>
        private ObservableCollection<UpdateInfo> _updateItems;
        /// <summary>
        /// Overall download percentage, 0 to 100, across all selected items rather than per file.
        /// </summary>
        protected double _downloadProgress;
        private long _downloadedSize;
        /// <summary>
        /// Sum of FileSize over the selected items, used as the denominator for DownloadProgress.
        /// </summary>
        private long _totolSize;

        //Installing
        protected double _installingProgress;
        /// <summary>
        /// Share of the install reached so far; each processed item adds 100 divided by the install
        /// count.
        /// </summary>
        protected double _installingWeight;
        /// <summary>
        /// Amount added to InstallingProgress on each 500 ms tick, so that one item's share fills
        /// in about 30 seconds.
        /// </summary>
        protected double _installingRange;
        /// <summary>
        /// Backs IsCheckBox, which is true while at least one update item is checked.
        /// </summary>
        private bool _isCheckbox;

        //download
        protected IEnumerator<UpdateInfo> _downloaditer;
        /// <summary>
        /// Manager for the file in flight; it is null between files and after completion or
        /// cancellation.
        /// </summary>
        private DownloadManager _curDownloadObj;
        protected List<UpdateInfo> _downloadInfos;
        /// <summary>
        /// Numbered folder, picked once per download run, that every file of the run is saved to.
        /// </summary>
        protected string _saveFolder;
        /// <summary>
        /// Only chooses the label of the download-start analytics report.
        /// </summary>
        public bool _isAutomaticCheck;

        /// <summary>
        /// Close-confirmation dialog shown while downloading, kept so a finished download can close
        /// it.
        /// </summary>
        protected Window _msgDlg;

        public DelegateCommand<CancelEventArgs> ExecuteWindowClosing
        {
            get { return new DelegateCommand<CancelEventArgs>(OnWindowClosing); }
        }

        public DelegateCommand ExecuteWindowLoaded
        {
            get { return new DelegateCommand(OnWindowLoaded); }
        }

        public DelegateCommand ExecuteWindowUnloaded
        {
            get { return new DelegateCommand(OnWindowUnloaded); }
        }

        public DelegateCommand ExecuteDownloadUpdatePackage
        {
            get { return new DelegateCommand(OnDownloadUpdatePackage); }
        }

        public DelegateCommand ExecuteRetryInstallPackage
        {
            get { return new DelegateCommand(OnRetryInstallPackage); }
        }

        public DelegateCommand ExecuteRetryDownloadPackage
        {
            get { return new DelegateCommand(OnRetryDownloadPackage); }
        }
        public DelegateCommand ExecuteBoxCheck
        {
            get { return new DelegateCommand(OnCheckDown); }
        }

        /// <summary>
        /// Stage shown by the view; repeated assignments of the same value raise no notification.
        /// </summary>
        public UpdaterState State
        {
            get { return _state; }
            set
            {
                if (_state == value)
                    return;
                _state = value;
                this.RaisePropertyChanged();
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
                    this.RaisePropertyChanged();
                }
            }
        }

        public double DownloadProgress
        {
            get { return _downloadProgress; }
            set
            {
                if (_downloadProgress == value)
                    return;
                _downloadProgress = value;
                this.RaisePropertyChanged();
            }
        }

        public long DownloadedSize
        {
            get { return _downloadedSize; }
            set
            {
                if (_downloadedSize == value)
                    return;
                _downloadedSize = value;
                this.RaisePropertyChanged();
            }
        }

        public long TotolSize
        {
            get { return _totolSize; }
            set
            {
                if (_totolSize == value)
                    return;
                _totolSize = value;
                this.RaisePropertyChanged();
            }
        }

        public double InstallingProgress
        {
            get { return _installingProgress; }
            set
            {
                if (_installingProgress == value)
                    return;
                _installingProgress = value;
                this.RaisePropertyChanged();
            }
        }

        public bool IsCheckBox
        {
            get { return _isCheckbox; }
            set
            {
                if (_isCheckbox == value)
                    return;
                _isCheckbox = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Starts with an empty list and with the checkbox flag on, so nothing appears unchecked
        /// before the first check returns.
        /// </summary>
        public UpdateVM()
        {
            _updateItems = new ObservableCollection<UpdateInfo>();
            _isCheckbox = true;
            _saveFolder = string.Empty;

        }

        /// <summary>
        /// While downloading, asks before closing; confirming stops the current download, and
        /// declining cancels the close. In other states the window closes freely.
        /// </summary>
        private void OnWindowClosing(CancelEventArgs e)
        {
            if (State == UpdaterState.Downloading)
            {
                if (MessageDialog.ShowDialog(string.Format((string)Local.Strings.GetThirdParty("_49"), Application.Current.MainWindow.Title),
                    string.Format((string)Local.Strings.GetThirdParty("_50"), Application.Current.MainWindow.Title), 
                    Local.Strings.Close, 
                    icon:(ImageSource)Application.Current.MainWindow.FindResource("Warnning"), 
                    dlg: out _msgDlg).GetValueOrDefault() == true)
                    _curDownloadObj?.StopDownload();
                else 
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// The Installing stage goes straight to installation. CheckSuccess keeps the list already
        /// loaded. Any other stage starts a fresh check and subscribes to its completion, and
        /// OnWindowUnloaded removes that subscription.
        /// </summary>
        protected void OnWindowLoaded()
        {
            if (State == UpdaterState.Installing)
            {
                InstallPackage();
            }
            else if (State != UpdaterState.CheckSuccess)
            {
                IsCheckBox = true;
                State = UpdaterState.Checking;
                UpdateMgr.Instance.CheckUpdateAsync(1);
                UpdateMgr.Instance.CheckUpdateDoneEvent += OnCheckUpdateDoneEventHandle;
            }
        }

        /// <summary>
        /// Resets the stage and detaches the check handler so a later window does not receive stale
        /// results.
        /// </summary>
        protected void OnWindowUnloaded()
        {
            State = UpdaterState.None;
            UpdateMgr.Instance.CheckUpdateDoneEvent -= OnCheckUpdateDoneEventHandle;
        }

        /// <summary>
        /// Applies a check result. A failed check gives CheckFail, an empty list gives NoUpdate,
        /// and otherwise the items are listed, the selection is recomputed, and the stage becomes
        /// CheckSuccess. Changes to the bound collection are marshalled to the UI dispatcher.
        /// </summary>
        protected void OnCheckUpdateDoneEventHandle(object obj, CheckUpdateCompletedEventArgs args)
        {
            if (args == null)
                return;

            App.Current.Dispatcher.Invoke(() =>
            {
                this.UpdateItems.Clear();
            });

            if (!args.CheckReslut)
            {
                this.State = UpdaterState.CheckFail;
                return;
            }

            if (args.UpdateInfos.Count == 0)
            {
                this.State = UpdaterState.NoUpdate;
                GAManager.Instance.SendGAReportAsyn(GAction.Update_popup, "Update_popup_no_update");
                return;
            }

            App.Current.Dispatcher.Invoke(() =>
            {
                foreach (var item in args.UpdateInfos)
                {
                    this.UpdateItems.Add(item);
                }
            });

            // Computing the selection here means _downloadInfos and IsCheckBox match the new list
            // before the view reaches CheckSuccess.
            this.OnCheckDown();
            this.State = UpdaterState.CheckSuccess;
        }


        /// <summary>
        /// Rebuilds the selected-item list from checked, non-null entries and enables the checkbox
        /// flag only if any remain.
        /// </summary>
        protected void OnCheckDown()
        {
            _downloadInfos = UpdateItems.Where(_ => _ != null && _.IsCheck).ToList();
            IsCheckBox = _downloadInfos.Count != 0;
        }

        /// <summary>
        /// Starts a download run. It collects the checked items, sums their sizes, picks a fresh
        /// folder under the update log folder, and starts the first file. Later files are chained
        /// from the completion handler.
        /// </summary>
        protected void OnDownloadUpdatePackage()
        {

            string saveFilePath = LogHelper.GetLogUpdateFileFolder();
            string saveFolder;
            _downloadInfos = UpdateItems.Where(_ => _ != null && _.IsCheck).ToList();
            LogHelper.WriteLog(string.Format("Resource 65: update count {0}", _downloadInfos.Count));
            // With nothing checked, the stage and sizes stay unchanged.
            if (_downloadInfos.Count == 0)
                return;
            State = UpdaterState.Downloading;
            DownloadedSize = 0;
            TotolSize = 0;
            foreach (var info in _downloadInfos)
                TotolSize += info.FileSize;
            _downloaditer = _downloadInfos.GetEnumerator();
            int fileCount = 0;
            // Probes UltData_0, UltData_1 and so on until a name is free; if UltData_0 and
            // UltData_1 exist, the run uses UltData_2. The folder is not created here.
            while (true)
            {
                string file = Path.Combine(saveFilePath, string.Format("UltData_{0}", fileCount));
                if (!Directory.Exists(file))
                {
                    saveFolder = file;
                    break;
                }
                fileCount++;
            }
            // A new List enumerator has a null Current, so this advances it onto the first
            // selected item.
            if (_downloaditer.Current == null)
                _downloaditer.MoveNext();
            _saveFolder = saveFolder;
            DownloadPackage(_downloaditer.Current);
            // Reports the total size in whole megabytes, using integer division.
            GAManager.Instance.SendGAReportAsyn(GAction.Download_amount_product_update, string.Format("Amount:{0}, select:{1}, update:{2},area:{3}M", _downloadInfos.Count, _downloadInfos.Count, UpdateItems.Count, (TotolSize / 1024 / 1024)));
            GAManager.Instance.SendGAReportAsyn(GAction.Download_start_update, _isAutomaticCheck ? "Update_Auto" : "Update_Manual");
        }


        /// <summary>
        /// Sets the stage back to Installing before running installation again.
        /// </summary>
        protected void OnRetryInstallPackage()
        {
            State = UpdaterState.Installing;
            InstallPackage();
        }

        /// <summary>
        /// Restarts only the item the enumerator stands on, which after a failure is the file that
        /// failed; files already downloaded are not fetched again.
        /// </summary>
        protected void OnRetryDownloadPackage()
        {
            if (_downloaditer == null)
            {
                _logger.Error("resource 121: download iterator can not be null.");
                return;
            }
            DownloadPackage(_downloaditer.Current);
        }

        private void OnDownloadStartedEventHandle(object obj, EventArgs args)
        {
        }
        /// <summary>
        /// Overall bytes are the sizes of all items before the current one plus the bytes received
        /// for it. With sizes of 10 MB and 20 MB and 5 MB of the second received, that gives 15 of
        /// 30 MB. The percentage uses long integer division, so 15*100/30 gives 50 and a fraction
        /// such as 1*100/3 truncates to 33.
        /// </summary>
        private void OnDownloadProgressChangedEventHandle(object obj, TS.Downloader.DownloadProgressChangedEventArgs args)
        {
            long progress = 0;
            foreach (UpdateInfo item in _downloadInfos)
            {
                if (_downloaditer.Current == item)
                    break;
                progress += item.FileSize;
            }
            progress += args.BytesReceived;
            DownloadedSize = progress;
            // Leaves the percentage as it is when no size is known, which avoids dividing by zero.
            if (TotolSize == 0)
                return;
            DownloadProgress = DownloadedSize * 100 / TotolSize;

        }
        /// <summary>
        /// On failure, sets DownloadFailed and sends the analytics reports, leaving the enumerator
        /// on the failed item for a retry. On success, starts the next item, or after the last one
        /// fixes progress at 100 %, closes any pending close dialog, and asks whether to install.
        /// </summary>
        private void OnDownloadCompletedEventHandle(object obj, DownloadCompletedEventArgs args)
        {
            _curDownloadObj = null;
            if (!args.IsSuccess)
            {
                State = UpdaterState.DownloadFailed;
                App.Current.Dispatcher.Invoke(() =>
                {
                    GaHelper.DownloadSizeAndTime(GAction.Download_fail_amount_update, _saveFolder);
                });
                DownloadManager downloadMgr = obj as DownloadManager;
                App.Current.Dispatcher.Invoke(() =>
                {
                    GAManager.Instance.SendGAReportAsyn(GAction.Download_fail_product_update, downloadMgr != null ? Path.GetFileName(downloadMgr.DownloadedFilePath) : string.Empty);
                });
                App.Current.Dispatcher.Invoke(() =>
                {
                    GaHelper.UploadDownloadFail(GAction.Download_fail_update, args.ErrorCode);
                });
                return;
            }

            if (_downloaditer.MoveNext())
            {
                DownloadPackage(_downloaditer.Current);
                return;
            }
            DownloadProgress = 100;
            DownloadedSize = TotolSize;
            this.State = UpdaterState.DownloadSuccessed;
            App.Current.Dispatcher.Invoke(() =>
            {
                GaHelper.DownloadSizeAndTime(GAction.Download_success_update, _saveFolder);
            });
            if (_msgDlg != null)
                App.Current.Dispatcher.Invoke(() =>
                {
                    _msgDlg.Close();
                });
            OnDownFinishMsg();
        }

        /// <summary>
        /// Returns the first open window whose runtime type's short name equals the given name, or
        /// null if none matches.
        /// </summary>
        private Window GetWindowByClassName(string className)
        {
            foreach (Window item in Application.Current.Windows)
            {
                if (item.GetType().Name.Equals(className))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// A cancelled download counts as failed, so the retry command can restart the current
        /// item.
        /// </summary>
        private void OnDownloadCancelledEventHandle(object obj, EventArgs args)
        {
            _curDownloadObj = null;
            State = UpdaterState.DownloadFailed;
        }

        /// <summary>
        /// Each file gets a new manager wired to this view model's handlers. A null item, such as
        /// the end of the list, starts nothing.
        /// </summary>
        protected void DownloadPackage(UpdateInfo info)
        {
            if (info == null)
                return;
            _curDownloadObj = new DownloadManager();
            _curDownloadObj.DownloadStaredEvent += OnDownloadStartedEventHandle;
            _curDownloadObj.DownloadProgressEvent += OnDownloadProgressChangedEventHandle;
            _curDownloadObj.DownloadCompletedEvent += OnDownloadCompletedEventHandle;
            _curDownloadObj.DownloadCancelledEvent += OnDownloadCancelledEventHandle;
            _curDownloadObj.StartDownload(_saveFolder, info.Download);
        }

        /// <summary>
        /// Runs the installs on a background task while a 500 ms timer moves the shown progress.
        /// Afterwards it relaunches the successfully updated programs, sends an install report and
        /// shuts the application down. The weights use the count of StartupParameterHelper's
        /// InstallInfos, which must be non-empty because its first entry is read later.
        /// </summary>
        protected void InstallPackage()
        {
            var infos = StartupParameterHelper.Instance.InstallInfos;
            _installingWeight = 0;
            // For two items this is 500*100/(30000*2), about 0.83 per tick, so an item's 50 %
            // share takes 60 ticks, or 30 seconds.
            _installingRange = 500 * 100.0 / (30000 * infos.Count);

            Timer timer = new Timer(500);
            timer.Elapsed += OnTimer;
            timer.Start();
            var reStartPro = new List<UpdateInstallInfo>();

            Task.Factory.StartNew(() =>
            {
                string jsonPath = StartupParameterHelper.Instance.ConfigPath;
                jsonPath = Path.Combine(jsonPath, Values.UpdateJsonFile);
                // The items actually installed come from the JSON config read here, not from the
                // list used for the weights.
                UpdateInstallInfoMgr.Instance.InitConfig(jsonPath);
                var installInfos = UpdateInstallInfoMgr.Instance.InstallInfos;
                foreach (var info in installInfos)
                {
                    UpdateMgr.Instance.Install(info);
                    // When CheckInstalled is false, the item still counts toward progress but is
                    // not run again or relaunched.
                    if (!UltUninstallHelper.CheckInstalled(info.Target, StartupParameterHelper.Instance.ConfigPath))
                    {
                        _installingWeight += 100.0 / infos.Count;
                        continue;
                    }
                    bool installfail = false;
                    // Caps the retry loop; for two items it is 3,000,000 / 2 / 500, giving 3000
                    // passes.
                    int times = (int)(30000 * 100.0 / infos.Count / 500);
                    do
                    {
                        int result = UltUninstallHelper.InstallPropress(info.Target);
                        if (result != 0)
                        {
                            this.State = UpdaterState.InstallFailed;
                            // In a do-while, continue jumps to the loop condition, so a nonzero
                            // result is retried while the target exists, weight is below 99, and
                            // passes remain.
                            continue;
                        }
                        // A start name ending in Values.UltSetupEXE stops all further installs;
                        // that item and the ones after it are not relaunched.
                        if (new FileInfo(info.StartName).Name.EndsWith(Values.UltSetupEXE))
                        {
                            installfail = true;
                            break;
                        }
                    }
                    while (new FileInfo(info.Target).Exists && _installingWeight < 99 && times-- > 0);
                    _installingWeight += 100.0 / infos.Count;
                    if (installfail)
                        break;
                    reStartPro.Add(info);
                }
                timer.Stop();

                //启动软件
                App.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var info in reStartPro)
                    {
                        GaHelper.StartProgramRecomand(info.StartName);
                        SubProgressHelper.StartSubProgress(info.LaunchPath, info.ProductName, info.StartName);
                    }
                });
                GaHelper.InstallResult(GAction.Install_success_update, Path.GetDirectoryName(infos[0].Package));
                App.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());

            }).ContinueWith(p => { timer.Dispose(); });
        }

        /// <summary>
        /// Moves the shown progress up by one step per tick, but only while it is below the weight
        /// earned so far, so it creeps toward each item's share.
        /// </summary>
        protected void OnTimer(object sender, ElapsedEventArgs e)
        {
            if (InstallingProgress < _installingWeight)
            {
                InstallingProgress += _installingRange;
            }

        }

        /// <summary>
        /// Builds one install entry per update. The UFDISK item targets the parent of the
        /// application folder. Every other item must match a product by Pid, otherwise this throws.
        /// Those items target the toolkit root plus the product's English name and copy the launch
        /// path when one is recorded.
        /// </summary>
        protected List<UpdateInstallInfo> AssembleInstallData(List<UpdateInfo> updates, List<ProductInfo> products, string saveFloder)
        {
            List<UpdateInstallInfo> infos = new List<UpdateInstallInfo>();
            foreach (var item in updates)
            {
                if (item.Pid == Values.UFDISK_PID)
                {
                    UpdateInstallInfo info = new UpdateInstallInfo
                    {
                        Package = Path.Combine(saveFloder, Path.GetFileName(item.Download))
                    };
                    DirectoryInfo di = new DirectoryInfo(AppPathHelper.Instance.Path());
                    info.Target = di.Parent.FullName;
                    infos.Add(info);
                }
                else
                {
                    var product = products.Find(p => p.Pid == item.Pid);
                    if (product == null)
                        throw new Exception("can not find dest product!");

                    UpdateInstallInfo info = new UpdateInstallInfo();
                    info.Package = Path.Combine(saveFloder, Path.GetFileName(item.Download));
                    string ultProPath = SubProcessMgr.GetToolKitRootPath();
                    info.Target = Path.Combine(ultProPath, product.ProductName[Values.ENUS]);
                    InstalledInfo installedInfo = InstalledInfoMgr.Instance.GetInstalledInfo(product.Pid);
                    if(installedInfo != null && !string.IsNullOrEmpty(installedInfo.LaunchPath))
                    {
                        info.LaunchPath = installedInfo.LaunchPath;
                    }
                    info.ProductName = CurrentLangSubProductName(product);
                    info.StartName = InstalledInfoMgr.Instance.GetExeFileName(InstalledInfoMgr.Instance.GetNetFrameCheckPath(product.ProductName[Values.ENUS]));
                    infos.Add(info);
                }
            }
            return infos;
        }

        /// <summary>
        /// Picks the product name for the display language and falls back to the English entry. A
        /// null product gives an empty string, and a product without an English entry makes the
        /// dictionary indexer throw.
        /// </summary>
        protected string CurrentLangSubProductName(ProductInfo ri)
        {
            string productName;
            if (ri == null)
                return string.Empty;
            string language = Local.Strings.LanguageDisplay ?? Values.ENUS;
            if (ri.ProductName.ContainsKey(language))
            {
                productName =  ri.ProductName[language];
            }
            else
            {
                productName =  ri.ProductName[Values.ENUS];
            }

            return productName;
        }

        /// <summary>
        /// Hands off to the external updater. It serialises the install list to JSON, copies the
        /// updater executable into a ToolkitUpdate subfolder, builds its arguments from the toolkit
        /// and config paths and this assembly's name, starts it, and closes the main window.
        /// </summary>
        protected void OnPrepareInstall()
        {
            string path = Path.Combine(StartupParameterHelper.Instance.GalvirelToolkitPath, Values.UpdateJsonNAME);
            var products = ProductInfoMgr.Instance.RecommendInfos;
            var infos = AssembleInstallData(_downloadInfos, products, _saveFolder);
            string ultJson = JsonConvert.SerializeObject(infos);

            Process process = new Process();
            string saveFile =
                Path.Combine(
                    Path.Combine(StartupParameterHelper.Instance.GalvirelToolkitPath, "ToolkitUpdate"), Values.UpdaterEXE);
            FileHelper.CopyFile(Path.Combine(AppPathHelper.Instance.Path(), Values.UpdaterEXE), saveFile);
            string args = (string)Local.Strings.GetThirdParty("_73") +
                          $"{StartupParameterHelper.Instance.GalvirelToolkitPath}{Values.CurCMD}"
                          + (string)Local.Strings.GetThirdParty("_72") +
                          $"{StartupParameterHelper.Instance.ConfigPath}{Values.ParamSplit}" + Assembly.GetExecutingAssembly().GetName().Name;

            // The JSON is written before the process starts so the file already exists when the
            // updater begins.
            IOHelper.WriteFile(path, ultJson);
            process.StartInfo = new ProcessStartInfo(saveFile, args);
            process.Start();

            App.Current.Dispatcher.Invoke(() =>
            {
                Application.Current.MainWindow.Close();
            });

        }

        #region dialogue
        /// <summary>
        /// After all downloads finish, asks whether to install now. Accepting reports the click and
        /// prepares installation; declining closes the window named by the localized resource.
        /// </summary>
        private void OnDownFinishMsg()
        {
            App.Current.Dispatcher.Invoke(() =>
            {
                if (MessageDialog.ShowDialog((string)Local.Strings.GetThirdParty("_51"), (string)Local.Strings.GetThirdParty("_52"), Local.Strings.Update, icon: (ImageSource)Application.Current.MainWindow.FindResource("Warnning")) == true)
                {
                    GAManager.Instance.SendGAReportAsyn(GAction.Install_update, "InstallUpdate_popup_click");
                    OnPrepareInstall();
                }
                else
                {
                    Window window = GetWindowByClassName((string)Local.Strings.GetThirdParty("_62"));
                    window?.Close();
                }
                
            });
        }
        #endregion
    }
}
