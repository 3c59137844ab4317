/*
 * Checks a remote JSON update list in the background and reports which updates apply.
 * CheckUpdateAsync runs ParseUpdateList on a worker task. A continuation then raises
 * CheckUpdateDoneEvent with the shared _updateInfos list and the _checkedList flag. GenerateURL
 * builds the request path with an MD5 signature. InstalledMgr checks an installer file's
 * Authenticode chain and runs the installer hidden, with a timeout.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using AlnoTra.Helpers;
using AlnoTra.Message;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
	internal class UpdateMgr
	{
		protected readonly string _key;

		private static UpdateMgr _instance;

		/// <summary>
		/// Blocks overlapping checks. It is set in CheckUpdateAsync and cleared in
		/// NotifyCompletion.
		/// </summary>
		private bool _isCheckUpdating;

		// Set only when the whole list was read: an unreachable server or a bad answer fails the
		// check.
		private bool _checkedList;

		/// <summary>
		/// This list is cleared at the start of each check and handed by reference to event
		/// handlers.
		/// </summary>
		protected List<UpdateInfo> _updateInfos;

		internal CheckUpdateDoneEventHandler CheckUpdateDoneEvent;

		public static UpdateMgr Instance => _instance;

		public UpdateMgr()
		{
			_key = "YOUR_UPDATE_KEY";
			_updateInfos = new List<UpdateInfo>();
		}

		public void CheckUpdateAsync(int pid)
		{
			// A call made while a check is running returns at once and raises no event of its own.
			if (_isCheckUpdating)
			{
				return;
			}
			_isCheckUpdating = true;
			// The continuation has no options, so it runs even when ParseUpdateList throws, and
			// handlers are always notified.
			Task.Factory.StartNew(() => ParseUpdateList(pid)).ContinueWith(delegate(Task p)
			{
				NotifyCompletion();
			});
		}

		private void ParseUpdateList(int pid)
		{
			_checkedList = false;
			string url = GenerateURL(pid);
			LogHelper.WriteLog("Check update url: " + url);
			// This is cleared before the request, so a failed check reports an empty list.
			_updateInfos.Clear();
			string response = HttpClientHelper.Get(url, 30);
			if (string.IsNullOrEmpty(response))
			{
				return;
			}
			LogHelper.WriteLog("Check update response: " + response);
			List<UpdateInfo> updateInfos = null;
			try
			{
				updateInfos = JsonConvert.DeserializeObject<List<UpdateInfo>>(response);
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog("Deserialize update info failed", ex);
			}
			if (updateInfos == null)
			{
				return;
			}
			UpdateInfo toolkitUpdate = updateInfos.Find(IsTargetProduct);
			if (toolkitUpdate != null && toolkitUpdate.NeedUpdate)
			{
				LogHelper.WriteLog(string.Format("Update found for pid {0}", toolkitUpdate.Pid));
				LogHelper.WriteLog("Latest version: " + toolkitUpdate.Version);
				Version latestVersion = new Version(toolkitUpdate.Version);
				Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
				if (latestVersion > currentVersion)
				{
					_updateInfos.Add(toolkitUpdate);
				}
			}
			List<InstalledInfo> installedModels = InstalledInfoMgr.Instance.InstalledModels;
			foreach (UpdateInfo item in updateInfos)
			{
				if (!item.NeedUpdate)
				{
					continue;
				}
				// Only products already installed are considered. Entries whose Pid matches no
				// installed model are skipped.
				InstalledInfo installed = installedModels.Find((InstalledInfo p) => p.Pid == item.Pid);
				if (installed != null && new Version(item.Version) > installed.Version)
				{
					_updateInfos.Add(item);
				}
			}
			_checkedList = true;
		}

		private static bool IsTargetProduct(UpdateInfo p)
		{
			return p.Pid == AboutMgr.Instance.Pid;
		}

		private void NotifyCompletion()
		{
			CheckUpdateCompletedEventArgs args = new CheckUpdateCompletedEventArgs();
			// The flag is cleared before handlers run, so a handler may start another check.
			args.CheckReslut = _checkedList;
			_isCheckUpdating = false;
			args.UpdateInfos = _updateInfos;
			CheckUpdateDoneEvent?.Invoke(this, args);
		}

		protected string GenerateURL(int pid)
		{
			Dictionary<string, string> obj = new Dictionary<string, string>();
			obj.Add("ads_id", "YOUR_ADS_ID");
			obj.Add("af_prt", "galtanix");
			obj.Add("ads_vendor", "YOUR_ADS_VENDOR");
			obj.Add("utm_source", "YOUR_UTM_SOURCE");
			obj.Add("afc", "YOUR_AFC");
			string key = CultureInfo.CurrentUICulture.Name;
			// The culture name is replaced only when it equals one of the dictionary keys;
			// otherwise it goes into the path as is.
			if (obj.ContainsKey(key))
			{
				key = obj[key];
			}
			// The client value is 2 on a 64-bit OS and 1 otherwise.
			int platform = Environment.Is64BitOperatingSystem ? 2 : 1;
			// The signature depends on the culture key, so a different UI culture yields a
			// different afc value.
			string sign = ComputeMd5(string.Concat("SIGN_PREFIX", key, "SIGN_SEPARATOR", _key));
			// The path is relative, and the pid is sent as afsrc. HttpClientHelper.Get must
			// resolve it against a base address.
			return string.Format("tools/{0}/update-win.json?client={1}&afsrc={2}&afc={3}", key, platform, pid, sign);
		}

		private static string ComputeMd5(string text)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
				StringBuilder builder = new StringBuilder();
				foreach (byte b in hash)
				{
					// Each byte becomes two lowercase hex digits, giving a 32-character string.
					builder.Append(b.ToString("x2"));
				}
				return builder.ToString();
			}
		}

		static UpdateMgr()
		{
			_instance = new UpdateMgr();
		}
	}
}
namespace AlnoTra.Manager
{
	internal class InstalledMgr
	{
		protected string _installFile;

		internal InstalledMgr(string installFile)
		{
			_installFile = string.Empty;
			_installFile = installFile;
		}

		public bool CheckSignature()
		{
			bool result;
			try
			{
				// An unsigned file makes this throw CryptographicException, which is reported as
				// false.
				X509Certificate certificate = X509Certificate.CreateFromSignedFile(_installFile);
				X509Certificate2 signer = new X509Certificate2(certificate);
				X509Chain chain = new X509Chain();
				// Revocation is checked online for every certificate in the chain. Without network
				// access, Build can fail and the file is rejected.
				chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
				chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
				chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
				// The chain must also carry this application policy OID, or Build returns false.
				chain.ChainPolicy.ApplicationPolicy.Add(new Oid("1.3.6.1.5.5.7.3.3"));
				result = !string.IsNullOrEmpty(certificate.Subject) && chain.Build(signer);
			}
			catch (CryptographicException)
			{
				result = false;
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog("Check signature failed", ex);
				result = false;
			}
			return result;
		}

		public int InstallProgress(string tar)
		{
			Process process = new Process();
			process.StartInfo.FileName = _installFile;
			process.StartInfo.Arguments = "INSTALL_DIR_ARG" + tar + "INSTALL_LANG_ARG" + CultureInfo.CurrentUICulture.Name;
			process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			process.StartInfo.UseShellExecute = false;
			process.StartInfo.CreateNoWindow = false;
			process.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
			if (!process.Start())
			{
				return -1;
			}
			// This waits up to 600000 ms (10 minutes). On timeout the process is killed, and the
			// killed process's exit code is returned.
			if (!process.WaitForExit(600000))
			{
				process.Kill();
				process.WaitForExit();
			}
			return process.ExitCode;
		}
	}
}
