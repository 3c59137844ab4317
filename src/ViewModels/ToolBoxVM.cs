/*
 * Builds one ToolBoxItem for each recommended product and shows them through a sorted, filtered
 * collection view that keeps only installed or activated items. Item state is filled in on window
 * load, when the view is also built and a permission-refresh handler is attached. The load handler
 * sorts by ProductInfo.Index ascending, then by ProductInfo.Sort2 descending; the unload handler
 * detaches the permission-refresh handler. Click commands launch, download, buy or activate a
 * product, and re-download and reinstall both reuse the download path. Install completion and
 * permission refreshes recompute item state and refresh the view on the UI dispatcher, and most
 * actions also send analytics reports.
 */
using CommonRegister.Models.HttpJsons;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using TS.MvvmLight;
using AlnoTra.Enum;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Models;
using AlnoTra.Views;
using TS.Language;
using System.ComponentModel;
using System.Windows;
using TS.MvvmLight.Command;
using AlnoTra.Message;

namespace AlnoTra.ViewModels
{
    public class ToolBoxVM : BaseItemVM
    {
        /// <summary>
        /// Backing list, filled once in the constructor from
        /// ProductInfoMgr.Instance.RecommendInfos; later changes to that source do not reach it.
        /// </summary>
        private ObservableCollection<ToolBoxItem> _toolBoxItems;

        /// <summary>
        /// Default view over ToolBoxItems. It stays null until OnWindowLoaded, so the Refresh calls
        /// below use ?. to cover the first state updates.
        /// </summary>
        private ICollectionView _sourceView;

        /// <summary>
        /// Each read of a command property returns a new DelegateCommand bound to the matching
        /// handler.
        /// </summary>
        public DelegateCommand<object> ExecuteClickItem => new DelegateCommand<object>(OnClickItem);

        public DelegateCommand<object> ExecuteClickDownload => new DelegateCommand<object>(OnClickDownload);

        public DelegateCommand<object> ExecuteClickBuy => new DelegateCommand<object>(OnClickBuy);

        public DelegateCommand<object> ExecuteClickActivation => new DelegateCommand<object>(OnClickActivation);

        public DelegateCommand<object> ExecuteReDownload => new DelegateCommand<object>(OnReDownClick);

        public DelegateCommand<object> ExecuteReInstall => new DelegateCommand<object>(OnReInstallClick);


        public ObservableCollection<ToolBoxItem> ToolBoxItems
        {
            get => _toolBoxItems;
            set
            {
                if (_toolBoxItems != value)
                {
                    _toolBoxItems = value;
                    RaisePropertyChanged(() => ToolBoxItems);
                }
            }
        }

        public ICollectionView SourceView
        {
            get => _sourceView;
            set
            {
                if (_sourceView != value)
                {
                    _sourceView = value;
                    RaisePropertyChanged(() => SourceView);
                }
            }
        }

        protected override void OnWindowLoaded()
        {
            base.OnWindowLoaded();
            UpdateInstallState();
            UpdateActivationState();
            // Both state updates run before this assignment, so their Refresh calls do nothing
            // yet; the filter set below evaluates the freshly computed states.
            SourceView = CollectionViewSource.GetDefaultView(ToolBoxItems);
            this.SourceView.SortDescriptions.Add(new SortDescription("ProductInfo.Index", ListSortDirection.Ascending));
            this.SourceView.SortDescriptions.Add(new SortDescription("ProductInfo.Sort2", ListSortDirection.Descending));
            SourceView.Filter = FilterItem;
            // Detached again in OnWindowUnloaded, so a repeated load and unload pair does not
            // stack handlers on the shared manager.
            ProductPermissionInfoMgr.Instance.RefreshPermissionDoned += OnRefreshPermissionDoned;
            GAManager.Instance.SendGAReportAsyn(GAction.My_Tools, null);
        }

