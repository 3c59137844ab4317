/*
 * Shows recommended products grouped into tool categories and lets the user launch, download or
 * reinstall each one and scroll between the category sections. The constructor sorts the products
 * from ProductInfoMgr into groups, using a fixed pid-to-category table, and orders the groups. The
 * window-loaded and language-changed handlers then refresh each group's localized title and
 * product bindings. Button commands decide between starting an installed program, downloading from
 * a known URL, or fetching a URL on a background task first.
 */
#region

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using AlnoTra.Enum;
using AlnoTra.Helper;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Models;
using TS.MvvmLight.Command;
using TS.Language;

#endregion

namespace AlnoTra.ViewModels
{
    public class AllToolBoxVM : BaseItemVM
    {
        /// <summary>
        /// Category groups bound by the view, rebuilt once by the constructor in display order.
        /// </summary>
        private ObservableCollection<AllToolBoxsInfo> _allToolBoxsInfo;
        /// <summary>
        /// Index of the category section the user is on; RePositClick uses it to count how many
        /// sections lie above the target.
        /// </summary>
        private int _selectedTabIndex;
        /// <summary>
        /// Maps product pid to its category; any pid missing here is put in Other_Tools by the
        /// constructor.
        /// </summary>
        private ConcurrentDictionary<int, CatType> _types;

