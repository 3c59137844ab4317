/*
 * Backs an account center window. On load, it copies the stored logon email and code into bindable
 * properties, then rebuilds the list of purchasable items on a background task. Each recommended
 * product is matched by numeric ID against the permission list and given an activation state. It
 * is then added to BuyItems on the UI thread, while IsRequestingData marks the load and
 * ActivatedCount tallies activated items. Other commands switch accounts by closing the window and
 * invoking a shared callback, or open a purchase link for a chosen item, each sending analytics
 * events.
 */
using CommonRegister.Models.HttpJsons;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using TS.MvvmLight.Command;
using AlnoTra.Enum;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Models;
using AlnoTra.Properties;
using AlnoTra.UserControls;
using AlnoTra.Utils;
using TSCommon;

namespace AlnoTra.ViewModels
{
    /// <summary>
    /// 账户中心VM
    /// </summary>
    public class AccountCenterVM : VMBase
    {
        /// <summary>
        /// Starts as an empty string from the constructor; OnWindowLoaded replaces it with the
        /// stored logon email when a logon result exists.
        /// </summary>
        private String _email;
        public String EMail
        {
            get
            {
                return _email;
            }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    NotifyPropertyChanged(nameof(EMail));
                }
            }
        }

        private String _code;
        public String Code
        {
            get
            {
                return _code;
            }
            set
            {
                if (_code != value)
                {
                    _code = value;
                    NotifyPropertyChanged(nameof(Code));
                }
            }
        }

        /// <summary>
        /// True from the start of OnRefresh until its background task ends; the continuation clears
        /// it whether the task succeeded or faulted.
        /// </summary>
        private Boolean _isRequestingData;

        public Boolean IsRequestingData
        {
            get { return _isRequestingData; }
            set
            {
                if (_isRequestingData != value)
                {
                    _isRequestingData = value;
                    NotifyPropertyChanged(nameof(IsRequestingData));
                }
            }
        }

        /// <summary>
        /// Created empty in the constructor; OnRefresh clears and refills this same instance
        /// instead of assigning a new one, so the refresh path never uses this setter.
        /// </summary>
        private ObservableCollection<BuyItemInfo> _buyItems;
        public ObservableCollection<BuyItemInfo> BuyItems
        {
            get { return _buyItems; }
            set
            {
                if (_buyItems != value)
                {
                    _buyItems = value;
                    NotifyPropertyChanged(nameof(BuyItems));
                }
            }
        }

        /// <summary>
        /// Count of items whose permission was found and marked Activated in the last refresh; set
        /// to -1 when the permission refresh reports failure, so that case differs from zero.
        /// </summary>
        private int _activatedCount;
        public  int ActivatedCount {
            get
            {
                return _activatedCount;
            }
            set {
                if (_activatedCount != value) {
                    _activatedCount = value;
                    NotifyPropertyChanged(nameof(ActivatedCount));
                }
            }
        }

        /// <summary>
        /// Each read of these command properties builds a new DelegateCommand instance.
        /// </summary>
        public DelegateCommand<System.ComponentModel.CancelEventArgs> ExecuteWindowClosing
        {
            get
            {
                return new DelegateCommand<CancelEventArgs>(OnWindowClosing);
            }
        }

        private void OnWindowClosing(CancelEventArgs e)
        {

        }

        public DelegateCommand ExecuteWindowLoaded
        {
            get
            {
                return new DelegateCommand(OnWindowLoaded);
            }
        }

        /// <summary>
        /// Logon details are copied before the refresh starts, so the email and code are set while
        /// items load.
        /// </summary>
        private void OnWindowLoaded()
        {
            var t = CommonRegister.ComRegisterMgr.RetrieveLogonResult();
            if (t != null)
            {
                this.EMail = t.EMail;
                this.Code = t.Code;
            }
            OnRefresh();
        }

        public DelegateCommand ExecuteWindowUnloaded
        {
            get
            {
                return new DelegateCommand(OnWindowUnloaded);
            }
        }

        protected void OnWindowUnloaded()
        {
            
        }

        public DelegateCommand<object> ExecuteChangeAccount
        {
            get
            {
                return new DelegateCommand<object>(OnChangeAccount);
            }
        }

        protected void OnChangeAccount(object obj)
        {
            // The command parameter is expected to be the owning window; any other value skips the
            // close, but the account-change callback and reports still run.
            var window = obj as System.Windows.Window;
            if (window != null)
            {
                window.Close();
            }
            // The callback is read once into a local, so the null check and the call use the same
            // value.
            var action = ComRegisterHelper.ChangeAccountAction;
            if (action != null)
            {
                action();
            }
            GAManager.Instance.SendGAReportAsyn(GAction.Active_product, "ChangeAccount");
            GAManager.Instance.SendGAReportAsyn(GAction.Activate_popup, "AccountCenter");
        }

        public DelegateCommand<object> ExecuteBuyAgain
        {
            get
            {
                return new DelegateCommand<object>(OnBuyAgain);
            }
        }

        protected void OnBuyAgain(object obj)
        {
            // Parameters that are not a BuyItemInfo are ignored; the analytics label is the
            // product name stored under the "en" key.
            var info = obj as BuyItemInfo;
            if (info != null)
            {
                GAManager.Instance.SendGAReportAsyn(GAction.Buy_product,
                   (info.ProductInfo as ProductInfo).ProductName["en"].ToString());
                GAManager.Instance.SendGAReportAsyn(GAction.Buy_position, "AccountCenter");
                // The purchase link is built from the item's product ID and passed to JumpHelper
                // with a message resource.
                var uriString = CBSKeyMgr.Instance.Buykey(info.Pid);
                JumpHelper.Jump(Resources.Er_PurchaseProduct,
                    ProductLinkType.Activate_center_NoTranslation, uriString);
            }
        }

        public DelegateCommand ExecuteRefresh
        {
            get
            {
                return new DelegateCommand(OnRefresh);
            }
        }

        protected void OnRefresh()
        {
            // Reset happens on the calling thread before the task starts, so the list and count
            // begin from empty.
            BuyItems.Clear();
            ActivatedCount = 0;
            IsRequestingData = true;
            Task.Factory.StartNew(() =>
            {
                // The refresh result is kept to flag failure after the loop, while the current
                // permission list is still used to classify items.
                var isRefreshed = ProductPermissionInfoMgr.Instance.RefreshPermission();
                var prpivli = ProductPermissionInfoMgr.Instance.ProductPermissionInfos;
                foreach (var item in ProductInfoMgr.Instance.RecommendInfos)
                {
                    BuyItemInfo bii = null;
                    //create a BuyItemInfo
                    {
                        // Permission PIDs are strings; one that fails to parse becomes 0 and
                        // matches only an item with Pid 0. Find returns the first match, so with
                        // PIDs "12" and "012" both parsing to 12, the earlier one wins.
                        var p = prpivli.Find((p1) =>
                        {
                            int pid = 0;
                            int.TryParse(p1.PID, out pid);
                            return pid == item.Pid;
                        });
                        bii = new BuyItemInfo();
                        bii.ProductInfo = item;
                        // No matching permission leaves the item Inactivated; otherwise the item
                        // keeps the permission and its state follows Dates.IsValidTill.
                        if (p != null)
                        {
                            bii.ProductPermission = p;
                            if (Dates.IsValidTill(p))
                            {
                                bii.ItemActivatedState = ActivatedState.Expired;
                            }
                            else
                            {
                                ++ActivatedCount;
                                bii.ItemActivatedState = ActivatedState.Activated;
                            }
                        }
                        else
                        {
                            bii.ItemActivatedState = ActivatedState.Inactivated;
                        }
                    }
                    // BuyItems is bound to the view, so each item is added on the UI thread as it
                    // is built, filling the list progressively.
                    AlnoTra.Utils.ViewUtil.RunOnUIThread(() =>
                    {
                        BuyItems.Add(bii);
                        {
                            var viewSource = System.Windows.Data.CollectionViewSource.GetDefaultView(BuyItems);
                            viewSource.SortDescriptions.Add(new System.ComponentModel.SortDescription("ItemActivatedState",
                                System.ComponentModel.ListSortDirection.Ascending));
                        }
                    });
                }
                // Applied after the loop, this overrides any count accumulated while classifying
                // items.
                if (!isRefreshed)
                {
                    ActivatedCount = -1;
                }
            }).ContinueWith((p) =>
            {
                // The continuation runs once the task ends, whatever its outcome.
                IsRequestingData = false;
            
        });
        }

        /// <summary>
        /// Backing fields are set directly, so no change notifications are raised during
        /// construction.
        /// </summary>
        public AccountCenterVM()
        {
            _email = string.Empty;
            _code = string.Empty;
            _buyItems = new ObservableCollection<BuyItemInfo>();
        }
    }
}
