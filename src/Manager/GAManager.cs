/*
 * Sends analytics events through GoogleAnalyticsBl from one lazily created shared instance. The
 * constructor captures the app version, culture name, OS version, OS bitness and site flag once.
 * Each send builds a dimension string from these values, reads the logged-on user's token, writes
 * a log line, and passes everything to SendReport. The async variants do this gathering on the
 * caller's thread and run only SendReport on the thread pool, while the sync variants block. The
 * GAction overloads take the category from the enum member's Description attribute and the action
 * from its name.
 */
using CommonRegister.Models.HttpJsons;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using TSMonitor.GoogleAnalytics.BusinessLayer;
using AlnoTra.Configs;
using AlnoTra.Enum;
using AlnoTra.Helpers;

namespace AlnoTra.Manager
{
    public class GAManager
    {
        private string _gAId;
        private string _userIdentity;
        private string _version;
        private string _sysLanuage;
        private string _sysOSVersion;
        private string _sysOSBit;
        private string _site;

        private static readonly object _objLock = new object();
        private static GAManager _instance = null;
        /// <summary>
        /// The outer check skips the lock once the instance exists. The inner check stops two
        /// threads that both saw null from each building an instance.
        /// </summary>
        public static GAManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_objLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new GAManager();
                        }
                    }
                }
                return _instance;
            }
        }

        private GAManager()
        {
            _version = MainAssemblyHelper.Version;
            // The culture is read once, so a later culture change on this or any other thread is
            // not reflected in reports.
            _sysLanuage = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            _sysOSVersion = ComputerHelper.GetOSVersion();
            // This reports the OS, not the process, so a 32-bit process on a 64-bit OS still
            // yields "x64".
            _sysOSBit = Environment.Is64BitOperatingSystem ? "x64" : "x86";
            _site = SiteHelper.SiteFlag;
        }

        public void SendGAReportAsyn(string category, string action, string label = "Null")
        {
            // Only the hash code of the configured id is passed on, and it is recomputed on every
            // call.
            int GAIdHashCode = GAConfig.GAId.GetHashCode();
            // With no logged-on user, the null-conditional yields a null token, and it is passed
            // on as null.
            string userToken = RegisterHelper.LogonUser?.userToken;
            string Dimension = GetDimension();
            LogHelper.WriteLog($@"category:{category},action:{action},userToken:{label}");
            // Dimension and token are captured before the task starts, so they reflect state at
            // call time. The task is not kept, so the caller cannot wait for SendReport or see its
            // outcome.
            Task.Run(() =>
            {
                GoogleAnalyticsBl.GetInstance().SendReport(GAIdHashCode, category, action, label, Dimension, userToken);
            });
        }
        public void SendGAReportAsyn(GAction gaAction, string label = "Null")
        {
            // If the member has no DescriptionAttribute, the cast yields null and reading
            // Description throws. For example, a member Foo marked [Description("Bar")] gives
            // category "Bar" and action "Foo".
            string category = ((DescriptionAttribute)Attribute.GetCustomAttribute(gaAction.GetType().GetField(System.Enum.GetName(typeof(GAction), gaAction)), typeof(DescriptionAttribute))).Description;
            string action = gaAction.ToString();
            SendGAReportAsyn(category, action, label);
        }

        public void SendGAReportSync(string category, string action, string label = "Null")
        {
            int GAIdHashCode = GAConfig.GAId.GetHashCode();
            string Dimension = GetDimension();
            string userToken = RegisterHelper.LogonUser?.userToken;
            LogHelper.WriteLog($@"category:{category},action:{action},userToken:{label}");
            // This runs on the caller's thread, so any exception from SendReport reaches the
            // caller.
            GoogleAnalyticsBl.GetInstance().SendReport(GAIdHashCode, category, action, label, Dimension, userToken);
        }
        public void SendGAReportSync(GAction gaAction, string label = "Null")
        {
            string category = ((DescriptionAttribute)Attribute.GetCustomAttribute(gaAction.GetType().GetField(System.Enum.GetName(typeof(GAction), gaAction)), typeof(DescriptionAttribute))).Description;
            string action = gaAction.ToString();
            SendGAReportSync(category, action, label);
        }
        public string GetDimension()
        {
            // This overwrites _userIdentity on every call, so the value depends only on the site.
            // The other fields are read once, when the instance is created.
            _userIdentity = SiteHelper.SiteFlag == "CN" ? "(null)" : "Null";
            // The SYSLanguage and Site segments have no colon. For example, with culture en-US on
            // site CN the string ends "/SYSLanguageen-US/SiteCN".
            return $"User_Identity:{_userIdentity}/Version:{_version}/OSVersion:{_sysOSVersion}/SYSBit:{_sysOSBit}/SYSLanguage{_sysLanuage}/Site{_site}";
        }
    }
}
