/*
 * Gives every view model a logger, plus shortcuts to the shared LanguageHelper and to the
 * ServiceLocator's navigation service. Both shortcuts are looked up again on each read.
 */
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using AlnoTra.Enum;
using AlnoTra.Helper;
using AlnoTra.Models;
using CommonRegister.Helpers;
using TS.Common;
using TS.MvvmLight;
using TS.MvvmLight.Views;
using log4net;
using System.Resources;
using TS.Base;

namespace AlnoTra.ViewModels
{
    public abstract class VMBase : ViewModelBase
    {
        protected readonly ILog _logger;
        public LanguageHelper Language => LanguageHelper.Instance;
        public NavigationService<PageToken> Navigate => ServiceLocator.Instance.GetInstance<NavigationService<PageToken>>();
        

        protected VMBase()
        {        
            // The logger is named after VMBase, not the derived type, so all view models log under
            // one logger name.
            _logger = LogManager.GetLogger(typeof(VMBase));
        }
    }
}
