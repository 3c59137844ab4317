/*
 * Implements the IRegisters contract by passing email and code registration to RegisterHelper.
 */
using System;
using LogHelper = AlnoTra.Helpers.LogHelper;
using RegisterHelper = AlnoTra.Helpers.RegisterHelper;

namespace AlnoTra.Manager
{
    public class RegisterManager : TSEmbeddedPurchase.Services.IRegisters
    {
        private static readonly object _lock = new Object();
        private static RegisterManager _manager;
        /// <summary>
        /// Returns the cached _manager and creates one only when it is still null. Because the
        /// constructor is public, other instances can exist too.
        /// </summary>
        public static RegisterManager GetInstance()
        {
            if (_manager == null)
            {
                lock (_lock)
                {
                    _manager = new RegisterManager();
                }
            }

            return _manager;
        }

        public RegisterManager() { }

        public void SetEmailAndCodeOnRegisterWin(string email, string code)
        {
            RegisterHelper.SetEmailAndCode(email, code);
        }

        /// <summary>
        /// Any exception from RegisterHelper is logged with its message and reported as false, so
        /// callers cannot tell a thrown error from a rejected registration.
        /// </summary>
        public bool IEmailAndCodeRegister(string email, string code)
        {
            bool registerState = false;
            try
            {
                registerState = RegisterHelper.EmailAndCodeRegister(email, code);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog("IEmailAndCodeRegister#register exception#" + e.Message);
            }
            return registerState;
        }

        public string GetRegisterPhone()
        {
            return string.Empty;
        }

        public bool IPhoneRegister(string phone)
        {
            return false;
        }

        public void SetPhoneOnRegisterWin(string phone)
        {

        }
    }
}
