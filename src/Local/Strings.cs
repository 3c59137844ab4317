using AlnoTra.Helper;

namespace AlnoTra.Local
{
    /// <summary>
    /// The update dialog's strings. GetThirdParty is a stand-in for the obfuscator's hidden-string
    /// lookup: it decodes nothing and returns a placeholder made from the id.
    /// </summary>
    internal static class Strings
    {
        internal static object GetThirdParty(string id) => "[" + id + "]";

        internal static string Close => LanguageHelper.GetString("Close");

        internal static string Update => LanguageHelper.GetString("Update");

        /// <summary>The current language's code, e.g. "en-US".</summary>
        internal static string LanguageDisplay => TS.Language.LanguageManager.Instance.CurrentLanguage;
    }
}
