/*
 * Checks how registration state is saved and shared. It covers the file written after a state
 * change, the logon values read from and written to the local machine registry, and channel
 * messages that refresh or clear the shared registration. Protected members are reached through
 * nested subclasses, and WireActions must run before the state-change action is invoked. The tests
 * create and delete keys under HKEY_LOCAL_MACHINE, so they need write access there.
 */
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
        /// <summary>
        /// Exposes the protected receive handler so a test can feed in raw JSON as if it had
        /// arrived on the channel.
        /// </summary>
        private class Channel : RegisterStateMgr
        {
            public void Receive(string json) => OnReceiveData(this, new StringEventArgs(json));
        }

        /// <summary>
        /// Subkey under HKEY_LOCAL_MACHINE that holds the Username and RegistrationKey values.
        /// </summary>
        private const string Key = @"Software\Peldabex\AlnoTra";

        private class Register : AlnoTra.Helpers.ComRegisterHelper
        {
            public static void WireActions() => InitReigsterEvent();
        }

        [Fact]
        public void RegisterStateChanged_SavesTheRegistrationOnceEachTimeItChanges()
        {
            // The file is deleted first so that the Failed case can be checked by the file's
            // absence.
            string file = System.IO.Path.Combine(AlnoTra.Helpers.AppPathHelper.Instance.ProductDocumentsPath, "RegisterInfo.dat");
            System.IO.File.Delete(file);
            Register.WireActions();
            var info = new CommonRegister.ViewModels.RegisterInfoModel { UserName = "user", EmailAddress = "user@example.com", RegisterInfoCode = "CODE-4" };

            // A failed registration saves nothing.
            CommonRegister.Helpers.CommonUrlAction.RegisterStateChangedAction(DllWrapper.Register.RegisterResult.Failed, info);
            Assert.False(System.IO.File.Exists(file));

            // The shared RegisterInfo is given the same user, email and code as the passed model
            // before the OK result is sent.
            CommonRegister.Helpers.RegisterInfoHelper.RegisterInfo.UserName = info.UserName;
            CommonRegister.Helpers.RegisterInfoHelper.RegisterInfo.EmailAddress = info.EmailAddress;
            CommonRegister.Helpers.RegisterInfoHelper.RegisterInfo.RegisterInfoCode = info.RegisterInfoCode;
            CommonRegister.Helpers.CommonUrlAction.RegisterStateChangedAction(DllWrapper.Register.RegisterResult.OK, info);
            string saved = System.IO.File.ReadAllText(file);
            // The file holds Base64 of UTF-8 text that joins user name, email and code with bars.
            Assert.Equal("user|user@example.com|CODE-4", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(saved)));

            // Backdating the file and then sending the same OK result shows that an unchanged
            // registration is not written again, because the timestamp stays as set.
            System.IO.File.SetLastWriteTimeUtc(file, new DateTime(2020, 1, 1));
            CommonRegister.Helpers.CommonUrlAction.RegisterStateChangedAction(DllWrapper.Register.RegisterResult.OK, info);
            Assert.Equal(new DateTime(2020, 1, 1), System.IO.File.GetLastWriteTimeUtc(file));
            System.IO.File.Delete(file);
        }

        [Fact]
        public void ReadRegisterInfo_ReadsTheStoredLogonValues()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key))
            {
                key.SetValue("Username", "user@example.com");
                key.SetValue("RegistrationKey", "CODE-1");
            }

            // ReadRegisterInfo returns true and fills both values while the key exists, and
            // returns false once the key has been deleted.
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

            // The values go to a separate subkey under HKEY_LOCAL_MACHINE, stored as UID and
            // registrationcode.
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

            // The first message sets the shared registration to the account and code stored in the
            // key.
            channel.Receive("{\"Type\":2}");
            Assert.Equal("other@example.com", MultiRegisterInfoMgr.RegisterInfo.account);
            Assert.Equal("CODE-3", MultiRegisterInfoMgr.RegisterInfo.serialNo);

            // Text that is not JSON is received without an exception escaping. The
            // RegisterInfoChange message that follows clears the shared registration to null.
            channel.Receive("not json");
            channel.Receive("{\"Type\":" + (int)OperationType.RegisterInfoChange + "}");
            Assert.Null(MultiRegisterInfoMgr.RegisterInfo);
            Registry.LocalMachine.DeleteSubKeyTree(Key);
        }
    }
}
