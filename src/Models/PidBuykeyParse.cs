/*
 * Plain record pairing a product Pid with its BuyAgainKey string, used as the element type of
 * BuykeyInfoConfig.data. Both properties pass straight through to fields with no checks, so Pid
 * defaults to 0 and BuyAgainKey to null.
 */
using AlnoTra.Models;

namespace AlnoTra.Models
{
    /// <summary>
    /// 解析Buy again key地址
    /// </summary>
    class PidBuykeyParse 
    {
        private int pid;
        private string buyAgainKey;

        public int Pid
        {
            get
            {
                return this.pid;
            }
            set
            {
                this.pid = value;
            }
        }

        public string BuyAgainKey
        {
            get
            {
                return this.buyAgainKey;
            }
            set
            {
                this.buyAgainKey = value;
            }
        }
    }
}
