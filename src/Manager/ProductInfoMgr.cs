/*
 * Loads the recommended product list from a JSON config file and can refresh that file from a
 * remote URL in the background. A downloaded copy is used only when its version is higher than the
 * bundled default. The single instance loads the config as soon as it is created. InitRemoteConfig
 * compares the remote file size with the local copy, then downloads a zip and extracts it to the
 * local path. After a successful extraction it reloads through GetUpdateConfig and raises
 * ConfigUpdatedDone. GetUpdateConfig uses GetConfigVersion to choose a file, and UpdateConfig
 * parses it, resolves each item's Pid and replaces RecommendInfos.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using AlnoTra.Helpers;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    class ProductInfoMgr
    {
        /// <summary>
        /// Raised from the continuation task, so handlers should not assume they run on the thread
        /// that called InitRemoteConfig.
        /// </summary>
        public event EventHandler ConfigUpdatedDone;
        private List<ProductInfo> recommendInfos;
        /// <summary>
        /// Replaced as a whole list by UpdateConfig, and left null if neither file loads.
        /// </summary>
        public List<ProductInfo> RecommendInfos { get { return recommendInfos; } private set { recommendInfos = value; } }
        /// <summary>
        /// Eager static initialisation runs the constructor, which reads config from disk the first
        /// time the type is used.
        /// </summary>
        private static ProductInfoMgr _instance = new ProductInfoMgr();
        public static ProductInfoMgr Instance { get => _instance; }
        private readonly log4net.ILog _logger = log4net.LogManager.GetLogger("ProductInfoMgr");
        private readonly string _defaultJson = AppDomain.CurrentDomain.BaseDirectory + "\\default.1475808.dat";
        private readonly string _jsonURL = ConfigHelper.GetAppConfig("RecommendInfoURL", "https://update.toolkit-vendor.example/toolkit/recommend_info.dat");
        /// <summary>
        /// The download is first written to this path with ".zip" appended, then extracted here.
        /// </summary>
        private readonly string _localJson = AppDomain.CurrentDomain.BaseDirectory + "\\.1475808.dat";

        protected ProductInfoMgr()
        {
            GetUpdateConfig();
        }

        /// <summary>
        /// Returns at once, because all network and file work runs on a task.
        /// </summary>
        public void InitRemoteConfig()
        {
            // The download task and its continuation share this value, and the continuation reads
            // it only after the task has finished.
            var success = false;

            Task.Factory.StartNew(() =>
            {
                long serverLen = HttpClientHelper.GetRemoteFileSize(_jsonURL);

                // Polls once a second while the reported size is 0, so the task does not move on
                // until the server reports a nonzero size.
                while (0 == serverLen)
                {
                    System.Threading.Thread.Sleep(1000);
                    serverLen = HttpClientHelper.GetRemoteFileSize(_jsonURL);
                }

                if (File.Exists(_localJson))
                {
                    LogHelper.WriteLog("Check local product info file " + _localJson);
                    FileInfo info = new FileInfo(_localJson);

                    // Equal length is the only freshness check, so a same-size file is neither
                    // downloaded nor reloaded, and no event is raised.
                    if (serverLen == info.Length)
                    {
                        return;
                    }
                }

                string zipFile = _localJson + ".zip";
                success = HttpClientHelper.DownloadFile(_jsonURL, zipFile);

                if (!success)
                {
                    return;
                }

                try
                {
                    LogHelper.WriteLog("Downloading product info file from URL " + zipFile + ".");
                    // The old copy is deleted first, so the existence check in finally reflects
                    // only what this extraction produced.
                    File.Delete(_localJson);
                    ZipUtilHelper.DeCompress(zipFile, _localJson);
                }
                catch
                {

                }
                finally
                {
                    success = File.Exists(_localJson);
                }
            }).ContinueWith(t =>
            {
                // This also runs if the task faulted, but then success stays false and nothing is
                // reloaded.
                if (success)
                {
                    GetUpdateConfig();

                    var handler = ConfigUpdatedDone;
                    if (handler != null) handler(this, new EventArgs());
                }
            });
        }

        /// <summary>
        /// An invalid or missing version string makes the Version constructor throw, which
        /// GetUpdateConfig catches.
        /// </summary>
        protected Version GetConfigVersion(string fn)
        {
            using (StreamReader sr = new StreamReader(fn, System.Text.Encoding.Default))
            {
                JsonSerializer serializer = new JsonSerializer();
                JsonReader reader = new JsonTextReader(sr);
                RecommendInfoConfig config = serializer.Deserialize<RecommendInfoConfig>(reader);

                if (config != null)
                {
                    // Version compares its parts numerically, so "1.2.10" ranks above "1.2.9",
                    // where a string comparison would rank it below.
                    return new Version(config.version);
                }
                else
                {
                    return null;
                }
            }
        }

        protected void GetUpdateConfig()
        {
            var success = false;

            if (File.Exists(_localJson) && File.Exists(_defaultJson))
            {
                // The downloaded copy is preferred only when its version is strictly higher than
                // the bundled default; an equal version keeps the default, and a copy that fails
                // to parse is logged and falls back.
                try
                {
                    if (GetConfigVersion(_localJson) > GetConfigVersion(_defaultJson))
                    {
                        _logger.Info("Try to update product config.");
                        success = UpdateConfig(_localJson);
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error("Try to update product config.", ex);
                }
            }

            // This also covers a missing local copy. If the default file is missing too,
            // RecommendInfos keeps its previous value.
            if (!success && File.Exists(_defaultJson))
            {
                UpdateConfig(_defaultJson);
            }
        }

        protected bool UpdateConfig(string fn)
        {
            using (StreamReader sr = new StreamReader(fn, System.Text.Encoding.Default))
            {
                JsonSerializer serializer = new JsonSerializer();
                JsonReader reader = new JsonTextReader(sr);
                RecommendInfoConfig config = serializer.Deserialize<RecommendInfoConfig>(reader);

                if (config != null)
                {
                    string cfg = ConfigHelper.GetAppConfig("UpdateProductInfoConfig");
                    _logger.Info("Get product info from config file: " + cfg);
                    // Any other setting value, including a missing one, selects the "English"
                    // entry.
                    string lang = string.Equals(cfg, "Auto", StringComparison.InvariantCultureIgnoreCase) ? "Auto" : "English";

                    foreach (var item in config.data)
                    {
                        if (item.Pid_Windows != null)
                        {
                            // Items without the chosen key keep whatever Pid they were
                            // deserialized with.
                            if (item.Pid_Windows.ContainsKey(lang))
                            {
                                item.Pid = item.Pid_Windows[lang];
                            }
                        }
                    }

                    RecommendInfos = config.data;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }
    }
}
