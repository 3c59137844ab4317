/*
 * Builds a tool list from the recommended product infos, marks each entry as installed or not and
 * activated or not, and gives the UI a sorted, filtered view of it. On window load the two flags
 * are computed first; then the default collection view is taken and given two sort keys and a
 * filter. Install-completed, permission-refresh and language-change events later update the flags
 * or re-raise item notifications, and each flag update ends with a view refresh. Click commands
 * pass the bound item to launch, download, buy or activation handling, sending analytics reports
 * along the way. The permission-refresh handler is subscribed on load and removed on unload.
 */
using CommonRegister.Models.HttpJsons;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Windows;
using System.Windows.Data;
using TS.MvvmLight.Command;
using TSCommon;
using AlnoTra.Enum;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Message;
using AlnoTra.Models;

namespace AlnoTra.ViewModels
{
    public partial class ToolBoxVM : BaseItemVM
    {
        private ObservableCollection<ToolBoxItem> _toolBoxItems;
        private ICollectionView _sourceView;
        /// <summary>
        /// Each of these getters builds a new DelegateCommand on every read, and the command
        /// parameter is the clicked item; the buy, activation and item-click handlers ignore
        /// anything that is not a ToolBoxItem.
        /// </summary>
        public DelegateCommand<object> ExecuteClickItem
        {
            get { return new DelegateCommand<object>(OnClickItem); }
        }

        public DelegateCommand<object> ExecuteClickDownload
        {
            get { return new DelegateCommand<object>(OnClickDownload); }
        }

        public DelegateCommand<object> ExecuteClickBuy
        {
            get { return new DelegateCommand<object>(OnClickBuy); }
        }

        public DelegateCommand<object> ExecuteClickActivation
        {
            get { return new DelegateCommand<object>(OnClickActivation); }
        }
        public DelegateCommand<object> ExecuteReDownload { get { return new DelegateCommand<object>(OnReDownClick); } }
        public DelegateCommand<object> ExecuteReInstall { get { return new DelegateCommand<object>(OnReInstallClick); } }

    /// <summary>
    /// Raises the change notification only when a different collection reference is assigned;
    /// changes made inside the collection do not pass through here.
    /// </summary>
    public ObservableCollection<ToolBoxItem> ToolBoxItems
        {
            get { return _toolBoxItems; }
            set
            {
                if (_toolBoxItems != value)
                {
                    _toolBoxItems = value;
                    RaisePropertyChanged(nameof(ToolBoxItems));
                }
            }
        }
        public ICollectionView SourceView
        {
            get { return _sourceView; }
            set {   if (_sourceView != value)      
                {
                    _sourceView = value;
                    RaisePropertyChanged(nameof(SourceView));
                  }
                }
               }
           
             protected override void OnWindowLoaded()
        {
            base.OnWindowLoaded();

            // Flags are set before the view is built so that the sort and filter added below work
            // on current install and activation values.
            UpdateInstallState();
            UpdateActivationState();
            SourceView = CollectionViewSource.GetDefaultView(ToolBoxItems);

            // Primary key is install state ascending, so false sorts before true; items that tie
            // are then ordered by activation state, descending.
            SourceView.SortDescriptions.Add(new SortDescription("IsToolsInstall", ListSortDirection.Ascending));
            SourceView.SortDescriptions.Add(new SortDescription("IsActivation", ListSortDirection.Descending));
            // The filter is applied again on every SourceView.Refresh, which the two Update
            // methods request after changing flags.
            SourceView.Filter = FilterItem;

            ProductPermissionInfoMgr.Instance.RefreshPermissionDoned += OnRefreshPermissionDoned;
            GAManager.Instance.SendGAReportAsyn(GAction.My_Tools);
        }

        protected override void OnWindowUnloaded()
        {
            base.OnWindowUnloaded();

            ProductPermissionInfoMgr.Instance.RefreshPermissionDoned -= OnRefreshPermissionDoned;
        }

        /// <summary>
        /// Hides an item only when it is not installed and its activation is anything other than
        /// Inactivated. For example, not installed and Activated is hidden, not installed and
        /// Inactivated is shown, and every installed item is shown.
        /// </summary>
        public bool FilterItem(object obj)
        {
            var item = obj as ToolBoxItem;
            bool isVisible = true;
            if (!item.IsInstall && item.IsActivation != ActivatedState.Inactivated) isVisible = false;
            return isVisible;  
        }
        /// <summary>
        /// Hands the item to the download manager, then reports the product's en-US name and the
        /// position "Tools".
        /// </summary>
        private void OnDownload(BaseItem item)
        {
            DownloadAndInstallMgr.Instance.StartDownload(item);

            GAManager.Instance.SendGAReportAsyn(GAction.Download_product, ((ProductInfo)item.ProductInfo).ProductName["en-US"]);
            GAManager.Instance.SendGAReportAsyn(GAction.Download_position, "Tools");
        }

        private void OnClickBuy(object obj)
        {
            var item = obj as ToolBoxItem;
            if (item == null) return;

            GAManager.Instance.SendGAReportAsyn(GAction.Buy_product, item.ProductInfo.ProductName["en-US"]);
            GAManager.Instance.SendGAReportAsyn(GAction.Buy_position, "Tools");

            // The buy key is looked up by the item's Pid and opened with the fixed "zh-CN"
            // language and the tools buy-button link type.
            var link = CBSKeyMgr.Instance.Buykey(item.Pid);
            BuyProductHelper.BuyProduct("zh-CN", ProductLinkType.TOOLS_BUY_BTN, link);
        }

