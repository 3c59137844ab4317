/*
 * Sends analytics events through ServerManager from a single lazily created GAManager. Machine
 * facts such as version, culture, OS version, bitness and site are captured once, when the
 * instance is built. Every report runs the same steps: read the site code, build the dimension
 * string, read the login state, write a log line, then hand all of it to ServerManager. The
 * GAction overloads turn an enum member into category and action strings and then call the string
 * overloads.
 */
using ComputerHelper = AlnoTra.Helpers.ComputerHelper;
using LogHelper = AlnoTra.Helpers.LogHelper;
using MainAssemblyHelper = AlnoTra.Helpers.MainAssemblyHelper;
using SiteHelper = AlnoTra.Helpers.SiteHelper;
using AlnoTra.Helpers;
using System;
using System.ComponentModel;
using System.Threading;
using CommonRegister.Models.HttpJsons;
using AlnoTra.Services;

namespace AlnoTra.Manager
{
    public class GAManager
    {
        private string _gAId = "";
        private string _userIdentity = "";
        private string _version = "";
        private string _sysLanuage = "";
        private string _sysOSVersion = "";
        private string _sysOSBit = "";
        private string _site = "";
        private static readonly object _objLock = new object(); // 锁
        private static GAManager _instance;
        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner test stops two threads that both saw null from each building one.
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

        /// <summary>
        /// These values are read only here, so the culture recorded is that of whichever thread
        /// first touches Instance, and later culture changes are not reported.
        /// </summary>
        private GAManager()
        {
            _gAId = (string)Str.gGAKey;
            _version = MainAssemblyHelper.Version;
            _sysLanuage = _sysLanuage = Thread.CurrentThread.CurrentCulture.Name;
            _sysOSVersion = (string)ComputerHelper.GetOSVersion();
            _sysOSBit = ComputerHelper.Is64BitOS() ? (string)Str.gX64 : (string)Str.gX32;
            _site = (string)SiteHelper.SiteFlag;
        }

        /// <summary>
        /// 同GAManager.SendGAReportAsyn(GAction gaAction, string label = "Null")
        /// </summary>
        public void SendGAReportAsyn(string category, string action, string label = "Null")
        {
            int gap = SiteHelper.GoogleCode;
            string dimension = GetDimension();

            // When the log service or its logon dimension is missing, loginState is null rather
            // than failing, and the report is still sent.
            var log = ServiceFactory.GetLog();
            LogonResponseData dimensionGroup = log != null ? log.GetLogonDimension() : null;
            string loginState = dimensionGroup != null ? dimensionGroup["OpenOrCheckEnd"] : null;

            LogHelper.WriteLog("Category#" + category + ",action#" + action + ",label#" + label);

            ServerManager.Instance.SendGARequestAsyn(gap, _gAId, category, action, label, dimension, loginState);
        }

        /// <summary>
        /// Send GA report anynsy.
        /// </summary>
        public void SendGAReportAsyn(GAction gaAction, string label = "Null")
        {
            // Category comes from the DescriptionAttribute on the enum member. A member without
            // that attribute throws on the [0] index, and a value that is not a named member makes
            // GetField return null.
            string category = ((DescriptionAttribute)(gaAction.GetType().GetField(gaAction.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false)[0])).Description;
            string action = gaAction.ToString();
            SendGAReportAsyn(category, action, label);
        }

        /// <summary>
        /// 同GAManager.SendGAReportSync(GAction gaAction, string label = "Null")
        /// </summary>
        public void SendGAReportSync(string category, string action, string label = "Null")
        {
            // These initial values are all overwritten below, and the steps match the async
            // overload except for the final ServerManager call.
            int gap = 0;
            string dimension = "";
            string loginState = "";
            var log = ServiceFactory.GetLog();
            gap = SiteHelper.GoogleCode;
            LogonResponseData dimensionGroup = log != null ? log.GetLogonDimension() : null;
            loginState = dimensionGroup != null ? dimensionGroup["OpenOrCheckEnd"] : null;
            dimension = GetDimension();
            LogHelper.WriteLog("Category#" + category + ",action#" + action + ",label#" + label);

                ServerManager.Instance.SendGARequestSync(gap, _gAId, category, action, label, dimension, loginState);
        }
        /// <summary>
        /// 同GAManager.SendGAReportAsyn(GAction gaAction, string label = "Null")
        /// </summary>
        public void SendGAReportSync(GAction gaAction, string label = "Null")
        {
            string category = ((DescriptionAttribute)(gaAction.GetType().GetField(gaAction.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false)[0])).Description;
            string action = gaAction.ToString();
            SendGAReportSync(category, action, label);
        }

        /// <summary>
        /// The identity is recomputed on every call from the current admin check, so it can differ
        /// between reports, while the other five fields stay as the constructor captured them,
        /// filling format slots one to five in that order.
        /// </summary>
        public string GetDimension()
        {
            _userIdentity = GlobalHelper.IsAdmin() ? Str.current["otherStr2843"] : Str.current["otherStr2837"];
            return string.Format((string)Str.gGADimensionFormat, _userIdentity, _version, _sysOSVersion,
                 _sysOSBit, _sysLanuage, _site);
        }
    }
}
