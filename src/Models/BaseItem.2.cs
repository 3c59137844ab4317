/*
 * Tracks products for the UI, keying shared data by product id: every item with the same Pid sees
 * one ItemState and one DownloadingInfo. Three static collections hold these per-Pid entries and a
 * weak list of every constructed item. Setting State on any item writes the shared entry and
 * raises State on each live item with that Pid, so every bound view of that product updates
 * together. ProductInfo must be set before Pid, State or DownloadInfo is read, because Pid reads
 * through it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml.Serialization;
using TS.MvvmLight;
using AlnoTra.Enum;

namespace AlnoTra.Models
{
    public class BaseItem : BindBase
    {
        protected ItemState _state;

        protected ProductInfo _productInfo;

        public int Pid
        {
            get { return ProductInfo.Pid; }
        }

        public ItemState State
        {
            get
            {
                 
                // An unknown Pid is stored as None on its first read, so a later set to None
                // counts as no change and notifies nobody.
                if(_itemStates.ContainsKey(Pid))
                {
                    return _itemStates[Pid];
                }
                else
                {
                    _itemStates[Pid] = ItemState.None;
                    return ItemState.None;
                }
                 
            }
            set
            {
                if (_itemStates.ContainsKey(Pid))
                {
                    if(_itemStates[Pid] != value)
                    {
                        _itemStates[Pid] = value;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    _itemStates[Pid] = value;
                }

                // Example: two live items have Pid 5; setting a new State on one raises State on
                // both, while items with other Pids are skipped.
                foreach (var reference in _items)
                {
                    if(reference.TryGetTarget(out BaseItem item) && item.Pid == Pid)
                    {
                        item.RaisePropertyChanged("State");
                    }
                }
                 
            }
        }

        public ProductInfo ProductInfo
        {
            get { return _productInfo; }
            set
            {
                if (_productInfo == value)
                {
                    return;
                }
                _productInfo = value;
                RaisePropertyChanged("ProductInfo");
            }
        }

        /// <summary>
        /// Raises ProductInfo without replacing the reference.
        /// </summary>
        public void RaiseProductInfoChanged()
        {
            RaisePropertyChanged("ProductInfo");
        }

        /// <summary>
        /// Every item is listed weakly, so an item no longer in use can be collected; the entries
        /// of collected items are dropped here.
        /// </summary>
        internal BaseItem()
        {
            _items.RemoveAll(reference => !reference.TryGetTarget(out _));
            _items.Add(new WeakReference<BaseItem>(this));
        }



        protected DownloadingInfo _downloadInfo;


        protected static Dictionary<int, DownloadingInfo> _downloadinfos;

        protected static List<WeakReference<BaseItem>> _items;

        protected static ConcurrentDictionary<int, ItemState> _itemStates;

        public DownloadingInfo DownloadInfo
        {
            get
            {
                // The first read caches the shared per-Pid DownloadingInfo; a later set replaces
                // only this item's reference, not the shared entry.
                if (_downloadInfo == null)
                {
                    _downloadInfo = MatchDownloadInfo(this);
                }
                
                return _downloadInfo;
            }
            set
            {
                if (_downloadInfo == value)
                {
                    return;
                }
                _downloadInfo = value;
                RaisePropertyChanged("DownloadInfo");
            }
        }

        static BaseItem()
        {
            _downloadinfos = new Dictionary<int, DownloadingInfo>();
            _items = new List<WeakReference<BaseItem>>();
            _itemStates = new ConcurrentDictionary<int, ItemState>();
           
        }


        protected static DownloadingInfo  MatchDownloadInfo(BaseItem item)
        {
            // Creates an empty DownloadingInfo the first time a Pid is seen, so every later match
            // for that Pid gets the same instance.
            if (!_downloadinfos.ContainsKey(item.Pid))
            {
                DownloadingInfo info = new DownloadingInfo();
                _downloadinfos[item.Pid] = info;
            }
            return _downloadinfos[item.Pid];
        }
    }
}
