/*
 * Plain container for a version string and a list of PidBuykeyParse entries; both are settable and
 * stay null until assigned.
 */
using System.Collections.Generic;

namespace AlnoTra.Models
{
    internal class BuykeyInfoConfig
    {
        string _version;

        public string version
        {
            get { return _version; }
            set { _version = value; }
        }
        List<PidBuykeyParse> _data;

        public List<PidBuykeyParse> Data
        {
            get { return _data; }
            set { _data = value; }
        }

    }
}
