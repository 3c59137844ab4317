/*
 * Pairs a pid with a list of BannerItem entries and carries no Json.NET key mapping.
 */
using System.Collections.Generic;

namespace AlnoTra.Models
{
    public class NewBannerItems
    {
       int _pid;
        List<BannerItem> _bannerItems;


        public NewBannerItems()
        {
        }

        /// <summary>
        /// Stores the list reference as given, so later edits to the caller's list appear here. The
        /// parameterless constructor leaves BannerItems null.
        /// </summary>
        public NewBannerItems(int pid, List<BannerItem> bannerItems)
        {
            Pid = pid;
            BannerItems = bannerItems;
        }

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
