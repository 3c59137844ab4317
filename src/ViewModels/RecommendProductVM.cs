/*
 * Backs a page of recommended products, where each RecommendItem wraps one ProductInfo from the
 * RecommendInfos list. The click, redownload and reinstall commands all lead into one path. That
 * path launches an installed copy or starts a download, first generating the download URL on a
 * background task when the product has none. Analytics events are sent along each branch, and a
 * language change makes every item refresh its product info.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using AlnoTra.Enum;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Models;
using TS.MvvmLight.Command;

namespace AlnoTra.ViewModels
{
    public class RecommendProductVM : BaseItemVM
    {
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
                    RaisePropertyChanged(nameof(RecommendItems));
                }
            }
        }

        /// <summary>
        /// The property creates a new DelegateCommand on every read; the command parameter must be
        /// a RecommendItem, and any other value is ignored.
        /// </summary>
        public DelegateCommand<object> ExecuteClickButton => new DelegateCommand<object>(OnButtonClick);
        private void OnButtonClick(object obj)
        {
            RecommendItem item = obj as RecommendItem;
            if (item == null)
                return;
            StartItem(item);
        }

        private void StartItem(RecommendItem item)
        {
            ProductInfo ri = item.ProductInfo;
            InstalledInfo installedInfo = InstalledInfoMgr.Instance.GetInstalledInfo(ri.Pid);
            // A product counts as installed only when an entry exists and its LaunchPath is
            // non-empty; otherwise control falls through to the download branch.
            if (installedInfo != null && !string.IsNullOrEmpty(installedInfo.LaunchPath))
            {
                string itemName = CurrentLangSubProductName(ri);
                bool started = SubProgressHelper.StartSubProgress(installedInfo.LaunchPath, itemName, ri.ProductName["en"]);
                GaHelper.StartProgramRecomand(ri.ProductName["en"]);
                // A failed start is only reported as Damaged_start; the item still moves to
                // Starting and the start events are still sent.
                if (!started)
                {
                    GAManager.Instance.SendGAReportAsyn(GAction.Damaged_start, ri.ProductName["en"]);
                }
                item.State = ItemState.Starting;
                // DelaySwitchButtonModel is given 3000 and ItemState.None for switching the item
                // out of Starting.
                DelaySwitchButtonModel(item, 3000, ItemState.None);
                GAManager.Instance.SendGAReportAsyn(GAction.Start_product, ri.ProductName["en"]);
                GAManager.Instance.SendGAReportAsyn(GAction.Start_position, "Start");
                return;
            }

            // An empty Download field means no URL is known yet, so one is generated before
            // downloading.
            if (string.IsNullOrEmpty(item.ProductInfo.Download))
                GetDownloadURLAndStart(item);
            else
                OnDownload(item);
        }

        private void OnDownload(BaseItem item)
        {
            DownloadAndInstallMgr.Instance.StartDownload(item);
            GAManager.Instance.SendGAReportAsyn(GAction.Download_product, item.ProductInfo.ProductName["en"]);
            GAManager.Instance.SendGAReportAsyn(GAction.Download_position, "Download");
        }

        private void GetDownloadURLAndStart(RecommendItem item)
        {
            // The state is set on the calling thread before the task runs, so the item shows
            // GetURLing at once.
            item.State = ItemState.GetURLing;
            Task.Factory.StartNew(() =>
            {
                ProductInfo ri = item.ProductInfo;
                string url = GetKitDownloadsMgr.Instance.GenerateURL(ri.Pid);
                if (string.IsNullOrEmpty(url))
                {
                    // On an empty URL the item ends in GetURLFailed and no download starts.
                    item.State = ItemState.GetURLFailed;
                    return;
                }
                // The URL is stored on ProductInfo, so a later click goes straight to OnDownload;
                // here the download is started from the background task.
                item.ProductInfo.Download = url;
                OnDownload(item);
            });
        }

        public DelegateCommand<object> ExecuteReDownload => new DelegateCommand<object>(OnReDownClick);
        private void OnReDownClick(object obj)
        {
            _logger.Info("user clicked redownload");
            // Redownload reruns the click path, which re-checks installed state and may launch
            // instead of downloading.
            OnButtonClick(obj);
        }

        public DelegateCommand<object> ExecuteReInstall => new DelegateCommand<object>(OnReInstallClick);
        private void OnReInstallClick(object obj)
        {
            _logger.Info("===user clicked reinstall===");
            // Reinstall also reruns the click path, so it follows the same launch-or-download
            // choice.
            OnButtonClick(obj);
        }


        protected override void Instance_LanguageChanged(object sender, TS.Language.LanguageChangedEventArgs e)
        {
            // Items are created once, so a language change only raises their product-info
            // notifications.
            foreach (var toolItem in RecommendItems)
            {
                toolItem.RaiseProductInfoChanged();
            }
        }

        public RecommendProductVM()
        {
            // Items are created once from RecommendInfos, as the other product pages do.
            _recommendItems = new ObservableCollection<RecommendItem>();
            foreach (var info in ProductInfoMgr.Instance.RecommendInfos)
            {
                _recommendItems.Add(new RecommendItem { ProductInfo = info });
            }
        }

        protected override void OnWindowLoaded()
        {
            base.OnWindowLoaded();
            // Sent on each window load, with no label.
            GAManager.Instance.SendGAReportAsyn(GAction.Hot_Tools, null);
        }
    }
}
