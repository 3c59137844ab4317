/*
 * Carries a status code, a message and a string payload as plain settable properties, with no
 * change notification, unlike the bindable models.
 */
namespace AlnoTra.Models
{
    public class KitURLInfo
    {
        private int _status;

        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }

        private string _msg;

        public string Msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        private string _data;

        public string Data
        {
            get { return _data; }
            set { _data = value; }
        }
    }
}
