using log4net;
using AlnoTra.Helper;

namespace AlnoTra.Helpers
{
    public class LogHelper
    {
        /// <summary>
        /// Shared by both overloads: plain messages go out at Info, and failures go out at Error
        /// with the exception attached.
        /// </summary>
        public static readonly ILog _loginfo = LogManager.GetLogger(DebugMode.d("Management"));

        /// <summary>
        /// Sets log4net up from the program's config file the first time the log is used, whatever
        /// assembly asked for a logger before.
        /// </summary>
        static LogHelper()
        {
            log4net.Config.XmlConfigurator.Configure();
        }
        /// <summary>
        /// The folder the update packages are downloaded into, created on first use.
        /// </summary>
        public static string GetLogUpdateFileFolder()
        {
            string path = System.IO.Path.Combine(ComputerHelper.GetCacheDirPath(), "Update");
            System.IO.Directory.CreateDirectory(path);
            return path;
        }

        public static void WriteLog(string info)
        {
            _loginfo.Info(info);
        }

        public static void WriteLog(string info, System.Exception ex)
        {
            _loginfo.Error(info, ex);
        }
    }
}
