/*
 * Turns install, download, activation, tool and start events into text reports for
 * GAManager.Instance.SendGAReportAsyn. Most methods compute their payload from file sizes and
 * timestamps, or from product, permission and install records, and send it right away. Two pieces
 * of static state connect calls: the NeedSendActiveSuccess flag makes the next permission-refresh
 * event send one Active_success report, and the started-program list filled by
 * StartProgramRecomand is what StartProgramNum counts. InitAtMainWindowLoad schedules one delayed
 * banner-status report.
 */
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
        /// <summary>
        /// Holds distinct program names, with no duplicates, for the lifetime of the process; it is
        /// never cleared.
        /// </summary>
        static List<string> _startedPrograms;
        static bool _needSendActiveSuccess = false;

        /// <summary>
        /// Runs on first use of the class, so the permission-refresh subscription exists only once
        /// GaHelper has been touched.
        /// </summary>
        static GaHelper()
        {
            _startedPrograms = new List<string>();
            ProductPermissionInfoMgr.Instance.RefreshPermissionDoned += OnRefreshPermissionDoned;
        }

        /// <summary>
        /// The timer is a one-shot because AutoReset is false. Its Elapsed handler runs on a
        /// thread-pool thread 30 seconds after this call, which gives the banner data time to load
        /// before its status is reported.
        /// </summary>
        internal static void InitAtMainWindowLoad()
        {
            Timer timer = new Timer(30000);
            timer.Elapsed += OnTimedEvent;
            timer.AutoReset = false;
            timer.Enabled = true;
        }

        /// <summary>
        /// Set by callers to request one Active_success report. OnRefreshPermissionDoned clears it
        /// before doing any work.
        /// </summary>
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

        /// <summary>
        /// Unlisted codes are reported as "Other". Several different codes map to the same reason
        /// string.
        /// </summary>
        internal static void UploadDownloadFail(GAction action, int errorCode)
        {
            string faildReason;

            switch (errorCode)
            {
                // unchecked lets these hex values, which are above int.MaxValue, be used as int
                // case labels.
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

        /// <summary>
        /// Reports only files in savePath that were created less than one second before this call.
        /// Files with a creation time in the future also count, because their time difference is
        /// negative.
        /// </summary>
        internal static void DownloadSizeAndTime(GAction action, string savePath)
        {
            if (!Directory.Exists(savePath))
            {
                return;
            }
            try
            {
                long fileSize = 0;
                // startTime begins at the current time and moves back to the earliest qualifying
                // creation time, so the reported time covers that window only.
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
                // The long division truncates before formatting, so 5,767,168 bytes becomes 5 and
                // prints as "5.00". The seconds value is cast to int.
                string toSend = $"Size(MB): {(fileSize / 1024 / 1024).ToString("0.00")}, Time(s): {(int)(endTme - startTime).TotalSeconds}"; 
                GAManager.Instance.SendGAReportAsyn(action, toSend);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog("DownloadSizeAndTime error", e);
            }
        }

        /// <summary>
        /// Reports nothing unless the file was last written less than one second ago. Any
        /// exception, such as a bad path, is logged and not rethrown.
        /// </summary>
        internal static void InstallSizeAndTime(GAction action, string file)
        {
            try
            {
                DateTime now = DateTime.Now;

                FileInfo info = new FileInfo(file);
                DateTime installDate = info.LastWriteTime;
                TimeSpan sinceWritten = now - installDate;
                if (sinceWritten.TotalSeconds >= 1)
                {
                    return;
                }


                long size = info.Length;


                // Time is the fractional seconds since the last write, so it is always under one
                // second here.
                string toSend = $"Size(MB): {(size / 1024 / 1024).ToString("0.00")}, Time(s): {(now - installDate).TotalSeconds}";

                GAManager.Instance.SendGAReportAsyn(action, toSend);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog("InstallSizeAndTime error", e);
            }
        }

        /// <summary>
        /// Sums the size of the top-level files in packagePath. Time is measured from the start of
        /// the current process, not from any install start.
        /// </summary>
        internal static void InstallResult(GAction action, string packagePath)
        {
            if (!Directory.Exists(packagePath)) return;

            try
            {
                string[] filePaths = Directory.GetFiles(packagePath);
                DateTime startTime = Process.GetCurrentProcess().StartTime;
                DateTime now = DateTime.Now;
                long size = 0;
                int count = filePaths.Count();
                for (int i = 0; i < count; i++)
                {
                    FileInfo info = new FileInfo(filePaths[i]);
                    size += info.Length;
                }
                string toSend = $"Size(MB): {(size / 1024 / 1024).ToString("0.00")}, Time(s): {(now - startTime).TotalSeconds}";


                GAManager.Instance.SendGAReportAsyn(action, toSend);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog("DownloadSizeAndTime error", e);
            }
        }

        /// <summary>
        /// Handles ProductPermissionInfoMgr's RefreshPermissionDoned event. The flag is cleared
        /// first, so a failed attempt is not retried on the next refresh.
        /// </summary>
        protected static void OnRefreshPermissionDoned(object obj, EventArgs args)
        {
            if (NeedSendActiveSuccess)
            {
                NeedSendActiveSuccess = false;
                try
                {
                    var permissions = ProductPermissionInfoMgr.Instance.ProductPermissionInfos;
                    var products = ProductInfoMgr.Instance.RecommendInfos;

                    string productNames = string.Empty;

                    foreach (var item in permissions)
                    {
                        var match = products.Find(p =>
                        {
                            // A Pid that fails to parse becomes 0 and is compared as 0.
                            int.TryParse(item.Pid, out int pid);
                            return p.Pid == pid;
                        });

                        if (match == null)
                        {
                            continue;
                        }
                        // Names are joined with a trailing dash, for example "A-B-". Permissions
                        // without a matching recommended product are skipped, and any exception is
                        // swallowed.
                        productNames += $"{match.ProductName[Language.Manager.LanguageConstants.SortName]}-";
                    }
                    GAManager.Instance.SendGAReportAsyn(GAction.Active_success, productNames);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Dispatcher.Invoke runs the whole body synchronously on the UI thread and blocks the
        /// caller until it finishes.
        /// </summary>
        internal static void GetMyToolNum()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    LogHelper.WriteLog("GetMyToolNum begin");

                    var toolItems = new List<ToolBoxItem>();
                    var permissions = ProductPermissionInfoMgr.Instance.ProductPermissionInfos;

                    foreach (var workItem in ProductInfoMgr.Instance.RecommendInfos)
                    {
                        var toolItem = new ToolBoxItem();
                        toolItem.ProductInfo = workItem;

                        if (InstalledInfoMgr.Instance.GetInstalledInfo(toolItem.Pid) != null)
                        {
                            toolItem.IsInstall = true;
                        }
                        else
                        {
                            toolItem.IsInstall = false;
                        }

                        // Matches on the parsed permission Pid. An unparsable Pid becomes 0.
                        var permission = permissions.Find(p =>
                        {
                            int.TryParse(p.Pid, out int pid);
                            return pid == toolItem.Pid;
                        });

                        if (permission == null)
                        {
                            toolItem.IsActivation = ActivatedState.Inactivated;
                        }
                        else
                        {
                            toolItem.IsActivation = permission.IsExpired ? ActivatedState.Expired : ActivatedState.Actived;
                        }

                        toolItems.Add(toolItem);
                    }

                    int myToolCount = 0;
                    int activatedCount = 0;
                    string activatedToolNames = string.Empty;

                    foreach (var item in toolItems)
                    {
                        // A tool counts as one of "my tools" if it is installed or has any
                        // permission at all, expired ones included. Only non-expired permissions
                        // add to the activated names and count.
                        if (!item.IsInstall && item.IsActivation == ActivatedState.Inactivated)
                        {
                            continue;
                        }

                        if (item.IsActivation == ActivatedState.Actived)
                        {
                            activatedToolNames = activatedToolNames + item.ProductInfo.ProductName[Language.Manager.LanguageConstants.SortName] + "-";
                            activatedCount++;
                        }
                        myToolCount++;
                    }
                    bool isLogin = CommonRegister.Manager.DataManager.GetInstance().IsLogin;

                    GAManager.Instance.SendGAReportAsyn(GAction.MyToolNum, myToolCount.ToString());
                    // The login report is the activated names followed by the count, for example
                    // "A-B-2". It is sent only when the user is logged in, while MyToolNum is
                    // always sent.
                    if (isLogin)
                    {
                        GAManager.Instance.SendGAReportAsyn(GAction.Login, activatedToolNames + activatedCount);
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
                

               // Sends the number of distinct names recorded by StartProgramRecomand so far.
               GAManager.Instance.SendGAReportAsyn(action, $"{_startedPrograms.Count}");
                
            }
            catch
            {

            }
        }

        /// <summary>
        /// Records each program name once. Repeat calls with the same name leave the count
        /// unchanged.
        /// </summary>
        internal static void StartProgramRecomand(string programeName)
        {
            try
            {
                if (_startedPrograms.Contains(programeName))
                {
                    return;
                }
                else
                {
                    _startedPrograms.Add(programeName);
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Reports whether BannerMgr had loaded its remote data by the time the timer fired. It is
        /// not re-checked later.
        /// </summary>
        private static void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            GAManager.Instance.SendGAReportAsyn(
                 GAction.Banner_condition,
                 BannerMgr.Instance.IsSuccessGetRemoteData ? "SuccessLoad" : "FailedLoad");
        }
    }
}
