// Stand-in for the maker's registration library (CommonRegister): the registration the toolkit
// shares with its products, held in memory.
namespace CommonRegister.Models.HttpJsons
{
    public class MultiRegisterInfo
    {
        public string account { get; set; }

        public string serialNo { get; set; }
    }

    public static class MultiRegisterInfoMgr
    {
        public static MultiRegisterInfo RegisterInfo { get; private set; }

        public static void ClearRegisterInfo() => RegisterInfo = null;

        public static void UpdateRegisterInfo(string serialNo, string account) =>
            RegisterInfo = new MultiRegisterInfo { account = account, serialNo = serialNo };
    }
}
