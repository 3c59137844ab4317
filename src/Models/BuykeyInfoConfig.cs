/*
 * Versioned configuration holding a list of Pid to buy-again key entries, with lowercase property
 * names version and data. It is a plain mutable container, so data stays null until assigned.
 */
using System.Collections.Generic;

namespace AlnoTra.Models
{
    class BuykeyInfoConfig
    {
        private string _version;
        private List<PidBuykeyParse> _data;

        /// <summary>
        /// json文件版本
        /// </summary>
        public string version
        {
            get { return this._version; }
            set { this._version = value; }
        }

        /// <summary>
        /// Buykey信息集合
        /// </summary>
        public List<PidBuykeyParse> data
        {
            get { return this._data; }
            set { this._data = value; }
        }

    }
}
