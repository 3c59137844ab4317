/*
 * Fetches a kit download URL for a product id from a configured endpoint. GenerateURL calls
 * ReGetKitURL up to three times and returns the first non-blank result. ReGetKitURL signs the
 * request with a hash of a key-bearing URL and performs a GET with 15 as the timeout argument. It
 * accepts the response only when it parses with Status 200 and non-blank Data. An empty body or
 * unparsable JSON yields an empty string.
 */
using Newtonsoft.Json;
using System;
using AlnoTra.Configs;
using AlnoTra.Helpers;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    class GetKitDownloadsMgr
    {
        /// <summary>
        /// The runtime runs a static constructor once, before first use of the type, so Instance is
        /// set without locking.
        /// </summary>
        static GetKitDownloadsMgr()
        {
            _instance = new GetKitDownloadsMgr();
        }

        private static GetKitDownloadsMgr _instance;
        public static GetKitDownloadsMgr Instance
        {
            get => _instance;
        }

        /// <summary>
        /// 3次
        /// </summary>
        public string GenerateURL(int pid)
        {
            // The attempts run back to back with no delay between them.
            for (int i = 0; i < 3; i++)
            {
                string url = ReGetKitURL(pid);

                if (!string.IsNullOrWhiteSpace(url))
                {
                    return url;
                }
            }
            // After three blank results the caller gets an empty string, not null.
            return string.Empty;
        }

        protected readonly string _key = "ynFiOt3MlF";
        private string ReGetKitURL(int pid)
        {
            int site = SiteHelper.SiteFlag == "CN" ? 2 : 1;
            string url = $"{UrlConfig.REQUEST_CERTIFICATE}?pid={pid}&key={_key}";
            // The signature is computed over the key-bearing URL, while the request sent carries
            // only pid, sign and site. The site value is 2 on the CN site, otherwise 1.
            string details = $"{UrlConfig.REQUEST_CERTIFICATE_HEADER}?pid={pid}&sign={HashHelper.GetHash(url)}&site={site}";
            LogHelper.WriteLog($"ReGetKitURL request:{details}");

            string jsonString = HttpClientHelper.Get(details, 15);
            // An empty body counts as a failed attempt and returns before the response is logged.
            if (string.IsNullOrWhiteSpace(jsonString))
            {
                return string.Empty;
            }
            LogHelper.WriteLog($"ReGetKitURL response:{jsonString}");

            KitURLInfo pkgInfo = null;
            try
            {
                pkgInfo = JsonConvert.DeserializeObject<KitURLInfo>(jsonString);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog("JsonConvert.DeserializeObject<KitURLInfo> Exception:", e);
            }
            // A failed parse, or a JSON body of null, leaves pkgInfo null, and the
            // null-conditional sends that case to the empty-string return.
            if (pkgInfo?.Status == 200 && !string.IsNullOrWhiteSpace(pkgInfo.Data))
            {
                LogHelper.WriteLog("ReGetKitURL succeeded");
                return pkgInfo.Data;
            }
            return string.Empty;

        }
    }
}
