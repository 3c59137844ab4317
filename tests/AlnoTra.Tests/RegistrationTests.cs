using System;
using AlnoTra.Enum;
using AlnoTra.Manager;
using CommonRegister.Models.HttpJsons;
using Microsoft.Win32;
using ToolkitSupport.Message;
using Xunit;

namespace AlnoTra.Tests
{
    [Collection("SignIn")]
    public class RegistrationTests
    {
        private class Channel : RegisterStateMgr
        {
            public void Receive(string json) => OnReceiveData(this, new StringEventArgs(json));
        }

        private const string Key = @"Software\Peldabex\AlnoTra";

        [Fact]
        public void ReadRegisterInfo_ReadsTheStoredLogonValues()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key))
            {
                key.SetValue("Username", "user@example.com");
                key.SetValue("RegistrationKey", "CODE-1");
            }

            Assert.True(new iAnyGoRegisterSupportMgr().ReadRegisterInfo(out string account, out string code));
            Assert.Equal("user@example.com", account);
            Assert.Equal("CODE-1", code);
            Registry.LocalMachine.DeleteSubKeyTree(Key);
            Assert.False(new iAnyGoRegisterSupportMgr().ReadRegisterInfo(out account, out code));
        }

        [Fact]
        public void WriteLogonInfoToRegedit_StoresTheValuesForTheOtherEdition()
        {
            new iAnyGoRegisterSupportMgr().WriteLogonInfoToRegedit("user@example.com", "CODE-2");

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\6086.exe"))
            {
                Assert.Equal("user@example.com", key.GetValue("UID"));
                Assert.Equal("CODE-2", key.GetValue("registrationcode"));
            }
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\6086.exe");
        }

        [Fact]
        public void ReceivedMessages_UpdateOrClearTheSharedRegistration()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key))
            {
                key.SetValue("Username", "other@example.com");
                key.SetValue("RegistrationKey", "CODE-3");
            }
            var channel = new Channel();

            channel.Receive("{\"Type\":2}");
            Assert.Equal("other@example.com", MultiRegisterInfoMgr.RegisterInfo.account);
            Assert.Equal("CODE-3", MultiRegisterInfoMgr.RegisterInfo.serialNo);

            channel.Receive("not json");
            channel.Receive("{\"Type\":" + (int)OperationType.RegisterInfoChange + "}");
            Assert.Null(MultiRegisterInfoMgr.RegisterInfo);
            Registry.LocalMachine.DeleteSubKeyTree(Key);
        }
    }
}
