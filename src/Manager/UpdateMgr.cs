/*
 * Checks a server for newer versions of this program and of installed components, and runs update
 * packages. CheckUpdateAsync builds a signed query URL with GenerateURL and fetches a JSON list on
 * a background task. It fills the shared _updateInfos with entries newer than the running assembly
 * or the matching installed record, then raises CheckUpdateDoneEvent from a continuation.
 * _isCheckUpdating lets one check run at a time, and a call made during a check returns without
 * raising the event. Install passes a package to InstalledMgr, which runs it as a hidden process
 * and waits for its exit code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AlnoTra.Models;
using AlnoTra.Helpers;
using AlnoTra.Message;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using System.Reflection;
using CommonRegister.Activation;

namespace AlnoTra.Manager
{
    class UpdateMgr
    {
        private static UpdateMgr _instance = new UpdateMgr();

        /// <summary>
        /// Raised from the continuation after the background work ends, so handlers run on a task
        /// thread rather than on the thread that started the check.
        /// </summary>
        internal CheckUpdateDoneEventHandler CheckUpdateDoneEvent;
        protected readonly string _key;
        /// <summary>
        /// Handlers get this same list, not a copy, and it is cleared when the next check starts.
        /// </summary>
        protected List<UpdateInfo> _updateInfos;
        /// <summary>
        /// Set before the task starts and cleared in the continuation, so it resets whether the
        /// work finished, returned early or threw.
        /// </summary>
        private bool _isCheckUpdating;

        public UpdateMgr()
        {
            _key = "<UPDATE_KEY>";
            _updateInfos = new List<UpdateInfo>();
        }

        public static UpdateMgr Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// pid only goes into the URL; the program's own entry is matched by AboutMgr.Instance.Pid.
        /// </summary>
        public void CheckUpdateAsync(int pid)
        {
            if(_isCheckUpdating)
            {
                return;
            }

            _isCheckUpdating = true;
            // Set only when the whole list was read: an unreachable server or a bad answer fails
            // the check.
            bool checkedList = false;

            Task.Factory.StartNew(() =>
                {
                    string url = GenerateURL(pid);

                    LogHelper.WriteLog("url: " + url);

                    _updateInfos.Clear();

                    string result = HttpClientHelper.Get(url, 30);

                    if (string.IsNullOrEmpty(result))
                    {
                        return;
                    }

                    LogHelper.WriteLog("get info: " + result);

                    List<UpdateInfo> list = null;
                    try
                    {
                        list = Newtonsoft.Json.JsonConvert.DeserializeObject<List<UpdateInfo>>(result);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteLog("Exception: ", ex);
                        return;
                    }
                    if (list == null)
                    {
                        return;
                    }
                    
                    UpdateInfo current = list.Find(obj => obj.Pid == AboutMgr.Instance.Pid);

                    if (current != null && current.NeedUpdate)
                    {
                        LogHelper.WriteLog(string.Format("current update pid: {0}", current.Pid));

                        LogHelper.WriteLog("current update info: " + current.Version);

                        // A malformed version string throws here, which faults the task; the
                        // continuation still runs and reports failure.
                        Version currentVer = new Version(current.Version);
                        Version localVer = Assembly.GetExecutingAssembly().GetName().Version;
                        if (currentVer > localVer)
                        {
                            _updateInfos.Add(current);
                        }
                    }

                    // The second pass keeps only entries for installed components, so the own
                    // entry can be added again if it is also listed as installed.
                    List<InstalledInfo> installeds = InstalledInfoMgr.Instance.InstalledModels;

                    foreach (UpdateInfo item in list)
                    {                       
                        if (!item.NeedUpdate)
                        {
                            continue;
                        }

                        InstalledInfo installed = installeds.Find(p => p.Pid == item.Pid);

                        if (installed == null)
                        {                       
                            continue;
                        }

                        // An entry equal to or older than the installed version is skipped, e.g.
                        // "1.4" against installed 1.5 is skipped.
                        if (new Version(item.Version) <= installed.Version)
                        {
                            continue;
                        }                     

                        _updateInfos.Add(item);
                    }
                    // Reached only after both passes completed without an early return or
                    // exception.
                    checkedList = true;

                }).ContinueWith((p) =>
                {
                    _isCheckUpdating = false;
                    CheckUpdateCompletedEventArgs cuce = new CheckUpdateCompletedEventArgs();
                    cuce.CheckReslut = checkedList;
                    cuce.UpdateInfos = _updateInfos;
                    if (CheckUpdateDoneEvent != null)
                    {
                        CheckUpdateDoneEvent(this, cuce);
                    }
                });
        }

        /// <summary>
        /// Runs the update package for its target folder; 0 when it installed.
        /// </summary>
        public int Install(UpdateInstallInfo info)
        {
            LogHelper.WriteLog("Install update " + info.Package + " to " + info.Target);
            return new InstalledMgr(info.Package).InstallProgress(info.Target);
        }

        /// <summary>
        /// The URL is the configured "UpdateURL" base, or a default, followed by user type,
        /// registration state, pid and signature as path segments.
        /// </summary>
        protected string GenerateURL(int pid)
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("KEY_1", "VALUE_1");
            args.Add("KEY_2", "VALUE_2");
            args.Add("KEY_3", "VALUE_3");
            args.Add("KEY_4", "VALUE_4");
            args.Add("KEY_5", "VALUE_5");

            string userType = Affiliate.CurrentUserType.ToString();
            // User type names with no entry in the table are sent unchanged.
            if (args.ContainsKey(userType))
            {
                userType = args[userType];
            }

            int state;
            if (KernelReg.IsRegisted())
            {
                state = 2;
            }
            else
            {
                state = 1;
            }

            // The signature covers only the user type and _key, not the state or pid.
            string sign = HashHelper.GetHash("SIGN_PREFIX" + userType + "SIGN_SEPARATOR" + _key);

            return string.Format(ConfigHelper.GetAppConfig("UpdateURL", "https://update.example") + "/{0}/{1}/{2}/{3}", userType, state, pid, sign);
        }
    }

    class InstalledMgr
    {
        protected string _installFile;

        internal InstalledMgr(string installFile)
        {
            _installFile = installFile;
        }

        /// <summary>
        /// Returns -1 when the process did not start, otherwise its exit code.
        /// </summary>
        public int InstallProgress(string tar)
        {
            Process process = new Process();
            process.StartInfo.FileName = _installFile;
            // The user type is appended straight after the last argument with no separator.
            process.StartInfo.Arguments = "Program=" + tar + "&IP=000.000.000.000&MAC=00-00-00-00-00-00" + Affiliate.CurrentUserType.ToString();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = false;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // The working directory is the application's base folder, not the package's folder.
            process.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;

            if (!process.Start())
            {
                return -1;
            }

            // 600000 ms is ten minutes; after that the process is killed.
            if(process.WaitForExit(600000))
            {
                return process.ExitCode;
            }
            
            process.Kill();

            return process.ExitCode;
        }

        /// <summary>
        /// True only when the file carries a signer certificate with a non-empty subject and its
        /// chain builds under the policy below.
        /// </summary>
        public bool CheckSignature()
        {

            try
            {
                X509Certificate2 certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(_installFile));
                if (string.IsNullOrEmpty(certificate.Subject))
                {
                    return false;
                }

                X509Chain chain = new X509Chain();
                // Revocation is checked online for every certificate in the chain; with NoFlag any
                // unknown status fails the build, so an offline check returns false.
                chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                // Limits the chain to certificates whose extended key usage allows this OID.
                chain.ChainPolicy.ApplicationPolicy.Add(new Oid("1.3.6.1.5.5.7.3.3"));

                return chain.Build(certificate);
            }
            catch(CryptographicException)
            {
                return false;
            }
            catch(Exception ex)
            {
                LogHelper.WriteLog("iSQ-UFI-CheckSignature-Error",ex);
                return false;
            }
        }
    }
}
