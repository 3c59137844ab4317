/*
 * View model for an account center window. On load it copies the stored email and license number
 * into bound properties and then refreshes. A refresh clears the list and starts a background
 * task. That task refreshes product permissions and pairs each recommended product with its
 * permission by numeric product id. Each product becomes an inactivated, expired or activated
 * BuyItemInfo, and each add to BuyItems is handed to SynchronizeInvoke. The account-change and
 * buy-again commands close the window or open a purchase link, and both send analytics reports.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Models;
using TS.Language;
using TS.MvvmLight.Command;
using log4net;
using System.Collections.ObjectModel;
using CommonRegister.Models.HttpJsons;
using AlnoTra.Enum;
using AlnoTra.Views;
using System.Windows.Data;
using TS.Downloader;
using System.Threading.Tasks;
using TSCommon;

namespace AlnoTra.ViewModels
{
    public class AccountCenterVM : VMBase
    {
        private string _email = string.Empty;
        public string EMail
        {
            get { return _email; }
            set
            {
                // Returning early on an equal value keeps bindings from getting a change
                // notification when nothing changed.
                if (_email == value)
                    return;

                _email = value;
                OnPropertyChanged("EMail");
            }
        }

        private string _code = string.Empty;
        public string Code
        {
            get { return _code; }
            set
            {
                if (_code == value)
                    return;

                _code = value;
                OnPropertyChanged("Code");
            }
        }

        private bool _isRequestingData;
        public bool IsRequestingData
        {
            get { return _isRequestingData; }
            set
            {
                if (_isRequestingData == value)
                    return;

                _isRequestingData = value;
                OnPropertyChanged("IsRequestingData");
            }
        }

        private ObservableCollection<BuyItemInfo> _buyItems = new ObservableCollection<BuyItemInfo>();
        public ObservableCollection<BuyItemInfo> BuyItems
        {
            get { return _buyItems; }
            set
            {
                if (_buyItems != value)
                {
                    _buyItems = value;
                    OnPropertyChanged("BuyItems");
                }
            }
        }

        /// <summary>
        /// Holds the number of recommended products whose permission is not expired, or -1 once a
        /// permission refresh reports failure.
        /// </summary>
        private int _activatedCount;
        public int ActivatedCount
        {
            get { return _activatedCount; }
            set
            {
                if (_activatedCount == value)
                    return;

                _activatedCount = value;
                OnPropertyChanged("ActivatedCount");
            }
        }

        public DelegateCommand<CancelEventArgs> ExecuteWindowClosing
        {
            // Each read of the property builds a new command instance bound to the handler.
            get { return new DelegateCommand<CancelEventArgs>(OnWindowClosing); }
        }
        private void OnWindowClosing(CancelEventArgs e)
        {

        }

        public DelegateCommand ExecuteWindowLoaded
        {
            get { return new DelegateCommand(OnWindowLoaded); }
        }
        private void OnWindowLoaded()
        {
            // With no stored info, EMail and Code keep their previous values, which start empty,
            // but the refresh below still runs.
            var info = RegInfoMgr.Instance.GetInfo();
            if (info != null)
            {
                EMail = info.Email;
                Code = info.LicenseNumber;
            }
            OnRefresh();
        }

        public DelegateCommand ExecuteWindowUnloaded
        {
            get { return new DelegateCommand(OnWindowUnloaded); }
        }
        protected void OnWindowUnloaded()
        {

        }

        public DelegateCommand<object> ExecuteChangeAccount
        {
            get { return new DelegateCommand<object>(OnChangeAccount); }
        }
        protected void OnChangeAccount(object obj)
        {
            // The command parameter is expected to be the window itself; any other value closes
            // nothing, yet the account-change action and reports below still run.
            var win = obj as Window;
            if (win != null)
                win.Close();

            // The action is invoked only when one has been assigned.
            var action = ComRegisterHelper.ChangeAccountAction;
            if (action != null) action();

            GAManager.Instance.SendGAReportAsyn(GAction.Active_product, $"{GActionSub.MP}_{GActionSub.MP_BT_LAC}");
            GAManager.Instance.SendGAReportAsyn(GAction.Activate_popup, $"{GActionSub.LAC}_{GActionSub.LAC_BT_AG}");
        }

        public DelegateCommand<object> ExecuteBuyAgain
        {
            get { return new DelegateCommand<object>(OnBuyAgain); }
        }
        protected void OnBuyAgain(object obj)
        {
            // Parameters that are not a BuyItemInfo are ignored, so nothing is reported or opened.
            var item = obj as BuyItemInfo;
            if (item == null)
                return;

            GAManager.Instance.SendGAReportAsyn(GAction.Buy_product, item.ProductInfo.ProductName["en"]);
            GAManager.Instance.SendGAReportAsyn(GAction.Buy_position, $"{GActionSub.LAC}_{GActionSub.LAC_BT_B}");

            // The purchase URL comes from the item's Pid and is opened as a buy-product link.
            var url = CBSKeyMgr.Instance.Buykey(item.Pid);
            V2.OpenProductBuyLink(Project.Instance, ProductLinkType.BuyProduct, url);
        }

        public DelegateCommand ExecuteRefresh
        {
            get { return new DelegateCommand(OnRefresh); }
        }
        protected void OnRefresh()
        {
            // Clearing and zeroing before the task starts keeps items and counts from an earlier
            // refresh from mixing with the new ones.
            BuyItems.Clear();
            ActivatedCount = 0;
            IsRequestingData = true;
            Task.Factory.StartNew(() =>
            {
                var refreshed = ProductPermissionInfoMgr.Instance.RefreshPermission();

                var permissions = ProductPermissionInfoMgr.Instance.ProductPermissionInfos;
                foreach (var item in ProductInfoMgr.Instance.RecommendInfos)
                {
                    // Find returns the first permission whose ProductId parses to the product's
                    // Pid, so "105" matches Pid 105. A ProductId that fails to parse becomes 0 and
                    // can match only a Pid of 0.
                    var permission = permissions.Find(
                        (p) =>
                        {
                            int.TryParse(p.ProductId, out int pid);
                            return pid == item.Pid;
                        });
                    if (permission == null)
                    {
                        var unboughtItem = new BuyItemInfo();
                        unboughtItem.ProductInfo = item;
                        unboughtItem.ItemActivatedState = ActivatedState.Inactivated;
                        this.SynchronizeInvoke(() =>
                        {
                            BuyItems.Add(unboughtItem);
                            // Besides adding the item, the default view of BuyItems gets an
                            // ascending sort by the English product name.
                            CollectionViewSource.GetDefaultView(BuyItems).SortDescriptions.Add(new SortDescription("ProductInfo.ProductName[en]", ListSortDirection.Ascending));
                        });
                        continue;
                    }

                    var boughtItem = new BuyItemInfo();
                    boughtItem.ProductInfo = item;
                    boughtItem.ProductPermission = permission;
                    // Expired permissions still show in the list but are not counted in
                    // ActivatedCount.
                    if (permission.IsExpired)
                    {
                        boughtItem.ItemActivatedState = ActivatedState.Expired;
                    }
                    else
                    {
                        // The count is incremented here on the background task rather than inside
                        // SynchronizeInvoke.
                        ActivatedCount++;
                        boughtItem.ItemActivatedState = ActivatedState.Activated;
                    }

                    this.SynchronizeInvoke(() => 
                    { 
                        BuyItems.Add(boughtItem);
                        CollectionViewSource.GetDefaultView(BuyItems).SortDescriptions.Add(new SortDescription("ProductInfo.ProductName[en]", ListSortDirection.Ascending));
                    });
                }

                // When the refresh reports failure, -1 replaces whatever was counted, while the
                // items built from the current permissions stay in the list.
                if (!refreshed)
                {
                    ActivatedCount = -1;
                }
            }).ContinueWith((t) => { IsRequestingData = false; });
        }
    }
}
