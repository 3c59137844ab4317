using System.Security.Cryptography;
using System.Text;

namespace AlnoTra.Helpers
{
    internal static class HashHelper
    {
        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 text, as the request signatures use it.
        /// </summary>
        internal static string GetHash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder builder = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }
    }
}
