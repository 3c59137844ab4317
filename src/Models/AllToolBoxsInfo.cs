/*
 * Groups BaseItem entries under a CatType and a title. Only Title announces changes, so assigning
 * Type or a new Items list is not seen by bindings.
 */
using System.Collections.Generic;
using AlnoTra.Enum;
using AlnoTra.Helper;
using TS.MvvmLight;

namespace AlnoTra.Models
{
    public class AllToolBoxsInfo : BindBase
    {
        private CatType type;
        public CatType Type
        {
            get { return type; }
            set
            {
                type = value;
            }
        }
        private List<BaseItem> items;
        public List<BaseItem> Items
        {
            get { return items; }
            set
            {
                items = value;
            }
        }

        protected string _title;
        public string Title
        {
            get => _title;
            set
            {
                if (_title != value)
                {
                    _title = value;
                    RaisePropertyChanged("Title");

                }
            }
        }
        /// <summary>
        /// Raises a notification under the name "RaiseProductInfoChanged", not under "ProductInfo"
        /// as BaseItem's method of the same name does.
        /// </summary>
        public void RaiseProductInfoChanged()
        {
            RaisePropertyChanged("RaiseProductInfoChanged");
        }

        public AllToolBoxsInfo()
        {
            // Starts with an empty list, so Items stays non-null until a caller assigns null.
            items = new List<BaseItem>();
        }

    }
}
