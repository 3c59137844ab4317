// Stand-in for the maker's registration library (CommonRegister): one product permission of the signed-in account.
namespace CommonRegister.Models.HttpJsons
{
    public class ProductPermission
    {
        public string Pid { get; set; }

        public string ProductId { get; set; }

        public PermissionProduct Product { get; set; }

        public bool Result { get; set; }

        public bool IsExpired { get; set; }
    }

    public class PermissionProduct
    {
        public string Pid { get; set; }
    }
}
