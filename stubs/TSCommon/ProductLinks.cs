// Stand-in for the maker's shared product library (TSCommon): products, link kinds and the links
// built from them.
namespace TSCommon
{
    public enum Product
    {
        CUEFONE_WIN = 1475808
    }

    public enum ClientSource
    {
        Embedded,
        Website
    }

    public enum ProductLinkType
    {
        Default,
        About,
        AccountCenterOnline,
        Activate,
        AllToolBox,
        BuyDataCard,
        BuyLifeTime,
        BuyMonthly,
        BuyPro,
        BuyProduct,
        BuyUsbCable,
        BuyYearly,
        Buy_now,
        Buynow,
        DownLink,
        FAQ,
        Feedback,
        Help_center,
        Help_center_nxz,
        Login,
        Logout,
        OnlineShop,
        PURCHASE_PAGE,
        RecommendFacebook,
        RecoverMyVideosViaMobile,
        SupportWeb
    }

    public static class ProductUtility
    {
        /// <summary>The product's page of the given kind on the maker's site.</summary>
        public static string GetProductLink(Product product, ProductLinkType linkType, ClientSource source)
        {
            return $"https://www.toolkit-vendor.example/{(int)product}/{linkType.ToString().ToLowerInvariant()}?source={source.ToString().ToLowerInvariant()}";
        }
    }
}
