/*
 * Keeps one shared list of update install records that InitConfig fills from a UTF-8 JSON file;
 * the list stays null until a load succeeds.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    internal class UpdateInstallInfoMgr
    {
        private List<UpdateInstallInfo> hh;
        public List<UpdateInstallInfo> InstallInfos
        {
            get
            {
                return hh;
            }
            private set
            {
                hh = value;
            }
        }
        private static UpdateInstallInfoMgr _instance;
        public static UpdateInstallInfoMgr Instance
        {
            get
            {
                return _instance;
            }
        }
        /// <summary>
        /// Instance is created once, here, before the class is first used.
        /// </summary>
        static UpdateInstallInfoMgr()
        {
            _instance = new UpdateInstallInfoMgr();
        }
        /// <summary>
        /// Returns false and keeps the previous list when the file holds JSON null; I/O and parse
        /// exceptions are not caught and reach the caller.
        /// </summary>
        public bool InitConfig(string fn)
        {
            using (StreamReader sr = new StreamReader(fn, System.Text.Encoding.UTF8))
            {
                JsonSerializer serializer = new JsonSerializer();
                JsonReader reader = new JsonTextReader(sr);
                List<UpdateInstallInfo> rc = serializer.Deserialize<List<UpdateInstallInfo>>(reader);
                if (rc == null)
                    return false;
                InstallInfos = rc;
            }
            return true;
        }
    }
}
