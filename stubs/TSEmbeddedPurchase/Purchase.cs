// Stand-in for the maker's embedded purchase library (TSEmbeddedPurchase, TS.Embedded.Purchase):
// the program hands it a logger, an analytics wrapper, its registration state and buy actions.
// Nothing is ever paid here; opening a buy page opens its link in the browser.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using TS.Base;
using TSCommon;

namespace TSEmbeddedPurchase.Services
{
    /// <summary>What the purchase library asks the program about its registration.</summary>
    public interface IRegisters
    {
        bool IsRegister { get; }

        bool IsEmailRegister { get; }

        void SetEmailAndCodeOnRegisterWin(string email, string code);

        bool IEmailAndCodeRegister(string email, string code);

        string GetRegisterPhone();

        bool IPhoneRegister(string phone);

        void SetPhoneOnRegisterWin(string phone);
    }
}

namespace TSEmbeddedPurchase.Singleton
{
    using RegisterAndLog;
    using TSEmbeddedPurchase.Services;

    public static class GAWrapperManager
    {
        public static IGABase GAWrapper { get; private set; }

        public static void SetGAWrapper(IGABase wrapper) => GAWrapper = wrapper;
    }

    public static class RegisterWrapperManager
    {
        public static IRegisters RegisterWrapper { get; private set; }

        public static void SetRegisterWrapper(IRegisters wrapper) => RegisterWrapper = wrapper;
    }

    /// <summary>The product on sale and the buy options the program fills in.</summary>
    public static class ProductManager
    {
        public static int ProductID;
        public static Action GetSoftwareProdeuctDescAction;
        public static Action GetSoftwareProdeuctOneYearAction;
        public static Action GetSoftwareProdeuctLiftetimeAction;
        public static Action GetUsbCableTwoItemAction;
        public static Action GetProductDataCardAction;
    }

    /// <summary>The banner the purchase pages show at their top.</summary>
    public static class BannerManager
    {
        public static object Banner;
    }
}

namespace TS.Monitor.Infrastructure
{
    public static class LoggerManager
    {
        public static ILogBase Logger { get; private set; }

        public static void SetLogger(ILogBase logger) => Logger = logger;
    }
}

namespace TS.Embedded.Purchase
{
    using TSCommon.Singleton;

    public static class CNProductUtil
    {
        /// <summary>Opens the product's buy page of the given kind, or the url when one is given.</summary>
        public static void OpenHttp(SingleInfoProvider provider, ProductLinkType linkType, string url)
        {
            ProductLinkManager.Open(url ?? ProductUtility.GetProductLink((Product)provider.GetCurrentProductID(), linkType, ClientSource.Embedded));
        }
    }

    /// <summary>The buy-now page and the mail the feedback window sends.</summary>
    public class BuyNowHelper
    {
        public static BuyNowHelper Instance { get; } = new BuyNowHelper();

        public MailSender Emal { get; } = new MailSender();

        public void OpenBuyNowView(ProductLinkType linkType, string url)
        {
            CNProductUtil.OpenHttp(SingleInfoProvider.GetInstance(), linkType, string.IsNullOrEmpty(url) ? null : url);
        }

        /// <summary>
        /// There is no mail server here: each mail is written as a file to the outbox folder
        /// (AlnoTra\Outbox under the local application data).
        /// </summary>
        public class MailSender
        {
            public bool CustomSendMail(string from, string subject, string htmlBody)
            {
                string outbox = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlnoTra", "Outbox");
                Directory.CreateDirectory(outbox);
                string file = Path.Combine(outbox, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".eml");
                File.WriteAllText(file, $"From: {from}\r\nSubject: {subject}\r\nContent-Type: text/html; charset=utf-8\r\n\r\n{htmlBody}", Encoding.UTF8);
                return true;
            }
        }
    }
}
