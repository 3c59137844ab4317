/*
 * Connects the shared feedback component to this product's logging, mail and purchase features by
 * filling its static callbacks. The static constructor runs once, before the first use of any
 * member, and sets up the log path and the log-compression handler. FeedBackInitTheme must run
 * before the feedback component needs mail or purchase actions, and ShowFeedBackDialog opens the
 * dialog with the license summary and localized feedback text.
 */
using System;

namespace AlnoTra.Helpers
{
    /// <summary>
    /// FeedBackCommonHeplers class
    /// </summary>
    public class FeedBackCommonHeplers
    {
        private static string _logPath;

        static FeedBackCommonHeplers()
        {
            _logPath = string.Empty;
            // The log swap happens before the log path is set and the handler is attached.
            new Logger().SwapLog();
            _logPath = TS.Base.PathHelper.CombineWinPath(AppDomain.CurrentDomain.BaseDirectory, "Logs");
            // When the feedback component asks for logs, the log files are refreshed first and the
            // "Logs" folder under the base directory is returned.
            FeedbackCommon.Helpers.CommonAction.CompressLog += () =>
            {
                AlnoTra.Manager.SubProcessMgr.UpdateLogsFile();
                return _logPath;
            };
        }

        /// <summary>
        /// FeedBack InitTheme
        /// </summary>
        public static void FeedBackInitTheme()
        {
            // Uses += so each call of this method adds another mail handler, while the three
            // purchase actions below are assigned and replaced each time.
            FeedbackCommon.Helpers.CommonAction.SendMailFunc +=
                p => ProductMgr.Instance.MailSender.Send(
                    p.ToMailAddress,
                    p.MessageBody,
                    p.SubjectName);

            // The purchase actions differ only in the link type passed: buy now, upgrade or renew,
            // each with an empty extra argument.
            FeedbackCommon.Helpers.CommonAction.PurchaseFunc = () =>
            {
                ProductMgr.Instance.PurchaseProduct(
                    TSCommon.ProductLinkType.BuyNow,
                    string.Empty);
            };

            FeedbackCommon.Helpers.CommonAction.PayUpgradeAction = () =>
            {
                ProductMgr.Instance.PurchaseProduct(
                    TSCommon.ProductLinkType.Upgrade,
                    string.Empty);
            };

            FeedbackCommon.Helpers.CommonAction.RenewLicenseAction = () =>
            {
                ProductMgr.Instance.PurchaseProduct(
                    TSCommon.ProductLinkType.Renew,
                    string.Empty);
            };
        }

        /// <summary>
        /// ShowFeedBackDialog
        /// </summary>
        public static void ShowFeedBackDialog()
        {
            // The second argument is always an empty string.
            FeedbackCommon.Helpers.CommonAction.ShowFeedBackDialog(
                ProductMgr.Instance.ProductVersion.LicenseToSummaryString(),
                "",
                Languages.CurrentLanguageContext.ValueFeedback);
        }
    }
}
