// Stand-in for the maker's language framework (TS.Language): one language the program offers.
namespace TS.Language
{
    public class LanguageItemInfo
    {
        /// <summary>Culture code, e.g. "en-US".</summary>
        public string LanguageCode { get; set; }

        /// <summary>The language's name as shown in the menu.</summary>
        public string LangDescription { get; set; }

        public string cultureName => LanguageCode;

        public override bool Equals(object obj) => obj is LanguageItemInfo other && other.LanguageCode == LanguageCode;

        public override int GetHashCode() => LanguageCode?.GetHashCode() ?? 0;
    }
}
