/*
 * Static wrappers that write info messages, and error messages with exceptions, to the log4net
 * logger "BrandLogger".
 */
using log4net;
using System;

namespace AlnoTra.Helpers
{
	public class LogHelper
	{
		public static void WriteLog(string info)
		{
			LogHelper._loginfo.Info(info);
		}

		public static void WriteLog(string info, Exception ex)
		{
			LogHelper._loginfo.Error(info, ex);
		}

		public static readonly log4net.ILog _loginfo = LogManager.GetLogger("BrandLogger");
	}
}
