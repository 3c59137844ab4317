/*
 * Sets up the purchase side of the app in one static call: it installs logger, analytics and
 * registration implementations into their managers, stores the current product ID, builds the top
 * banner image, freezes one application resource if it exists, and assigns the purchase callbacks
 * on ProductManager. Each callback opens a purchase link through CNProductUtil.OpenHttp and
 * differs only in its ProductLinkType. Init sets these values, so it needs to run before anything
 * reads them.
 */
using System;
using System.Windows.Media.Imaging;
using TS.Monitor.Infrastructure;
using AlnoTra.Helper;
using AlnoTra.Manager;
using TSEmbeddedPurchase.Singleton;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace AlnoTra.Helpers
{
    internal class CNBuyHelper
    {
        public CNBuyHelper()
        {

        }

        /// <summary>
        /// Calling Init again replaces every manager entry and callback with new instances.
        /// </summary>
        public static void Init()
        {
            LoggerManager.SetLogger(new Logger());
            GAWrapperManager.SetGAWrapper(new CommonGAImpl());
            RegisterWrapperManager.SetRegisterWrapper(new RegisterManager());
            // The product ID is read once here, so a later change in the provider is not picked
            // up.
            ProductManager.ProductID = TSCommon.Singleton.SingleInfoProvider.GetInstance().GetCurrentProductID();

            BitmapImage topImg = new BitmapImage(new Uri(@"Images/topbg.png", UriKind.Relative));
            // Low-quality scaling trades smoothness for cheaper rendering when the banner is
            // stretched.
            RenderOptions.SetBitmapScalingMode(topImg, BitmapScalingMode.LowQuality);

            BannerManager.Banner = new Image()
            {
                Source = topImg,
                Stretch = Stretch.UniformToFill,
                VerticalAlignment = VerticalAlignment.Center
            };

            // TryFindResource returns null when the key is missing, which is why Freeze is
            // guarded; a frozen resource is read-only and can be shared across threads.
            ImageSource topimage = (ImageSource)Application.Current.TryFindResource("RenlaVia_mac_wps");
            if (topimage != null)
            {
                topimage.Freeze();
            }

            // The provider instance is fetched each time the callback runs, not when Init runs.
            ProductManager.GetSoftwareProdeuctDescAction = delegate()
            {
                TS.Embedded.Purchase.CNProductUtil.OpenHttp(TSCommon.Singleton.SingleInfoProvider.GetInstance(), TSCommon.ProductLinkType.BuyMonthly, null);
            };

            ProductManager.GetSoftwareProdeuctOneYearAction = delegate ()
            {
                TS.Embedded.Purchase.CNProductUtil.OpenHttp(TSCommon.Singleton.SingleInfoProvider.GetInstance(), TSCommon.ProductLinkType.BuyYearly, null);
            };

            ProductManager.GetSoftwareProdeuctLiftetimeAction = delegate()
            {
                TS.Embedded.Purchase.CNProductUtil.OpenHttp(TSCommon.Singleton.SingleInfoProvider.GetInstance(), TSCommon.ProductLinkType.BuyLifeTime, null);
            };

            ProductManager.GetUsbCableTwoItemAction = delegate()
            {
                TS.Embedded.Purchase.CNProductUtil.OpenHttp(TSCommon.Singleton.SingleInfoProvider.GetInstance(), TSCommon.ProductLinkType.BuyUsbCable, null);
            };

            ProductManager.GetProductDataCardAction = delegate()
            {
                TS.Embedded.Purchase.CNProductUtil.OpenHttp(TSCommon.Singleton.SingleInfoProvider.GetInstance(), TSCommon.ProductLinkType.BuyDataCard, null);
            };
        }
    }
}
