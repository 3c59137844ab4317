/*
 * Holds one process-wide list of product permissions, loaded from a JSON cache file under the
 * application directory or rebuilt from the logon response. Init does nothing unless logged on,
 * and falls back to RefreshPermission when the cache is missing, unreadable or holds JSON null.
 * RefreshPermission replaces the list, rewrites the cache and raises RefreshPermissionDoned only
 * when the new list differs.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommonRegister.Models.HttpJsons;
using Newtonsoft.Json;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    internal class ProductPermissionInfoMgr
    {
        private List<ProductPermission> hg;
        public List<ProductPermission> ProductPermissionInfos
        {
            get
            {
                return hg;
            }
            private set
            {
                hg = value;
            }
        }
        private static ProductPermissionInfoMgr _instance;
        public static ProductPermissionInfoMgr Instance
        {
            get
            {
                return _instance;
            }
        }
        private readonly string _localJson;
        internal EventHandler RefreshPermissionDoned;
        private readonly ILog _logger;
        /// <summary>
        /// The static constructor creates the single instance before the class is first used, so
        /// Instance returns it from the start.
        /// </summary>
        static ProductPermissionInfoMgr()
        {
            _instance = new ProductPermissionInfoMgr();
        }
        /// <summary>
        /// Replaces ProductPermissionInfos only with a non-null list; JSON null leaves the old list
        /// and returns false. Read and parse errors propagate to the caller.
        /// </summary>
        protected bool UpdateConfig(string fn)
        {
            using (StreamReader sr = new StreamReader(fn, System.Text.Encoding.UTF8))
            {
                JsonSerializer serializer = new JsonSerializer();
                JsonReader reader = new JsonTextReader(sr);
                List<ProductPermission> rc = serializer.Deserialize<List<ProductPermission>>(reader);
                if (rc == null)
                    return false;
                ProductPermissionInfos = rc;
            }
            return true;
        }
        protected ProductPermissionInfoMgr()
        {
            // The cache path is the base directory combined with two resource-string path
            // segments.
            _localJson = System.IO.Path.Combine(
                System.AppDomain.CurrentDomain.BaseDirectory,
                ResourceLoader.StringResources.GetString(4492),
                ResourceLoader.StringResources.GetString(6246)
                );
            _logger = LogManager.GetLogger(ResourceLoader.StringResources.GetString(6280));
            // Starts empty so that SequenceEqual in RefreshPermission has a non-null list to
            // compare against.
            hg = new List<ProductPermission>();
        }
        public void Init()
        {
            if (!GlobalDataMgr.IsLogon)
                return;
            bool loaded = false;
            if (File.Exists(_localJson))
            {
                try
                {
                    _logger.Info(ResourceLoader.StringResources.GetString(6332));
                    loaded = UpdateConfig(_localJson);
                }
                catch (Exception ep)
                {
                    // A failed read is logged and loaded stays false, so control reaches the
                    // RefreshPermission fallback.
                    _logger.Error(ResourceLoader.StringResources.GetString(6332), ep);
                }
            }
            if (!loaded)
                RefreshPermission();
        }
        public bool RefreshPermission()
        {
            ProductPermission[] rc = null;
            List<ProductPermission> lstold = null;

            LogonResponseData rd = GlobalDataMgr.Instance.LogonResponseData;
            string cont = null;
            if (rd != null)
            {
                cont = rd.AccountPermissionsResponse;
            }
            // Missing logon data, permissions text or ProductPermissions array each leave rc null,
            // giving false without touching state.
            AccountPermissionsResponseData data = cont == null ? null : JsonConvert.DeserializeObject<AccountPermissionsResponseData>(cont);
            if (data != null)
                rc = data.ProductPermissions;
            if (rc == null)
                return false;
            lstold = new List<ProductPermission>(rc);
            // Compares element by element in order; an unchanged list returns true without
            // rewriting the file or raising the event.
            if (lstold.SequenceEqual(ProductPermissionInfos))
                return true;
            ProductPermissionInfos = lstold;
            string sc = PermissionInfosSerializer.ToJson(ProductPermissionInfos);
            File.WriteAllText(_localJson, sc, System.Text.Encoding.UTF8);
            EventHandler eh = RefreshPermissionDoned;
            if (eh != null)
            {
                eh(this, new EventArgs());
            }
            return true;
        }
    }
}
