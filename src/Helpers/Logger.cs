/*
 * Adapts a log4net logger to the ILogBase interface by mapping each level to the matching log4net
 * call. The logger is fetched once in the constructor. All members are explicit implementations,
 * so they can only be called through ILogBase.
 */
using TS.Base;
using log4net;
using AlnoTra.Helper;

namespace AlnoTra.Helpers
{
    public class Logger : ILogBase
    {
        private readonly ILog _logger;

        void ILogBase.Log(object msgObj, LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Debug:
                    _logger.Debug(msgObj);
                    break;
                case LogLevel.Info:
                    _logger.Info(msgObj);
                    break;
                case LogLevel.Warning:
                    _logger.Warn(msgObj);
                    break;
                case LogLevel.Error:
                    _logger.Error(msgObj);
                    break;
                case LogLevel.Fatal:
                    _logger.Fatal(msgObj);
                    break;
                // Any level other than the five listed is silently dropped.
                default:
                    break;
            }

        }
        void ILogBase.Info(string format, params object[] args)
        {
            // Checking the level first skips the string formatting when info logging is off.
            if (_logger.IsInfoEnabled)
                _logger.InfoFormat(format, args);
        }
        void ILogBase.Error(string msg, System.Exception ex)
        {
            if (_logger.IsErrorEnabled)
            {
                _logger.Error(msg, ex);
            }
        }

        public Logger()
        {
            _logger = LogManager.GetLogger(DebugMode.d("Log4NetLog"));
        }
    }
}
