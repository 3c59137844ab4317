using CommonRegister.Activation;
using CommonRegister.Helpers;
using CommonRegister.Manager;
using CommonRegister.Models.HttpJsons;

namespace AlnoTra.Helpers
{
    /// <summary>
    /// The registration library's sign-in state as the managers read it.
    /// </summary>
    internal static class RegisterHelper
    {
        internal static LogonResponseData LogonUser => DataManager.GetInstance().LogonResponseData;

        /// <summary>
        /// Fills the register window's e-mail and licence code.
        /// </summary>
        internal static void SetEmailAndCodeOnRegisterWin(string email, string code)
        {
            RegisterInfoHelper.RegisterInfo.EmailAddress = email;
            RegisterInfoHelper.RegisterInfo.RegisterInfoCode = code;
        }

        /// <summary>
        /// Registers with an e-mail and licence code through the licence kernel.
        /// </summary>
        internal static bool IEmailAndCodeRegister(string email, string code)
        {
            return KernelReg.Register(email, code);
        }
    }
}
