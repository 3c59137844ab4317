/*
 * Asks a remote endpoint for a kit download URL by product id and OS bitness. It makes up to three
 * attempts and returns the first non-empty URL, or an empty string if none succeeds.
 */
using System;
using ComputerHelper = AlnoTra.Helpers.ComputerHelper;
using HttpClientHelper = AlnoTra.Helpers.HttpClientHelper;
using LogHelper = AlnoTra.Helpers.LogHelper;
using SignHelper = AlnoTra.Helpers.SignHelper;
using AlnoTra.Models;
using Newtonsoft.Json;

namespace AlnoTra.Manager
{
    internal class GetKitDownloadsMgr
    {
        private static GetKitDownloadsMgr _instance = new GetKitDownloadsMgr();
        public static GetKitDownloadsMgr Instance
        {
            get
            {
                return _instance;
            }
        }
        /// <summary>
        /// Fixed value combined with the product id when the request signature is built.
        /// </summary>
        protected readonly string _key = "16";

        public string GenerateURL(int pid)
        {
            string downloadURL = string.Empty;
            int testCount = 0;
            // For example, if the first attempt returns empty and the second returns a URL, the
            // loop breaks with testCount at 1. Three empty results leave downloadURL empty.
            while (testCount < 3)
            {
                downloadURL = ReGetKitURL(pid);
                if (!string.IsNullOrEmpty(downloadURL))
                    break;
                testCount++;
            }

            return downloadURL;
        }

        private string ReGetKitURL(int pid)
        {
            // Bitness is sent as 2 for a 64-bit OS and 1 otherwise.
            int osBit = ComputerHelper.Is64BitOS() ? 2 : 1;
            string sign = SignHelper.GetSign(string.Format("", pid, _key));
            string requestUrl = string.Format("", pid, osBit, sign);
            LogHelper.WriteLog("" + requestUrl);
            string response = HttpClientHelper.Get(requestUrl, 15);
            if (string.IsNullOrEmpty(response))
                return string.Empty;
            LogHelper.WriteLog("" + response);

            KitURLInfo kitURLInfo = null;
            try
            {
                // A parse exception is logged and leaves kitURLInfo null, so it counts as an empty
                // result and the caller can retry.
                kitURLInfo = JsonConvert.DeserializeObject<KitURLInfo>(response);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("", ex);
            }
            if (null == kitURLInfo)
                return string.Empty;
            // A URL is accepted only when status is 200 and Data is non-empty.
            if (kitURLInfo.Status != 200)
                return string.Empty;
            if (string.IsNullOrEmpty(kitURLInfo.Data))
                return string.Empty;

            LogHelper.WriteLog("");
            return kitURLInfo.Data;
        }
    }
}
