/*
 * Reply shapes that share a status code and a message: ResponseDataBase<T> adds a payload of any
 * type T, and ResponseData adds a string payload.
 */
namespace AlnoTra.Models
{
    public class ResponseBase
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
    }
    /// <summary>
    /// Data holds default(T) until set, for example null for reference types or 0 for int.
    /// </summary>
    public class ResponseDataBase<T> : ResponseBase
    {
        private T _data;
        public T Data
        {
            get { return _data; }
            set { _data = value; }
        }
    }
    public class ResponseData : ResponseBase
    {
        private string _data;
        public string Data
        {
            get { return _data; }
            set { _data = value; }
        }
    }
}
