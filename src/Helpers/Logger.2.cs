/*
 * Adapts log4net to the ILogBase interface through explicit implementations that write to the same
 * "BrandLogger" logger LogHelper uses.
 */
using log4net;
using System;
using TS.Base;

namespace AlnoTra.Helpers
{
	public class Logger : ILogBase
	{
		void ILogBase.Log(object msgObj, LogLevel level)
		{
			// A level not listed in the switch matches no case and is dropped without output.
			switch (level)
			{
			case LogLevel.Info:
				this._logger.Info(msgObj);
				break;
			case LogLevel.Debug:
				this._logger.Debug(msgObj);
				break;
			case LogLevel.Warn:
				this._logger.Warn(msgObj);
				break;
			case LogLevel.Error:
				this._logger.Error(msgObj);
				break;
			case LogLevel.Fatal:
				this._logger.Fatal(msgObj);
				break;
			}
		}

		void ILogBase.Info(string format, params object[] args)
		{
			// Info and Error check the enabled flag first, so formatting is skipped when that
			// level is off.
			if (this._logger.IsInfoEnabled)
			{
				this._logger.InfoFormat(format, args);
			}
		}

		void ILogBase.Error(string msg, Exception ex)
		{
			if (this._logger.IsErrorEnabled)
			{
				this._logger.Error(msg, ex);
			}
		}

		public Logger()
		{
			this._logger = LogManager.GetLogger("BrandLogger");
		}

		private readonly ILog _logger;
	}
}
