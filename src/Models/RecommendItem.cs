/*
 * Adds a read-only IsHot that forwards to the inherited ProductInfo.
 */
using AlnoTra.Models;

namespace AlnoTra.Models
{
    public class RecommendItem : BaseItem
    {
        public bool IsHot
        {
            get { return ProductInfo.IsHot; }
        }
    }
}
