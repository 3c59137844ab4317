/*
 * Carries a status, a message and string data as plain properties. It matches ResponseData's
 * members without deriving from ResponseBase, so it can't be used where a ResponseBase is
 * expected.
 */
namespace AlnoTra.Models
{
    public class KitURLInfo
    {
        private int status;
        public int Status
        {
            get { return status; }
            set
            {
                status = value;
            }
        }
        private string msg;
        public string Msg
        {
            get { return msg; }
            set
            {
                msg = value;
            }
        }
        private string data;
        public string Data
        {
            get { return data; }
            set
            {
                data = value;
            }
        }
    }
}
