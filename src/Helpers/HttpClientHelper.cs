/*
 * Gives blocking HTTP helpers over HttpClient and WebClient: JSON POST and GET returning the body
 * as a string, a HEAD request for file size, and a file download. The generic Post<T> and Get<T>
 * run through Request, which serializes the payload, calls the string-level Post or three-argument
 * Get through a delegate, and deserializes the reply with GetNoDecryptData. Request returns 200
 * when a non-null object was parsed and handed to the callback. It returns -1 when the reply was
 * null or empty, and -2 when parsing gave null or any exception was thrown.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using BugSplatDotNet;
using Newtonsoft.Json;

namespace AlnoTra.Helpers
{
    internal class HttpClientHelper
    {
        static HttpClientHelper()
        {
            // SecurityProtocol is process-wide, so once this type is first used, every connection
            // made through ServicePointManager in the process uses these TLS versions.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Waits on the task's Result, so the caller is blocked for up to the 30-second timeout.
        /// </summary>
        public static string Post(string url, string strJson, Dictionary<string, string> headers = null)
        {
            try
            {
                var requestMessageContent = new StringContent(strJson);

                requestMessageContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpClient httpClient = new HttpClient();
                httpClient.Timeout = new TimeSpan(0, 0, 30);
                if (headers != null && headers.Count > 0)
                {
                    // Removing before adding keeps exactly one value per header name.
                    foreach (var entry in headers)
                    {
                        if (httpClient.DefaultRequestHeaders.Contains(entry.Key))
                        {
                            httpClient.DefaultRequestHeaders.Remove(entry.Key);
                        }
                        httpClient.DefaultRequestHeaders.Add(entry.Key, entry.Value);
                    }
                  
                }

                var result = httpClient.PostAsync(url, requestMessageContent);

                // Only exactly 200 returns the body. Any other status, 201 or 204 included, yields
                // an empty string, which Request turns into -1.
                if (result.Result.StatusCode == HttpStatusCode.OK)
                {

                    return result.Result.Content.ReadAsStringAsync().Result;
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Any failure gives an empty string, including a non-success status, since GetStringAsync
        /// throws on one. A second of 0 or less also gives an empty string, because HttpClient
        /// rejects a non-positive Timeout and the throw is caught below.
        /// </summary>
        public static string Get(string url, int second = 30)
        {
            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.Timeout = new TimeSpan(0, 0, second);
                return httpClient.GetStringAsync(url).Result;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The length the server reports for the file (HEAD request); 0 when it cannot be had.
        /// </summary>
        public static long GetRemoteFileSize(string url)
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                using (var request = new HttpRequestMessage(HttpMethod.Head, url))
                {
                    httpClient.Timeout = new TimeSpan(0, 0, 30);
                    var response = httpClient.SendAsync(request).Result;
                    if (!response.IsSuccessStatusCode)
                        return 0;
                    // A server that sends no Content-Length also gives 0, so 0 cannot tell
                    // "unknown" from an empty file.
                    return response.Content.Headers.ContentLength ?? 0;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("GetRemoteFileSize failed: " + url, ex);
                return 0;
            }
        }

        /// <summary>
        /// Downloads the file to destination; false, with no file left, when it fails.
        /// </summary>
        public static bool DownloadFile(string url, string destination)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    webClient.DownloadFile(url, destination);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("DownloadFile failed: " + url, ex);
                // Removes a partly written file so that a false result never leaves a file behind
                // at destination.
                if (System.IO.File.Exists(destination))
                    System.IO.File.Delete(destination);
                return false;
            }
        }

        /// <summary>
        /// Has the same shape as the string-level Post, so Get&lt;T&gt; can hand it to Request as
        /// the actRequest delegate.
        /// </summary>
        public static string Get(string url, string strJson, Dictionary<string, string> headers = null)
        {
            try
            {
                using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
                {
                    // Stops an Expect: 100-continue header from being sent with the request.
                    requestMessage.Headers.ExpectContinue = false;
                    requestMessage.Method       = HttpMethod.Get;
                    if (headers != null && headers.Count > 0)
                    {
                        foreach (var entry in headers)
                        {
                            requestMessage.Headers.Add(entry.Key, entry.Value);
                        }
                    }
                    HttpClient httpClient = new HttpClient();       
                    httpClient.Timeout = new TimeSpan(0, 0, 30);
                    // ResponseHeadersRead lets the task finish once headers arrive; the body is
                    // read afterwards. Unlike Post, any 2xx status returns the body here.
                    var result = httpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseHeadersRead);
                    result.Wait();
                    if (result.Result.IsSuccessStatusCode)
                    {
                        return result.Result.Content.ReadAsStringAsync().Result;
                    }

                    return string.Empty;
                }
                
                
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        private static int Request<T>(string url, Object jsonobj, Action<T> ActionDealData, Dictionary<string, string> headers, bool isNeedEncrypt, Func<string, string, Dictionary<string, string>, string> actRequest)
        {
            try
            {
                string strJson = string.Empty;

                if (jsonobj != null)
                {
                    strJson = jsonobj.Serialize();
                }

                // Trace: a reply of "" gives -1, and a reply of "null" parses to null, giving -2.
                // A valid JSON object gives 200 and runs the callback. When Post or Get throws,
                // the log and -2 below follow.
                string responsestr = actRequest != null ? actRequest(url, strJson, headers) : null;

                if (string.IsNullOrEmpty(responsestr))
                {
                    return -1;
                }

                int status = -1;
                var responseentity = GetNoDecryptData<T>(responsestr, out status);

                if (status == 200)
                {
                    if (ActionDealData != null)
                    {
                        ActionDealData(responseentity);
                    }

                }
                return status;

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("Http Error:", ex);
                return -2;
            }
        }

        /// <summary>
        /// The status here is not an HTTP code: 200 only means deserialization produced a non-null
        /// value, and -2 means it gave null or threw.
        /// </summary>
        public static T GetNoDecryptData<T>(string responsestr, out int status)
        {
            T responseentity = default(T);

            try
            {
                responseentity = JsonConvert.DeserializeObject<T>(responsestr);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("Http Error,GetNoDecryptData-DeserializeObjectException:", ex);
            }

            if (responseentity == null)
            {
                status = -2;
                return default(T);
            }

            status = 200;

            return responseentity;
        }


        internal static int Post<T>(string linksite, Object jsonobj, Action<T> ActionDealData, Dictionary<string, string> headers = null, bool isNeedEncrypt = false)
        {
            // The method group Post resolves to the (string, string, Dictionary) overload, the
            // only one matching the delegate type.
            return Request<T>(linksite, jsonobj, ActionDealData, headers, isNeedEncrypt, Post);
        }

        internal static int Get<T>(string linksite, Object jsonobj, Action<T> ActionDealData, Dictionary<string, string> headers = null, bool isNeedEncrypt = false)
        {
            // Get resolves to the three-argument overload, not Get(string, int).
            return Request<T>(linksite, jsonobj, ActionDealData, headers, isNeedEncrypt, Get);
        }
    }
}
