/*
 * Acts as the main window's view model and wires the window to app-wide managers. OnWindowLoaded
 * fills the language list and shows default banners, replacing them with product banners when
 * those are ready. It also starts an update check, computes the permission flag and subscribes to
 * banner, update, permission, register and background events. The menu commands mostly send an
 * analytics report, then open a product link or a dialog. _gaFlag links OnRegister to the later
 * OnRegisterStateChanged callback, and IsRegistered decides which branch OnRegister takes.
 */
using AlnoTra.Controls;
using AlnoTra.Dialogs;
using AlnoTra.Enum;
using AlnoTra.Helper;
using AlnoTra.Manager;
using AlnoTra.Models;
using TS.Downloader;
using TS.MvvmLight;
using TS.MvvmLight.Command;
using TS.Language;
using System;
using System.Collections.Generic;
using System.Linq;
using AlnoTra.Message;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using CommonRegister.ViewModels;
using CommonRegister.Helpers;
using DllWrapper.Register;
using CommonRegister.Models.HttpJsons;
using AlnoTra.Helpers;
using TSCommon;
using TS.Common.Helper;
using AlnoTra.Common;
using RegisterAndLog;
using System.Diagnostics;
using TSEmbeddedPurchase;
using System.Windows.Controls;

namespace AlnoTra.ViewModels
{
    public class MainWindowVM : VMBase
    {
        /// <summary>
        /// Stays null until the window has loaded, and ExecuteWindowLoaded is enabled only while it
        /// is null.
        /// </summary>
        private List<LanguageItem> _languageItems = null;
        private bool _isRegistered = false;
        private bool _isAllTools = false;
        private bool _isHasPermission = false;
        private PageToken _curPage = PageToken.MyDevice;
        private ObservableCollection<Models.BannerItem> _bannerItems = new ObservableCollection<Models.BannerItem>();
        private bool _isMenuChecked = false;
        private bool _isShowDrayBg = false;
        /// <summary>
        /// Set only when the register dialog is opened while unregistered, so that a later
        /// successful registration sends the My account report once.
        /// </summary>
        private bool _gaFlag = false;

        #region Command
        /// <summary>
        /// Each getter builds a new command; the CanExecute lambda returns false once LanguageItems
        /// is set, so the load logic is not re-enabled after it has filled the list.
        /// </summary>
        public DelegateCommand ExecuteWindowLoaded => new DelegateCommand(OnWindowLoaded, () => LanguageItems == null);
        public DelegateCommand ExecuteWindowUnloaded => new DelegateCommand(OnWindowUnloaded);
        public DelegateCommand<CancelEventArgs> ExecuteWindowClosing => new DelegateCommand<CancelEventArgs>(OnWindowClosing);
        /// <summary>
        /// OnMenuCanExecute has a side effect: every time WPF queries CanExecute, IsMenuChecked is
        /// reset to false, not only when the command runs.
        /// </summary>
        public DelegateCommand<object> ExecuteLanguageChanged => new DelegateCommand<object>(OnLanguageChanged, OnMenuCanExecute);
        public DelegateCommand<string> ExecuteBuy => new DelegateCommand<string>(OnBuy, OnMenuCanExecute);
        public DelegateCommand<string> ExecuteRegister => new DelegateCommand<string>(OnRegister, OnMenuCanExecute);
        public DelegateCommand ExecuteHelp => new DelegateCommand(OnHelp, OnMenuCanExecute);
        public DelegateCommand ExecuteHelpCenter => new DelegateCommand(OnHelpCenter, OnMenuCanExecute);
        public DelegateCommand ExecuteFAQ => new DelegateCommand(OnOrderFAQ, OnMenuCanExecute);
        public DelegateCommand ExecuteFacebook => new DelegateCommand(OnShareFacebook, OnMenuCanExecute);
        public DelegateCommand ExecuteFaceback => new DelegateCommand(OnFaceback, OnMenuCanExecute);
        /// <summary>
        /// Unlike the other menu commands, this one has no CanExecute, so it never resets
        /// IsMenuChecked.
        /// </summary>
        public DelegateCommand ExecuteCheckUpdate => new DelegateCommand(OnCheckUpdate);
        public DelegateCommand ExecuteLookLog => new DelegateCommand(OnLookLog, OnMenuCanExecute);
        public DelegateCommand ExecuteAbout => new DelegateCommand(OnAbout, OnMenuCanExecute);
        public DelegateCommand<ReportCurrentIndexEventArgs> ExecuteClickBanner => new DelegateCommand<ReportCurrentIndexEventArgs>(OnClickBannerExecute);
        #endregion

