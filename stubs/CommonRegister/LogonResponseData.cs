// Stand-in for the maker's registration library (CommonRegister): the sign-in reply and the
// account's permission reply.
using System.Collections.Generic;

namespace CommonRegister.Models.HttpJsons
{
    public class LogonResponseData
    {
        public string Token { get; set; }

        public string userToken { get; set; }

        public long userId { get; set; }

        public string EMAIL { get; set; }

        /// <summary>The permissions that came with the sign-in.</summary>
        public List<ProductPermission> ProductPermissions { get; set; }
    }

    public class AccountPermissionsResponseData
    {
        public List<ProductPermission> ProductPermision { get; set; }
    }
}
