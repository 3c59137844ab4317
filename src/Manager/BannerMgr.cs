/*
 * Supplies banner entries, each a link plus an image file, for a product id, starting from a
 * built-in default and later swapping in a list fetched over HTTP. InitRemote runs
 * LoadDataFromRemote on a background task, which fetches the list for one fixed product id,
 * downloads or reuses cached image files and rewrites each item's LoadFn to its local path.
 * GetBannerItems reads the shared list and the _isSuccess flag that this fetch sets, and
 * BannerInitDoned is raised only after a fully successful fetch.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using AlnoTra.Helpers;
using AlnoTra.Models;

using TSCommon;

namespace AlnoTra.Manager
{
    internal class BannerMgr
    {
        /// <summary>
        /// Created eagerly, so the default banner built in the constructor is available before any
        /// remote call is made.
        /// </summary>
        static BannerMgr _instance = new BannerMgr();

        public bool IsSuccessGetRemoteData { get; private set; } = false;

        public static BannerMgr Instance => _instance;

        protected NewBannerItems _defaltItem;
        protected List<NewBannerItems> _newBanItemsList;
        private Dictionary<string, string> _localImages;
        public EventHandler BannerInitDoned;
        private List<string> _remoteImages;
        /// <summary>
        /// Set only inside the HTTP success callback and checked by GetBannerItems; while false,
        /// callers get the default list.
        /// </summary>
        private bool _isSuccess = false;

        protected BannerMgr()
        {
            _defaltItem = new NewBannerItems();
            _newBanItemsList = new List<NewBannerItems>();
            _localImages = new Dictionary<string, string>();

            _remoteImages = new List<string>();

            InitLocal();
        }

        /// <summary>
        /// Builds a one-item default list whose link is the product's purchase page and whose image
        /// is the file name b0.png.
        /// </summary>
        protected void InitLocal()
        {
            BannerItem item = new BannerItem();
            _defaltItem.BannerItems = new List<BannerItem>();
            item.ADUrl = ProductUtility.GetProductLink(Product.CUEFONE_WIN, ProductLinkType.PURCHASE_PAGE, ClientSource.Embedded);
            item.LoadFn = "b0.png";
            _defaltItem.BannerItems.Add(item);
        }

        public void InitRemote()
        {
            // Returns at once; the work runs on the thread pool, and completion is reported only
            // through BannerInitDoned.
            Task.Factory.StartNew(InitRequest);
        }

        protected void LoadDataFromRemote()
        {
            int pid = (int)Product.CUEFONE_WIN;

            // The list is requested at most once per process for this pid; on later calls the
            // request is skipped and the earlier _isSuccess value decides whether images are
            // refreshed.
            if (_newBanItemsList.Find(p => p.Pid == pid) == null)
            {
                _isSuccess = false;
                IsSuccessGetRemoteData = false;

                // Get returns the HTTP status; anything other than 200 returns here with both
                // flags left false.
                if (HttpClientHelper.Get<List<BannerItem>>(BannerUrl(pid), null,
                responseData =>
                {
                    _newBanItemsList.Add(new NewBannerItems(pid, responseData));
                    _isSuccess = true;
                }, null, false) != 200)
                {
                    return;
                }
            }

            if (_isSuccess == false) return;

            // Collects the image URLs of this pid's items into _remoteImages, skipping URLs
            // already present.
            foreach (var item in _newBanItemsList)
            {
                foreach (var b in item.BannerItems)
                {
                    if (_remoteImages.Contains(b.ImageUrl)) continue;
                    if (item.Pid != pid) continue;
                    _remoteImages.Add(b.ImageUrl);
                }
            }

            List<string> diffBanner = new List<string>(_remoteImages);

            foreach (var imageUrl in diffBanner)
            {
                long remoteSize = HttpClientHelper.GetRemoteFileSize(imageUrl);

                // A size of 0 is treated as unavailable, so that image is neither downloaded nor
                // mapped.
                if (remoteSize == 0) continue;

                string fileName = Path.GetFileName(imageUrl);

                string destination = Path.Combine(AppConfigUtility.BannerCachePath, fileName);

                FileInfo localFileInfo = new FileInfo(destination);

                // A cached file is reused when its byte length matches, e.g. remote 2048 and local
                // 2048 means no download.
                if (File.Exists(destination) && localFileInfo.Length == remoteSize)
                {
                    _localImages[imageUrl] = destination;
                    continue;
                }

                if (HttpClientHelper.DownloadFile(imageUrl, destination))
                {
                    _localImages[imageUrl] = destination;
                }
            }

            // Items whose image was not cached keep the LoadFn value from the response.
            foreach (var newBannerItems in _newBanItemsList)
            {
                foreach (var b in newBannerItems.BannerItems)
                {
                    if (!_localImages.ContainsKey(b.ImageUrl)) continue;

                    b.LoadFn = _localImages[b.ImageUrl];
                }
            }

            IsSuccessGetRemoteData = true;
        }

        protected string BannerUrl(int pid)
        {
            // Milliseconds since 1970, computed from local time rather than UTC.
            ulong ts = (ulong)(DateTime.Now - new DateTime(1970, 1, 1)).TotalMilliseconds;

            // Hash of pid, timestamp and a fixed suffix, sent as the t query parameter.
            string md5 = HashHelper.GetHash($"{pid}_{ts}_Talveno");

            string url = $"{ConfigHelper.GetAppConfig("BannerURL", "https://galtanix.com/web/api/web/version/generalBanner2")}?id={pid}&ts={ts}&t={md5}";

            LogHelper.WriteLog("Init banner resource:" + url);

            return url;
        }

        public List<BannerItem> GetBannerItems(int pid)
        {
            NewBannerItems items = _defaltItem;

            if (_isSuccess)
            {
                items = _newBanItemsList.Find(p => p.Pid == pid);

                if (items == null)
                {
                    items = _defaltItem;

                    InitRemote();
                }
                else
                {
                    // When the requested pid is found, the fixed product id's list is returned
                    // instead, falling back to the default if that list is missing or empty.
                    int mainPid = (int)Product.CUEFONE_WIN;

                    items = _newBanItemsList.Find(p => p.Pid == mainPid);
                    if (items == null)
                    {
                        items = _defaltItem;
                    }else if (items.BannerItems.Count == 0)
                    {
                        items = _defaltItem;
                    }
                }
            }

            if (items == null)
            {
                items = _defaltItem;
            }

            return items.BannerItems;
        }

        public List<BannerItem> GetDefultBanner()
        {
            return _defaltItem.BannerItems;
        }

        private void InitRequest()
        {
            LoadDataFromRemote();

            if (IsSuccessGetRemoteData == false) return;

            // Raised on the background thread, so UI handlers must marshal to their own thread.
            BannerInitDoned?.Invoke(this, new EventArgs());
        }
    }
}
