/*
 * Loads a list of AIToolBoxsInfo entries from Config/AIToolInfo.json under the application base
 * directory and exposes it through a single shared instance. The static constructor creates that
 * instance, and its constructor calls Init, which reads the file with the system default encoding
 * and deserializes it. A missing or unreadable file therefore throws on first use of the type.
 */
using AlnoTra.Models;
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using Newtonsoft.Json;

namespace AlnoTra.Manager
{
    internal class AIToolInfoMgr
    {
        private static AIToolInfoMgr _instance;
        public static AIToolInfoMgr Instance
        {
            get { return _instance; }
        }

        Dictionary<int, string> _keyDic;

        List<AIToolBoxsInfo> aiToolInfos;


        public List<AIToolBoxsInfo> AIToolInfos
        {
            get { return aiToolInfos; }
            private set { aiToolInfos = value; }
        }
        private readonly string _defaultJson;
        protected AIToolInfoMgr()
        {

            _keyDic = new Dictionary<int, string>();
            _defaultJson = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config/AIToolInfo.json");
            Init();

        }
        protected void Init()
        {
            using (StreamReader sr = new StreamReader(_defaultJson, Encoding.Default))
            {
                JsonSerializer r = new JsonSerializer();
                JsonReader reader = new JsonTextReader(sr);
                List<AIToolBoxsInfo> config = r.Deserialize<List<AIToolBoxsInfo>>(reader);
                AIToolInfos = config;
            }
        }

        /// <summary>
        /// The static constructor runs once, before the first access to Instance, so the JSON is
        /// read at most once per application domain.
        /// </summary>
        static AIToolInfoMgr()
        {
            _instance = new AIToolInfoMgr();
        }
    }
}
