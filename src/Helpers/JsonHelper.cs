using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace AlnoTra.Helpers
{
    internal static class JsonHelper
    {
        /// <summary>
        /// Writes the value as JSON to the file, creating its folder.
        /// </summary>
        internal static void WriteJsonToFile(object value, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonConvert.SerializeObject(value), Encoding.UTF8);
        }
    }
}
