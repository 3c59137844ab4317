/*
 * Connects the registration library's static callback hooks on CommonUrlAction to this
 * application's link opening, analytics reporting, banner, login and account dialogs. Init sets
 * product settings and the default language, subscribes to language and permission events, assigns
 * the hooks and then starts the register state manager. When a successful registration arrives,
 * the user name, email and code are encrypted and written to RegisterInfo.dat only if they differ
 * from the saved copy, and then passed on to sub-products. AutoLogonAtLaunch logs in with stored
 * credentials or else logs the user out.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows.Controls;
using CommonRegister;
using CommonRegister.Helpers;
using CommonRegister.Models;
using DllWrapper.Register;
using TSCommon;
using TS.Language;
using AlnoTra.Dialogs;
using AlnoTra.Helpers;
using AlnoTra.Manager;

namespace AlnoTra.Helpers
{
    class ComRegisterHelper
    {
        public static void Init()
        {
            new Logger();
            ProductInfo toolkit = new ProductInfo();
            toolkit.SetValue("Android Toolkit",System.Reflection.Assembly.GetExecutingAssembly());
            toolkit.SetValue("Android_toolkit_setup_", System.Reflection.Assembly.GetExecutingAssembly());
            toolkit.SetValue(Tag.Constant.ProductCodeKey, Tag.Constant.ProductCode1);
            toolkit.SetValue(Tag.Constant.UpdateCheckVersionUrl, "https://download.toolkit.example/toolkit_android.json");
            toolkit.SetValue(Tag.Constant.ProductFolder, AppPathHelper.Instance.ProductDocumentsPath);

            // The default language starts from the current culture and is kept in step by
            // OnLanguageChanged.
            TranslationSource.Instance.DefaultLanguage = CultureInfoHelper.Instance.GetCulture().Name;
            LanguageManager.Instance.LanguageChanged += new EventHandler<LanguageChangedEventArgs>(OnLanguageChanged);
            ProductPermissionInfoMgr.Instance.RefreshPermissionDoned += OnRefreshPermissionDoned;
            Constant.StrOfficalUrl = NewRegisterBuyHelper.OutsideDomain;
            InitReigsterEvent();
            InitBanner();
            InitWithToolkit();
            // The state manager is initialised last, once every hook above has been assigned.
            RegisterStateMgr.Instance.Init();
        }

        protected static void InitReigsterEvent()
        {
            // Uses + so this handler is appended to any handler already present, while most other
            // hooks below are replaced with =.
            CommonUrlAction.OpenBrowserAction = CommonUrlAction.OpenBrowserAction + (url => WpfHelper.OpenBrowser(url));
            CommonUrlAction.WebsiteCurrentlyAction = () =>
            {
                ProductLinkManager.Instance.OpenLink(ProductLinkType.OnlineShop, string.Empty);
            };
            CommonUrlAction.BuyProductAction = (p) =>
            {

                GAManager.Instance.SendGAReportAsyn(GAction.Buy_product, Tag.Constant.ProductCode1);
                GAManager.Instance.SendGAReportAsyn(GAction.Buy_position, "ToolkitWindow_BuyNowBtn");

                ProductLinkManager.Instance.OpenLink(ProductLinkType.BuyPro, string.Empty);
            };
            CommonUrlAction.AccountCenterAction = () =>
            {
                ProductLinkManager.Instance.OpenLink(ProductLinkType.AccountCenterOnline, string.Empty);
            };
            CommonUrlAction.FeedBackAction = () =>
            {
                ProductLinkManager.Instance.OpenLink(ProductLinkType.Feedback, string.Empty);
            };
            CommonUrlAction.AccountLogoutAction = () =>
            {
                ProductLinkManager.Instance.OpenLink(ProductLinkType.Logout, string.Empty);
            };
            CommonUrlAction.ActivateAction = () =>
            {
                // Debounces activation: the timer runs a single 2000 ms interval (AutoReset is
                // false), and calls made while it is running return early. With clicks at 0 s, 1.5
                // s and 2.5 s, only the first and third open the link. The lock serialises
                // concurrent calls around the Enabled check and Start.
                lock (_jumpTimer)
                {
                    if (_jumpTimer.Enabled)
                    {
                        return;
                    }
                    ProductLinkManager.Instance.OpenLink(ProductLinkType.Activate, string.Empty);
                    _jumpTimer.AutoReset = false;
                    _jumpTimer.Start();
                    GaHelper.NeedSendActiveSuccess = true;
                }
            };
            CommonUrlAction.CheckUpdateAction = () =>
            {
            };
            // Appended like the browser hook, and every result other than OK is ignored.
            CommonUrlAction.RegisterStateChangedAction = CommonUrlAction.RegisterStateChangedAction + ((result, info) =>
            {
                if (result != RegisterResult.OK)
                {
                    return;
                }
                try
                {
                    LogHelper.WriteLog("OnRegisterStateChanged");
                    string infoFile = Path.Combine(AppPathHelper.Instance.ProductDocumentsPath, "RegisterInfo.dat");
                    var current = RegisterInfoHelper.RegisterInfo;
                    // The stored text is the encryption of
                    // "UserName|EmailAddress|RegisterInfoCode".
                    string content = EncryptHelper.Encrypt(string.Concat(new string[]
                    {
                        current.UserName, "|", current.EmailAddress, "|", current.RegisterInfoCode
                    }));
                    bool changed = true;
                    if (File.Exists(infoFile))
                    {
                        string saved = File.ReadAllText(infoFile, Encoding.UTF8);
                        // Compared case-insensitively with the saved file, so a repeated
                        // notification carrying the same info neither rewrites the file nor syncs
                        // again.
                        if (string.Equals(content, saved, StringComparison.InvariantCultureIgnoreCase))
                        {
                            changed = false;
                        }
                    }
                    if (changed)
                    {
                        File.WriteAllText(infoFile, content, Encoding.UTF8);
                        // Sub-products are synced only after the new info has been written.
                        RegisterStateMgr.Instance.SyncRegisterInfoToSubProduct();
                    }
                }
                catch(Exception e)
                {
                    // File and encryption errors are logged and not rethrown out of the callback.
                    LogHelper.WriteLog($"error in OnRegisterStateChanged", e);
                }
            });

            CommonUrlAction.GACollectAction = (cate, act, lb) =>
            {
                GAManager.Instance.SendGAReportAsyn(cate, act, lb);
            };
        }

        protected static void OnLanguageChanged(object sender, LanguageChangedEventArgs args)
        {
            TranslationSource.Instance.DefaultLanguage = args.NewCulture.Name;
        }

        static ComRegisterHelper()
        {
            // The static constructor creates the timer before any static member is used, so the
            // lock in the activate hook always has an object.
            _jumpTimer = new Timer(2000);
        }

        protected static void OnRefreshPermissionDoned(object obj, EventArgs args)
        {
            RegisterStateMgr.Instance.SyncRegisterInfoToSubProduct();
        }

        protected static void InitBanner()
        {
            CommonUrlAction.ShowBannerAction = () =>
            {
                // TryFindResource with "as" yields null when the resource is missing or is not a
                // Grid, and that value goes to ShowBanner unchanged.
                Grid grid = App.Current.TryFindResource("BannerGrid") as Grid;
                BannerHelper.ShowBanner(grid);
            };
        }

        protected static void InitWithToolkit()
        {
            // The second argument is the callback that shows the login dialog.
            ToolkitSupportHelper.Init(false, () => AccountLoginHelper.ShowLogin());
            ToolkitSupportHelper.OpenAccountCenterAction = OpenAccountCenter;
        }

        public static void AutoLogonAtLaunch()
        {
            // If no stored credentials can be read, or the login fails, the user is logged out, so
            // startup never leaves a half-restored session.
            iAnyGoRegisterSupportMgr mgr = new iAnyGoRegisterSupportMgr();
            bool loggedIn = false;
            if (mgr.ReadRegisterInfo(out var email, out var password))
            {
                loggedIn = NewRegisterHelper.LoginUserHasPwd(email, password);
            }
            if (!loggedIn)
            {
                AccountLoginHelper.LogoutUser();
            }
        }

        protected static void OpenAccountCenter(Action changeAccountAction)
        {
            // Keeps the caller's change-account callback in the public field. The dialog itself
            // opens only when ShowAccountCenterAction is invoked later.
            ChangeAccountAction = changeAccountAction;
            CommonUrlAction.ShowAccountCenterAction = () =>
            {
                AccountCenterDialog dialog = new AccountCenterDialog();
                // The dialog is owned by the main window.
                dialog.Owner = App.Current.MainWindow;
                DialogMgr.ShowDialog(dialog);
            };
        }

        private static Timer _jumpTimer;
        /// <summary>
        /// Null until OpenAccountCenter has been called at least once.
        /// </summary>
        public static Action ChangeAccountAction = null;
    }
}
