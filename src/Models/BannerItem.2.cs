/*
 * Holds one advertising banner read through Newtonsoft.Json. The image and jump links come from
 * the banner_url and jump_url keys instead of from their property names.
 */
using Newtonsoft.Json;

namespace AlnoTra.Models
{
    public class BannerItem
    {
        private string _imageUrl;

        private string _aDUrl;

        private string _loadFn;

        private int _sort;

        [JsonProperty(PropertyName = "banner_url")]
        public string ImageUrl
        {
            get => _imageUrl;
            set => _imageUrl = value;
        }

        [JsonProperty(PropertyName = "jump_url")]
        public string ADUrl
        {
            get => _aDUrl;
            set => _aDUrl = value;
        }

        public string LoadFn
        {
            get => _loadFn;
            set => _loadFn = value;
        }

        /// <summary>
        /// This property and LoadFn have no JsonProperty attribute, so they bind to JSON keys that
        /// match their own names.
        /// </summary>
        public int sort { get => _sort; set => _sort = value; }

    }
}
