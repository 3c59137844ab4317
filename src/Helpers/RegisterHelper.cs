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
    }
}
