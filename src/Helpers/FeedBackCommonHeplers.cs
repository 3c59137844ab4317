/*
 * Hooks the shared feedback component up to this application. The static constructor runs before
 * either public method first executes, so the log-path callback is always in place by the time the
 * feedback window opens. FeedBackInitTheme then routes mail sending and three buy/download/login
 * actions to BuyNowHelper.
 */
using AlnoTra.Manager;
using AlnoTra.TempData;
using TS.Embedded.Purchase;

namespace AlnoTra.Helpers
{
    public class FeedBackCommonHeplers
    {
        /// <summary>
        /// Resolved once, when the type is initialized, so every later log request returns this
        /// same path.
        /// </summary>
        private static string _logPath = FileUtils.GetLogFilePath();

        static FeedBackCommonHeplers()
        {
            FeedbackCommon.Helpers.CommonAction.GetLogPath = () =>
            {
                // Refreshes the logs file before handing out its path, so the feedback component
                // picks up current content.
                SubProcessMgr.UpdateLogsFile();
                return _logPath;
            };
        }

        public static void FeedBackInitTheme()
        {
            // This is added with +=, so each call of FeedBackInitTheme adds another mail handler,
            // while the three actions below are replaced by plain assignment.
            FeedbackCommon.Helpers.CommonAction.SendMailFunc += p =>
            BuyNowHelper.Instance.Emal.CustomSendMail(p.FromEmalAddress, p.Subject, p.HtmlBody);
            FeedbackCommon.Helpers.CommonAction.Action1 = () =>
            {
                BuyNowHelper.Instance.OpenBuyNowView(TSCommon.ProductLinkType.Buynow, string.Empty);
            };
            FeedbackCommon.Helpers.CommonAction.Action2 = () =>
            {
                BuyNowHelper.Instance.OpenBuyNowView(TSCommon.ProductLinkType.DownLink, string.Empty);
            };

            FeedbackCommon.Helpers.CommonAction.Action3 = () =>
            {
                BuyNowHelper.Instance.OpenBuyNowView(TSCommon.ProductLinkType.Login, string.Empty);
            };

        }

        public static void ShowFeedBackDialog()
        {
            var productName = string.Empty;
            FeedbackCommon.Helpers.CommonAction.ShowFBWindow(Configuration.Instance.CurVersion.ToString(), productName, Configuration.Instance.AppName);
        }
    }
}
