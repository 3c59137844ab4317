// Stand-in for the maker's shared resources (IO.Swagger, ThunderSoft.Developer): the message texts
// the start shows and the assembly name for pack URIs.
namespace IO.Swagger
{
    public static class Resources
    {
        public const string STRC_IOS_1840 = "The program is already running.";
        public const string STR_IOS_PAST_VERSION_UPGRADE = "You bought an earlier version; this version needs a new licence.";
        public const string STR_COMMON_TITLE_ALERT = "Alert";
    }
}

namespace ThunderSoft.Developer
{
    public static class BitmapSourceHelper
    {
        public static string GetAssemblyName(object owner) => owner.GetType().Assembly.GetName().Name;
    }
}
