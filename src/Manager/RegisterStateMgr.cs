/*
 * A process-wide singleton opens a server-side communication channel and uses it to keep
 * registration info consistent between this program and related products. Syncing writes the
 * current register info to every recommended product's register path and to the iAnyGo logon
 * store, then broadcasts a change message. Incoming messages either clear the cached register info
 * or reload it from iAnyGo. Init must run before any messages are received, because it attaches
 * the handler.
 */
using AlnoTra.Helper;
using AlnoTra.Helpers;
using AlnoTra.Enum;
using System;
using AlnoTra.Models;
using log4net;
using CommonRegister.Models.HttpJsons;
using ToolkitSupport.IPC;
using ToolkitSupport.Message;
using Newtonsoft.Json;

namespace AlnoTra.Manager
{
    class RegisterStateMgr
    {
        protected RegisterStateMgr()
        {
            _server = new CommunicationEx(CommunicationType.Server);
        }

        /// <summary>
        /// The instance is created eagerly, and the protected constructor opens no channel, so Init
        /// does that.
        /// </summary>
        private static RegisterStateMgr _instance = new RegisterStateMgr();

        private ICommunication _server;

        public static RegisterStateMgr Instance
        {
            get { return _instance; }
        }

        public void Init()
        {
            _server.Open(LanguageHelper.GetString("Str_ServiceChannelOpen"));
            _server.OnReceiveData += OnReceiveData;
        }

        public void SyncRegisterInfoToSubProduct()
        {
            // When the toolkit cannot activate, nothing is written or broadcast.
            if(!RegInfo.ToolkitCanActiveProcess)
                return;

            //sync the info all recommend product
            foreach(var item in ProductInfoMgr.Instance.RecommendInfos)
                JsonHelper.WriteJsonToFile(MultiRegisterInfoMgr.RegisterInfo, item.RegisterPath);
            //sync the info to all iAnyGo enterprise edition
            iAnyGoRegisterSupportMgr mgr = new iAnyGoRegisterSupportMgr();
            // If RegisterInfo is null, null account and serial are passed on.
            mgr.WriteLogonInfoToRegedit(MultiRegisterInfoMgr.RegisterInfo?.account, MultiRegisterInfoMgr.RegisterInfo?.serialNo);

            string send = JsonConvert.SerializeObject(new ChannelMessage { Type = OperationType.RegisterInfoChange });
            _server.Send(send);
        }

        protected void OnReceiveData(object obj, StringEventArgs args)
        {
            string json = args.Message;
            if (string.IsNullOrEmpty(json))
                return;

            ChannelMessage msg = null;
            try
            {
                msg = JsonConvert.DeserializeObject<ChannelMessage>(json);
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so msg stays null and the next check returns.
                LogHelper.WriteLog("Failed to deserialize the received message.", ex);
            }

            if (msg == null)
                return;

            OperationType type = msg.Type;
            if (type == OperationType.RegisterInfoChange)
            {
                MultiRegisterInfoMgr.ClearRegisterInfo();
                return;
            }

            if (type == OperationType.iAnyGoRegisterInfoChange)
            {
                iAnyGoRegisterSupportMgr mgr = new iAnyGoRegisterSupportMgr();
                string serialNo;
                string account;
                // The info is updated only when the read succeeds. Note the argument order is
                // serial then account.
                if (mgr.ReadRegisterInfo(out account, out serialNo))
                {
                    MultiRegisterInfoMgr.UpdateRegisterInfo(serialNo, account);
                }
            }
        }
    }
}
