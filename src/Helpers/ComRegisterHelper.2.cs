/*
 * Connects the application to a shared registration library at startup. Init hands over product
 * details, language and domain, subscribes to language and permission-refresh events, and then
 * fills the CommonUrlAction callbacks that the library calls to open links, report analytics and
 * react to registration results. The browser and register-state callbacks are added to existing
 * handlers, while the others replace whatever was set before. After a successful registration, a
 * signature built from the account id, license type and expiry is compared with the copy saved in
 * RegisterSign.dat, and sub-products are synced only when the two differ.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;
using CommonRegister.Helpers;
using CommonRegister.Models;
using CommonRegister.ViewModels;
using DllWrapper.Register;
using TSCommon;
using AlnoTra.Configuration;
using AlnoTra.Dialogs;
using AlnoTra.Manager;
using AlnoTra.Models;

namespace AlnoTra.Helpers
{
    class ComRegisterHelper
    {
        /// <summary>
        /// Two-second guard for the contact-us callback, which also uses it as its lock object;
        /// once it has elapsed with AutoReset off, Enabled drops back to false.
        /// </summary>
        private static Timer _jumpTimer = new Timer(2000);

        /// <summary>
        /// Holds the callback from the latest OpenAccountCenter call, and is null until that first
        /// call.
        /// </summary>
        public static System.Action ChangeAccountAction;

        public static void Init()
        {
            RegisterLogHelper.Init(new Logger(), false);
            ProductInfo info = new ProductInfo();
            info.ProductId = "17";
            info.ProductName = "GALTANIX Toolkit - Android Toolkit(Demo)";
            info.ModelType = (int)GeneralConfiguration.GetInstance().ModelType;
            info.DownloadUrl = "https://www.galtanix.com/android-toolkit";
            NewRegisterBuyHelper.InitProductInfo(info);

            //监听语言改变消息
            NewRegisterBuyHelper.Language = LanguagesHelper.Instance.CurrentCategory.ToString();
            // The current language is copied once above, and later changes reach the library
            // through OnLanguageChanged.
            LanguagesHelper.Instance.LanguagesChanged += OnLanguageChanged;
            ProductPermissionInfoMgr.Instance.RefreshPermissionDoned += OnRefreshPermissionDoned;//监听权限刷新消息
            UltAPIUrlHelper.SetDomain(NewRegisterBuyHelper.OutsideDomain);
            ComRegisterHelper.InitReigsterEvent();
            InitBanner();
            InitWithToolkit();
            // RegisterStateMgr is initialized last, after every callback and event handler above
            // is in place.
            RegisterStateMgr.Instance.Init();
        }

        protected static void InitReigsterEvent()
        {
            System.Action<string> openBrowserLinkAction = (url) =>
            {
                DllWrapper.Common.Utility.OpenLinkViaBrowser(url);
            };
            // Delegate.Combine keeps any handler that is already set and adds this one, so earlier
            // subscribers still run; calling InitReigsterEvent a second time would add the opener
            // again.
            CommonUrlAction.OpenBrowserAction = (System.Action<string>)Delegate.Combine(CommonUrlAction.OpenBrowserAction, openBrowserLinkAction);

            System.Action openOfflineApplyPageAction = () =>
            {
                UltAPIUrlHelper.GotoProductLink(GeneralConfiguration.GetInstance(), ProductLinkType.OfflineApply, string.Empty);
            };
            // A plain assignment replaces any earlier handler, unlike the combined browser and
            // register-state handlers.
            CommonUrlAction.OpenOfflineApplyPageAction = openOfflineApplyPageAction;

            System.Action<EnumBuyType> openBuyLinkAction = (p) =>
            {
                // The EnumBuyType argument is not used, and the same two analytics events are sent
                // before every buy link opens.
                GAManager.Instance.SendGAReportAsyn(GAction.Buy_product, "Repair");
                GAManager.Instance.SendGAReportAsyn(GAction.Buy_position, "Register_Window");
                UltAPIUrlHelper.GotoProductLink(GeneralConfiguration.GetInstance(), ProductLinkType.Buy, string.Empty);
            };
            CommonUrlAction.OpenBuyLinkAction = openBuyLinkAction;

            System.Action openOfflinePurchasePageAction = () =>
            {
                UltAPIUrlHelper.GotoProductLink(GeneralConfiguration.GetInstance(), ProductLinkType.OfflinePurchase, string.Empty);
            };
            CommonUrlAction.OpenOfflinePurchasePageAction = openOfflinePurchasePageAction;

            System.Action openSubscribeAction = () =>
            {
                UltAPIUrlHelper.GotoProductLink(GeneralConfiguration.GetInstance(), ProductLinkType.Subscribe, string.Empty);
            };
            CommonUrlAction.OpenSubscribeAction = openSubscribeAction;

            System.Action openPurchasePageAction = () =>
            {
                UltAPIUrlHelper.GotoProductLink(GeneralConfiguration.GetInstance(), ProductLinkType.Purchase, string.Empty);
            };
            CommonUrlAction.OpenPurchasePageAction = openPurchasePageAction;

            System.Action openusAction = () =>
            {
                lock (_jumpTimer)
                {
                    // For example, the first click opens the page and starts the timer, and a
                    // second click within 2 s finds Enabled true and returns; after Elapsed, the
                    // next click opens the page again.
                    if (_jumpTimer.Enabled)
                        return;
                    UltAPIUrlHelper.GotoProductLink(GeneralConfiguration.GetInstance(), ProductLinkType.ContactUs, string.Empty);
                    _jumpTimer.AutoReset = false;
                    _jumpTimer.Start();
                    // The flag is set only when the page was actually opened, not on clicks that
                    // the timer throttled.
                    GaHelper.NeedSendActiveSuccess = true;
                }
            };
            CommonUrlAction.OpenUsAction = openusAction;

            System.Action refreshAction = () =>
            {
            };
            CommonUrlAction.RefreshAction = refreshAction;

            System.Action<RegisterResult, RegisterInfoModel> operatorRegisterState = (p, q) =>
            {
                OperatorRegisterState(p, q);
            };
            CommonUrlAction.RegisterStateChangedAction = (System.Action<RegisterResult, RegisterInfoModel>)Delegate.Combine(CommonUrlAction.RegisterStateChangedAction, operatorRegisterState);

            System.Action<string, string, string> pageGACollectAction = (cate, act, lb) =>
            {
                Manager.GAManager.Instance.SendGAReportAsyn(cate, act, lb);
            };
            CommonUrlAction.GACollectAction = pageGACollectAction;
        }

        protected static void OperatorRegisterState(RegisterResult result, RegisterInfoModel model)
        {
            // Any result other than Success returns here, leaving the saved signature and the
            // sub-products untouched.
            if (result != RegisterResult.Success)
                return;
            try
            {
                LogHelper.WriteLog("---OperatorRegisterState register success");
                string signPath = Path.Combine(PathHelper.Instance.ConfigFolder, "RegisterSign.dat");
                // For example, account A1, license L and expiry E are joined as "A1|L|E" and then
                // encrypted.
                string sign = EncryptHelper.Encrypt(string.Concat(new string[]
                {
                    NewRegisterBuyHelper.CurrentAccount.AccountId,
                    "|",
                    NewRegisterBuyHelper.CurrentAccount.LicenseType,
                    "|",
                    NewRegisterBuyHelper.CurrentAccount.ExpireDate
                }));
                // Starts as true so that a missing file counts as a change, which writes the first
                // signature and syncs.
                bool changed = true;
                if (File.Exists(signPath))
                {
                    string lastSign = File.ReadAllText(signPath, Encoding.UTF8);
                    // The encrypted texts are compared case-insensitively, and an identical
                    // signature skips both the write and the sync.
                    if (string.Equals(sign, lastSign, StringComparison.InvariantCultureIgnoreCase))
                        changed = false;
                }
                if (changed)
                {
                    File.WriteAllText(signPath, sign, Encoding.UTF8);
                    RegisterStateMgr.Instance.SyncRegisterInfoToSubProduct();
                }
            }
            catch (Exception ex)
            {
                // Any file or encryption error is logged and swallowed, so the sync is skipped if
                // the failure comes before it.
                LogHelper.WriteLog("---OperatorRegisterState failed", ex);
            }
        }

        protected static void OnLanguageChanged(object sender, TS.Language.LanguageChangedEventArgs args)
        {
            NewRegisterBuyHelper.Language = args.NewCategory.ToString();
        }

        protected static void OnRefreshPermissionDoned(object obj, EventArgs args)
        {
            // Every permission refresh syncs the sub-products, with no signature comparison.
            RegisterStateMgr.Instance.SyncRegisterInfoToSubProduct();
        }

        protected static void InitBanner()
        {
            CommonUrlAction.ShowRegisterBannerAction = () =>
            {
                // Looks up an element named registerFrame in the main window; if it is missing or
                // is not a Grid, the as-cast passes null to ShowBanner.
                RegisterBannerHelper.ShowBanner(Application.Current.MainWindow.FindName("registerFrame") as System.Windows.Controls.Grid);
            };
        }

        protected static void InitWithToolkit()
        {
            NewRegisterBuyHelper.InitAccountEntry(false, () =>
            {
                AccountEntryHelper.ShowAccountEntry();
            });
            ChangeAccountIDWindow.OpenAccountCenter(OpenAccountCenter);
        }

        public static void AutoLogonAtLaunch()
        {
            string accountId = null;
            string passWord = null;
            // ReadRegisterInfo reports through its return value whether stored credentials exist,
            // and the server is contacted only when they do.
            bool hasAccount = new iAnyGoRegisterSupportMgr().ReadRegisterInfo(out accountId, out passWord);
            bool logoned = false;
            if (hasAccount)
            {
                logoned = NewRegisterBuyHelper.CanConnectToServer(accountId, passWord);
            }
            if (logoned)
                return;
            // Reached both when no account is stored and when the server check fails.
            NewRegisterBuyHelper.LoginFailed();
        }

        protected static void OpenAccountCenter(System.Action changeAccountAction)
        {
            // The callback is stored in the static field before the dialog is built, and it
            // overwrites any earlier one.
            ChangeAccountAction = changeAccountAction;
            // Dispatcher.Invoke runs the delegate on the UI thread and waits for it, so this works
            // from a background thread but blocks the caller until the delegate returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                AccountCenterDialog win = new AccountCenterDialog();
                win.Owner = Application.Current.MainWindow;
                DialogMgr.ShowDialog(win);
            });
        }
    }
}
