/*
 * Carries a status code and a message as plain properties. ResponseData and ResponseDataBase<T>
 * derive from it and add a Data payload.
 */
namespace AlnoTra.Models
{
    public class ResponseBase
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
    }
}