        #region Property
        public List<LanguageItem> LanguageItems
        {
            get => _languageItems;
            set
            {
                if(_languageItems != value)
                {
                    _languageItems = value;
                    this.RaisePropertyChanged(nameof(LanguageItems));
                }
            }
        }
        public bool IsRegistered
        {
            get => _isRegistered;
            set
            {
                if (_isRegistered == value) return;
                _isRegistered = value;
                this.RaisePropertyChanged(nameof(IsRegistered));
            }
        }
        public bool IsAllTools
        {
            get => _isAllTools;
            set
            {
                if (_isAllTools == value) return;
                _isAllTools = value;
                this.RaisePropertyChanged(nameof(IsAllTools));
            }
        }
        public bool IsHasPermission
        {
            get => _isHasPermission;
            set
            {
                if (_isHasPermission == value) return;
                _isHasPermission = value;
                this.RaisePropertyChanged(nameof(IsHasPermission));
            }
        }
        public PageToken CurPage
        {
            get => _curPage;
            set
            {
                if(_curPage == value)
                {
                    return;
                }
                _curPage = value;
                // Derived on every page change, for example AIToolBox gives true and MyDevice
                // gives false.
                IsAllTools = _curPage == PageToken.AllToolBox || _curPage == PageToken.AIToolBox;
                // Navigation happens before subscribers are told that CurPage changed.
                Navigate.NavigateTo(value);

                this.RaisePropertyChanged(nameof(CurPage));
            }
        }
        public ObservableCollection<BannerItem> BannerItems
        {
            get => _bannerItems;
            set
            {
                if(_bannerItems != value)
                {
                    _bannerItems = value;
                    this.RaisePropertyChanged(nameof(BannerItems));
                }
            }
        }
        public bool IsMenuChecked
        {
            get => _isMenuChecked;
            set
            {
                if (_isMenuChecked == value) return;
                _isMenuChecked = value;
                this.RaisePropertyChanged(nameof(IsMenuChecked));
            }
        }
        public bool IsShowDrayBg
        {
            get => _isShowDrayBg;
            set
            {
                if (_isShowDrayBg == value) return;
                _isShowDrayBg = value;
                this.RaisePropertyChanged(nameof(IsShowDrayBg));
            }
        }
        #endregion

        #region DelegateCommand
        private void OnWindowLoaded()
        { 
            // If the helper returns null, the null-conditional leaves LanguageItems null, so the
            // load command stays enabled.
            LanguageItems = LanguageHelper.Instance.Get7tapLanguages(LangAbbrHelper.EN_US)?.Select(p => new LanguageItem
            {
                Info = p,
            }).ToList();
            // Only the entry whose abbr matches the system language is marked; if none matches, no
            // language is selected.
            LanguageItem lang = LanguageItems?.FirstOrDefault(c => c.Info.abbr == LangAbbrHelper.SysLang);
            if (lang != null)
            {
                lang.IsSelected = true;
                lang.IsCurrtLang = true;
            }

            // Both handlers are attached before CheckUpdateAsync starts, so a completion raised by
            // that check reaches OnCheckUpdateDoneEventHandle.
            BannerMgr.Instance.BannerInitDoned += OnInitBannerDoned;
            UpdateMgr.Instance.CheckUpdateDoneEvent += OnCheckUpdateDoneEventHandle;
            UpdateMgr.Instance.CheckUpdateAsync(1);

            // Default banners are added to the existing collection first, so the view has content
            // before product banners are checked.
            foreach (var x in BannerMgr.Instance.GetDefultBanner())
            {
                BannerItems.Add(x);
            }

            var banners = new ObservableCollection<Models.BannerItem>();
            BannerMgr.Instance.GetBannerItems(EmbeddedPurchaseAssemblyHelper.PID).ForEach(x =>
            {
                banners.Add(x);
            });
            // Product banners replace the defaults only when every item has a LoadFn; for example,
            // three items with one empty LoadFn keep the defaults, while an empty list passes this
            // check and clears the view.
            if (!banners.Any(x => string.IsNullOrEmpty(x.LoadFn)))
            {
                BannerItems = banners;
            }

            // Computes the permission flag once now; later refreshes recompute it through
            // OnRefreshPermissionDoned.
            AllPermissionDoned();
            ProductPermissionInfoMgr.Instance.RefreshPermissionDoned += OnRefreshPermissionDoned;

            GaHelper.InitAtMainWindowLoad();
            InitRegister();
            InitData();
            FeedBackCommonHeplers.FeedBackInitTheme();
            Navigate.NavigateTo(PageToken.MyDevice);

            // Removing before adding keeps a repeated load from attaching ShowDrayBg twice.
            ShowDrayBgHelper.ShowBgEvent -= ShowDrayBg;
            ShowDrayBgHelper.ShowBgEvent += ShowDrayBg;
            CNBuyHelper.Init();

            int toolNumber = GaHelper.GetMyToolNum();
        }

