/*
 * Starts a separate helper executable from the application's base directory, chosen by product
 * name, and passes fn as its argument and fn's folder as its working directory. It returns whether
 * the process started, and logs any failure.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace AlnoTra.Helpers
{
	internal class SubProgressHelper
	{
		public static bool StartSubProgress(string fn, string productName, string productEnName)
		{
			// The launch helper sits in the base directory.
			string helperPath = string.Concat(AppDomain.CurrentDomain.BaseDirectory, "SubProgress");
			LogHelper.WriteLog(string.Concat("productName=", productName));
			// This copy runs before the launch, whether or not a product name was given.
			CopySPDatHelper.CopySpFile(productEnName);
			if (!string.IsNullOrEmpty(productName))
			{
				// With productName "X" the target becomes BaseDirectory + "SubProgress_X.exe".
				// With an empty name it stays "SubProgress" with no extension.
				helperPath = string.Concat(helperPath, "_", productName, ".exe");
			}
			LogHelper.WriteLog(string.Concat("strAppTPath=", helperPath));
			Process process = new Process();
			process.StartInfo.FileName = helperPath;
			process.StartInfo.UseShellExecute = false;
			process.StartInfo.Arguments = fn;
			process.StartInfo.CreateNoWindow = false;
			process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
			process.StartInfo.WorkingDirectory = Path.GetDirectoryName(fn);
			bool result;
			try
			{
				// A missing or unlaunchable file makes Start throw, which is caught below. Success
				// only means the process started; the method does not wait for it to finish.
				if (!process.Start())
				{
					LogHelper.WriteLog(string.Concat("StartSubProgress failed:", fn));
					result = false;
				}
				else
				{
					result = true;
				}
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog("StartSubProgress_AppliterExist", ex);
				result = false;
			}
			return result;
		}
	}
}
