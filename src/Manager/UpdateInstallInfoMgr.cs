/*
 * Holds one shared list of update install entries, read from a UTF-8 JSON file whose path the
 * caller passes to InitConfig. The instance is built by the static constructor.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    class UpdateInstallInfoMgr
    {
        /// <summary>
        /// Nothing in this class assigns this field except InitConfig, so InstallInfos stays null
        /// until a load succeeds.
        /// </summary>
        private List<UpdateInstallInfo> _installInfos;
        public List<UpdateInstallInfo> InstallInfos
        {
            get
            {
                return _installInfos;
            }
            private set
            {
                _installInfos = value;
            }
        }
        private static readonly UpdateInstallInfoMgr _instance;

        public static UpdateInstallInfoMgr Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// A file holding JSON null returns false and keeps the previous list. Exceptions from a
        /// missing file or bad JSON are not caught here.
        /// </summary>
        public bool InitConfig(string fn)
        {
            using (StreamReader stream = new StreamReader(fn, Encoding.UTF8))
            {
                JsonSerializer serializer = new JsonSerializer();
                JsonReader reader = new JsonTextReader(stream);
                List<UpdateInstallInfo> dataList = serializer.Deserialize<List<UpdateInstallInfo>>(reader);

                if (dataList == null) return false;

                InstallInfos = dataList;
            }
            return true;
        }

        #region router
        public UpdateInstallInfoMgr()
        {
        }

        static UpdateInstallInfoMgr()
        {
            _instance = new UpdateInstallInfoMgr();
        }
        #endregion
    }
}
