/*
 * Maps one JSON entry that pairs a product id with an icon path read from the "iCon" key.
 */
using Newtonsoft.Json;

namespace AlnoTra.Models
{
    internal class PidiConParse
    {
        private int _pid;
        private string _iCon;

        public int Pid { get => _pid; set => _pid = value; }

        [JsonProperty(PropertyName = "iCon")]
        public string IconPath { get => _iCon; set => _iCon = value; }
    }
}
