/*
 * Adds a Data payload of type T to ResponseBase's status and message.
 */
namespace AlnoTra.Models
{
    public class ResponseDataBase<T> : ResponseBase
    {
        private T data;

        public T Data
        {
            get { return data; }
            set
            {
                data = value;
            }
        }
    }
}
