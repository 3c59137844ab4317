/*
 * Pairs an integer Pid with a BuyAgainKey string, with no validation, matching the entry type of
 * BuykeyInfoConfig.Data.
 */
namespace AlnoTra.Models
{
    internal class PidBuykeyParse
    {
        int pid;

        public int Pid
        {
            get { return pid; }
            set { pid = value; }
        }
        string buyAgainkey;

        public string BuyAgainKey
        {
            get { return buyAgainkey; }
            set { buyAgainkey = value; }
        }


    }
}
