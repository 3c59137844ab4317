// Stand-in for the maker's registration library (CommonRegister): the registration the toolkit
// shares with its products, held in memory.
namespace CommonRegister.Models.HttpJsons
{
    public class MultiRegisterInfo
    {
        public string account { get; set; }

        public string serialNo { get; set; }
    }

    /// <summary>
    /// The toolkit's licence for the other products; there is none, so the toolkit may not
    /// activate them.
    /// </summary>
    public static class RegInfo
    {
        public static bool ToolkitCanActiveProcess => false;
    }

    public static class MultiRegisterInfoMgr
    {
        public static MultiRegisterInfo RegisterInfo { get; private set; }

        public static void ClearRegisterInfo() => RegisterInfo = null;

        public static void UpdateRegisterInfo(string serialNo, string account) =>
            RegisterInfo = new MultiRegisterInfo { account = account, serialNo = serialNo };
    }
}
