/*
 * Keeps login state in step across products over a named-pipe connection to the register server.
 * The singleton creates the pipe client in its constructor, but Init must be called to connect and
 * subscribe before Send or Received are relied on. SyncRegisterInfoToSubProduct pushes the current
 * logon info outward and then notifies the server, while OnReceiveData reacts to messages coming
 * back.
 */
using CommonRegister.Models.HttpJsons;
using log4net;
using Newtonsoft.Json;
using System;
using AlnoTra.Enum;
using AlnoTra.Helpers;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    class RegisterStateMgr
    {
        private static RegisterStateMgr _instance = new RegisterStateMgr();
        public static RegisterStateMgr Instance { get => _instance; }
        private ToolkitSupport.IPC.ICommunication _server;

        protected RegisterStateMgr()
        {
            _server = ToolkitSupport.IPC.CommunicationFactory.CreateClient(ToolkitSupport.IPC.CommunicationType.NamedPipe_proc);
        }

        public void Init()
        {
            _server.Connect(CommConfig.RegisterServerName);
            // Calling Init more than once would attach OnReceiveData again, so each message would
            // be handled once per attachment.
            _server.Received += OnReceiveData;
        }

        public void SyncRegisterInfoToSubProduct()
        {
            // When not logged on, nothing is written and no change message is sent.
            if (!CommConfig.IsLogon)
            {
                return;
            }
            foreach (Models.ProductInfo item in ProductInfoMgr.Instance.RecommendInfos)
            {
                RegisterHelper.WriteLogonInfo(CommConfig.LogonInfo, item.RegisterPath);
            }
            iAnyGoRegisterSupportMgr registerSupportMgr = new iAnyGoRegisterSupportMgr();
            registerSupportMgr.WriteLogonInfoToRegedit(CommConfig.LogonInfo?.email, CommConfig.LogonInfo?.credit);
            // The notification is sent only after all writes above, so the info is already stored
            // when the server is told it changed.
            ChannelMessage changeMessage = new ChannelMessage();
            changeMessage.Type = OperationType.RegisterInfoChange;
            string message = JsonConvert.SerializeObject(changeMessage);
            _server.Send(message);
        }

        protected void OnReceiveData(object obj, ToolkitSupport.Message.StringEventArgs args)
        {
            string message = args.Data;
            if (string.IsNullOrEmpty(message))
            {
                return;
            }
            ChannelMessage received = null;
            // A malformed message is logged and dropped here instead of letting the exception
            // escape the pipe's Received handler.
            try
            {
                received = JsonConvert.DeserializeObject<ChannelMessage>(message);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("ChannelMessage convert failed", ex);
            }
            if (received == null)
            {
                return;
            }
            // Any other type is ignored; for iAnyGoRegisterInfoChange the logon info is updated
            // only when ReadRegisterInfo reports success.
            switch (received.Type)
            {
                case OperationType.None:
                    CommConfig.OperateResult();
                    break;
                case OperationType.iAnyGoRegisterInfoChange:
                    if (new iAnyGoRegisterSupportMgr().ReadRegisterInfo(out string email, out string regkey))
                    {
                        CommConfig.UpdateLogonInfoAsync(email, regkey);
                    }
                    break;
            }
        }
    }
}
