/*
 * Backs the main window: menu commands, the language list, banner carousel, registration and
 * permission flags, and the current page. OnWindowLoaded does the setup once. It fills the
 * language list, shows default banners, subscribes to banner, update, permission, registration and
 * grey-background events, starts an automatic update check, and opens the startup page. Manager
 * events then refresh BannerItems, IsRegistered and IsHasPermission through the handlers below.
 * Most menu commands send an analytics report and then open a link or dialog. OnWindowUnloaded
 * detaches the banner and permission handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using CommonRegister.Helpers;
using CommonRegister.Models.HttpJsons;
using DllWrapper.Register;
using log4net.Repository.Hierarchy;
using Newtonsoft.Json.Linq;
using TS.Common;
using TS.Language;
using TS.MvvmLight.Command;
using AlnoTra.Controls;
using AlnoTra.Dialogs;
using AlnoTra.Enum;
using AlnoTra.Helper;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Message;
using AlnoTra.Models;
using static AlnoTra.Helpers.FeedBackCommonHeplers;
using static AlnoTra.Helpers.UrlHelper;
using static AlnoTra.Helpers.MainAssemblyHelper;

using TS.Common.Helper;
using TSCommon;
using TSConfiguration = TS.Common.Configurations;

namespace AlnoTra.ViewModels
{
    public class MainWindowVM : VMBase
    {
        /// <summary>
        /// Can run only while LanguageItems is null, so the load logic runs once. After
        /// OnWindowLoaded builds a list, the command disables itself. If no language infos exist,
        /// the list stays null and the command stays enabled. Each read of this and the other
        /// command properties builds a new command object.
        /// </summary>
        public DelegateCommand ExecuteWindowLoaded =>
            new DelegateCommand(OnWindowLoaded, () => LanguageItems == null);

        public DelegateCommand ExecuteWindowUnloaded => new DelegateCommand(OnWindowUnloaded);

        public DelegateCommand<CancelEventArgs> ExecuteWindowClosing =>
            new DelegateCommand<CancelEventArgs>(OnWindowClosing);

        /// <summary>
        /// Like most menu commands, its can-execute check goes through OnMenuCanExecute, which also
        /// unchecks the menu.
        /// </summary>
        public DelegateCommand<object> ExecuteLanguageChanged =>
            new DelegateCommand<object>(OnLanguageChanged, OnMenuCanExecute);

        public DelegateCommand<string> ExecuteBuy => new DelegateCommand<string>(OnBuy, OnMenuCanExecute);

        public DelegateCommand<string> ExecuteRegister =>
            new DelegateCommand<string>(OnRegister, OnMenuCanExecute);

        public DelegateCommand ExecuteHelp => new DelegateCommand(OnHelp, OnMenuCanExecute);

        public DelegateCommand ExecuteHelpCenter => new DelegateCommand(OnHelpCenter, OnMenuCanExecute);

        public DelegateCommand ExecuteFAQ => new DelegateCommand(OnOrderFAQ, OnMenuCanExecute);
        
        public DelegateCommand ExecuteFacebook => new DelegateCommand(OnShareFacebook, OnMenuCanExecute);
        
        public DelegateCommand ExecuteFaceback => new DelegateCommand(OnFaceback, OnMenuCanExecute);

        /// <summary>
        /// Has no can-execute check, so querying it leaves IsMenuChecked alone.
        /// </summary>
        public DelegateCommand ExecuteCheckUpdate => new DelegateCommand(OnCheckUpdate);

        public DelegateCommand ExecuteLookLog => new DelegateCommand(OnLookLog, OnMenuCanExecute);

        public DelegateCommand ExecuteAbout => new DelegateCommand(OnAbout, OnMenuCanExecute);

        public DelegateCommand<ReportCurrentIndexEventArgs> ExecuteClickBanner =>
            new DelegateCommand<ReportCurrentIndexEventArgs>(OnClickBannerExecute);

        /// <summary>
        /// Null until the window loads; ExecuteWindowLoaded tests it to know whether loading has
        /// run.
        /// </summary>
        private List<LanguageItem> _languageItems;

        public List<LanguageItem> LanguageItems
        {
            get { return _languageItems; }
            set
            {
                if (_languageItems != value)
                {
                    _languageItems = value;
                    OnPropertyChanged(nameof(LanguageItems));
                }
            }
        }

        private bool _isRegistered = false;
        public bool IsRegistered
        {
            get { return _isRegistered; }
            set
            {
                if (_isRegistered != value)
                {
                    _isRegistered = value;
                    OnPropertyChanged(nameof(IsRegistered));
                }
            }
        }

        /// <summary>
        /// Derived from CurPage: true only for the two tool-box pages.
        /// </summary>
        private bool _isAllTools;
        public bool IsAllTools
        {
            get => _isAllTools;
            set {
                if (_isAllTools == value)
                    return;
                _isAllTools = value;
                OnPropertyChanged(nameof(IsAllTools));
            }
        }

        private bool _isHasPermission = false;
        public bool IsHasPermission
        {
            get => _isHasPermission;
            set
            {
                if (_isHasPermission == value)
                    return;
                _isHasPermission = value;
                OnPropertyChanged(nameof(IsHasPermission));
            }
        }

        /// <summary>
        /// Setting a new page also updates IsAllTools and then navigates. Setting the same value
        /// does nothing. For example, AIToolBox sets IsAllTools to true before the change is raised
        /// and navigation runs.
        /// </summary>
        private PageToken _curPage;
        public PageToken CurPage
        {
            get => _curPage;
            set
            {
                if (_curPage == value) return;
                _curPage = value;
                IsAllTools = _curPage == PageToken.AllToolBox || _curPage == PageToken.AIToolBox;
                OnPropertyChanged(nameof(CurPage));
                Navigate.NavigateTo(value);
            }
        }

        /// <summary>
        /// Created in the constructor so OnWindowLoaded can add the default banners to it. It is
        /// later swapped as a whole rather than edited.
        /// </summary>
        private ObservableCollection<BannerItem> _bannerItems;

        public ObservableCollection<BannerItem> BannerItems
        {
            get => _bannerItems;
            set
            {
                if (_bannerItems != value)
                {
                    _bannerItems = value;
                    OnPropertyChanged(nameof(BannerItems));
                }
            }
        }


        private bool _isMenuChecked;

        public bool IsMenuChecked
        {
            get => _isMenuChecked;
            set {
                if (_isMenuChecked == value)
                    return;
                _isMenuChecked = value;
                OnPropertyChanged(nameof(IsMenuChecked));
            }
        }

        private bool _isShowDrayBg;

        public bool IsShowDrayBg
        {
            get => _isShowDrayBg;
            set
            {
                if (_isShowDrayBg == value)
                    return;
                _isShowDrayBg = value;
                OnPropertyChanged(nameof(IsShowDrayBg));
            }
        }

        /// <summary>
        /// Set when the register window opens for an unregistered user. It lets the next successful
        /// registration send the MyAccount_popup report exactly once.
        /// </summary>
        private bool _gaFlag = false; 

        /// <summary>
        /// Page Loaded
        /// </summary>
        private void OnWindowLoaded()
        {
            // A null LanguageInfos leaves LanguageItems null. The match below is then skipped
            // through the null-conditional.
            LanguageItems = LanguageList.LanguageInfos?.Select(p => new LanguageItem()
            {
                Info = p
            }).ToList();

            // Matching is by language description, so the entry for the active language is both
            // selected and marked current.
            LanguageItem lanItem = LanguageItems?.FirstOrDefault(p => p.Info.LangDescription == LanguageHelper.Instance.CurrentLanguage.Info.LangDescription);
            if (lanItem != null)
            {
                lanItem.IsSelected = true;
                lanItem.IsCurrtLang = true;
            }

           //banner change event
            BannerMgr.Instance.BannerInitDoned += OnInitBannerDoned;
            // This handler can show the update dialog when the automatic check started just below
            // finds updates. OnCheckUpdate detaches it once the user checks by hand.
            UpdateMgr.Instance.CheckUpdateDoneEvent += OnCheckUpdateDoneEventHandle;
            UpdateMgr.Instance.CheckUpdateAsync(1);

            //初始化一个默认的banner
            foreach (var item in BannerMgr.Instance.GetDefultBanner())
            {
                // Adds to the collection made in the constructor, so defaults show at once while
                // real banners may still be loading.
                BannerItems.Add(item);
            }

            //banner init
            bool isLoaded = true;
            int pid = (int)AdvertisementHelper.GetCurWindow();
            var lst = BannerMgr.Instance.GetBannerItems(pid);
            var banners = new ObservableCollection<BannerItem>();
            lst.ForEach(x => banners.Add(x));

            // The real banners replace the defaults only when every item has a non-empty LoadFn.
            // An empty list passes this test and replaces the defaults with an empty collection.
            foreach (var item in banners)
            {
                if (string.IsNullOrEmpty(item.LoadFn))
                {
                    isLoaded = false;
                }
            }

            if (isLoaded)
            {
                BannerItems = banners;
            }

            // Computes permission right away from whatever data is present. The subscription after
            // it recomputes when a refresh completes.
            AllPermissionDoned();
            ProductPermissionInfoMgr.Instance.RefreshPermissionDoned += OnRefreshPermissionDoned;
            GaHelper.InitAtMainWindowLoad();
            
            InitRegister();
            InitData();
            FeedBackInitTheme();

            Navigate.NavigateTo(PageToken.Home);
            // Removing before adding keeps a single subscription if the window loads again.
            ShowDrayBgHelper.ShowBgEvent -= ShowDrayBg;
            ShowDrayBgHelper.ShowBgEvent += ShowDrayBg;
            CNBuyHelper.Init();
            //获取我的工具数量
            GaHelper.GetMyToolNum();
        }
        /// <summary>
        /// Detaches the permission and banner handlers attached in OnWindowLoaded.
        /// </summary>
        protected virtual void OnWindowUnloaded()
        {
            ProductPermissionInfoMgr.Instance.RefreshPermissionDoned -= OnRefreshPermissionDoned;
            BannerMgr.Instance.BannerInitDoned -= OnInitBannerDoned;
        }

        void ShowDrayBg(bool isShow)
        {
            IsShowDrayBg = isShow;
        }

        private void OnWindowClosing(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Ignores arguments that are not a LanguageItem. Otherwise it marks the chosen language
        /// current, switches the UI language, and reloads the banners for it.
        /// </summary>
        private void OnLanguageChanged(object obj)
        {
            LanguageItem languageItem = obj as LanguageItem;
            if (languageItem is null)
            {
                return;
            }

            GAManager.Instance.SendGAReportAsyn(GAction.Language, languageItem.Info.cultureName);

            foreach (var item in LanguageItems)
            {
                item.IsCurrtLang = item.Info.Equals(languageItem.Info);
            }

            LanguageHelper.Instance.ChangeLanguage(languageItem.Info);
            //Banner language changed
            int pid = (int)AdvertisementHelper.GetCurWindow();

            var banners = new ObservableCollection<BannerItem>();
            var bannerlst = BannerMgr.Instance.GetBannerItems(pid);
            bannerlst.ForEach(x => banners.Add(x));
            // As in OnInitBannerDoned, one banner without a LoadFn stops the swap. The previous
            // banners stay in place.
            foreach (var item in banners)
            {
                if (string.IsNullOrEmpty(item.LoadFn))
                {
                    return;
                }
            }
            BannerItems = banners;
        }

        private void OnBuy(string obj)
        {
            GAManager.Instance.SendGAReportAsyn(GAction.Buy_product, "Home");
            // The second report uses "Home" only when the argument equals "Home", ignoring case.
            // Null or any other value reports "Tools".
            GAManager.Instance.SendGAReportAsyn(GAction.Tools,
                obj?.Equals("Home", StringComparison.InvariantCultureIgnoreCase) == true ? "Home" : "Tools");
            LinkHelper.Link(PidEnum.Galtanix_Transfer_Line, ProductLinkType.Buy_now);
        }

        /// <summary>
        /// Sends different reports depending on registration state and then opens the same register
        /// window. For an unregistered user it arms _gaFlag so OnRegisterStateChanged can follow up
        /// after success.
        /// </summary>
        private void OnRegister(string obj)
        {
            if (!IsRegistered)
            {
                _gaFlag = true;
                GAManager.Instance.SendGAReportAsyn(GAction.Active_product, "Home");
                GAManager.Instance.SendGAReportAsyn(GAction.Activate_popup, obj?.Equals("Home", StringComparison.InvariantCultureIgnoreCase) == true ? "Home" : "Tools");
            }
            else
            {
                GAManager.Instance.SendGAReportAsyn(GAction.MyAccount_popup, "Home");
                _gaFlag = false;
            }
            Utils.ShowRegisterWindow();
        }

        private void OnHelp()
        {
            LinkHelper.Link(PidEnum.Galtanix_Transfer_Line, ProductLinkType.About);
        }

        private void OnHelpCenter()
        {
            GAManager.Instance.SendGAReportAsyn(GAction.Support, TSConfiguration.Galtanix_TransferLIne_ProfileID + "");
            // IsNXZ chooses between the two help-center link types.
            LinkHelper.Link(PidEnum.Galtanix_Transfer_Line, IsNXZ ? ProductLinkType.Help_center_nxz : ProductLinkType.Help_center);
        }

        private void OnOrderFAQ()
        {
            GAManager.Instance.SendGAReportAsyn(GAction.Order_FAQ, TSConfiguration.Galtanix_TransferLIne_ProfileID + "");
            LinkHelper.Link(PidEnum.Galtanix_Transfer_Line, ProductLinkType.FAQ);
        }

        private void OnShareFacebook()
        {
            GAManager.Instance.SendGAReportAsyn(GAction.Share_facebook, TSConfiguration.Galtanix_TransferLIne_ProfileID + "");
            LinkHelper.Link(PidEnum.Galtanix_Transfer_Line, ProductLinkType.RecommendFacebook, "https://www.facebook.com/GaltanixOfficial/");
        }
        private void OnFaceback()
        {
            GAManager.Instance.SendGAReportAsyn(GAction.Feedback, TSConfiguration.Galtanix_TransferLIne_ProfileID + "");
            ShowFeedBackDialog();
        }

        /// <summary>
        /// Updates the log files before opening their folder. Any exception from either step is
        /// swallowed, so the command never fails visibly.
        /// </summary>
        private void OnLookLog()
        {
            GAManager.Instance.SendGAReportAsyn(GAction.Open_log, TSConfiguration.Galtanix_TransferLIne_ProfileID + "");
            try
            {
                SubProcessMgr.UpdateLogsFile();
                OpenFolder(FileUtils.GetLogFilePath());
            }
            catch
            {
            }
        }

        private void OnAbout()
        {
            GAManager.Instance.SendGAReportAsyn(GAction.About, TSConfiguration.Galtanix_TransferLIne_ProfileID + "");
            AboutDialog about = new AboutDialog()
            {
                Owner = Application.Current.MainWindow
            };

            DialogMgr.ShowDialog(about);
        }

        /// <summary>
        /// Marks the update view model as a manual check. It then detaches the automatic-check
        /// handler, so a pending automatic result cannot open a second update dialog, and opens the
        /// dialog itself.
        /// </summary>
        private void OnCheckUpdate()
        {
            ViewModelLocator viewModel = Application.Current.Resources["Locator"] as ViewModelLocator;
            viewModel.UpdateViewModel._isAutomaticCheck = false;
            GAManager.Instance.SendGAReportAsyn(GAction.Check_update, TSConfiguration.Galtanix_TransferLIne_ProfileID + "");
            UpdateMgr.Instance.CheckUpdateDoneEvent -= OnCheckUpdateDoneEventHandle;

            DialogMgr.ShowDialog(new UpdateDialog
            {
                Owner = Application.Current.MainWindow
            });
        }
        
        /// <summary>
        /// Handles completion of the automatic update check started in OnWindowLoaded. A null
        /// argument is ignored.
        /// </summary>
        protected void OnCheckUpdateDoneEventHandle(object obj, CheckUpdateCompletedEventArgs args)
        {
            if (args == null)
            {
                return;
            }

           // The dialog is shown only for a successful check that returned at least one update.
           // The update list is cleared before it is filled, so results do not pile up over
           // repeated checks. The check ends on a pool thread, so the list and the dialog are
           // handled through the dispatcher.
           if (args.CheckReslut && args.UpdateInfos.Count > 0)
           {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var viewModel = Application.Current.Resources["Locator"] as ViewModelLocator;
                    viewModel.UpdateViewModel.State = UpdaterState.CheckSuccess;
                    viewModel.UpdateViewModel.UpdateItems.Clear();
                    // The opposite of OnCheckUpdate: it tells the update view model that this
                    // dialog came from the automatic check.
                    viewModel.UpdateViewModel._isAutomaticCheck = true;
                    foreach (var item in args.UpdateInfos)
                    {
                        viewModel.UpdateViewModel.UpdateItems.Add(item);
                    }
                
                    GAManager.Instance.SendGAReportAsyn(GAction.Update_popup, nameof(OnCheckUpdateDoneEventHandle));

                    DialogMgr.ShowDialog(new UpdateDialog
                    {
                        Owner = Application.Current.MainWindow
                    });
                });
            }
        }
        /// <summary>
        /// Subscribes before reading the current state, so a state change right after startup is
        /// still caught.
        /// </summary>
        private void InitRegister()
        {
            CommonUrlAction.RegisterStateChangedAction += OnRegisterStateChanged;
            IsRegistered = Utils.IsRegisted();
        }

        /// <summary>
        /// Opens the link that matches the startup URL. Other StartupUrl values open nothing. Then
        /// it registers this view model for the MainWindow page token.
        /// </summary>
        private void InitData()
        {
            switch (AlnoTraParams.StartupUrl)
            {
                case StartupUrl.Home:
                    LinkHelper.Link(PidEnum.Galtanix_Transfer_Line, ProductLinkType.Default);
                    break;
                case StartupUrl.AllTool:
                    LinkHelper.Link(PidEnum.Galtanix_Transfer_Line, ProductLinkType.AllToolBox);
                    break;
            }
            Navigate.RegisterPageCreateAction(EnumPageToken.MainWindow, this);
        }

        /// <summary>
        /// On success, it sets IsRegistered and starts a permission refresh. That refresh later
        /// raises RefreshPermissionDoned, which recomputes IsHasPermission. On any other result,
        /// both flags are cleared and the failure is reported, for example as "Home-" followed by
        /// the result name.
        /// </summary>
        private void OnRegisterStateChanged(RegisterResult result, CommonRegister.ViewModels.RegisterInfoModel info)
        {
            if (result == RegisterResult.Success)
            {
                IsRegistered = true;
                ProductPermissionInfoMgr.Instance.RefreshPermission();
                if (_gaFlag)
                {
                    GAManager.Instance.SendGAReportAsyn(GAction.MyAccount_popup, "Home");
                    _gaFlag = false;
                }
            }
            else
            {
                IsRegistered = false;
                IsHasPermission = false;
                GAManager.Instance.SendGAReportAsyn(GAction.Active_fail, $"Home-{result}");
            }
        }

        /// <summary>
        /// Always allows execution. Because WPF queries can-execute often, each query also unchecks
        /// the menu as a side effect.
        /// </summary>
        private bool OnMenuCanExecute()
        {
            IsMenuChecked = false;
            return true;
        }
        /// <summary>
        /// Object-parameter overload for the generic commands, with the same effect as the version
        /// above.
        /// </summary>
        private bool OnMenuCanExecute(object obj)
        {
            IsMenuChecked = false;
            return true;
        }
        /// <summary>
        /// Maps the clicked carousel index to a banner, opens its ad URL if it is longer than 10
        /// characters, and sends three analytics reports. A null argument does nothing.
        /// </summary>
        private void OnClickBannerExecute(ReportCurrentIndexEventArgs e)
        {
            BannerItem banner;
            if (e != null)
            {
                if (e.Index < BannerItems.Count)
                {
                    banner = BannerItems[e.Index];
                }
                else
                {
                    throw new Exception();
                }
            }
            else
            {
                return;
            }

            if (banner?.ADUrl?.Length > 10)
            {
                Process.Start(banner.ADUrl);
            }

            string urllocation;
            // A sort of 0 counts as the home banner at position 1. Any other sort is a tools
            // banner at that position.
            if (banner.sort == 0)
            {
                urllocation = "Home";
            }
            else
            {
                urllocation = "Tools";
            }
            //Banner categories and positions  
            int location = banner.sort == 0 ? 1 : banner.sort;

            // For example, sort 0 and ADUrl "x&y" give "1_Home_x_y". Sort 3 gives "3_Tools_x_y".
            string urlReport = $"{location}_{urllocation}_{banner.ADUrl?.Replace('&', '_')}";

            GAManager.Instance.SendGAReportAsyn(GAction.Banner_link, banner.ADUrl);
            GAManager.Instance.SendGAReportAsyn(GAction.Banner_sort, banner.sort.ToString());
            GAManager.Instance.SendGAReportAsyn(GAction.Banner_default, urlReport);
        }
        
        /// <summary>
        /// Raised by BannerMgr once banner data is ready. It rebuilds the banner list for the
        /// current window and swaps it in only if every item has a LoadFn.
        /// </summary>
        protected void OnInitBannerDoned(object obj, EventArgs args)
        {
            //Banner Init
            var banners = new ObservableCollection<BannerItem>();
            int pid = (int)AdvertisementHelper.GetCurWindow();
            var bannerlst = BannerMgr.Instance.GetBannerItems(pid);
            bannerlst.ForEach(x => banners.Add(x));

            foreach (var item in banners)
            {
                if (!string.IsNullOrEmpty(item.LoadFn)) continue;
                return;
            }
            BannerItems = banners;
        }
        protected void OnRefreshPermissionDoned(object obj, EventArgs args)
        {
            AllPermissionDoned();
        }

        /// <summary>
        /// IsHasPermission becomes true only if every recommended product has a permission entry
        /// whose Result is true. Entries are matched on Pid parsed from the permission's product;
        /// an unparsable or missing Pid counts as 0. An empty product list gives true. Any
        /// exception leaves the flag unchanged.
        /// </summary>
        private void AllPermissionDoned()
        {
            try
            {
                bool permission = true;
                List<ProductInfo> infos = ProductInfoMgr.Instance.RecommendInfos;
                List<ProductPermission> permissions = ProductPermissionInfoMgr.Instance.ProductPermissionInfos;
                foreach (var item in infos)
                {
                    ProductPermission p = permissions.Find(x =>
                    {
                        int.TryParse(x.Product?.Pid, out int pid);
                        return pid == item.Pid;
                    });
                    if (p == null || !p.Result)
                    {
                        permission = false;
                        break;
                    }
                }
                
                IsHasPermission = permission;
            }
            catch
            {}
        }

        /// <summary>
        /// Only the banner collection is created here. Everything else waits for OnWindowLoaded.
        /// </summary>
        public MainWindowVM()
        {
            _bannerItems = new ObservableCollection<BannerItem>();
        }
    }
}
