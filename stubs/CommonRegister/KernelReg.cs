// Stand-in for the maker's licence kernel (CommonRegister): there is no licence here, so the
// program is never registered.
namespace CommonRegister.Activation
{
    public static class KernelReg
    {
        public static bool IsRegisted() => false;

        /// <summary>Registers with an e-mail and licence code; no code is accepted here.</summary>
        public static bool Register(string email, string code) => false;
    }

    public enum UserType
    {
        Default
    }

    /// <summary>The affiliate the copy was installed through; this copy has none.</summary>
    public static class Affiliate
    {
        public static UserType CurrentUserType => UserType.Default;
    }
}
