/*
 * Groups BaseItem entries under a category type and a title, where only Title raises a change
 * notification.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TS.MvvmLight;
using AlnoTra.Enum;

namespace AlnoTra.Models
{
    public class AllToolBoxsInfo : BindBase
    {
        public CatType Type { get; set; }
        public List<BaseItem> Items { get; set; }

        protected string _title;

        public string Title
        {
            get { return _title; }
            set
            {
                if (!Equals(_title, value))
                {
                    _title = value;
                    RaisePropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Raises a ProductInfo notification without changing any value held here.
        /// </summary>
        public void RaiseProductInfoChanged()
        {
            RaisePropertyChanged("ProductInfo");
        }

        public AllToolBoxsInfo()
        {
            // Starts Items as an empty list so callers can add to it at once.
            Items = new List<BaseItem>();
        }
    }
}
