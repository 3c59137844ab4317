/*
 * View model for a list of recommended products. A click on an item launches the product if it is
 * installed, and otherwise starts a download; each action is reported through GAManager. The
 * re-download and re-install commands log a line and then run the same click path. If an item's
 * download text contains "try buy now", a new URL is generated on a background task before the
 * download starts. On a language change, every item raises its product-info change so bound names
 * refresh.
 */
using TS.Language;
using AlnoTra.Enum;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Models;
using AlnoTra.Views;
using TS.MvvmLight.Command;
using TS.Common;
using System;
using System.Windows;
using System.Collections.ObjectModel;
using TS.Common.Util;
using AlnoTra.Model;
using System.Threading.Tasks;


namespace AlnoTra.ViewModels
{
    public class RecommendProductVM : BaseItemVM
    {
        /// <summary>
        /// The setter raises a change only when a different collection reference is assigned, so
        /// edits inside the same collection are not signalled by this property.
        /// </summary>
        private ObservableCollection<RecommendItem> _recommendItems;
        public ObservableCollection<RecommendItem> RecommendItems
        {
            get
            {
                return _recommendItems;
            }
            set
            {
                if (_recommendItems != value)
                {
                    _recommendItems = value;
                    RaisePropertyChanged("RecommendItems");
                }
            }
        }

        /// <summary>
        /// Each read builds a new command bound to the handler, so no command state is kept between
        /// reads.
        /// </summary>
        public DelegateCommand<object> ExecuteClickButton
        {
            get { return new DelegateCommand<object>(OnButtonClick); }
        }

        public DelegateCommand<object> ExecuteReDownload
        {
            get { return new DelegateCommand<object>(OnReDownClick); }
        }
        public DelegateCommand<object> ExecuteReInstall
        {
            get { return new DelegateCommand<object>(OnReInstallClick); }
        }

        private void OnButtonClick(object obj)
        {
            // Any parameter that is not a RecommendItem is ignored.
            RecommendItem item = obj as RecommendItem;
            if (item == null)
            {
                return;
            }
            ProductInfo ri = item.ProductInfo as ProductInfo;
            // The installed-info lookup by product id decides between launching and downloading.
            InstalledInfo appInfo = InstalledInfoMgr.Instance.GetInstalledInfo(ri.Pid);
            // Only an installed product whose launch path contains ".exe" (in any case) is started;
            // any other path falls through to the download branch.
            if (appInfo != null && appInfo.LaunchPath.IndexOf(".exe", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                bool started = SubProgressHelper.StartSubProgress(appInfo.LaunchPath, CurrentLangSubProductName(ri), item.ProductInfo.ProductName[Vars.Language]);
                GaHelper.StartProgramRecomand(item.ProductInfo.ProductName[Vars.Language]);
                // The start result only adds a damaged-start report; the item still moves to
                // Starting either way.
                if (!started)
                {
                    GAManager.Instance.SendGAReportAsyn(GAction.Damaged_start, item.ProductInfo.ProductName[Vars.Language]);
                }

                item.State = ItemState.Starting;
                // The item shows Starting for 3000 ms and then returns to None.
                DelaySwitchButtonModel(item, 3000, ItemState.None);
                GAManager.Instance.SendGAReportAsyn(GAction.Start_product, ((ProductInfo)item.ProductInfo).ProductName[Vars.Language]);
                GAManager.Instance.SendGAReportAsyn(GAction.Start_position, Vars.GaPosition);
                return;
            }
            if (item.ProductInfo.Download.Contains("try buy now"))
            {
                // GetURLing marks the item while the URL is generated off the calling thread; if
                // the generated URL still contains "try buy now", the item goes to GetURLFailed
                // and no download starts.
                item.State = ItemState.GetURLing;
                new Task(() =>
                {
                    var url = GetKitDownloadsMgr.Instance.GenerateURL(ri.Pid);
                    if (url.Contains("try buy now"))
                    {
                        item.State = ItemState.GetURLFailed;
                        return;
                    }

                    // The new URL is written onto the ProductInfo before OnDownload, so the
                    // download uses it.
                    ri.Download = url;
                    OnDownload(item);
                }).Start();
                return;
            }
            OnDownload(item);
        }

        private void OnDownload(BaseItem item)
        {
            // Called either directly from the click or from the background task after URL
            // generation.
            DownloadAndInstallMgr.Instance.StartDownload(item);
            GAManager.Instance.SendGAReportAsyn(GAction.Download_product, item.ProductInfo.ProductName[Vars.Language]);
            GAManager.Instance.SendGAReportAsyn(GAction.Download_position, Vars.GaPosition);
        }

        private void OnReDownClick(object obj)
        {
            _logger.Info("Re-Down");
            OnButtonClick(obj);
        }
        private void OnReInstallClick(object obj)
        {
            _logger.Info("Re-Install");
            OnButtonClick(obj);
        }

        protected override void Instance_LanguageChanged(object sender, LanguageChangedEventArgs e)
        {
            // Before the items are assigned there is nothing to refresh.
            if (RecommendItems == null)
                return;
            foreach (var item in RecommendItems)
            {
                item.RaiseProductInfoChanged();
            }
        }

        protected override void OnWindowLoaded()
        {
            // Base load handling runs first, then one Hot_Tools report is sent with a null label.
            base.OnWindowLoaded();
            GAManager.Instance.SendGAReportAsyn(GAction.Hot_Tools, null);
        }
    }
}
