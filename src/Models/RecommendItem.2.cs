/*
 * Recommended entry whose read-only IsHot flag mirrors the ProductInfo it inherits.
 */
namespace AlnoTra.Models
{
    public class RecommendItem : BaseItem
    {
        public bool IsHot
        {
            get => ProductInfo.IsHot;
        }
    }
}
