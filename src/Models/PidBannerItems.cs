/*
 * Pairs a pid with its BannerItem list. Json.NET fills the list from the key fields, while Pid
 * binds by its own name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace AlnoTra.Models
{
    public class PidBannerItems
    {
        int _pid;
        List<BannerItem> _bannerItems;

        public int Pid
        {
            get
            {
                return _pid;
            }

            set
            {
                _pid = value;
            }
        }

        /// <summary>
        /// A payload without the fields key leaves BannerItems null, not empty.
        /// </summary>
        [JsonProperty(PropertyName = "fields")]
        public List<BannerItem> BannerItems
        {
            get
            {
                return _bannerItems;
            }

            set
            {
                _bannerItems = value;
            }
        }
    }
}
