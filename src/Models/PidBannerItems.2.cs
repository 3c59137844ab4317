/*
 * Pairs a product id with its list of banners in two shapes. PidBannerItems is filled from JSON
 * that holds the list under the "fields" key. NewBannerItems has no attributes, so its list binds
 * under BannerItems, and its two-argument constructor builds one directly.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace AlnoTra.Models
{
    public class PidBannerItems
    {
        private int _pid;

        private List<BannerItem> _bannerItems;

        public int Pid { get => _pid; set => _pid = value; }

        [JsonProperty(PropertyName = "fields")]
        public List<BannerItem> BannerItems { get => _bannerItems; set => _bannerItems = value; }
    }

    public class NewBannerItems
    {
        private int _pid;

        private List<BannerItem> _bannerItems;

        /// <summary>
        /// This parameterless constructor lets a serializer create the object before it sets the
        /// properties.
        /// </summary>
        public NewBannerItems() : base() { }

        public NewBannerItems(int pid, List<BannerItem> bannerItems)
        {
            this.Pid = pid;
            this.BannerItems = bannerItems;
        }

        public int Pid { get => _pid; set => _pid = value; }
        public List<BannerItem> BannerItems { get => _bannerItems; set => _bannerItems = value; }
    }
}
