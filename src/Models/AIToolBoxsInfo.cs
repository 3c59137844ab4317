/*
 * Holds one tool entry's category, name and website as plain properties. No setter calls
 * RaisePropertyChanged, so a value changed after a view binds is not announced to it.
 */
using System.ComponentModel;
using AlnoTra.Enum;
using AlnoTra.Helper;
using TS.MvvmLight;

namespace AlnoTra.Models
{
    public class AIToolBoxsInfo : BindBase
    {
        private string category;
        public string Category
        {
            get { return category; }
            set
            {
                category = value;
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {               
                name = value;
            }         
        }

        private string website;

        public string Website
        {
            get { return website; }
            set { website = value; }
        }
    }
}
