/*
 * Sorts the recommended products into category groups and handles the buttons on each product
 * card. The constructor looks up each product id in a fixed table to pick its category, putting
 * unlisted ids under Other_Tools, then builds one group per category and sorts the groups into a
 * fixed order. A card click launches the product if it is installed; otherwise it downloads, first
 * fetching a download link on a background task if none is known. Scroll commands link the
 * selected tab index to a ScrollViewer's vertical offset, and window load or a language change
 * re-translate group titles and refresh card bindings.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using TS.Language;
using TS.MvvmLight.Command;
using AlnoTra.Enum;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Models;

namespace AlnoTra.ViewModels
{
    public class AllToolBoxVM : BaseItemVM
    {
        private ObservableCollection<AllToolBoxsInfo> _allToolBoxsInfo;
        private int _selectedTabIndex;

        /// <summary>
        /// Fixed map from product id to category, only read after construction here. Ids missing
        /// from it fall back to Other_Tools in the constructor, so the two Other_Tools entries give
        /// the same result as leaving them out.
        /// </summary>
        private readonly ConcurrentDictionary<int, CatType> _types = new ConcurrentDictionary<int, CatType>
        {
            //phoneUnLock
            {6089, CatType.Phone_Unlock},
            {6079, CatType.Phone_Unlock},
            {7505, CatType.Phone_Unlock},
            {6081, CatType.Phone_Unlock},
            {6092, CatType.Phone_Unlock},
            {7504, CatType.Phone_Unlock},
            {6069, CatType.Phone_Unlock},
            {6096, CatType.Phone_Unlock},
            {7503, CatType.Phone_Unlock},
            //system_Repair
            {6074, CatType.System_Repair},
            {6084, CatType.System_Repair},
            {7502, CatType.System_Repair},
            {6923, CatType.System_Repair},
            {6924, CatType.System_Repair},
            {7507, CatType.System_Repair},
            //Data_Transfer_Management
            {6071, CatType.Data_Transfer_Management},
            {6082, CatType.Data_Transfer_Management},
            {6943, CatType.Data_Transfer_Management},
            {6948, CatType.Data_Transfer_Management},
            {7506, CatType.Data_Transfer_Management},
            //other
            {6077, CatType.Other_Tools},
            {6086, CatType.Other_Tools},
        };

        #region 绑定的属性

        /// <summary>
        /// 所有的ToolBoxs
        /// </summary>
        public ObservableCollection<AllToolBoxsInfo> AllToolBoxsInfos
        {
            get { return _allToolBoxsInfo; }
            set
            {
                // Reference comparison: assigning the same collection instance raises no change
                // notice.
                if (_allToolBoxsInfo != value)
                {
                    _allToolBoxsInfo = value;
                    RaisePropertyChanged(() => AllToolBoxsInfos);
                }
            }
        }

        /// <summary>
        /// 当前Tab项
        /// </summary>
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                if (_selectedTabIndex == value)
                    return;
                _selectedTabIndex = value;

                RaisePropertyChanged(() => SelectedTabIndex);
            }
        }

        /// <summary>
        /// Each read of this property and the others below builds a new command around the handler;
        /// a binding keeps whichever instance it read.
        /// </summary>
        public DelegateCommand<object> ExecuteClickButton
        {
            get { return new DelegateCommand<object>(OnButtonClick); }
        }

        public DelegateCommand<object> ExecuteReDownload
        {
            get
            {
                return new DelegateCommand<object>(OnReDownClick);
            }
        }

        public DelegateCommand<object> ExecuteReInstall
        {
            get
            {
                return new DelegateCommand<object>(OnReInstallClick);
            }
        }

        public DelegateCommand<object> ExecutePosit
        {
            get
            {
                return new DelegateCommand<object>(RePositClick);
            }
        }

        public DelegateCommand<object> ExecuteGoStart
        {
            get
            {
                return new DelegateCommand<object>(GoScrollStart);
            }
        }

        public DelegateCommand<object> ExecuteGoEnd
        {
            get
            {
                return new DelegateCommand<object>(GoScrollEnd);
            }
        }
        #endregion

        #region 相关命令的回调

        /// <summary>
        /// 按钮事件
        /// </summary>
        /// <param name="obj"></param>
        private void OnButtonClick(object obj)
        {
            // Only a BaseItem parameter is handled; any other value, or null, makes the click do
            // nothing.
            var item = obj as BaseItem;
            if (item == null)
                return;
            var ri = item.ProductInfo;
            var installedInfo = InstalledInfoMgr.Instance.GetInstalledInfo(ri.Pid);
            // Launch only when an install record exists and its launch file is still on disk; a
            // record whose file was removed falls through to downloading again.
            if (installedInfo != null && File.Exists(installedInfo.LaunchPath))
            {//如果推荐里的产品已安装，则直接启动
                var appName = CurrentLangSubProductName(ri);
                var iStartNewProgram = SubProgressHelper.StartSubProgress(installedInfo.LaunchPath, appName,
                    ri.ProductName[ProductNameKeyString.AppNameKey]);
                GaHelper.StartProgramRecomand(ri.ProductName[ProductNameKeyString.AppNameKey]);
                item.State = ItemState.Starting;
                // The item shows Starting, and DelaySwitchButtonModel is given 3000 and
                // ItemState.None as the state to return to.
                DelaySwitchButtonModel(item, 3000, ItemState.None);
                return;
            }
            if (string.IsNullOrWhiteSpace(item.ProductInfo.Download))
            {//如果没有下载链接，则先获取下载链接
                item.State = ItemState.GetURLing;
                // The link is fetched on a task-pool thread so the click returns at once;
                // item.State, ProductInfo.Download and the download start are all set from that
                // thread. A null, empty or whitespace link leaves the item in GetURLFailed with no
                // download, and once Download is stored later clicks skip the fetch.
                Task.Factory.StartNew(() =>
                    {
                        string url = AlnoTra.Manager.GetKitDownloadsMgr.Instance.GenerateURL(ri.Pid);
                        if (string.IsNullOrWhiteSpace(url))
                        {
                            item.State = ItemState.GetURLFailed;
                            return;
                        }
                        item.ProductInfo.Download = url;
                        OnDownload(item);//开始下载
                    });
            }
            else
            {//如果存在下载链接，则直接开始下载
                OnDownload(item);
            }
        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="item"></param>
        private void OnDownload(BaseItem item)
        {
            DownloadAndInstallMgr.Instance.StartDownload(item);
        }

        private void OnReDownClick(object obj)
        {
            // Re-download and re-install only log their own tag, then take the normal click path,
            // so an installed product is launched rather than fetched again.
            _logger.Info("a_Popular_ReDown");
            OnButtonClick(obj);
        }

        private void OnReInstallClick(object obj)
        {
            _logger.Info("a_Popular_ReInstall");
            OnButtonClick(obj);
        }

        /// <summary>
        /// reposit
        /// </summary>
        /// <param name="obj"></param>
        private void RePositClick(object obj)
        {
            var index = 0d;
            var item = obj as ScrollViewer;
            if (item != null)
            {
                // Layout is refreshed first so the measured section heights match what is
                // currently shown.
                item.UpdateLayout();
                var doubles = GetItemsControlHeightHelper.GetItemsControlHeight(item);
                if (doubles == null)
                    return;
                // The offset is the sum of the heights of every section before the selected tab:
                // heights 300, 250 and 400 with SelectedTabIndex 2 give 300 + 250 = 550. The
                // height list needs at least SelectedTabIndex entries.
                for (int i = 0; i < SelectedTabIndex; i++)
                {
                    index += doubles[i];
                }
                item.ScrollToVerticalOffset(index);
            }
        }
        private void GoScrollStart(object obj)
        {
            var item = obj as ScrollViewer;
            if (item != null)
            {
                SelectedTabIndex = 0;
                item.ScrollToHome();
            }
        }
        private void GoScrollEnd(object obj)
        {
            var item = obj as ScrollViewer;
            if (item != null)
            {
                // 3 is the fourth group's index, the last one when four categories are present.
                SelectedTabIndex = 3;
                item.ScrollToEnd();
            }
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public AllToolBoxVM()
        {
            _allToolBoxsInfo = new ObservableCollection<AllToolBoxsInfo>();
            var infos = ProductInfoMgr.Instance.RecommendInfos;
            var dictionary = new Dictionary<CatType, List<BaseItem>>();
            foreach (var productInfo in infos)
            {
                CatType type;
                // Pids not in the table become Other_Tools, so every recommended product lands in
                // some group.
                if (_types.ContainsKey(productInfo.Pid))
                    type = _types[productInfo.Pid];
                else
                    type = CatType.Other_Tools;

                // The first product of a category creates its list and later ones append, so
                // products in a group keep their order from RecommendInfos.
                if (!dictionary.ContainsKey(type))
                {
                    dictionary.Add(type, new List<BaseItem> { new BaseItem { ProductInfo = productInfo } });
                    continue;
                }

                dictionary[type].Add(new BaseItem { ProductInfo = productInfo });
            }
            // Groups are added in dictionary enumeration order, which the sort below replaces.
            foreach (var dict in dictionary)
            {
                var type = new AllToolBoxsInfo();
                type.Type = dict.Key;
                type.Items = dict.Value;
                // The title is the language lookup of the enum name, the same key UpDataInfo uses
                // again later.
                type.Title = LanguageService.Instance.Convert(type.Type.ToString());
                AllToolBoxsInfos.Add(type);
            }

            // Each ThenByDescending puts matching groups first, giving Phone_Unlock,
            // System_Repair, Data_Transfer_Management, Data_Recovery, Other_Tools. The table and
            // its fallback never produce Data_Recovery, so that key changes nothing here. The
            // sorted copy replaces the collection through the property setter, which raises a
            // change notice.
            AllToolBoxsInfos = new ObservableCollection<AllToolBoxsInfo>(
                AllToolBoxsInfos.OrderByDescending((p) => p.Type == CatType.Phone_Unlock).ThenByDescending(p => p.Type == CatType.System_Repair).ThenByDescending(p => p.Type == CatType.Data_Transfer_Management).ThenByDescending(p => p.Type == CatType.Data_Recovery).ThenByDescending(p => p.Type == CatType.Other_Tools));
        }

        protected override void Instance_LanguageChanged(object sender, TS.Language.LanguageChangedEventArgs e)
        {
            // Calls the base OnWindowLoaded rather than this class's override, so a language
            // change skips the All_Tools report and only refreshes the texts.
            base.OnWindowLoaded();
            UpDataInfo();
        }

        protected override void OnWindowLoaded()
        {
            base.OnWindowLoaded();

            GAManager.Instance.SendGAReportAsyn(GAction.All_Tools);
            UpDataInfo();
        }

        private void UpDataInfo()
        {
            if (AllToolBoxsInfos == null)
                return;
            // Re-translates every group title and raises change notices on each group and each
            // card so bindings re-read their text in the current language.
            foreach (var strInfo in AllToolBoxsInfos)
            {
                strInfo.Title = LanguageService.Instance.Convert(strInfo.Type.ToString());
                strInfo.RaiseProductInfoChanged();
                foreach (var baseItem in strInfo.Items)
                {
                    baseItem.RaiseProductInfoChanged();
                }
            }
        }
    }
}
