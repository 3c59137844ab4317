/*
 * Selectable item wrapping a TS.Language.LanguageItemInfo; its selection and current-language
 * flags come from SelectedBindBase.
 */
using TS.MvvmLight;

namespace AlnoTra.Models
{
    public class LanguageItem : SelectedBindBase
    {
        TS.Language.LanguageItemInfo info;

        public TS.Language.LanguageItemInfo Info
        {
            get { return info; }
            set { info = value; }
        }
    }
}
