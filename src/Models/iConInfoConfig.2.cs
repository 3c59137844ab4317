/*
 * Root of the icon config. It binds the JSON keys version and data to a version string and a list
 * of PidiConParse.
 */
using System.Collections.Generic;

namespace AlnoTra.Models
{
    internal class iConInfoConfig
    {
        private string _version;
        private List<PidiConParse> _data;

        public string version { get => _version; set => _version = value; }
        public List<PidiConParse> data { get => _data; set => _data = value; }
    }
}
