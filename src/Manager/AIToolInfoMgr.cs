/*
 * Loads the AI toolbox list from a JSON file beside the executable and exposes it through a
 * singleton. The static constructor builds the one instance, whose constructor sets the file path
 * and then calls Init, so AIToolInfos is filled before Instance is first read.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    class AIToolInfoMgr
    {
        private static AIToolInfoMgr _instance = null;
        private Dictionary<int, string> _keyDic = new Dictionary<int, string>();

        public static AIToolInfoMgr Instance
        {
            get { return _instance; }
        }
        protected AIToolInfoMgr()
        {
            _defaultJson = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JsonConfig", "AIToolBoxInfos.json");
            // _defaultJson must already be set here; a missing or malformed file throws, which
            // surfaces as a TypeInitializationException from the static constructor.
            Init();
        }


        public List<AIToolBoxsInfo> AIToolInfos { get; private set; }

        private readonly string _defaultJson;

        protected void Init()
        {
            using (StreamReader sr = new StreamReader(_defaultJson, Encoding.UTF8))
            {
                JsonSerializer serializer = new JsonSerializer();
                JsonReader reader = new JsonTextReader(sr);
                AIToolInfos = serializer.Deserialize<List<AIToolBoxsInfo>>(reader);
            }
        }

        static AIToolInfoMgr()
        {
            _instance = new AIToolInfoMgr();
        }
    }
}
