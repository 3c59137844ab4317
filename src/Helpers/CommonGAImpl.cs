/*
 * Sends analytics events through GA4Helper. The seven-argument SendGAReport forwards to
 * SendGAReportBuy, which resolves the product ID, picks an integration label and fills the
 * buy-version and OS strings on first use. It also reads the logon email, joins these into one
 * comma-separated option string and sends the event. The two cached fields are shared across
 * calls. Any exception inside the report is caught and dropped, so a failed report never reaches
 * the caller.
 */
using RegisterAndLog;
using System;
using TS.Base;
using TS.Common.Helper;

namespace AlnoTra.Helpers
{
    internal class CommonGAImpl : IGABase
    {
        /// <summary>
        /// Null means not yet loaded; both fields are filled lazily on the first report.
        /// </summary>
        protected string _isBuyVersion = null;
        protected string _isComputerInformation = null;

        private AppConfigHelper _helper = null;

        #region IGABase Members

        public void SendGAReport(string category, string action, string label, bool isAsync)
        {
            
        }

        #endregion

        public void SendGAReport(int pid, string ga3id, string ga4id, string category, string action, string label = "", bool isAsync = true)
        {
            SendGAReportBuy(pid, ga3id, ga4id, category, action, label);
        }
        private void SendGAReportBuy(int pid, string ga3, string ga4, string category, string action, string label = "")
        {
            try
            {
                int intPid;
                // A pid of 0 means the current application ID is used; for example, 0 resolves
                // through GetCurrentApplicationID, while 57 is sent as 57.
                if (pid == 0)
                    intPid = CommonRegister.Utils.Singleton.SingleInfoProvider.GetCurrentApplicationID();
                else
                    intPid = pid;
                string email = "email";
                string devicemodel = "devicemodel";
                string deviceupdated = "deviceupdated";
                string currentversion = "currentversion";
                string computerinformation = "computerinformation";
                string modelname = "modelname";


                string integration;
                // The integration label depends on whether auto-registration is on.
                if (CommonRegister.Utils.NetUtil.IsAutoRegister())
                {
                    integration = "integrated";
                }
                else
                {
                    integration = "non_integrated";
                }

                // If this read yields null, it is retried on the next report.
                if (_isBuyVersion == null)
                {
                    _isBuyVersion = ConfigHelper.GetAppConfig("Buy");
                }
                if (_isComputerInformation == null)
                {
                    _isComputerInformation = "os_" + "win";
                }
                CommonRegister.Models.HttpJsons.LogonResponseData responseData = CommonRegister.Manager.DataManager.GetInstance().LogonResponseData;

                string purchaseemail;
                // Before a logon there is no response data; both that case and a null EMAIL give
                // an empty email.
                if (responseData != null)
                {
                    purchaseemail = responseData.EMAIL;
                    if (purchaseemail == null)
                    {
                        purchaseemail = "";
                    }
                }
                else
                {
                    purchaseemail = "";
                }

                // For example, with a Buy value of "yes", no logon and AppVersion "3.1", this
                // gives "yes,email: ,devicemodel: modelname,deviceupdated: no,currentversion:
                // 3.1,computerinformation: os_win".
                string optionvalue = _isBuyVersion + "," + email + ": " + purchaseemail + "," + devicemodel + ": " + modelname + "," + deviceupdated + ": " + "no" +
                    "," + currentversion + ": " + TS.Common.Helper.ConfigHelper.GetAppConfig("AppVersion") + "," + computerinformation + ": " + _isComputerInformation;

                GA4Helper.GetInstance().SendEvent(ga4, intPid, integration, action, label, optionvalue, "");

            }
            catch (Exception)
            {
            }

        }
    }
}
