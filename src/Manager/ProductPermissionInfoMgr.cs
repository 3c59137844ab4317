/*
 * Keeps the shared list of product permissions for a logged-in account and caches it as JSON in a
 * Data folder under the application base directory. Init first tries that cached file. If the file
 * is missing, unreadable or holds no list, it falls back to RefreshPermission. RefreshPermission
 * takes the permissions from DataManager using the login token. When the list has changed, it
 * rewrites the cache and raises RefreshPermissionDoned, so subscribers only hear about real
 * changes.
 */
using CommonRegister.Manager;
using CommonRegister.Models.HttpJsons;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    class ProductPermissionInfoMgr
    {
        private static readonly ProductPermissionInfoMgr _instance;
        public List<ProductPermission> ProductPermissionInfos
        {
            get;
            private set;
        }
        private readonly string _localJson;

        public static ProductPermissionInfoMgr Instance
        {
            get
            {
                return _instance;
            }
        }
        private readonly ILog _logger;
        /// <summary>
        /// A JSON null leaves the current list untouched and returns false. File and JSON
        /// exceptions reach the caller; Init catches them.
        /// </summary>
        protected bool UpdateConfig(string fn)
        {
            using (StreamReader stream = new StreamReader(fn, Encoding.UTF8))
            {
                JsonSerializer serializer = new JsonSerializer();
                JsonReader reader = new JsonTextReader(stream);
                List<ProductPermission> dataList = serializer.Deserialize<List<ProductPermission>>(reader);

                if (dataList == null) return false;

                ProductPermissionInfos = dataList;
            }
            return true;
        }

        protected ProductPermissionInfoMgr()
        {
            _localJson = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", @"ProductPermissionInfoMgr.json");
            _logger = LogManager.GetLogger(nameof(UpdateInstallInfoMgr));
            ProductPermissionInfos = new List<ProductPermission>();
        }

        static ProductPermissionInfoMgr()
        {
            _instance = new ProductPermissionInfoMgr();
        }

        /// <summary>
        /// Does nothing while DataManager reports no login. An exception from the cached file is
        /// logged and treated like a failed load, so a fetch still follows.
        /// </summary>
        public void Init()
        {
            if (!DataManager.GetInstance().IsLogin) return;

            bool loaded = false;
            if (File.Exists(_localJson))
            {
                try
                {
                    _logger.Info("start init ProductPermission config");
                    loaded = UpdateConfig(_localJson);
                }
                catch (Exception ex)
                {
                    _logger.Error("init ProductPermission ConfigError", ex);
                }
            }

            if (!loaded)
            {
                RefreshPermission();
            }
        }
        public event EventHandler RefreshPermissionDoned;
        /// <summary>
        /// Returns false only when no permission list comes back, and then the current list and the
        /// cache are kept. It returns true both when the list is unchanged and when it was
        /// replaced.
        /// </summary>
        public bool RefreshPermission()
        {
            var loginInfo = DataManager.GetInstance().LogonResponseData;
            var accountPermissions = DataManager.GetInstance().GetAccountPermissions(loginInfo?.Token);

            var permissions = accountPermissions?.ProductPermision;
            if (permissions == null) return false;

            var temp = new List<ProductPermission>(permissions);
            // The lists are compared element by element, in order, with SequenceEqual. A match
            // skips the file write and the event.
            if (temp.SequenceEqual(ProductPermissionInfos)) return true;

            ProductPermissionInfos = temp;
            // File.WriteAllText does not create missing folders, so the Data directory is created
            // first.
            Directory.CreateDirectory(Path.GetDirectoryName(_localJson));
            File.WriteAllText(_localJson, JsonConvert.SerializeObject(ProductPermissionInfos), Encoding.UTF8);

            if (RefreshPermissionDoned != null)
                RefreshPermissionDoned(this, new EventArgs());

            return true;
        }
    }
}