        protected virtual void OnWindowUnloaded()
        {
            BannerMgr.Instance.BannerInitDoned -= OnInitBannerDoned;
            ProductPermissionInfoMgr.Instance.RefreshPermissionDoned -= OnRefreshPermissionDoned;
        }

        private void ShowDrayBg(bool isShow)
        {
            IsShowDrayBg = isShow;
        }
        private void OnWindowClosing(CancelEventArgs e)
        {

        }
        /// <summary>
        /// Ignores any argument that is not a LanguageItem, then moves the current-language mark to
        /// the item whose Info equals the chosen one.
        /// </summary>
        private void OnLanguageChanged(object obj)
        {
            if (!(obj is LanguageItem info)) return;
            GAManager.Instance.SendGAReportAsyn(GAction.Language, info.Info.abbr);
            foreach (var item in LanguageItems)
            {
                item.IsCurrtLang = item.Info == info.Info;
            }
            LanguageHelper.Instance.ChangeLanguage(info.Info);

            // Banners are fetched again after the language switch and applied under the same rule
            // as at load: nothing changes if any item lacks a LoadFn.
            var banners = BannerMgr.Instance.GetBannerItems(EmbeddedPurchaseAssemblyHelper.PID);
            var bannerItems = new ObservableCollection<Models.BannerItem>();
            banners.ForEach(x =>
            {
                bannerItems.Add(x);
            });
            if (bannerItems.Any(x => string.IsNullOrEmpty(x.LoadFn)))
                return;
            BannerItems = bannerItems;
        }
        private void OnBuy(string obj)
        {
            GAManager.Instance.SendGAReportAsyn(GAction.Buy_product, "ID2506031737"); //Buy Product
            // The position label is "BannerItem" for a case-insensitive match of that string and
            // "Menu" for any other value.
            GAManager.Instance.SendGAReportAsyn(GAction.Buy_position, obj.Equals("BannerItem", StringComparison.InvariantCultureIgnoreCase) ? "BannerItem" : "Menu");
            ProductLinkHelp.OpenLink(BaseLink, ProductLinkType.Buy, string.Empty);
        }
        private void OnRegister(string obj)
        {
            // The same command serves both states: when registered it only reports the account
            // pop-up; otherwise it arms _gaFlag and reports activation.
            if (IsRegistered)  //open my account
            {
                GAManager.Instance.SendGAReportAsyn(GAction.MyAccount_popup, "BannerItem"); //My account pop-up
                _gaFlag = false;
            }
            else //觸發啟動邏輯
            {
                _gaFlag = true;
                GAManager.Instance.SendGAReportAsyn(GAction.Active_product, "ID2506031737"); //Open Active product
                GAManager.Instance.SendGAReportAsyn(GAction.Activate_popup, obj.Equals("BannerItem", StringComparison.InvariantCultureIgnoreCase) ? "BannerItem" : "Menu");//Active pop-up
            }
            RegisterHelper.ShowRegister();
        }
        private void OnHelp()
        {
            ProductLinkHelp.OpenLink(BaseLink, ProductLinkType.Help, string.Empty);
        }
        private void OnHelpCenter()
        {
            GAManager.Instance.SendGAReportAsyn(GAction.Support, "$ 'Support");
            // The edition decides whether Help Center opens the help desk or the website link.
            ProductLinkHelp.OpenLink(BaseLink, MainAssemblyHelper.IsNxzEdition ? ProductLinkType.HelpDesk : ProductLinkType.MyInWebsite, string.Empty);
        }
        private void OnOrderFAQ()
        {
            GAManager.Instance.SendGAReportAsyn(GAction.Order_FAQ, "$ 'Support");
            ProductLinkHelp.OpenLink(BaseLink, ProductLinkType.OrderFAQ, string.Empty);
        }
        private void OnShareFacebook()
        {
            GAManager.Instance.SendGAReportAsyn(GAction.Share_facebook, "$ 'Support");
            ProductLinkHelp.OpenLink(BaseLink, ProductLinkType.FacebookVisit, string.Empty);
        }
        private void OnFaceback()
        {
            GAManager.Instance.SendGAReportAsyn(GAction.Feedback, "$ 'Support");
            FeedBackCommonHeplers.ShowFeedBackDialog();
        }
        private void OnLookLog()
        {
            GAManager.Instance.SendGAReportAsyn(GAction.Open_log, "$ 'Support");
            // Any failure while refreshing the log or starting Notepad is swallowed, so the menu
            // item then does nothing visible.
            try
            {
                string logpath = EmbeddedPurchaseAssemblyHelper.LogPath + @"\toolkitLog.log";
                // The log file is updated before Notepad opens it; the path is quoted so spaces in
                // LogPath survive as one argument.
                SubProcessMgr.UpdateLogsFile();
                Process.Start("notepad.exe", "\"" + logpath + "\"");
            }
            catch { }
        }
        private void OnAbout()
        {
            GAManager.Instance.SendGAReportAsyn(GAction.About, "$ 'Support");
            AboutDialog dialog = new AboutDialog();
            dialog.Owner = Application.Current.MainWindow;
            DialogMgr.ShowDialog(dialog);
        }
        private void OnCheckUpdate()
        {
            // Marks the check as manual; the automatic completion handler sets this back to true
            // when it fills results.
            ViewModelLocator.Instance.UpdateViewModel._isAutomaticCheck = false;
            GAManager.Instance.SendGAReportAsyn(GAction.Check_update, "$ 'Support");
            // After a manual check, the automatic completion handler is detached, so a later
            // automatic result no longer opens a second update dialog.
            UpdateMgr.Instance.CheckUpdateDoneEvent -= OnCheckUpdateDoneEventHandle;
            {
                UpdateDialog dialog = new UpdateDialog();
                dialog.Owner = Application.Current.MainWindow;
                DialogMgr.ShowDialog(dialog);
            }
        }
        /// <summary>
        /// Shows the update dialog only for a successful check with at least one update; a null
        /// args, a failed check or an empty list returns without touching UpdateViewModel.
        /// </summary>
        protected void OnCheckUpdateDoneEventHandle(object obj, CheckUpdateCompletedEventArgs args)
        {
            if (args is null) return;

            if (!args.CheckReslut)
            {
                return;
            }
            if (args.UpdateInfos.Count <= 0)
            {
                return;
            }

            var locator = ViewModelLocator.Instance;
            locator.UpdateViewModel.State = UpdaterState.CheckSuccess;
            // Earlier results are cleared first so that repeated checks do not pile up entries.
            locator.UpdateViewModel.UpdateItems.Clear();
            locator.UpdateViewModel._isAutomaticCheck = true;
            foreach (var item in args.UpdateInfos)
            {
                locator.UpdateViewModel.UpdateItems.Add(item);
            }
            GAManager.Instance.SendGAReportAsyn(GAction.Update_popup, "$ 'Header'Menu'Update popup");

            // The dialog is created through the application dispatcher, so it runs on the UI
            // thread whichever thread raised the event.
            Application.Current.Dispatcher.Invoke(() =>
            {
                UpdateDialog dialog = new UpdateDialog();
                dialog.Owner = Application.Current.MainWindow;
                DialogMgr.ShowDialog(dialog);
            });
        }

