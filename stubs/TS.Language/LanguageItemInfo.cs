// Stand-in for the maker's language framework (TS.Language): one language the program offers.
using System.Globalization;

namespace TS.Language
{
    public class LanguageItemInfo
    {
        public LanguageItemInfo(string languageCode, string langDescription)
        {
            LanguageCode = languageCode;
            LangDescription = langDescription;
        }

        /// <summary>Culture code, e.g. "en-US".</summary>
        public string LanguageCode { get; }

        /// <summary>The language's name as shown in the menu.</summary>
        public string LangDescription { get; }

        public string cultureName => LanguageCode;

        public CultureInfo Culture => CultureInfo.GetCultureInfo(LanguageCode);

        public override bool Equals(object obj) => obj is LanguageItemInfo other && other.LanguageCode == LanguageCode;

        public override int GetHashCode() => LanguageCode?.GetHashCode() ?? 0;
    }
}
