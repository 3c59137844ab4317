using CommonRegister.Models.HttpJsons;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using AlnoTra.Enum;
using AlnoTra.Manager;
using AlnoTra.Models;

namespace AlnoTra.Helpers
{
    class GaHelper
    {
        static List<string> _downloadObjs;
        static bool _needSendActiveSuccess = false;

        static GaHelper()
        {
            _downloadObjs = new List<string>();
            // Runs once, on the first use of GaHelper, so the handler is subscribed a single time
            // for the life of the process.
            ProductPermissionInfoMgr.Instance.RefreshPermissionDoned += OnRefreshPermissionDoned;
        }

        internal static void InitAtMainWindowLoad()
        {
            // One-shot timer: fires once, 30 seconds after the main window loads, to report
            // whether the banner data arrived. Elapsed runs on a thread-pool thread, not the UI
            // thread.
            Timer aTimer = new Timer(30000);
            // Hook up the Elapsed event for the timer. 
            aTimer.Elapsed += OnTimedEvent;
            aTimer.AutoReset = false;
            aTimer.Enabled = true;
        }

        internal static bool NeedSendActiveSuccess
        {
            get
            {
                return _needSendActiveSuccess;
            }
            set
            {
                _needSendActiveSuccess = value;
            }
        }

        internal static void UploadDownloadFail(GAction action, int errorCode)
        {
            var faildReason = string.Empty;

            // Each listed error code maps to a fixed reason text, and several codes share one
            // text. Any code not listed is reported as "Other".
            switch (errorCode)
            {
                case unchecked((int)0x80070005):
                    faildReason = "Time out";
                    break;
                case unchecked((int)0x80070070):
                    faildReason = "The remote name could not be resolved";
                    break;
                case unchecked((int)0x80004003):
                case unchecked((int)0x80070020):
                case unchecked((int)0x80131500):
                case unchecked((int)0x8013153B):
                    faildReason = "The operation timed out";
                    break;
                default:
                    faildReason = "Other";
                    break;
            }
            GAManager.Instance.SendGAReportAsyn(action, faildReason);
        }

        internal static void DownloadSizeAndTime(GAction action, string savePath)
        {
            if (!Directory.Exists(savePath))
            {
                return;
            }
            try
            {
                long fileSize = 0;
                DateTime startTime = DateTime.Now;
                DateTime endTme = DateTime.Now;

                var filePaths = Directory.GetFiles(savePath);
                int count = filePaths.Count();
                int i = 0;
                while (true)
                {
                    if (i >= count)
                    {
                        break;
                    }
                    FileInfo info = new FileInfo(filePaths[i]);

                    // Only files created less than one second before now count toward the size.
                    // The start time becomes the earliest creation time among those files.
                    TimeSpan totalTime = (endTme - info.CreationTime);
                    if (totalTime.TotalSeconds < 1)
                    {
                        if (info.CreationTime < startTime)
                        {
                            startTime = info.CreationTime;
                        }
                        fileSize += info.Length;
                    }
                    i++;
                }
                // fileSize is a long, so the division truncates before formatting. For example,
                // 5,767,168 bytes gives 5, which is sent as "5.00".
                string toSend = $"Size(MB): {(fileSize / 1024 / 1024).ToString("0.00")}, Time(s): {(int)(endTme - startTime).TotalSeconds}"; 
                GAManager.Instance.SendGAReportAsyn(action, toSend);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog("DownloadSizeAndTime error", e);
            }
        }

        internal static void InstallSizeAndTime(GAction action, string file)
        {
            try
            {
                DateTime backupDate = DateTime.Now;

                FileInfo info = new FileInfo(file);
                DateTime installDate = info.LastWriteTime;
                TimeSpan whetherInstall = backupDate - installDate;
                // Reports only when the file was written less than one second ago. Otherwise
                // nothing is sent.
                if (whetherInstall.TotalSeconds >= 1)
                {
                    return;
                }


                long Size = info.Length;


                // The same truncating division applies here. The time is the fractional seconds
                // since the last write, which is always under 1.
                string toSend = $"Size(MB): {(Size / 1024 / 1024).ToString("0.00")}, Time(s): {(backupDate - installDate).TotalSeconds}";

                GAManager.Instance.SendGAReportAsyn(action, toSend);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog("InstallSizeAndTime error", e);
            }
        }

        internal static void InstallResult(GAction action, string packagePath)
        {
            if (!Directory.Exists(packagePath)) return;

            try
            {
                string[] filePaths = Directory.GetFiles(packagePath);
                // The time is measured from process start, not from when the install began. All
                // files in the folder are summed, whatever their age.
                DateTime startTime = Process.GetCurrentProcess().StartTime;
                DateTime backupDate = DateTime.Now;
                long Size = 0;
                int count = filePaths.Count();
                for (int i = 0; i < count; i++)
                {
                    FileInfo info = new FileInfo(filePaths[i]);
                    Size += info.Length;
                }
                // The size is truncated to whole megabytes before it is formatted.
                string toSend = $"Size(MB): {(Size / 1024 / 1024).ToString("0.00")}, Time(s): {(backupDate - startTime).TotalSeconds}";


                GAManager.Instance.SendGAReportAsyn(action, toSend);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog("DownloadSizeAndTime error", e);
            }
        }

