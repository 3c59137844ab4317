// Stand-in for the maker's base library (TS.Base): the logger interface its libraries write through.
using System;

namespace TS.Base
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        Error,
        Fatal
    }

    public interface ILogBase
    {
        void Log(object msgObj, LogLevel level);

        void Info(string format, params object[] args);

        void Error(string msg, Exception ex);
    }
}
