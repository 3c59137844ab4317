/*
 * Sends HTTP POST and GET requests synchronously by blocking on HttpClient tasks, and turns JSON
 * replies into typed objects. The generic Post<T> and Get<T> both go through Request, which
 * serializes the payload with Json.NET, calls the matching string-level Post or Get through a
 * delegate, deserializes the reply with GetNoDecryptData and passes it to a callback. Request
 * returns 200 on success, -1 when the transport gave null or empty text, and -2 when
 * deserialization yields null or an exception is caught. The static constructor sets the TLS
 * protocols before any request is made.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace AlnoTra.Helpers
{
	internal class HttpClientHelper
	{
		static HttpClientHelper()
		{
			// SecurityProtocol is process-wide, so this setting applies to every
			// ServicePointManager-based connection in the application, not only these calls.
			ServicePointManager.SecurityProtocol = (SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12);
		}

		public static string Post(string url, string strJson, Dictionary<string, string> headers = null)
		{
			string result;
			try
			{
				HttpContent httpContent = new StringContent(strJson);
				httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
				HttpClient httpClient = new HttpClient();
				httpClient.Timeout = new TimeSpan(0, 0, 30);
				if (headers != null && headers.Count > 0)
				{
					foreach (KeyValuePair<string, string> keyValuePair in headers)
					{
						// A fresh client starts with no default headers, but header names are
						// case-insensitive, so keys such as "X-A" and "x-a" in one dictionary
						// would clash; removing first lets the later value replace the earlier
						// one.
						if (httpClient.DefaultRequestHeaders.Contains(keyValuePair.Key))
						{
							httpClient.DefaultRequestHeaders.Remove(keyValuePair.Key);
						}
						httpClient.DefaultRequestHeaders.Add(keyValuePair.Key, keyValuePair.Value);
					}
				}
				Task<HttpResponseMessage> task = httpClient.PostAsync(url, httpContent);
				// Only exactly 200 OK returns the body; a 201 or 204 gives an empty string, which
				// Request then reports as -1.
				if (task.Result.StatusCode == HttpStatusCode.OK)
				{
					result = task.Result.Content.ReadAsStringAsync().Result;
				}
				else
				{
					result = string.Empty;
				}
			}
			catch (Exception ex)
			{
				System.Exception ex2 = ex;
				// Exceptions reach the caller; on the Request path they are caught there and
				// become -2.
				throw ex2;
			}
			return result;
		}

		/// <summary>
		/// Any failure, including a non-success status (GetStringAsync throws on those) or a
		/// timeout, returns an empty string instead of throwing. The seconds value is normalized,
		/// so 90 means 1m30s; zero or negative makes the Timeout setter throw, which also ends in
		/// an empty string.
		/// </summary>
		public static string Get(string url, int second = 30)
		{
			string result;
			try
			{
				HttpClient httpClient = new HttpClient();
				httpClient.Timeout = new TimeSpan(0, 0, second);
				result = httpClient.GetStringAsync(url).Result;
			}
			catch (Exception)
			{
				result = string.Empty;
			}
			return result;
		}

		public static string Get(string url, string strJson, Dictionary<string, string> headers = null)
		{
			string result;
			try
			{
				HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, url);
				try
				{
					// Stops the client from sending an Expect: 100-continue header.
					httpRequestMessage.Headers.ExpectContinue = new bool?(false);
					httpRequestMessage.Method = HttpMethod.Get;
					if (headers != null && headers.Count > 0)
					{
						foreach (KeyValuePair<string, string> keyValuePair in headers)
						{
							httpRequestMessage.Headers.Add(keyValuePair.Key, keyValuePair.Value);
						}
					}
					HttpClient httpClient = new HttpClient();
					httpClient.Timeout = new TimeSpan(0, 0, 30);
					// ResponseHeadersRead completes once the headers arrive; the body is read
					// afterwards. Unlike Post, any 2xx status counts as success here.
					Task<HttpResponseMessage> task = httpClient.SendAsync(httpRequestMessage, HttpCompletionOption.ResponseHeadersRead);
					task.Wait();
					if (task.Result.IsSuccessStatusCode)
					{
						result = task.Result.Content.ReadAsStringAsync().Result;
					}
					else
					{
						result = string.Empty;
					}
				}
				finally
				{
					if (httpRequestMessage != null)
					{
						httpRequestMessage.Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				System.Exception ex2 = ex;
				throw ex2;
			}
			return result;
		}

		private static int Request<T>(string url, object jsonobj, Action<T> ActionDealData, Dictionary<string, string> headers, bool isNeedEncrypt, Func<string, string, Dictionary<string, string>, string> actRequest)
		{
			int result;
			try
			{
				string postdata = string.Empty;
				if (jsonobj != null)
				{
					postdata = JsonConvert.SerializeObject(jsonobj);
				}
				string responsestr;
				if (actRequest != null)
				{
					responsestr = actRequest(url, postdata, headers);
				}
				else
				{
					responsestr = null;
				}
				// A missing delegate and an empty reply are treated the same way and both give -1.
				if (string.IsNullOrEmpty(responsestr))
				{
					result = -1;
				}
				else
				{
					int status;
					T responseobj = HttpClientHelper.GetNoDecryptData<T>(responsestr, out status);
					// The callback runs only for status 200. An exception it throws is caught
					// below and turns the result into -2.
					if (status == 200 && ActionDealData != null)
					{
						ActionDealData(responseobj);
					}
					result = status;
				}
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog("请求服务器失败", ex);
				result = -2;
			}
			return result;
		}

		/// <summary>
		/// A parse failure is logged and leaves the default value. For a value type T the default
		/// is not null, so status is 200 even when parsing failed: for int, bad JSON gives 0 with
		/// status 200.
		/// </summary>
		public static T GetNoDecryptData<T>(string responsestr, out int status)
		{
			T result = default(T);
			try
			{
				result = JsonConvert.DeserializeObject<T>(responsestr);
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog("包装默认返回数据失败:GetNoDecryptData", ex);
			}
			T result2;
			if (result == null)
			{
				status = -2;
				result2 = default(T);
			}
			else
			{
				status = 200;
				result2 = result;
			}
			return result2;
		}

		internal static int Post<T>(string linksite, object jsonobj, Action<T> ActionDealData, Dictionary<string, string> headers = null, bool isNeedEncrypt = false)
		{
			return HttpClientHelper.Request<T>(linksite, jsonobj, ActionDealData, headers, isNeedEncrypt, new Func<string, string, Dictionary<string, string>, string>(HttpClientHelper.Post));
		}

		internal static int Get<T>(string linksite, object jsonobj, Action<T> ActionDealData, Dictionary<string, string> headers = null, bool isNeedEncrypt = false)
		{
			// The delegate type selects the three-parameter Get overload, not the timeout one.
			return HttpClientHelper.Request<T>(linksite, jsonobj, ActionDealData, headers, isNeedEncrypt, new Func<string, string, Dictionary<string, string>, string>(HttpClientHelper.Get));
		}
	}
}
