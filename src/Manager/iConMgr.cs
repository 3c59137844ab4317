/*
 * Loads an embedded JSON resource once per process, through the static constructor, into a
 * dictionary that maps integer pids to icon path strings. It then answers lookups against that
 * dictionary, returning an empty string for any pid it does not know.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Reflection;
using AlnoTra.Models;
using AlnoTra.Helpers;
using System.IO;

namespace AlnoTra.Manager
{
    class iConMgr
    {
        private static iConMgr _instance;

        Dictionary<int, string> _iconDic;

        public static iConMgr Instance => _instance;

        static iConMgr()
        {
                _instance = new iConMgr();
        }

        protected iConMgr()
        {
            _iconDic = new Dictionary<int, string>();
            Init();
        }

        protected void Init()
        {
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(VersionConfig.getConfigPath(Constants.IConInfo)))
            using (StreamReader r = new StreamReader(s, System.Text.Encoding.UTF8))
            {
                JsonSerializer js = new JsonSerializer();

                var reader = new JsonTextReader(r);
                iConInfoConfig config = js.Deserialize<iConInfoConfig>(reader);

                if (config != null)
                {
                    foreach (var t in config.data)
                    {
                        // Assigns through the indexer rather than Add, so a repeated Pid keeps its
                        // last entry instead of throwing.
                        _iconDic[t.Pid] = t.iCon;
                    }
                }
            }

        }

        public string IConPath(int pid)
        {
            if (_iconDic.ContainsKey(pid))
            {
                return _iconDic[pid];
            }
            // Unknown pids get an empty string, not null, so callers must test for emptiness
            // rather than null.
            return string.Empty;
        }
    }
}
