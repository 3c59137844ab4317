/*
 * Internal container pairing a version string with a list of ProductInfo. Nothing here checks the
 * string against the list, and data stays null until assigned.
 */
using System.Collections.Generic;

namespace AlnoTra.Models
{
    class RecommendInfoConfig
    {
        string _version;
        List<ProductInfo> _infos;

        public string version
        {
            get
            {
                return _version;
            }

            set
            {
                _version = value;
            }
        }

        public List<ProductInfo> data
        {
            get
            {
                return _infos;
            }

            set
            {
                _infos = value;
            }
        }
    }
}
