/*
 * Base for view models, exposing the shared LanguageHelper and the navigation service, which is
 * resolved from ServiceLocator on every access.
 */
using AlnoTra.Helper;
using System.Reflection;
using log4net;
using log4net.Config;
using TS.MvvmLight.Command;
using TS.MvvmLight.Views;
using AlnoTra.Controls;
using AlnoTra.Models;
using System.Windows.Controls;

namespace AlnoTra.ViewModels
{
    public abstract class VMBase : TS.MvvmLight.ViewModelBase
    {
        protected readonly ILog _logger;

        public LanguageHelper Language
        {
            get
            {
                return LanguageHelper.Instance;
            }
        }

        public NavigationService<PageToken> Navigate
        {
            get
            {
                return ServiceLocator.Current.GetInstance<NavigationService<PageToken>>();
            }
        }

        protected VMBase()
        {
            
            // Loads log4net settings from the application configuration each time a view model is
            // constructed; the logger is named after VMBase itself, since GetCurrentMethod here
            // returns this constructor.
            XmlConfigurator.Configure();
            _logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        }
    }
}
