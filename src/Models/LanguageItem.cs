using TS.Language;

namespace AlnoTra.Models
{
    /// <summary>
    /// 单个语言选择项目
    /// </summary>
    public class LanguageItem:SelectedBindBase
    {

        /// <summary>
        /// 语言信息
        /// </summary>
        public LanguageItemInfo Info { get; set; }
    }
}