        protected static void OnRefreshPermissionDoned(object obj, EventArgs args)
        {
            // The flag is cleared before sending, so each time it is set there is at most one
            // Active_success report, even if the send throws.
            if (NeedSendActiveSuccess)
            {
                NeedSendActiveSuccess = false;
                try
                {
                    var list = ProductPermissionInfoMgr.Instance.ProductPermissionInfos;
                    var allPids = ProductInfoMgr.Instance.RecommendInfos;

                    string adString = string.Empty;

                    foreach (var item in list)
                    {
                        var match = allPids.Find(p =>
                        {
                            int pid = 0;
                            // A Pid that does not parse becomes 0 and is matched against product
                            // 0.
                            int.TryParse(item.Pid, out pid);
                            return p.Pid == pid;
                        });

                        if (match == null)
                        {
                            continue;
                        }
                        // Names are joined with a trailing hyphen, e.g. "A-B-". When nothing
                        // matches, an empty string is sent.
                        adString += $"{match.ProductName[Language.Manager.LanguageConstants.SortName]}-";
                    }
                    GAManager.Instance.SendGAReportAsyn(GAction.Active_success, adString);
                }
                catch
                {

                }
            }
        }

        internal static void GetMyToolNum()
        {
            try
            {
                // Runs synchronously on the UI dispatcher, so the caller blocks until the counting
                // and the sends are queued. This throws if Application.Current is null, and the
                // catch below swallows that.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    LogHelper.WriteLog("GetMyToolNum begin");

                    var itemListJson = new List<ToolBoxItem>();
                    var permissions = ProductPermissionInfoMgr.Instance.ProductPermissionInfos;

                    foreach (var workItem in ProductInfoMgr.Instance.RecommendInfos)
                    {
                        var TItem = new ToolBoxItem();
                        TItem.ProductInfo = workItem;

                        if (InstalledInfoMgr.Instance.GetInstalledInfo(TItem.Pid) != null)
                        {
                            TItem.IsInstall = true;
                        }
                        else
                        {
                            TItem.IsInstall = false;
                        }

                        var permission = permissions.Find(p =>
                        {
                            int pid = 0;
                            int.TryParse(p.Pid, out pid);
                            return pid == TItem.Pid;
                        });

                        if (permission == null)
                        {
                            TItem.IsActivation = ActivatedState.Inactivated;
                        }
                        else
                        {
                            TItem.IsActivation = permission.IsExpired ? ActivatedState.Expired : ActivatedState.Actived;
                        }

                        itemListJson.Add(TItem);
                    }

                    int InstallCount = 0;
                    int unInstalledCount = 0;
                    string unInstalledToolNum = string.Empty;

                    foreach (var item3 in itemListJson)
                    {
                        // Tools that are neither installed nor activated are skipped. Every other
                        // tool counts toward MyToolNum, including expired ones.
                        if (!item3.IsInstall && item3.IsActivation == ActivatedState.Inactivated)
                        {
                            continue;
                        }

                        // Only tools with an active licence, whether installed or not, go into the
                        // Login report.
                        if (item3.IsActivation == ActivatedState.Actived)
                        {
                            unInstalledToolNum = unInstalledToolNum + item3.ProductInfo.ProductName[Language.Manager.LanguageConstants.SortName] + "-";
                            unInstalledCount++;
                        }
                        InstallCount++;
                    }
                    bool isLogin = CommonRegister.Manager.DataManager.GetInstance().IsLogin;

                    GAManager.Instance.SendGAReportAsyn(GAction.MyToolNum, InstallCount.ToString());
                    if (isLogin)
                    {
                        // The names and the count are concatenated, e.g. "A-B-2", or just "0" when
                        // there are none.
                        GAManager.Instance.SendGAReportAsyn(GAction.Login, unInstalledToolNum + unInstalledCount);
                    }
                    LogHelper.WriteLog("GetMyToolNum");
                });
            }
            catch
            {

            }
        }

        internal static void StartProgramNum(GAction action)
        {
            try
            {
                

               // Sends the number of distinct program names recorded by StartProgramRecomand.
               GAManager.Instance.SendGAReportAsyn(action, $"{_downloadObjs.Count}");
                
            }
            catch
            {

            }
        }

        internal static void StartProgramRecomand(string programeName)
        {
            try
            {
                // Duplicates are ignored, so each name is counted once per process.
                if (_downloadObjs.Contains(programeName))
                {
                    return;
                }
                else
                {
                    _downloadObjs.Add(programeName);
                }
            }
            catch
            {

            }
        }
        private static void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            GAManager.Instance.SendGAReportAsyn(
                 GAction.Banner_condition,
                 BannerMgr.Instance.IsSuccessGetRemoteData ? "SuccessLoad" : "FailedLoad");
        }
    }
}
