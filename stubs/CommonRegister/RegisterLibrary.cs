// Stand-in for the maker's registration library (CommonRegister): the actions it hands to the
// program, its product settings and its helpers. There is no sign-in or licence service here:
// signing in fails and no licence is granted.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Windows.Controls;
using CommonRegister.Manager;
using CommonRegister.ViewModels;
using DllWrapper.Register;

namespace CommonRegister
{
    public static class Tag
    {
        public static class Constant
        {
            public const string ProductCodeKey = "ProductCode";
            public const string ProductFolder = "ProductFolder";
            public const string UpdateCheckVersionUrl = "UpdateCheckVersionUrl";

            /// <summary>The launcher's product code.</summary>
            public const string ProductCode1 = "1475808";
        }
    }
}

namespace CommonRegister.Models
{
    /// <summary>The settings of the product the library works for.</summary>
    public class ProductInfo
    {
        public static ProductInfo Current { get; private set; }

        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public ProductInfo()
        {
            Current = this;
        }

        public void SetValue(string key, object value) => _values[key] = value;

        public object GetValue(string key) => _values.TryGetValue(key, out object value) ? value : null;
    }
}

namespace CommonRegister.ViewModels
{
    /// <summary>What the register window holds.</summary>
    public class RegisterInfoModel
    {
        public string UserName { get; set; } = string.Empty;

        public string EmailAddress { get; set; } = string.Empty;

        public string RegisterInfoCode { get; set; } = string.Empty;
    }
}

namespace CommonRegister.Helpers
{
    /// <summary>The hooks through which the library asks the program to act.</summary>
    public static class CommonUrlAction
    {
        public static Action<string> OpenBrowserAction;
        public static Action WebsiteCurrentlyAction;
        public static Action<object> BuyProductAction;
        public static Action AccountCenterAction;
        public static Action FeedBackAction;
        public static Action AccountLogoutAction;
        public static Action ActivateAction;
        public static Action CheckUpdateAction;
        public static Action<RegisterResult, RegisterInfoModel> RegisterStateChangedAction;
        public static Action<string, string, string> GACollectAction;
        public static Action ShowBannerAction;
        public static Action ShowAccountCenterAction;
    }

    public static class Constant
    {
        /// <summary>The maker's web site.</summary>
        public static string StrOfficalUrl;
    }

    public static class NewRegisterBuyHelper
    {
        public const string OutsideDomain = "https://www.toolkit-vendor.example";
    }

    public static class NewRegisterHelper
    {
        /// <summary>Signs in with a stored password; there is no sign-in service, so it fails.</summary>
        public static bool LoginUserHasPwd(string email, string password) => false;
    }

    public static class AccountLoginHelper
    {
        /// <summary>The sign-in window; there is no sign-in service to show it for.</summary>
        public static void ShowLogin()
        {
        }

        public static void LogoutUser()
        {
            DataManager.GetInstance().LogonResponseData = null;
        }
    }

    public static class RegisterInfoHelper
    {
        public static RegisterInfoModel RegisterInfo { get; } = new RegisterInfoModel();
    }

    /// <summary>Protects nothing: the text is only Base64-encoded.</summary>
    public static class EncryptHelper
    {
        public static string Encrypt(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public static class WpfHelper
    {
        public static void OpenBrowser(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }

    /// <summary>The language the library's own windows use.</summary>
    public class TranslationSource
    {
        public static TranslationSource Instance { get; } = new TranslationSource();

        public string DefaultLanguage { get; set; }
    }

    public class CultureInfoHelper
    {
        public static CultureInfoHelper Instance { get; } = new CultureInfoHelper();

        public CultureInfo GetCulture() => CultureInfo.CurrentUICulture;
    }

    public static class BannerHelper
    {
        /// <summary>Shows the library's banner area.</summary>
        public static void ShowBanner(Grid grid)
        {
            if (grid != null)
                grid.Visibility = System.Windows.Visibility.Visible;
        }
    }

    /// <summary>Joins the program to the toolkit's account features.</summary>
    public static class ToolkitSupportHelper
    {
        public static Action ShowLoginAction { get; private set; }

        public static Action<Action> OpenAccountCenterAction;

        public static void Init(bool isToolkit, Action showLogin)
        {
            ShowLoginAction = showLogin;
        }
    }
}

namespace CommonRegister.Utils
{
    public static class NetUtil
    {
        /// <summary>Whether the copy registered itself through the network; it did not.</summary>
        public static bool IsAutoRegister() => false;
    }
}

namespace CommonRegister.Utils.Singleton
{
    public static class SingleInfoProvider
    {
        public static int GetCurrentApplicationID() => int.Parse(Tag.Constant.ProductCode1);
    }
}

namespace DllWrapper.Register
{
    public enum RegisterResult
    {
        Failed,
        OK,
        Success = OK
    }
}
