using System.Linq;
using TS.MvvmLight.Command;
using TS.MvvmLight.ViewModel;
using AlnoTra.Enum;
using AlnoTra.Extensions;
using AlnoTra.Helper;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Message;
using AlnoTra.Models;

namespace AlnoTra.ViewModels
{
    public class BaseItemVM : VMBase
    {
        /// <summary>
        /// Gets the execute window loaded.
        /// </summary>
        /// <value>
        /// The execute window loaded.
        /// </value>
        public DelegateCommand ExecuteWindowLoaded
        {
            // Each get returns a new command instance, so bindings that compare commands by
            // reference see a different object every time.
            get
            {
                return new DelegateCommand(OnWindowLoaded);
            }
        }
        /// <summary>
        /// Gets the execute window unloaded.
        /// </summary>
        /// <value>
        /// The execute window unloaded.
        /// </value>
        public DelegateCommand ExecuteWindowUnloaded
        {
            get
            {
                return new DelegateCommand(OnWindowUnloaded);
            }
        }

        
        /// <summary>
        /// Called when [window loaded].
        /// 1. Install the handlers to DownloadAndInstallMgr.InstallCompletedEvent and LanguageHelper.LanguageChanged
        /// </summary>
        protected virtual void OnWindowLoaded()
        {
            DownloadAndInstallMgr.Instance.InstallCompletedEvent += OnInstallCompletedEventHandle;
            LanguageHelper.Instance.LanguageChanged += Instance_LanguageChanged;
        }

        /// <summary>
        /// Called when [window unloaded].
        /// 1. Remove the handlers from DownloadAndInstallMgr.InstallCompletedEvent and LanguageHelper.LanguageChanged
        /// </summary>
        protected virtual void OnWindowUnloaded()
        {
            // Loaded and unloaded must stay paired, otherwise the singletons keep this view model
            // alive and its handlers fire once per extra subscription.
            DownloadAndInstallMgr.Instance.InstallCompletedEvent -= OnInstallCompletedEventHandle;
            LanguageHelper.Instance.LanguageChanged -= Instance_LanguageChanged;
        }

        protected virtual void OnInstallCompletedEventHandle(object obj, InstallCompletedEventArgs args)
        {
            var item = args.Item;
            // Only an item that installed is started; a failed one, or one another view model has
            // already started, is left as it is.
            if (item.State != ItemState.InstallSuccessed)
                return;
            ProductInfo productInformation = (ProductInfo)item.ProductInfo;
            
            // The launch path comes from the installed-info record for the item's Pid, not from
            // ProductInfo.
            var ri = InstalledInfoMgr.Instance.GetInstalledInfo(item.Pid);
            var langSubName = CurrentLangSubProductName(productInformation);
            var noBrush = SubProgressHelper.StartSubProgress(ri.LaunchPath, langSubName,
                              productInformation.ProductName[Common.Language.LanguageItem.EN_US]);
            GaHelper.StartProgramRecomand(productInformation.ProductName[Common.Language.LanguageItem.EN_US]);

            // The damaged-start report is sent only when StartSubProgress returns false.
            if (!noBrush)
            {
                GAManager.Instance.SendGAReportAsyn(GAction.Damaged_start, productInformation.ProductName[Common.Language.LanguageItem.EN_US]);
            }

            item.State = ItemState.Starting;
            // The timer runs off the UI thread, so after 3000 ms the state is set from a pool
            // thread; the card shows Starting for about three seconds before returning to None.
            DelaySwitchButtonModel(item, 3000, ItemState.None);
        }

        protected virtual void Instance_LanguageChanged(object sender, TS.Language.LanguageChangedEventArgs e)
        {
            
        }
        /// <summary>
        /// Delays the switch button model.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="delay">The delay.</param>
        /// <param name="state">The state.</param>
        protected void DelaySwitchButtonModel(BaseItem item, double delay, ItemState state)
        {
            System.Timers.Timer timer = new System.Timers.Timer(delay);
            timer.Enabled = false;
            // AutoReset false makes the state switch fire once; Enabled is set back on by Start.
            timer.AutoReset = false;
            timer.Elapsed += delegate (object p, System.Timers.ElapsedEventArgs q)
            {
                item.State = state;
            };
            timer.Start();
        }

        protected string CurrentLangSubProductName(ProductInfo ri)
        {
            // A null product yields an empty name rather than throwing.
            if (ri == null)
            {
                return string.Empty;
            }

            // A null language code falls back to EN_US, and a code with no entry in ProductName
            // also uses the EN_US name; ProductName is expected to always hold EN_US, or the
            // lookup throws.
            var languageCode = AppSettingHelper.LanguageCode ?? Common.Language.LanguageItem.EN_US;
            return ri.ProductName.ContainsKey(languageCode) ?
                ri.ProductName[languageCode] : ri.ProductName[Common.Language.LanguageItem.EN_US];
        }

        public BaseItemVM()
        {
            
        }
    }
}
