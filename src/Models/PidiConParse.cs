/*
 * Internal pair of an int pid and an icon string, used as the element type of iConInfoConfig's
 * data list. Both stay at their defaults until set.
 */
namespace AlnoTra.Models
{
    class PidiConParse
    {
        private int pid;
        private string icon;

        public int Pid
        {
            get
            {
                return pid;
            }

            set
            {
                pid = value;
            }
        }

        public string iCon
        {
            get
            {
                return icon;
            }

            set
            {
                icon = value;
            }
        }
    }
}