        private void InitRegister()
        {
            CommonUrlAction.RegisterStateChangedAction += OnRegisterStateChanged;
            // Reads the current state once; later changes arrive through OnRegisterStateChanged.
            IsRegistered = RegisterHelper.IsRegister;
        }
        private void InitData()
        {
            var url = MainAssemblyHelper.StartupUrl;
            // Opens a link only for the Handshake and Support startup modes; None does nothing.
            switch (url)
            {
                case StartupUrl.None:
                    break;
                case StartupUrl.Handshake:
                    ProductLinkHelp.OpenLink(BaseLink, ProductLinkType.Handshake, string.Empty);
                    break;
                case StartupUrl.Support:
                    ProductLinkHelp.OpenLink(BaseLink, ProductLinkType.Support, string.Empty);
                    break;
            }

            // Listens to CheckMgr's IsRegister changes through the weak event manager, so CheckMgr
            // keeps no strong reference to this view model.
            PropertyChangedWeakEventManager.AddHandler(CheckMgr.Instance,this, nameof(CheckMgr.IsRegister));
        }
        #endregion
        private void OnRegisterStateChanged(RegisterResult result, RegisterInfoModel info)
        {
            // Only Success keeps registration; any other result clears both IsRegistered and
            // IsHasPermission, reports the failure with the result in its label, and returns
            // before the permission refresh.
            switch (result)
            {
                case RegisterResult.Success:
                    IsRegistered = true;
                    break;
                default:
                    IsRegistered = false;
                    IsHasPermission = false;
                    GAManager.Instance.SendGAReportAsyn(GAction.Active_fail, $"ID2506031737-Fail-{result}");
                    return;
            }
            // The refresh later raises RefreshPermissionDoned, which recomputes IsHasPermission
            // through AllPermissionDoned.
            ProductPermissionInfoMgr.Instance.RefreshPermission();//自動刷新

            // The account report is sent only when OnRegister opened the dialog from the
            // unregistered state, and the flag is cleared so it fires once.
            if (_gaFlag)
            {
                GAManager.Instance.SendGAReportAsyn(GAction.MyAccount_popup,"ID2506031737"); //My account pop-up
                _gaFlag = false;
            }
        }
        #region CanExecute  
        private bool OnMenuCanExecute()
        {
            this.IsMenuChecked = false;
            return true;
        }
        private bool OnMenuCanExecute(object obj)
        {
            this.IsMenuChecked = false;
            return true;
        }
        #endregion

