/*
 * Hands view models to the views by building one instance of each on first read and returning that
 * same instance on later reads. When the type first loads, it also registers a page navigation
 * service and maps each page token to a XAML page address. Clear empties six of the cached fields,
 * so the next read of those properties builds fresh instances.
 */
using log4net;
using System;
using TS.Downloader;
using TS.MvvmLight;
using TS.MvvmLight.Confirm;
using TS.MvvmLight.Views;
using AlnoTra.ViewModels;
using AlnoTra.Models;
using TS.Language;
using AlnoTra.Views;
using TS.Language.Models;
using TS.Language.ViewModels;
using AlnoTra.Common;
using System.Windows.Threading;
using System.Windows;
using TSMonitor;

namespace AlnoTra
{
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
        
        /// <summary>
        /// Runs once, before the first instance or static member is used, so the page map is in
        /// place before any view model is handed out.
        /// </summary>
        static ViewModelLocator()
        {
            ConfigPage();
        }

        private static void ConfigPage()
        {
            // The service type is registered first so that the GetInstance call below can resolve
            // it.
            ServiceLocator.Current.Register<NavigationService<PageToken>>();
            NavigationService<PageToken> ns = ServiceLocator.Current.GetInstance<NavigationService<PageToken>>();

            // Each token maps to a relative XAML path. Drivers points at the RecommendProduct page
            // rather than a page named after the token.
            ns.Configure(PageToken.Launch, new Uri("Views/LaunchPage.xaml", UriKind.Relative));
            ns.Configure(PageToken.HomePage, new Uri("Views/HomePage.xaml", UriKind.Relative));
            ns.Configure(PageToken.Drivers, new Uri("Views/RecommendProduct.xaml", UriKind.Relative));
            ns.Configure(PageToken.ToolBox, new Uri("Views/ToolBox.xaml", UriKind.Relative));
        }
        /// <summary>
        /// The first read creates the main window view model and stores it. Later reads return the
        /// stored instance until Clear sets the field back to null.
        /// </summary>
        public MainWindowVM MainVM { get { return _mainVM = _mainVM ?? new MainWindowVM(); } }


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
                _recommendVM = _recommendVM ?? new RecommendProductVM();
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
        /// Sets the main, launch, recommend and three toolbox fields to null, so their next reads
        /// build new instances. The update, about and account center view models stay cached and
        /// are returned as before.
        /// </summary>
        public void Clear()
        {
            _mainVM = null;
            _launch = null;
            _recommendVM = null;
            _toolBoxVM = null;
            _allToolBoxVM = null;
            _aiToolBoxVM = null;
        }
    }
}
