/*
 * Supplies banner entries for products, starting from a built-in default and later swapping in
 * data fetched from a remote banner service. The singleton is created eagerly, and its constructor
 * fills the default entry before any caller can ask for banners. InitRemote runs the fetch on a
 * task, and BannerInitDoned is raised on that worker thread only when IsSuccessGetRemoteData is
 * true. GetBannerItems keeps returning the default until AddBannerItem sets _isSuccess, and each
 * miss on a pid starts another fetch.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TSCommon;
using AlnoTra.Enum;
using AlnoTra.Helpers;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    partial class BannerMgr
    {
        /// <summary>
        /// Fallback entry holding the single banner built by InitLocal; GetDefultBanner and every
        /// fallback branch of GetBannerItems return its list.
        /// </summary>
        protected NewBannerItems _defaltItem;
        protected List<NewBannerItems> _newBanItemsList;
        private Dictionary<string, string> _localImages;
        private static BannerMgr _instance = new BannerMgr();
        public static BannerMgr Instance { get => _instance; }
        public EventHandler BannerInitDoned;

        protected BannerMgr()
        {
            _defaltItem = new NewBannerItems();
            _newBanItemsList = new List<NewBannerItems>();
            _localImages = new Dictionary<string, string>();
            _remoteImages = new List<string>();
            InitLocal();
        }

        protected void InitLocal()
        {
            _defaltItem.BannerItems = new List<BannerItem>();
            BannerItem banItem = new BannerItem();
            banItem.LoadFn = CommConfig.Banner;
            banItem.ADUrl = CommConfig.ProductLink.GetLink(ProductLinkType.SubProduct, "ultdata-ios");
            _defaltItem.BannerItems.Add(banItem);
        }

        public void InitRemote()
        {
            Task.Factory.StartNew(new Action(OnTimerTick));
        }

        private List<string> _remoteImages;
        /// <summary>
        /// Set only by AddBannerItem, and it is this flag, not IsSuccessGetRemoteData, that
        /// GetBannerItems checks; IsSuccessGetRemoteData only decides whether the event is raised.
        /// </summary>
        private bool _isSuccess = false;
        public bool IsSuccessGetRemoteData { get; private set; }

        private void OnTimerTick()
        {
            LoadDataFromRemote();
            if (IsSuccessGetRemoteData)
            {
                // The handler is copied to a local first, so a handler removed on another thread
                // between the null check and the call cannot turn into a null invocation.
                EventHandler eventHandler = BannerInitDoned;
                if (eventHandler != null)
                {
                    eventHandler(this, new EventArgs());
                }
            }
        }

        protected string BannerUrl(int pid)
        {
            DateTime dateTimeFromParam = DateTime.Now;
            // Milliseconds from the Unix epoch to the local clock time (DateTime.Now, not UTC),
            // with the fractional part dropped by the cast.
            ulong timestampFromStr = (ulong)(dateTimeFromParam - new DateTime(1970, 1, 1)).TotalMilliseconds;
            // The hash covers pid and timestamp in the exact form "pid=...&v=...", lower-cased,
            // and goes in the query as t; the same timestamp is sent as the channel value.
            string arg = EncryptHelper.GetMd5($"pid={pid}&v={timestampFromStr}").ToLower();
            string bannerUrl = $"{CommConfig.Banner}?pid={pid}&channel={timestampFromStr}&t={arg}&email=1&campaign=banner";
            LogHelper.WriteLog($"banner BannerUrl{bannerUrl}");
            return bannerUrl;
        }
        private void AddBannerItem(List<BannerItem> responseData)
        {
            // Each response is stored under offcial_site_pid; since Find returns the first match,
            // a later entry with the same pid is never returned.
            NewBannerItems items = new NewBannerItems(CommConfig.ProductLink.offcial_site_pid, responseData);
            _newBanItemsList.Add(items);
            _isSuccess = true;
        }
        public List<BannerItem> GetBannerItems(int pid)
        {
            NewBannerItems currBanItems = _defaltItem;
            if (_isSuccess)
            {
                // If the pid has no entry, the default is returned and InitRemote is called, so
                // every such call starts another background fetch.
                currBanItems = _newBanItemsList.Find(p => p.Pid == pid);
                if (currBanItems == null)
                {
                    currBanItems = _defaltItem;
                    InitRemote();
                }
                else
                {
                    // When the requested pid is found, the list returned is the offcial_site_pid
                    // entry's, not the matched one's; for example, pid 7 found but the official
                    // entry empty gives the default list.
                    int mainPid = CommConfig.ProductLink.offcial_site_pid;
                    currBanItems = _newBanItemsList.Find(p => p.Pid == mainPid);
                    if (currBanItems == null)
                    {
                        currBanItems = _defaltItem;
                    }
                    else if (currBanItems.BannerItems.Count == 0)
                    {
                        currBanItems = _defaltItem;
                    }
                }
            }
            if (currBanItems == null)
            {
                currBanItems = _defaltItem;
            }
            return currBanItems.BannerItems;
        }

        public List<BannerItem> GetDefultBanner()
        {
            var currBanItems = _defaltItem;
            return currBanItems.BannerItems;
        }

    }
}
