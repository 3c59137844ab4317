/*
 * Base view model that subscribes to language-change and install-completion events while its
 * window is loaded and removes those subscriptions on unload. When an install succeeds, it
 * launches the installed program under its current-language name and sends a report, plus a
 * damaged-start report if the launch fails. Whatever the state, the item then shows as starting
 * and reverts to none three seconds later through a one-shot timer.
 */
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight.Command;
using AlnoTra.Helper;
using AlnoTra.Manager;
using AlnoTra.Message;
using AlnoTra.Models;
using TS.Language;
using System.Timers;
using Newtonsoft.Json.Linq;
using AlnoTra.Enum;
using AlnoTra.Helpers;

namespace AlnoTra.ViewModels
{
    public class BaseItemVM : VMBase
    {
        /// <summary>
        /// Each read of this property builds a new DelegateCommand instance.
        /// </summary>
        public DelegateCommand ExecuteWindowLoaded => new DelegateCommand(OnWindowLoaded);

        public DelegateCommand ExecuteWindowUnloaded => new DelegateCommand(OnWindowUnloaded);
        
        protected virtual void OnWindowLoaded()
        {
            LanguageHelper.Instance.LanguageChanged += Instance_LanguageChanged ;
            DownloadAndInstallMgr.Instance.InstallCompletedEvent += OnInstallCompletedEventHandle;
        }

        protected virtual void OnWindowUnloaded()
        {
            // Removing the handlers keeps the singleton managers from holding this view model and
            // calling it after its window closes.
            LanguageHelper.Instance.LanguageChanged -= Instance_LanguageChanged;
            DownloadAndInstallMgr.Instance.InstallCompletedEvent -= OnInstallCompletedEventHandle;
        }
         
        protected virtual void OnInstallCompletedEventHandle(object obj, InstallCompletedEventArgs args)
        {
            var item = args.Item ;
            switch (item.State)
            {
                case ItemState.StartFaile:
                    break ;
                case ItemState.InstallSuccessed:
                    var ri = item.ProductInfo ;
                    
                    var installedInfo = InstalledInfoMgr.Instance.GetInstalledInfo(item.Pid) ;
                    // The English product name is passed alongside the localized one and serves as
                    // the key for both reports below.
                    var started =SubProgressHelper.StartSubProgress(installedInfo.LaunchPath, CurrentLangSubProductName(ri), ri.ProductName[LanguageEnum.English.ToString()]) ;
                    GaHelper.StartProgramRecomand(ri.ProductName[LanguageEnum.English.ToString()]) ;
                    if (!started)
                    {
                        GAManager.Instance.SendGAReportAsyn(GAction.Damaged_start, $"{ri.ProductName[LanguageEnum.English.ToString()]}") ;
                    }
                    
                    break;
                default: break ;
            }
            
            // Reached for every state, including StartFaile, so each completed item passes through
            // starting and is reset to none after 3000 ms.
            item.State = ItemState.Starting ;
                        
            DelaySwitchButtonModel(item, 3000, ItemState.None) ;
        }

        protected virtual void Instance_LanguageChanged(object sender, LanguageChangedEventArgs e)
        {
        }
        
        protected void DelaySwitchButtonModel(BaseItem item, double delay, ItemState state)
        {
            Timer timer = new Timer(delay);
            // With AutoReset off, Elapsed fires once; the handler runs on a timer thread, not the
            // UI thread.
            timer.AutoReset = false ;
            timer.Elapsed += (p, q) =>
            {
                item.State = state ;
            };
            timer.Start();
        }

        protected string CurrentLangSubProductName(ProductInfo ri)
        {
            if (ri == null)
                return string.Empty ;
            // If no language is current, the English key is used; if ProductName lacks the current
            // code, the English entry is returned instead.
            var langVer = LanguageHelper.Instance.CurrentLanguage?.Info.LanguageCode ?? LanguageEnum.English.ToString() ;
            return ri.ProductName.ContainsKey(langVer) ? ri.ProductName[langVer] : ri.ProductName[LanguageEnum.English.ToString()] ;            
        }
        
    }
}
