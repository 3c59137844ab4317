// Stand-in for the maker's registration and logging library (RegisterAndLog): its update check states.
namespace RegisterAndLog.Manager
{
    public static class UpdateService
    {
        public enum UpdateCheckStatus
        {
            NO_NEW_VERSION,
            HAVE_NEW_VERSION,
            CHECK_FAILED
        }
    }
}