        public ObservableCollection<AllToolBoxsInfo> AllToolBoxsInfos
        {
            get { return _allToolBoxsInfo; }
            set
            {
                if (_allToolBoxsInfo != value)
                {
                    _allToolBoxsInfo = value;
                    RaisePropertyChanged("AllToolBoxsInfos");
                }
            }
        }

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                if (_selectedTabIndex == value) return;
                _selectedTabIndex = value;
                RaisePropertyChanged("SelectedTabIndex");
            }
        }
        /// <summary>
        /// Each read of these command properties builds a new DelegateCommand around the matching
        /// private handler.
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
        public DelegateCommand<object> ExecutePosit
        {
            get { return new DelegateCommand<object>(RePositClick); }
        }
        public DelegateCommand<object> ExecuteGoStart
        {
            get { return new DelegateCommand<object>(GoScrollStart); }
        }
        public DelegateCommand<object> ExecuteGoEnd
        {
            get { return new DelegateCommand<object>(GoScrollEnd); }
        }

        /// <summary>
        /// Picks one of three paths in order: start the installed program if its launch file still
        /// exists, else download if a URL is already known, else fetch a URL first.
        /// </summary>
        private void OnButtonClick(object obj)
        {
            var item = obj as BaseItem;
            if (item == null) return;
            var ri = item.ProductInfo;
            var localInfo = InstalledInfoMgr.Instance.GetInstalledInfo(ri.Pid);
            // An install record alone is not enough; the launch file must still be on disk,
            // otherwise the click falls through to downloading again.
            if (localInfo != null && File.Exists(localInfo.LaunchPath))
            {
                var itemName = CurrentLangSubProductName(ri);
                var isStart = SubProgressHelper.StartSubProgress(localInfo.LaunchPath, itemName,
                    ri.ProductName[LanguageHelper.Instance.CurrentLanguage.Info.LanguageCode]);
                GaHelper.StartProgramRecomand(ri.ProductName[LanguageHelper.Instance.CurrentLanguage.Info.LanguageCode]);
                item.State = ItemState.Starting;
                // Shows the Starting state for 3000 ms, then returns the button to None.
                DelaySwitchButtonModel(item, 3000, ItemState.None);
                return;
            }
            if (!string.IsNullOrEmpty(ri.Download))
            {
                OnDownload(item);
                return;
            }
            // Set before the task starts so the button reflects the URL lookup at once.
            item.State = ItemState.GetURLing;
            Task.Factory.StartNew(delegate
            {
                var url = GetKitDownloadsMgr.Instance.GenerateURL(ri.Pid);
                // An empty or null URL leaves the item in GetURLFailed and nothing is downloaded.
                if (string.IsNullOrEmpty(url)) { item.State = ItemState.GetURLFailed; return; }
                // Storing the URL on the product info means a later click takes the direct
                // download branch without another lookup.
                ri.Download = url;
                OnDownload(item);
            });
        }

        private void OnDownload(BaseItem item)
        {
            DownloadAndInstallMgr.Instance.StartDownload(item);
        }

        /// <summary>
        /// Redownload and reinstall only log and then run the same decision logic as a normal
        /// click.
        /// </summary>
        private void OnReDownClick(object obj)
        {
            _logger.Info("Redownload Button Clicked");
            OnButtonClick(obj);
        }
        private void OnReInstallClick(object obj)
        {
            _logger.Info("Reinstall Button Clicked");
            OnButtonClick(obj);
        }
        /// <summary>
        /// Scrolls so the selected category section is at the top by adding the heights of every
        /// section before it, e.g. with SelectedTabIndex 2 the offset is list[0] + list[1].
        /// </summary>
        private void RePositClick(object obj)
        {
            var verticalScroll = 0d;
            var scrollView = obj as ScrollViewer;
            if (scrollView == null) return;
            // Forces a layout pass first so the measured section heights are current.
            scrollView.UpdateLayout();
            var list = scrollView.GetItemsControlHeight();
            if (list == null) return;
            // Needs at least SelectedTabIndex entries in the height list.
            for (var i = 0; i < SelectedTabIndex; i++)
            {
                verticalScroll += list[i];
            }
            scrollView.AnimatedScrollToVerticalOffset(verticalScroll);
        }
        private void GoScrollStart(object obj)
        {
            var scrollViewer = obj as ScrollViewer;
            if (scrollViewer == null) return;
            SelectedTabIndex = 0;
            scrollViewer.ScrollToTop();
        }

        private void GoScrollEnd(object obj)
        {
            var scrollViewer = obj as ScrollViewer;
            if (scrollViewer == null) { return; }
            // Jumping to the bottom marks the tab at index 3 as selected.
            SelectedTabIndex = 3;
            scrollViewer.ScrollToBottom();
        }

        public AllToolBoxVM()
        {
            _allToolBoxsInfo = new ObservableCollection<AllToolBoxsInfo>();
            _types = new ConcurrentDictionary<int, CatType>
            {
                [6089] = CatType.Phone_Unlock,
                [6079] = CatType.Phone_Unlock,
                [7505] = CatType.Phone_Unlock,
                [6081] = CatType.Phone_Unlock,
                [6092] = CatType.Phone_Unlock,
                [7504] = CatType.Phone_Unlock,
                [6069] = CatType.Phone_Unlock,
                [6096] = CatType.Phone_Unlock,
                [7503] = CatType.Phone_Unlock,
                [6074] = CatType.System_Repair,
                [6084] = CatType.System_Repair,
                [7502] = CatType.System_Repair,
                [6923] = CatType.System_Repair,
                [6924] = CatType.System_Repair,
                [7507] = CatType.System_Repair,
                [6071] = CatType.Data_Transfer_Management,
                [6082] = CatType.Data_Transfer_Management,
                [6943] = CatType.Data_Transfer_Management,
                [6948] = CatType.Data_Transfer_Management,
                [7506] = CatType.Data_Transfer_Management,
                [6077] = CatType.Other_Tools,
                [6086] = CatType.Other_Tools
            };
            var recommandInfos = ProductInfoMgr.Instance.RecommendInfos;
            var dictionary = new Dictionary<CatType, List<BaseItem>>();
            // Groups products by category, creating each category's list the first time one of its
            // products is seen.
            foreach (var recommandInfo in recommandInfos)
            {
                CatType type;
                if (!_types.TryGetValue(recommandInfo.Pid, out type))
                {
                    type = CatType.Other_Tools;
                }
                if (dictionary.ContainsKey(type))
                {
                    dictionary[type].Add(new BaseItem { ProductInfo = recommandInfo });
                }
                else
                {
                    dictionary.Add(type, new List<BaseItem>
                        {
                            new BaseItem
                            {
                                ProductInfo = recommandInfo
                            }
                        });
                }
            }
            // Each group becomes one AllToolBoxsInfo whose title is looked up with the category's
            // enum name as the language key.
            foreach (var group in dictionary)
            {
                var catTypesInfo = new AllToolBoxsInfo();
                catTypesInfo.Type = group.Key;
                catTypesInfo.Items = group.Value;
                catTypesInfo.Title = LanguageService.Find(catTypesInfo.Type.ToString()).Text;
                AllToolBoxsInfos.Add(catTypesInfo);
            }
           // Sorts groups by a chain of boolean keys in descending order, so true comes first: a
           // Phone_Unlock group matches the first key and goes first, a System_Repair group ties
           // there and wins on the second key, and so on down to Other_Tools.
           AllToolBoxsInfos = new ObservableCollection<AllToolBoxsInfo>(AllToolBoxsInfos.OrderByDescending(p => p.Type == CatType.Phone_Unlock).ThenByDescending(p => p.Type == CatType.System_Repair).ThenByDescending(p => p.Type == CatType.Data_Transfer_Management).ThenByDescending(p => p.Type == CatType.Data_Recovery).ThenByDescending(p => p.Type == CatType.Other_Tools));

        }

        /// <summary>
        /// On a language change the bound titles and product texts are refreshed for the new
        /// language.
        /// </summary>
        protected override void Instance_LanguageChanged(object sender, LanguageChangedEventArgs e)
        {
            base.OnWindowLoaded();
            UpDataInfo();
        }

        protected override void OnWindowLoaded()
        {
            base.OnWindowLoaded();
            GAManager.Instance.SendGAReportAsyn(GAction.All_Tools);
            UpDataInfo();
        }

        /// <summary>
        /// Re-reads each group's title for the current language and raises change notifications on
        /// every group and item so bound text updates.
        /// </summary>
        private void UpDataInfo()
        {
            if (AllToolBoxsInfos == null) return;
            foreach (var allToolBoxsInfo in AllToolBoxsInfos)
            {
                allToolBoxsInfo.Title = LanguageService.Find(allToolBoxsInfo.Type.ToString()).Text;
                allToolBoxsInfo.RaiseProductInfoChanged();
                foreach (var info in allToolBoxsInfo.Items)
                {
                    info.RaiseProductInfoChanged();
                }
            }
        }
    }
}
