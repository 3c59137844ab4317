namespace AlnoTra.Models
{
    /// <summary>
    /// iCon is lowercase-led to match the incoming key name; renaming it breaks binding.
    /// </summary>
    class PidiConParse
    {
        private int pid;
        private string iCon1;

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
                return iCon1;
            }

            set
            {
                iCon1 = value;
            }
        }
    }
}
