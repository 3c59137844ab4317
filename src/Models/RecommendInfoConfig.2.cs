/*
 * Root of the recommendation config. It binds the JSON keys version and data to a version string
 * and a list of ProductInfo.
 */
using System.Collections.Generic;

namespace AlnoTra.Models
{
    internal class RecommendInfoConfig
    {
        private string _version;
        private List<ProductInfo> _data;

        public string version { get => _version; set => _version = value; }
        public List<ProductInfo> data { get => _data; set => _data = value; }
    }
}
