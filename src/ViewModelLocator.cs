/*
 * Sets up the application's view model access and page navigation. The static constructor runs
 * once, before the locator is first used. It fills in the `Register` and `DLCenter` singletons
 * only where they are still null, then registers a `NavigationService` keyed by `PageToken` and
 * maps each token to a relative XAML address. Each instance property creates its view model on
 * first read and returns that cached object afterwards. `Clear` empties six of those caches, so
 * the affected properties build new objects on their next read.
 */
using System;
using CommonRegister.ViewModels;
using TS.Common.Downloader.ViewModels;
using TS.MvvmLight;
using TS.MvvmLight.Views;
using AlnoTra.Enum;
using AlnoTra.Models;
using AlnoTra.ViewModels;

namespace AlnoTra
{
    /// <summary>
    /// The view model caches are instance fields, so two locator objects hold separate view models.
    /// The registrations made in the static constructor are shared by every instance.
    /// </summary>
    public class ViewModelLocator : BindBase
    {
        protected MainWindowVM _mainVM;

        protected LaunchVM _launch;

        protected RecommendProductVM _recommendVM;

        protected ToolBoxVM _toolBoxVM;

        protected AllToolBoxVM _allToolBoxVM;

        protected AIToolBoxsVM _aiToolBoxVM;

        protected UpdateVM _updateVM;

        protected AboutVM _aboutVM;

        protected AccountCenterVM _accountCenterVM;

        static ViewModelLocator()
        {

            // Only a null instance is replaced, so a registrar assigned before this constructor
            // runs is kept.
            if (null == Register.Instance)
            {
                Register.Instance = new ToolkitRegister();
            }

            if (null == DLCenter.Instance)
            {
                // `Repair` runs only on a download center created here; a center that already
                // existed is left as it is.
                DLCenter.Instance = new ToolkitDLCenter();
                DLCenter.Instance.Repair();
            }

            ConfigPage();
        }

        private static void ConfigPage()
        {
            // The service type must be registered before `GetInstance` can resolve it; the
            // instance resolved on the next line is the one the mappings are added to.
            ViewModelBase.IocContainer.Register<NavigationService<PageToken>>();
            NavigationService<PageToken> nav = ViewModelBase.IocContainer.GetInstance<NavigationService<PageToken>>();

            //configure navigation of each viewModel
            nav.Configure(PageToken.Launch, new Uri("/Views/LaunchView.xaml", UriKind.Relative));
            nav.Configure(PageToken.Recommend, new Uri("/Views/RecommendView.xaml", UriKind.Relative));
            nav.Configure(PageToken.ToolBoxs, new Uri("/Views/ToolBoxView.xaml", UriKind.Relative));
            nav.Configure(PageToken.AllToolBoxs, new Uri("/Views/AllToolBoxsView.xaml", UriKind.Relative));
            nav.Configure(PageToken.AIToolBoxs, new Uri("/Views/AIToolBoxsView.xaml", UriKind.Relative));
            // The dialogs resolve under /Dialogs, while the pages above resolve under /Views.
            nav.Configure(PageToken.Update, new Uri("/Dialogs/UpdateDialog.xaml", UriKind.Relative));
            nav.Configure(PageToken.About, new Uri("/Dialogs/AboutDialog.xaml", UriKind.Relative));
            nav.Configure(PageToken.AccountCenter, new Uri("/Dialogs/AccountCenterDialog.xaml", UriKind.Relative));
        }

        public MainWindowVM MainVM
        {
            get
            {
                // The getter checks for null and creates the view model on the first read only.
                // Later reads get the same object until `Clear` sets the field back to null. The
                // other eight getters follow the same pattern.
                if (_mainVM == null)
                    _mainVM = new MainWindowVM();
                return _mainVM;
            }
        }
        public LaunchVM Launch
        {
            get
            {
                if (_launch == null)
                    _launch = new LaunchVM();
                return _launch;
            }
        }

        public RecommendProductVM RecommendVM
        {
            get
            {
                if (_recommendVM == null)
                    _recommendVM = new RecommendProductVM();
                return _recommendVM;
            }
        }

        public ToolBoxVM ToolBoxViewModel
        {
            get
            {
                if (_toolBoxVM == null)
                    _toolBoxVM = new ToolBoxVM();
                return _toolBoxVM;
            }
        }

        public AllToolBoxVM AllToolBoxViewModel
        {
            get
            {
                if (_allToolBoxVM == null)
                    _allToolBoxVM = new AllToolBoxVM();
                return _allToolBoxVM;
            }
        }
       
        public AIToolBoxsVM AIToolBoxViewModel
        {
            get
            {
                if (_aiToolBoxVM == null)
                    _aiToolBoxVM = new AIToolBoxsVM();
                return _aiToolBoxVM;
            }
        }

        public UpdateVM UpdateViewModel
        {
            get
            {
                if (_updateVM == null)
                    _updateVM = new UpdateVM();
                return _updateVM;
            }
        }
        public AboutVM AboutViewModel
        {
            get
            {
                if (_aboutVM == null)
                    _aboutVM = new AboutVM();
                return _aboutVM;
            }
        }
        public AccountCenterVM AccountCenterViewModel
        {
            get
            {
                if (_accountCenterVM == null)
                    _accountCenterVM = new AccountCenterVM();
                return _accountCenterVM;
            }
        }
        /// <summary>
        /// Drops the cached main, launch, recommend and three tool box view models, so the next
        /// access to those getters builds fresh instances. The update, about and account view
        /// models stay cached.
        /// </summary>
        public void Clear()
        {
            // Only the cached fields are reset. The navigation mappings and the `Register` and
            // `DLCenter` singletons set up in the static constructor are not touched.
            _mainVM = null;
            _launch = null;
            _recommendVM = null;
            _toolBoxVM = null;
            _allToolBoxVM = null;
            _aiToolBoxVM = null;

        }
    }
}