        protected override void OnWindowUnloaded()
        {
            base.OnWindowUnloaded();
            ProductPermissionInfoMgr.Instance.RefreshPermissionDoned -= OnRefreshPermissionDoned;
        }

        /// <summary>
        /// An item passes when it is activated or installed; any other object passed here makes
        /// item null and throws.
        /// </summary>
        public bool FilterItem(object obj)
        {
            var item = obj as ToolBoxItem;
            if (item.IsActivation == ActivatedState.Activated || item.IsInstall == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void OnClickDownload(object obj)
        {
            if (obj is ToolBoxItem item)
            {
                // With no stored URL, the state shows GetURLing while a background task asks for
                // one. An empty result sets GetURLFailed and stops there. Otherwise the URL is
                // stored on ProductInfo so later clicks skip this step. OnDownload then runs on
                // the worker thread in that branch and on the caller's thread in the other.
                if (string.IsNullOrEmpty(item.ProductInfo.Download))
                {
                    item.State = ItemState.GetURLing;
                    Task.Factory.StartNew(() =>
                    {
                        var url = GetKitDownloadsMgr.Instance.GenerateURL(item.Pid);
                        if (string.IsNullOrEmpty(url))
                        {
                            item.State = ItemState.GetURLFailed;
                            return;
                        }
                        item.ProductInfo.Download = url;
                        OnDownload(item);
                    });
                }
                else
                {
                    OnDownload(item);
                }
            }
        }

        private void OnDownload(BaseItem item)
        {
            DownloadAndInstallMgr.Instance.StartDownload(item);
            // Reports always use the "en-us" entry of ProductName, so the value is the same
            // whatever the UI language.
            GAManager.Instance.SendGAReportAsyn(GAction.Download_product, item.ProductInfo.ProductName["en-us"]);
            GAManager.Instance.SendGAReportAsyn(GAction.Download_position, "Tools");
        }

        private void OnClickBuy(object obj)
        {
            var item = obj as ToolBoxItem;
            if (item == null)
            {
                return;
            }

            GAManager.Instance.SendGAReportAsyn(GAction.Buy_product, item.ProductInfo.ProductName["en-us"]);

            GAManager.Instance.SendGAReportAsyn(GAction.Buy_position, "Tools");

            // The purchase link comes from the product id and is opened in the browser with fixed
            // link-type arguments.
            string link = CBSKeyMgr.Instance.Buykey(item.Pid);
            TS.CommonWindow.CommonUtilities.DisplayUrlToWebBrowser(TS.CommonWindow.Constant.LinkType.recovery, TSCommon.ProductLinkType.RecoverMyVideosViaMobile, link);
        }

        private void OnClickActivation(object obj)
        {
            var item = obj as ToolBoxItem;
            if (item == null)
            {
                return;
            }

            GAManager.Instance.SendGAReportAsyn(GAction.Active_product, item.ProductInfo.ProductName["en-us"]);
            GAManager.Instance.SendGAReportAsyn(GAction.Activate_popup, "Tools");
            // Registration UI is opened without reference to the item; the item only supplies the
            // product name for the report.
            CommonContent.ShowRegistrationUI();
        }

        private void OnClickItem(object obj)
        {
            var item = obj as ToolBoxItem;
            if (item == null)
            {
                return;
            }
            // Only installed items launch. While State is Starting, repeated clicks return here,
            // which stops a second launch during the 3000 ms window set below.
            if (!item.IsInstall)
                return;
            if (item.State == ItemState.Starting)
                return;
            var installedInfo = InstalledInfoMgr.Instance.GetInstalledInfo(item.Pid);
            // An install record without a launch path counts as unusable, so the click falls back
            // to the download flow instead of launching.
            if (installedInfo == null || string.IsNullOrEmpty(installedInfo.LaunchPath))
            {
                OnClickDownload(item);
                return;
            }

            string subProductName = CurrentLangSubProductName(item.ProductInfo);
            var isStarted = SubProgressHelper.StartSubProgress(installedInfo.LaunchPath, subProductName, item.ProductInfo.ProductName["en-us"]);
            GaHelper.StartProgramRecomand(item.ProductInfo.ProductName["en-us"]);
            // A failed start is only reported; the item still enters Starting and the start
            // reports below are still sent.
            if (!isStarted)
            {
                GAManager.Instance.SendGAReportAsyn(GAction.Damaged_start, item.ProductInfo.ProductName["en-us"]);
            }

            item.State = ItemState.Starting;
            // Hands the item, 3000 and ItemState.None to DelaySwitchButtonModel after marking it
            // Starting.
            DelaySwitchButtonModel(item, 3000, ItemState.None);

            GAManager.Instance.SendGAReportAsyn(GAction.Start_product, item.ProductInfo.ProductName["en-us"]);
            GAManager.Instance.SendGAReportAsyn(GAction.Start_position, "Tools");
        }

        private void OnReDownClick(object obj)
        {
            _logger.Info("OnReDownClick");
            // Re-download and reinstall share the download flow, so an existing URL in
            // ProductInfo.Download is reused.
            OnClickDownload(obj);
        }

        private void OnReInstallClick(object obj)
        {
            _logger.Info("OnReInstallClick");
            OnClickDownload(obj);
        }

        protected void OnRefreshPermissionDoned(object obj, EventArgs args)
        {
            UpdateActivationState();
        }

        public ToolBoxVM()
        {
            _toolBoxItems = new ObservableCollection<ToolBoxItem>();
            foreach (var info in ProductInfoMgr.Instance.RecommendInfos)
            {
                ToolBoxItem item = new ToolBoxItem
                {
                    ProductInfo = info
                };
                this.ToolBoxItems.Add(item);
            }
        }

        protected void UpdateInstallState()
        {
            foreach (var item in ToolBoxItems)
            {
                // An item counts as installed whenever any install record exists, even one without
                // a LaunchPath; OnClickItem handles that case by downloading.
                if (InstalledInfoMgr.Instance.GetInstalledInfo(item.Pid) != null)
                {
                    item.IsInstall = true;
                    continue;
                }
                item.IsInstall = false;
            }

            // Refresh reapplies the filter and sort, so an item that has just become installed
            // shows up. Invoke runs it on the UI thread.
            Application.Current.Dispatcher.Invoke(() => 
            {
                this.SourceView?.Refresh();

            });
        }

        protected void UpdateActivationState()
        {
            var permissionInfos = ProductPermissionInfoMgr.Instance.ProductPermissionInfos;
            foreach (var item in ToolBoxItems)
            {
                // Permission ids are strings. An unparsable id leaves productId at 0, so it can
                // only match an item whose Pid is 0. For example, "57" matches Pid 57. Find
                // returns the first match or null, and any match marks the item Activated.
                var permission = permissionInfos.Find(p =>
                {
                    int.TryParse(p.ProductId, out int productId);
                    return productId == item.Pid;
                });
                if (permission == null)
                {
                    item.IsActivation = ActivatedState.Inactivated;
                }
                else
                {
                    item.IsActivation = ActivatedState.Activated;
                }
            }
            Application.Current.Dispatcher.Invoke(() => 
            {
                this.SourceView?.Refresh();
            });
        }

        protected override void OnInstallCompletedEventHandle(object obj, InstallCompletedEventArgs args)
        {
            base.OnInstallCompletedEventHandle(obj, args);
            // The base handler runs first, then install flags are recomputed so the filter can
            // show the newly installed tool.
            UpdateInstallState();
        }

        protected override void Instance_LanguageChanged(object sender, LanguageChangedEventArgs e)
        {
            foreach (var item in ToolBoxItems)
            {
                // Each item raises its product-info change so bindings read the localized names
                // again.
                item.RaiseProductInfoChanged();
            }
        }
    }
}
