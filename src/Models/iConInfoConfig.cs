/*
 * Internal container pairing a version string with a list of PidiConParse pid-and-icon entries.
 * The data list stays null until assigned, and the version is not checked against the list.
 */
using System.Collections.Generic;

namespace AlnoTra.Models
{
    class iConInfoConfig
    {
        string _version;
        List<PidiConParse> _infos;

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

        public List<PidiConParse> data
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
