/*
 * Maps integer pid values to icon path strings, loaded once from the embedded resource
 * "iConInfoConfig.json" when the shared instance is constructed. Instance always returns that one
 * object, and IConPath looks paths up from the map.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    class iConMgr
    {
        #region Singleton

        private static iConMgr _instance = new iConMgr();

        public static iConMgr Instance
        {
            get { return _instance; }
        }

        #endregion

        private Dictionary<int, string> _iconDic;

        protected iConMgr()
        {
            _iconDic = new Dictionary<int, string>();
            Init();
        }

        protected void Init()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("iConInfoConfig.json"))
            {
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    
                    JsonSerializer serializer = new JsonSerializer();
                    JsonReader jsonReader = new JsonTextReader(reader);

                    iConInfoConfig info = serializer.Deserialize<iConInfoConfig>(jsonReader);
                    // If deserialization yields null, the map stays empty and every lookup returns
                    // an empty string.
                    if (info != null)
                    {
                        foreach (var item in info.data)
                        {
                            // The indexer is used instead of Add, so a duplicated Pid keeps its
                            // last entry rather than throwing.
                            _iconDic[item.Pid] = item.IconPath;
                        }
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

            // Unknown ids return an empty string instead of null.
            return string.Empty;
        }
    }
}