        private void OnClickActivation(object obj)
        {
            var item = obj as ToolBoxItem;
            if (item == null) return;

            GAManager.Instance.SendGAReportAsyn(GAction.Active_product, item.ProductInfo.ProductName["en-US"]);
            GAManager.Instance.SendGAReportAsyn(GAction.Activate_popup, "Tools");

            (new ActivationDialog()).ShowDialog();
        }

        /// <summary>
        /// Guards run in order: clicks on items that are not installed are ignored, and clicks on
        /// an item already in Starting are ignored, which absorbs repeated clicks during launch.
        /// </summary>
        private void OnClickItem(object obj)
        {
            var item = obj as ToolBoxItem;
            if (item == null) return;

            if (!item.IsInstall)
            {
                return;
            }

            if (item.State == ItemState.Starting)
            {
                return;
            }

            var installInfo = InstalledInfoMgr.Instance.GetInstalledInfo(item.Pid);
            // With no install record, or a launch path whose file is gone, the click becomes a
            // download request instead of a launch.
            if (installInfo == null || !File.Exists(installInfo.LaunchPath))
            {
                OnClickDownload(item);
                return;
            }

            var subProductName = CurrentLangSubProductName(item.ProductInfo);
            bool started = SubProgressHelper.StartSubProgress(installInfo.LaunchPath, subProductName, item.ProductInfo.ProductName["en-US"]);
            GaHelper.StartProgramRecomand(item.ProductInfo.ProductName["en-US"]);
            // A failed start is only reported. The item still enters Starting below, so the button
            // behaves the same whether or not the process began.
            if (!started)
            {
                GAManager.Instance.SendGAReportAsyn(GAction.Damaged_start, item.ProductInfo.ProductName["en-US"]);
            }

            // DelaySwitchButtonModel is given 3000 and ItemState.None to take the item out of
            // Starting, which lifts the click guard above.
            item.State = ItemState.Starting;
            DelaySwitchButtonModel(item, 3000, ItemState.None);

            GAManager.Instance.SendGAReportAsyn(GAction.Start_product, item.ProductInfo.ProductName["en-US"]);
            GAManager.Instance.SendGAReportAsyn(GAction.Start_position, "Tools");
        }

        /// <summary>
        /// Re-download and re-install both log a marker and then take the same path as a download
        /// click.
        /// </summary>
        private void OnReDownClick(object obj)
        {
            _logger.Info("OnReDownClick.....");
            OnClickDownload(obj);
        }

        private void OnReInstallClick(object obj)
        {
            _logger.Info("OnReInstallClick.............");
            OnClickDownload(obj);

        }

        /// <summary>
        /// Permission data was refreshed, so the activation flags are rebuilt from it, and this
        /// also refreshes the view.
        /// </summary>
        protected void OnRefreshPermissionDoned(object obj, EventArgs args)
        {
            UpdateActivationState();
        }

        /// <summary>
        /// Creates one ToolBoxItem per recommended product, in that order. Writing to the field
        /// raises no notification, and the install and activation flags stay unset until the window
        /// loads.
        /// </summary>
        public ToolBoxVM()
        {
            _toolBoxItems = new ObservableCollection<ToolBoxItem>();
            foreach (var item in ProductInfoMgr.Instance.RecommendInfos)
            {
                var toolsItem = new ToolBoxItem();
                toolsItem.ProductInfo = item;
                ToolBoxItems.Add(toolsItem);
            }
        }

        /// <summary>
        /// IsInstall is true exactly when the installed-info manager has a record for the item's
        /// Pid. The refresh is marshalled through UITaskHelper and skipped while no view exists
        /// yet.
        /// </summary>
        protected void UpdateInstallState()
        {
            using (var iter = ToolBoxItems.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    var item = iter.Current;

                    if (InstalledInfoMgr.Instance.GetInstalledInfo(item.Pid) == null)
                    {
                        item.IsInstall = false;
                    }
                    else
                    {
                        item.IsInstall = true;
                    }
                }
            }

            UITaskHelper.Invoke(() =>
            {
                if (SourceView == null)
                {
                    return;
                }
                SourceView.Refresh();
            });
        }

        /// <summary>
        /// Permission entries carry Pid as a string and are parsed for matching: "12" matches an
        /// item with Pid 12. An unparseable Pid becomes 0. Find takes the first match, and an item
        /// with no match is treated as Inactivated.
        /// </summary>
        protected void UpdateActivationState()
        {
            var infos = ProductPermissionInfoMgr.Instance.ProductPermissionInfos;

            using (var iter = ToolBoxItems.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    var item = iter.Current;
                    var info = infos.Find(p =>
                    {
                        int pid = 0;
                        int.TryParse(p.Pid, out pid);
                        return pid == item.Pid;
                    });
                    if (info != null)
                    {
                        item.IsActivation = info.IsActivation ? ActivatedState.Activated : ActivatedState.Inactivated;
                    }
                    else
                    {
                        item.IsActivation = ActivatedState.Inactivated;
                    }
                }
            }

            UITaskHelper.Invoke(() =>
            {
                if (SourceView == null)
                {
                    return;
                }
                SourceView.Refresh();
            });
        }

        /// <summary>
        /// After the base handling, install flags are recomputed so a newly installed tool is
        /// re-filtered and re-sorted in the view.
        /// </summary>
        protected override void OnInstallCompletedEventHandle(object obj, InstallCompletedEventArgs args)
        {
            base.OnInstallCompletedEventHandle(obj, args);

            UpdateInstallState();
        }

        /// <summary>
        /// Only item notifications are raised so bindings re-read localized product text; flags and
        /// the view's sort and filter are left unchanged.
        /// </summary>
        protected override void Instance_LanguageChanged(object sender, TS.Language.LanguageChangedEventArgs e)
        {
            using (var iter = ToolBoxItems.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    iter.Current.RaiseProductInfoChanged();
                }
            }
        }
    }
}
