/*
 * Loads the recommended-product list from JSON and keeps it in one shared instance, which is built
 * on first use and loads a config at once. At startup the local download wins only when its
 * version beats the bundled file. InitRemoteConfig later fetches a newer file in the background,
 * swaps it in as the local file, reloads, and raises ConfigUpdatedDone. UpdateConfig resolves each
 * product's Pid for the configured device platform before publishing the list.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using AlnoTra.Helpers;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    class ProductInfoMgr
    {
        /// <summary>
        /// Raised from a task continuation, so handlers run off the caller's thread.
        /// </summary>
        public event EventHandler ConfigUpdatedDone;
        /// <summary>
        /// Stays null until a config file loads; each successful load replaces the whole list.
        /// </summary>
        public List<ProductInfo> RecommendInfos { get; private set; }
        private static ProductInfoMgr _instance;
        public static ProductInfoMgr Instance
        {
            get { return _instance; }
        }
        private readonly string _defaultJson;
        private readonly string _jsonURL;
        private readonly string _localJson;
        private readonly ILog _logger;
        /// <summary>
        /// Returns null when the file deserializes to nothing; otherwise parses the version string,
        /// so "1.2.0" compares greater than "1.1.9" field by field.
        /// </summary>
        protected Version GetConfigVersion(string fn)
        {
            using (StreamReader file = new StreamReader(fn, System.Text.Encoding.UTF8))
            {
                var serializer = new JsonSerializer();
                RecommendInfoConfig cfg = serializer.Deserialize(new JsonTextReader(file), typeof(RecommendInfoConfig)) as RecommendInfoConfig;
                if (cfg == null)
                    return null;
                return new Version(cfg.version);
            }
        }
        protected void GetUpdateConfig()
        {
            bool result = false;
            // The local download is used only when its version is higher than the bundled one.
            // Otherwise this falls through to the bundled file. A local file that fails to parse
            // is logged and also falls back.
            try
            {
                if (File.Exists(_localJson) && File.Exists(_defaultJson) && GetConfigVersion(_localJson) > GetConfigVersion(_defaultJson))
                {
                    _logger.Info("Use default config file");
                    result = UpdateConfig(_localJson);
                }
            }
            catch (System.Exception ex)
            {
                _logger.Error("Use default config file", ex);
            }
            // A true result means the local file loaded, so the bundled file must not overwrite
            // it.
            if (result) return;

            if (File.Exists(_defaultJson))
            {
                UpdateConfig(_defaultJson);
            }
        }
        /// <summary>
        /// Returns at once; the download and reload run on a pool thread.
        /// </summary>
        public void InitRemoteConfig()
        {
            bool success = false;
            Task.Run(() => {
                long headerSize = 0;
                long totleSize = WebHeadRequestHelper.TryHeadForContentLength(_jsonURL);
                // Polls once a second until the HEAD lookup reports a length other than zero, with
                // no upper limit on attempts.
                while (totleSize == headerSize)
                {
                    System.Threading.Thread.Sleep(1000);
                    totleSize = WebHeadRequestHelper.TryHeadForContentLength(_jsonURL);
                }
                if (File.Exists(_localJson))
                {
                    LogHelper.WriteLog("Local config file " + _localJson);
                    // A local file whose byte length equals the remote length counts as current,
                    // e.g. 2048 and 2048 bytes, so nothing is downloaded, success stays false and
                    // no event is raised.
                    if (totleSize == new FileInfo(_localJson).Length)
                    {
                        return;
                    }
                }
                // Downloading to a side file keeps the existing local copy intact if the transfer
                // fails.
                string fn = _localJson + ".tmp";
                success = WebDownloadHelper.DownloadWithRetry(_jsonURL, fn);
                if (!success)
                {
                    return;
                }
                try
                {
                    LogHelper.WriteLog("Try Download " + fn + " to local config");
                    File.Delete(_localJson);
                    File.Move(fn, _localJson);
                }
                catch
                {
                    return;
                }
                finally
                {
                    // Runs even after the catch returns, so success ends up reflecting only
                    // whether a local file exists after the swap attempt.
                    success = File.Exists(_localJson);
                }
            }
            ).ContinueWith((p)=> {
                if (success)
                {
                    GetUpdateConfig();
                    // Copying the delegate first keeps a handler removed on another thread from
                    // causing a null call.
                    var tempHandler = ConfigUpdatedDone;
                    tempHandler?.Invoke(this, new EventArgs());
                }
            });
        }
        /// <summary>
        /// Returns false only when the file deserializes to null; read or parse exceptions pass to
        /// the caller.
        /// </summary>
        protected bool UpdateConfig(string fn)
        {
            #region 设置非数字设备和设备分类资源信息
            StreamReader file = new StreamReader(fn, System.Text.Encoding.UTF8);
            try
            {
                var serializer = new JsonSerializer();
                var remoteInfos = serializer.Deserialize(new JsonTextReader(file), typeof(RecommendInfoConfig)) as RecommendInfoConfig;
                if (remoteInfos != null)
                {
                    string platform = Helpers.ConfigHelper.GetAppConfig("DEVICE_PLATFORM");
                    _logger.Info("Product config file is loaded on platform " + platform);
                    string device;
                    // A DEVICE_PLATFORM setting such as "featured_devices" matches in any case and
                    // selects the featured key; any other value, including a missing one, selects
                    // the plain key.
                    if (string.Equals(platform, "FEATURED_DEVICES", StringComparison.InvariantCultureIgnoreCase))
                    {
                        device = "DEVICE_PLATFORM_KEY_FEATURED";
                    }
                    else
                    {
                        device = "DEVICE_PLATFORM_KEY";
                    }
                    // Entries without a map or without the chosen key keep whatever Pid they were
                    // deserialized with.
                    foreach (var p in remoteInfos.data)
                    {
                        if (p.Pid_Windows != null)
                        {
                            if (p.Pid_Windows.ContainsKey(device))
                            {
                                p.Pid = p.Pid_Windows[device];
                            }
                        }
                    }
                    RecommendInfos = remoteInfos.data;
                }
                else
                {
                    return false;
                }
            }finally
            {
                if (file != null) file.Close();
            }
            #endregion
            return true;
        }
        protected ProductInfoMgr()
        {
            _defaultJson = String.Concat(System.AppDomain.CurrentDomain.BaseDirectory, "\\data\\",
                "RecommendProduct.txt");
            _jsonURL = "https://downloads.example/firmware/zh/RecommendProduct.txt";
            _localJson = String.Concat(System.AppDomain.CurrentDomain.BaseDirectory, "\\data\\",
                "RecommendProduct_Local.txt");
            _logger = LogManager.GetLogger("ToolKit");
            // Runs during static initialization, so a failure here surfaces as a type initializer
            // exception on the first access to the class.
            GetUpdateConfig();
        }
        static ProductInfoMgr()
        {
            _instance = new ProductInfoMgr();
        }
    }
}
