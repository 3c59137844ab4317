/*
 * Gives each product item a state and download info that are shared by Pid rather than held per
 * instance. State lives in a static concurrent dictionary and DownloadInfo in a static dictionary,
 * both keyed by ProductInfo.Pid, so every item for the same product sees the same values. Each
 * instance registers itself weakly in a static list, so that a State change can notify every live
 * item with that Pid. ProductInfo must be set before Pid, State or DownloadInfo is read.
 */
using System.Collections.Concurrent;
using System.Windows;
using AlnoTra.Enum;
using AlnoTra.Helper;
using TS.MvvmLight;
using System.Collections.Generic;
using System;

namespace AlnoTra.Models
{
    public class BaseItem : BindBase
    {
        protected ItemState _state;

        public int Pid => ProductInfo.Pid;

        public ItemState State
        {
            get
            {
                // Reading an unknown Pid stores None for it, so even a read adds an entry to the
                // shared dictionary.
                if (!_itemStates.ContainsKey(Pid))
                {
                    _itemStates[Pid] = ItemState.None;
                }

                return _itemStates[Pid];
            }
            set
            {
                // Equal values return early without notifying. An absent key always falls through,
                // so a first set to None still notifies.
                if (_itemStates.ContainsKey(Pid) && _itemStates[Pid] == value)
                {
                    return;
                }

                _itemStates[Pid] = value;
                // Example: two live items have Pid 5. Setting State on either one raises "State"
                // on both, while items with other Pids are untouched.
                foreach (var reference in _items)
                {
                    if (reference.TryGetTarget(out BaseItem item) && item.Pid == Pid)
                    {
                        item.RaisePropertyChanged("State");
                    }
                }
            }
        }

        protected ProductInfo _productInfo;
        public ProductInfo ProductInfo
        {
            get => _productInfo;
            set
            {
                if (_productInfo != value)
                {
                    _productInfo = value;
                    RaisePropertyChanged("ProductInfo");
                }
            }
        }
        public void RaiseProductInfoChanged()
        {
            RaisePropertyChanged("ProductInfo");
        }

        protected DownloadingInfo _downloadInfo;
        internal BaseItem()
        {
            // Every instance is listed weakly, so an item no longer in use can be collected; the
            // entries of collected items are dropped here.
            _items.RemoveAll(reference => !reference.TryGetTarget(out _));
            _items.Add(new WeakReference<BaseItem>(this));
        }
        public DownloadingInfo DownloadInfo
        {
            get 
            {
                if (_downloadInfo == null)
                {
                    // The shared entry for this Pid is looked up once per instance and then
                    // cached. This first fill raises no notification.
                    _downloadInfo = MatchDownloadInfo(this);
                    
                }
                return _downloadInfo;
            }
            set
            {
                if (_downloadInfo != value)
                {
                    _downloadInfo = value;
                    RaisePropertyChanged("DownloadInfo");
                }
            }
        }

        protected static Dictionary<int, DownloadingInfo> _downloadinfos;

        protected static DownloadingInfo MatchDownloadInfo(BaseItem item)
        {
            if (!_downloadinfos.ContainsKey(item.Pid))
            {
                var info = new DownloadingInfo();
                _downloadinfos[item.Pid] = info;
                return info;
            }

            return _downloadinfos[item.Pid];
        }

        protected static List<WeakReference<BaseItem>> _items;

        protected static ConcurrentDictionary<int, ItemState> _itemStates;
        static BaseItem()
        {
            _items = new List<WeakReference<BaseItem>>();
            _downloadinfos = new Dictionary<int, DownloadingInfo>();
            _itemStates = new ConcurrentDictionary<int, ItemState>();
        }
    }
}
