/*
 * Holds one AI tool entry as three plain strings: category, name and website.
 */
using System.Xml.Serialization;
using TS.MvvmLight;

namespace AlnoTra.Models
{
    public class AIToolBoxsInfo : BindBase
    {
        public string Category { get; set; }
        public string Name { get; set; }
        public string Website { get; set; }
    }
}