        private void OnClickBannerExecute(ReportCurrentIndexEventArgs e)
        {
            // Only the upper bound of the index is checked; an index past the list throws instead
            // of opening a banner.
            if (e is null) return;
            if (e.Index >= BannerItems.Count) throw new Exception("ADUrl error");
            var target = BannerItems[e.Index];

            // The link opens only when ADUrl is longer than 10 characters, while the analytics
            // reports below are sent in every case.
            if (target != null && target.ADUrl?.Length > 10)
                UriHelper.OpenLink(target.ADUrl);

            // Sort 0 counts as an own banner with index 1, and any other sort counts as an ad at
            // its own index; for example, sort 3 with "a?x=1&y=2" gives the label
            // "3-BannerClickAds-a?x=1_y=2".
            string action = target.sort == 0 ? "BannerClickGuan" : "BannerClickAds";
            int index = target.sort == 0 ? 1 : target.sort;
            string label = string.Concat(index.ToString(), "-", action, "-", (target.ADUrl ?? string.Empty).Replace('&', '_'));

            GAManager.Instance.SendGAReportAsyn(GAction.Banner_link, target.ADUrl);
            GAManager.Instance.SendGAReportAsyn(GAction.Banner_sort, target.sort.ToString());
            GAManager.Instance.SendGAReportAsyn(GAction.Banner_default, label);
        }

        /// <summary>
        /// Runs when BannerMgr finishes loading banners and applies the same rule as at load: the
        /// first item without a LoadFn returns early and keeps the current banners.
        /// </summary>
        protected void OnInitBannerDoned(object obj, EventArgs args)
        {
            var banners = BannerMgr.Instance.GetBannerItems(EmbeddedPurchaseAssemblyHelper.PID);
            var bannerItems = new ObservableCollection<Models.BannerItem>();
            banners.ForEach(x =>
            {
                bannerItems.Add(x);
            });

            foreach (var item in bannerItems)
            {
                if (string.IsNullOrEmpty(item.LoadFn))
                    return;
            }
            BannerItems = bannerItems;
        }
        protected void OnRefreshPermissionDoned(object obj, EventArgs args) => AllPermissionDoned();
        /// <summary>
        /// Permission is true only if every recommended product has a matching permission entry
        /// that has not expired; an empty recommendation list yields true.
        /// </summary>
        private void AllPermissionDoned()
        {
            try
            {
                bool result = true;
                var items = ProductInfoMgr.Instance.RecommendInfos;
                var ps = ProductPermissionInfoMgr.Instance.ProductPermissionInfos;
                foreach (var item in items)
                {
                    // ProductId is parsed to an int for the match, and a value that cannot be
                    // parsed becomes 0, so it can only match a Pid of 0.
                    var p = ps.Find(c =>
                    {
                        int.TryParse(c.ProductId, out int pid);
                        return pid == item.Pid;
                    });
                    // One missing or expired product is enough: for example, Pids 5 and 7 with
                    // only 5 permitted gives false.
                    if (p is null || p.IsExpired)
                    {
                        result = false;
                        break;
                    }
                }
                // If anything above throws, the catch swallows it and IsHasPermission keeps its
                // previous value.
                IsHasPermission = result;
            }
            catch { }
        }
    }
}
