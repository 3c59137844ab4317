/*
 * Reads and writes registration details under HKEY_LOCAL_MACHINE. ReadRegisterInfo reads a
 * Software\Peldabex subkey named by the RegisterKeyName setting. WriteLogonInfoToRegedit writes a
 * separate SOFTWARE\<number>.exe subkey chosen from the SoftCode setting. Both go through
 * MyLocalMachine.
 */
using System;
using AlnoTra.Helpers;

namespace AlnoTra.Manager
{
    class iAnyGoRegisterSupportMgr
    {
        public bool ReadRegisterInfo(out string account, out string code)
        {
            // Both outputs stay null if the key is absent; missing or non-string values also come
            // back null even though the method then returns true.
            account = null;
            code = null;
            string subKeyAll = @"Software\Peldabex\" + ConfigHelper.GetAppConfig("RegisterKeyName");
            Microsoft.Win32.RegistryKey regKey = MyLocalMachine.OpenSubKey(subKeyAll, false);
            if(regKey != null)
            {
                account = regKey.GetValue("Username") as string;
                code = regKey.GetValue("RegistrationKey") as string;
                regKey.Close();
                try
                {
                    MyLocalMachine.OpenSubKey(subKeyAll);
                }
                catch { }
                
                return true;
            }
         
            return false;
        }

        public  void WriteLogonInfoToRegedit(string account, string code)
        {
            // Nothing is written unless both account and code are non-empty.
            if (String.IsNullOrEmpty(account)) return;
            if (string.IsNullOrEmpty(code))
                return;

            int keyName = 6086;
            // Number is 6086 by default and 6077 when SoftCode matches ignoring case, giving for
            // example SOFTWARE\6077.exe.
            if (string.Equals(ConfigHelper.GetAppConfig("SoftCode"), "SOFT_CODE_PLACEHOLDER", StringComparison.InvariantCultureIgnoreCase))
            {
                keyName = 6077;
            }

                string subKeyName = @"SOFTWARE\" + keyName + ".exe";

                Microsoft.Win32.RegistryKey localMachine = MyLocalMachine;

                // CreateSubKey also opens an existing key, so earlier UID and registrationcode
                // values are overwritten.
                Microsoft.Win32.RegistryKey logonInfoKey = localMachine.CreateSubKey(subKeyName);
                logonInfoKey.SetValue("UID", account);
                logonInfoKey.SetValue("registrationcode", code);
                logonInfoKey.Close();
        }

        private static Microsoft.Win32.RegistryKey MyLocalMachine
        {
            get
            {
                // Only a 32-bit process on 64-bit Windows opens the Registry64 view explicitly, so
                // its reads and writes are not redirected to the 32-bit view.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (Environment.Is64BitProcess)
                    {
                        return Microsoft.Win32.Registry.LocalMachine;
                    }
                    return Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
                }
                else
                {
                    return Microsoft.Win32.Registry.LocalMachine;
                }
            }
        }
    }
}
