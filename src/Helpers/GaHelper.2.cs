/*
 * Sends analytics events through GAManager about the home banner, download and install failures,
 * sizes and durations, activated products and the user's tool count. A static constructor prepares
 * a shared list of program names and subscribes to the permission refresh event. That handler
 * reports activated products once each time NeedSendActiveSuccess is set. StartProgramRecomand
 * records distinct names that StartProgramNum later reports as a count. The other methods work out
 * their value from files on disk or manager data, then send one report each.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using CommonRegister.Models.HttpJsons;
using AlnoTra.Enum;
using AlnoTra.Manager;
using AlnoTra.Models;

namespace AlnoTra.Helpers
{
    class GaHelper
    {
        /// <summary>
        /// Holds distinct program names added by StartProgramRecomand; StartProgramNum reports only
        /// its size.
        /// </summary>
        private static List<string> _downloadObjs;
        static GaHelper()
        {
            _downloadObjs = new List<string>();
            NeedSendActiveSuccess = false;
            // Wiring the handler here means it is attached before any member of this class runs,
            // and it is never detached.
            ProductPermissionInfoMgr.Instance.RefreshPermissionDoned += OnRefreshPermissionDoned;
        }

        internal static void InitAtMainWindowLoad()
        {
            // Timer interval is 30 000 ms; each Elapsed sends a HomePage event saying whether
            // banner data was fetched.
            System.Timers.Timer activeTimer = new System.Timers.Timer(1000 * 30);
            activeTimer.Elapsed += (p, q) =>
            {
                GAManager.Instance.SendGAReportAsyn(GAction.HomePage, BannerMgr.Instance.IsSuccessGetRemoteData ? "BannerCanRotate" : "BannerCanNotRotate");
            };
            activeTimer.Enabled = false;
            // Start enables the timer after the line above disabled it, so it still ticks every 30
            // seconds.
            activeTimer.Start();
        }

        /// <summary>
        /// One-shot flag consumed by OnRefreshPermissionDoned, which clears it before reporting.
        /// </summary>
        internal static bool NeedSendActiveSuccess { get; set; }

        internal static void UploadDownloadFail(GAction action, int errorCode)
        {
            string errMsg = string.Empty;


            // Four codes share one label; any code not listed, including 0, is reported as
            // UnknownException.
            switch (errorCode)
            {
                case -2146233088:
                case -2146233029:
                case -2147467261:
                case -2147024864:
                    errMsg = "ASYNC_OP_ALREADY_CONNECTED";
                    break;
                case -2147024891:
                    errMsg = "INTERNET_CONNECTION_RESET";
                    break;
                case -2147024784:
                    errMsg = "DiskFull";
                    break;
                default:
                    errMsg = "UnknownException";
                    break;
            }

            GAManager.Instance.SendGAReportAsyn(action, errMsg);
        }

        internal static void DownloadSizeAndTime(GAction action, string savePath)
        {
            // A missing directory sends nothing.
            if (!Directory.Exists(savePath))
            {
                return;
            }

            try
            {
                var files = Directory.GetFiles(savePath);
                int fcount = files.Count();
                // Both times start at now; beginTime only moves earlier as recent files are found.
                DateTime beginTime = DateTime.Now;
                DateTime endTime = DateTime.Now;
                long size = 0;
                for (int i = 0; i < fcount; i++)
                {
                    FileInfo fileInfo = new FileInfo(files[i]);
                    // Only files last written within the past minute count. Example: files written
                    // 20 s and 40 s ago of 1 MiB and 1.5 MiB give a size of 2.50 MB and 40
                    // seconds.
                    if ((endTime - fileInfo.LastWriteTime).TotalMinutes >= 1)
                    {
                        continue;
                    }

                    if (fileInfo.LastWriteTime < beginTime)
                    {
                        beginTime = fileInfo.LastWriteTime;
                    }
                    size += fileInfo.Length;
                }
                // Size is converted from bytes to MB with two decimals; the duration is truncated
                // to whole seconds.
                string totalTime = string.Format("SizeMBTimeSeconds", (size / 1024.0 / 1024.0).ToString("0.00"), (int)((endTime - beginTime).TotalSeconds));
                GAManager.Instance.SendGAReportAsyn(action, totalTime);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("InstallResult", ex);
            }
        }


        internal static void InstallSizeAndTime(GAction action, string file)
        {
            try
            {
                DateTime endTime = DateTime.Now;
                FileInfo installFile = new FileInfo(file);
                DateTime startTime = installFile.CreationTime;
                // Only a file created within the last minute is reported, so older files produce
                // no event.
                if ((endTime - startTime).TotalMinutes < 1)
                {
                    long fileSize = installFile.Length;
                    string value = string.Format("SizeMBTimeSeconds", (fileSize / 1024.0 / 1024.0).ToString("0.00"), (endTime - startTime).TotalSeconds);
                    GAManager.Instance.SendGAReportAsyn(action, value);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("InstallSizeAndTime", ex);
            }
        }

        internal static void InstallResult(GAction action, string packagePath)
        {
            // Like DownloadSizeAndTime, a missing directory sends nothing.
            if (!Directory.Exists(packagePath))
            {
                return;
            }
            try
            {
                // Only top-level files are summed, with no time filter, unlike
                // DownloadSizeAndTime.
                var files = Directory.GetFiles(packagePath);
                var fileCount = files.Count();
                // Duration is measured from the installation log's last write time up to now.
                DateTime startTime = File.GetLastWriteTime(Constants.Path.InstallationLog);
                DateTime endTime = DateTime.Now;
                long totalSize = 0;
                for (int i = 0; i < fileCount; i++)
                {
                    FileInfo fileInfo = new FileInfo(files[i]);
                    totalSize += fileInfo.Length;
                }

                string value = string.Format("SizeMBTimeSeconds", (totalSize / 1024.0 / 1024.0).ToString("0.00"), (endTime - startTime).TotalSeconds);
                GAManager.Instance.SendGAReportAsyn(action, value);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("InstallResult", ex);
            }

        }

        /// <summary>
        /// Runs on every permission refresh but acts only when the flag is set.
        /// </summary>
        protected static void OnRefreshPermissionDoned(object obj, EventArgs args)
        {
            if (NeedSendActiveSuccess)
            {
                // Clearing the flag first means later refreshes send nothing until a caller sets
                // it again, even if the report below throws.
                NeedSendActiveSuccess = false;
                try
                {
                    List<ProductPermission> products = ProductPermissionInfoMgr.Instance.ProductPermissionInfos;
                    List<ProductInfo> recomands = ProductInfoMgr.Instance.RecommendInfos;
                    string value = string.Empty;
                    foreach(var item in products)
                    {
                        var p = recomands.Find(p1 =>
                        {
                            int pid = 0;
                            // A PID that fails to parse becomes 0, so it only matches a
                            // recommended product whose Pid is 0.
                            int.TryParse(item.PID, out pid);
                            return p1.Pid == pid;
                        });
                        if (p == null)
                            continue;

                        // Each matched product name is followed by the literal "Comma", so a
                        // non-empty value always ends with it.
                        value = string.Concat(value, p.ProductName["Name"], "Comma");
                    }

                    GAManager.Instance.SendGAReportAsyn(GAction.Active_success, value);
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
                // The work runs on a task, so the method returns before any report is sent.
                Task.Factory.StartNew(() =>
                {
                    LogHelper.WriteLog("GetMyToolNum begin");
                    List<ToolBoxItem> toolBoxItems = new List<ToolBoxItem>();
                    List<ProductPermission> products = ProductPermissionInfoMgr.Instance.ProductPermissionInfos;
                    foreach (var p1 in ProductInfoMgr.Instance.RecommendInfos)
                    {
                        var item = new ToolBoxItem();
                        item.ProductInfo = p1;

                        // A product counts as installed whenever InstalledInfoMgr has an entry for
                        // its Pid.
                        if (InstalledInfoMgr.Instance.GetInstalledInfo(item.Pid) != null)
                        {
                            item.IsInstall = true;
                        }
                        else
                        {
                            item.IsInstall = false;
                        }

                        var data = products.Find(p =>
                        {
                            int pid = 0;
                            int.TryParse(p.PID, out pid);
                            return pid == item.Pid;
                        });
                        if (data != null)
                        {
                            // Permission data is converted to the enum by its integer value;
                            // products without permission data become Inactivated.
                            item.IsActivation = (ActivatedState)Convert.ToInt32(data.IsActivation);
                        }
                        else
                        {
                            item.IsActivation = ActivatedState.Inactivated;
                        }

                        toolBoxItems.Add(item);
                    }

                    int count = 0;
                    int i = 0;
                    string value = string.Empty;
                    foreach (var p in toolBoxItems)
                    {
                        // Products both not installed and Inactivated are skipped; all others add
                        // to count.
                        if (!p.IsInstall && p.IsActivation == ActivatedState.Inactivated)
                        {
                            continue;
                        }

                        // Only items whose state is the enum's default (zero) value add their name
                        // to value and increase i.
                        if (p.IsActivation == default(ActivatedState))
                        {
                            value = string.Concat(value, p.ProductInfo.ProductName["Name"], "Comma");
                            i++;
                        }
                        count++;
                    }

                    // Login state is read before the MyToolNum report, and the Login event,
                    // formatted as names_i, is sent only when logged in.
                    bool needSend = LoginHelper.IsLogin;
                    GAManager.Instance.SendGAReportAsyn(GAction.MyToolNum, count.ToString());
                    if (needSend)
                    {
                        GAManager.Instance.SendGAReportAsyn(GAction.Login, string.Format("{0}_{1}", value, i));
                    }
                    LogHelper.WriteLog("GetMyToolNum end");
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
                // Reports how many distinct names StartProgramRecomand has recorded so far.
                int temp = _downloadObjs.Count;
                GAManager.Instance.SendGAReportAsyn(action, string.Format("{0}", temp));
            }
            catch
            {
            }
        }

        internal static void StartProgramRecomand(string programeName)
        {
            try
            {
                // Duplicates are ignored, so each name counts once however often it is passed.
                if (!_downloadObjs.Contains(programeName))
                {
                    _downloadObjs.Add(programeName);
                }

            }
            catch
            {
            }
        }
    }
}
