/*
 * Adds a string Data payload to ResponseBase's status and message.
 */
namespace AlnoTra.Models
{
    public class ResponseData : ResponseBase
    {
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
