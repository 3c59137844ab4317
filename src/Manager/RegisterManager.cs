/*
 * Implements IRegisters with a lazily created shared instance, where only email-and-code
 * registration does real work, by forwarding to RegisterHelper. Phone registration, the phone
 * getter and SetPhoneOnRegisterWin return false, empty or nothing, and both registration flags are
 * fixed at false.
 */
using System;
using TSEmbeddedPurchase.Services;
using AlnoTra.Helpers;

namespace AlnoTra.Manager
{
    public class RegisterManager : IRegisters
    {
        private static readonly object _lock = new object();

        private static RegisterManager _manager;

        public bool IsRegister => false;

        public bool IsEmailRegister => false;

        public static RegisterManager GetInstance()
        {

            if (_manager == null)
            {
                lock (_lock)
                {
                    if (_manager == null)
                    {
                        _manager = new RegisterManager();
                    }
                }
            }
            return _manager;
        }

        /// <summary>
        /// The public constructor lets callers create instances apart from the shared one. These
        /// hold no state of their own, so they behave the same.
        /// </summary>
        public RegisterManager()
        {

        }

        public void SetEmailAndCodeOnRegisterWin(string email, string code)
        {
            RegisterHelper.SetEmailAndCodeOnRegisterWin(email, code);
        }

        /// <summary>
        /// 邮箱注册
        /// </summary>
        public bool IEmailAndCodeRegister(string email, string code)
        {
            try
            {
                // Exceptions from the helper are logged and turned into false, so false means
                // either rejected or failed.
                return RegisterHelper.IEmailAndCodeRegister(email, code);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("Manager.RgisterManager.IEmailAndCodeRegister()", ex);
            }
            return false;
        }

        public string GetRegisterPhone()
        {
            return string.Empty;
        }

        /// <summary>
        /// 手机注册
        /// </summary>
        public bool IPhoneRegister(string phone)
        {
            // This returns false for any input, including null.
            return false;
        }

        public void SetPhoneOnRegisterWin(string phone)
        {
        }
    }
}
