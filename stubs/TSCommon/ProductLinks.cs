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

namespace TSCommon
{
    using System.Diagnostics;

    /// <summary>Opens the launcher's links in the browser.</summary>
    public class ProductLinkManager
    {
        public static ProductLinkManager Instance { get; } = new ProductLinkManager();

        /// <summary>Opens the launcher's page of the given kind, or the url when one is given.</summary>
        public void OpenLink(ProductLinkType linkType, string url)
        {
            Open(string.IsNullOrEmpty(url) ? ProductUtility.GetProductLink(Product.CUEFONE_WIN, linkType, ClientSource.Embedded) : url);
        }

        public static void Open(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}

namespace TSCommon.Singleton
{
    /// <summary>Which product this program is.</summary>
    public class SingleInfoProvider
    {
        private static readonly SingleInfoProvider _instance = new SingleInfoProvider();

        public static SingleInfoProvider GetInstance() => _instance;

        public int GetCurrentProductID() => (int)Product.CUEFONE_WIN;
    }
}

namespace TSCommon
{
    using System.IO;
    using System.Reflection;

    public static class TSUtility
    {
        /// <summary>The assembly's embedded resource at the path, e.g. "Resource/buykey.config".</summary>
        public static Stream GetResoureStream(Assembly assembly, string path)
        {
            return assembly.GetManifestResourceStream(assembly.GetName().Name + "." + path.Replace('/', '.').Replace('\\', '.'));
        }
    }
}

namespace TSCommon
{
    /// <summary>Product lines of the maker, as the links name them.</summary>
    public enum PidEnum
    {
        Galtanix_Transfer_Line = 1475808
    }

    /// <summary>Which product's advertisements the current window shows.</summary>
    public static class AdvertisementHelper
    {
        public static Product GetCurWindow() => Product.CUEFONE_WIN;
    }

    /// <summary>Opens the product line's pages in the browser.</summary>
    public static class LinkHelper
    {
        public static void Link(PidEnum pid, ProductLinkType linkType, string url = null) => OpenWeb(pid, linkType, url);

        public static void OpenWeb(PidEnum pid, ProductLinkType linkType, string url)
        {
            ProductLinkManager.Open(string.IsNullOrEmpty(url) ? ProductUtility.GetProductLink((Product)(int)pid, linkType, ClientSource.Embedded) : url);
        }

        public static string GetSupportLink(PidEnum pid) => ProductUtility.GetProductLink((Product)(int)pid, ProductLinkType.SupportWeb, ClientSource.Embedded);
    }

    /// <summary>The product the purchase pages are for.</summary>
    public class Project
    {
        public static Project Instance { get; } = new Project();

        public Product Product => Product.CUEFONE_WIN;
    }

    public static class V2
    {
        /// <summary>Opens the buy page given, or the project's buy page of the kind.</summary>
        public static void OpenProductBuyLink(Project project, ProductLinkType linkType, string url)
        {
            ProductLinkManager.Open(string.IsNullOrEmpty(url) ? ProductUtility.GetProductLink(project.Product, linkType, ClientSource.Embedded) : url);
        }
    }
}

namespace TS.Common
{
    /// <summary>The product line's settings.</summary>
    public static class Configurations
    {
        public const int Galtanix_TransferLIne_ProfileID = 1475808;
    }
}

namespace TS.CommonWindow
{
    public static class Constant
    {
        public enum LinkType
        {
            recovery
        }
    }

    public static class CommonUtilities
    {
        /// <summary>Opens the link in the browser, or the product page of the kind when there is none.</summary>
        public static void DisplayUrlToWebBrowser(Constant.LinkType kind, TSCommon.ProductLinkType linkType, string url)
        {
            TSCommon.ProductLinkManager.Open(string.IsNullOrEmpty(url) ? TSCommon.ProductUtility.GetProductLink(TSCommon.Product.CUEFONE_WIN, linkType, TSCommon.ClientSource.Embedded) : url);
        }
    }
}
