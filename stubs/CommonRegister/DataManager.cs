// Stand-in for the maker's registration library (CommonRegister): the signed-in account. There is no
// sign-in service here, so nobody is signed in unless a test sets the reply.
using CommonRegister.Models.HttpJsons;

namespace CommonRegister.Manager
{
    public class DataManager
    {
        private static readonly DataManager _instance = new DataManager();

        public static DataManager GetInstance() => _instance;

        public LogonResponseData LogonResponseData { get; set; }

        public bool IsLogin => LogonResponseData != null;

        /// <summary>The permissions of the account signed in with this token, else null.</summary>
        public AccountPermissionsResponseData GetAccountPermissions(string token)
        {
            LogonResponseData logon = LogonResponseData;
            if (logon == null || token == null || token != logon.Token || logon.ProductPermissions == null)
                return null;
            return new AccountPermissionsResponseData { ProductPermision = logon.ProductPermissions };
        }
    }
}
