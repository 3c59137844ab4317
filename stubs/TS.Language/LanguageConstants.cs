// Stand-in for the maker's language framework (TS.Language): the constants of its language manager.
namespace Language.Manager
{
    public static class LanguageConstants
    {
        /// <summary>Short name of the language the reports use for product names.</summary>
        public const string SortName = "en";
    }
}
