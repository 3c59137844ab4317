/*
 * Builds a pid-to-key table once, from the embedded resource
 * AlnoTra.Resources.Config.BuyKeys.json, when the eagerly created singleton is constructed, and
 * answers lookups by pid from that table afterwards.
 */
using log4net;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    class CBSKeyMgr
    {
        private static CBSKeyMgr _instance = new CBSKeyMgr();
        public static CBSKeyMgr Instance { get => _instance; }
        private Dictionary<int, string> _keyDic;
        protected CBSKeyMgr()
        {
            _keyDic = new Dictionary<int, string>();
            Init();
        }
        protected void Init()
        {
            string assemblyLocalPath = "AlnoTra.Resources.Config.BuyKeys.json";
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyLocalPath))
            {
                using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    JsonReader reader = new JsonTextReader(sr);
                    BuykeyInfoConfig infos = serializer.Deserialize<BuykeyInfoConfig>(reader);
                    // A null result, as from an empty resource, leaves the table empty, so every
                    // later lookup returns string.Empty.
                    if (infos != null)
                    {
                        foreach (var item in infos.Data)
                        {
                            // Indexer assignment rather than Add, so a pid listed twice keeps its
                            // last BuyAgainKey instead of throwing.
                            _keyDic[item.Pid] = item.BuyAgainKey;
                        }
                    }
                }
            }
        }

        public string Buykey(int pid)
        {
            if (_keyDic.ContainsKey(pid))
            {
                return _keyDic[pid];
            }
            // A pid absent from the resource yields string.Empty rather than an exception.
            return string.Empty;
        }
    }
}
