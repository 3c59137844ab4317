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
            IOHelper.WriteFile(path, JsonConvert.SerializeObject(value));
        }
    }
}
