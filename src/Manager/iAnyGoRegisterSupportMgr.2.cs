/*
 * Stores and reads an account and a registration code as UID and registrationcode values in a key
 * under HKEY_LOCAL_MACHINE\SOFTWARE. WriteLogonInfoToRegedit names that key from a fixed number
 * chosen by the SoftCode app setting. ReadRegisterInfo names the key from the SoftCode value
 * itself, then deletes the key after reading it.
 */
using AlnoTra.Helpers;
using System;
using System.Windows;

using Microsoft.Win32;

namespace AlnoTra.Manager
{
    internal class iAnyGoRegisterSupportMgr
    {
        /// <summary>
        /// On a 64-bit OS, a 32-bit process would otherwise see the redirected 32-bit view, so the
        /// 64-bit view is opened explicitly.
        /// </summary>
        private static RegistryKey MyLocalMachine
        {
            get
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    if (Environment.Is64BitProcess)
                    {
                        return Registry.LocalMachine;
                    }
                    return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }
                return Registry.LocalMachine;
            }
        }

        public bool ReadRegisterInfo(out string account, out string code)
        {
            account = null;
            code = null;
            string keyName  = ConfigHelper.GetAppConfig("SoftCode");
            // For example, a SoftCode of Abc gives SOFTWARE\Abc.exe.
            string subKeyName = @"SOFTWARE\" + keyName + ".exe"; ;

            RegistryKey currentUser = MyLocalMachine;

                RegistryKey reg = currentUser.OpenSubKey(subKeyName);
                if (reg == null)
                {
                    return false;
                }
                else
                {
                    // The as casts yield null when a value is absent or is not a string.
                    account = reg.GetValue("UID") as string;
                    code = reg.GetValue("registrationcode") as string;
                    reg.Close();
                    try
                    {
                       // Errors during deletion, such as lacking write access, are swallowed, so
                       // the method still returns true with the values it read.
                       currentUser.DeleteSubKeyTree(subKeyName);
                  
                    }
                    catch (Exception)
                    {

                    
                    }
                    return true;
                }
               
         
            
        }
        public  void WriteLogonInfoToRegedit(string account, string code)
        {
            // Nothing is written unless both the account and the code are non-empty.
            if (String.IsNullOrEmpty(account)) return;
            if (string.IsNullOrEmpty(code))
                return;

            // This gives SOFTWARE\6086.exe, or SOFTWARE\6077.exe when SoftCode matches the
            // placeholder, ignoring case.
            int keyName = 6086;
            if (string.Equals(ConfigHelper.GetAppConfig("SoftCode"), "SOFT_CODE_PLACEHOLDER", StringComparison.InvariantCultureIgnoreCase))
            {
                keyName = 6077;
            }

                string subKeyName = @"SOFTWARE\" + keyName + ".exe";

                RegistryKey currentUser = MyLocalMachine;

                // CreateSubKey opens the key if it exists, so existing values are overwritten.
                RegistryKey logonInfoKey = currentUser.CreateSubKey(subKeyName);
                logonInfoKey.SetValue("UID", account);
                logonInfoKey.SetValue("registrationcode", code);
                logonInfoKey.Close();
        }

     
    }
}
