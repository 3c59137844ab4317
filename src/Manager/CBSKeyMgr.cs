/*
 * Builds a product-id-to-key table once, at singleton construction, from an embedded JSON
 * resource, and answers lookups from it with Buykey. The resource is read as UTF-8 and
 * deserialized into BuykeyInfoConfig, whose data entries each supply a Pid and a BuyAgainKey.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;

using AlnoTra.Models;
using TSCommon;

namespace AlnoTra.Manager
{
    internal class CBSKeyMgr
    {
        static CBSKeyMgr _instance = new CBSKeyMgr();

        public static CBSKeyMgr Instance => _instance;

        private Dictionary<int, string> _keyDic;

        protected CBSKeyMgr()
        {
            _keyDic = new Dictionary<int, string>();

            Init();
        }

        protected void Init()
        {
            using (Stream stream = TSUtility.GetResoureStream(Assembly.GetExecutingAssembly(), "Resource/buykey.config"))
            {
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    JsonReader jsonReader = new JsonTextReader(reader);

                    var pidBuyKeys = serializer.Deserialize<BuykeyInfoConfig>(jsonReader);

                    // A null result leaves the table empty, so every lookup returns an empty
                    // string.
                    if (pidBuyKeys == null) return;

                    foreach (var item in pidBuyKeys.data)
                    {
                        // If a Pid appears twice, the later entry overwrites the earlier one.
                        _keyDic[item.Pid] = item.BuyAgainKey;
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

            // Unknown pids yield String.Empty rather than null.
            return String.Empty;
        }
    }
}
