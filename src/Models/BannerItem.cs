/*
 * Holds one banner: an image address, a jump address, a LoadFn string and an int sort value, as
 * plain properties with no checks. Json.NET maps two of them to keys whose names differ from the
 * property names.
 */
using Newtonsoft.Json;

namespace AlnoTra.Models
{
    public class BannerItem
    {
        private string imageUrl;
        private string aDUrl;

        private string loadFn;
        private int _sort;

        /// <summary>
        /// Json.NET reads this from banner_url and ADUrl from jump_url, while LoadFn and sort bind
        /// by their own names.
        /// </summary>
        [JsonProperty(PropertyName = "banner_url")]
        public string ImageUrl
        {
            get
            {
                return imageUrl;
            }

            set
            {
                imageUrl = value;
            }
        }

        [JsonProperty(PropertyName = "jump_url")]
        public string ADUrl
        {
            get
            {
                return aDUrl;
            }

            set
            {
                aDUrl = value;
            }
        }

        public string LoadFn
        {
            get
            {
                return loadFn;
            }

            set
            {
                loadFn = value;
            }
        }

        public int sort
        {
            get
            {
                return _sort;
            }

            set
            {
                _sort = value;
            }
        }
    }
}
