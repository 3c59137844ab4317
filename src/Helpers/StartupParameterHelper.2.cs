/*
 * Holds one shared instance, built by the static constructor, that parses command-line arguments
 * in Init. The properties only reflect the arguments after Init runs. Each argument is matched
 * case-insensitively as a substring, the first matching branch wins, and a later argument
 * overwrites an earlier value.
 */
using System;

namespace AlnoTra.Helpers
{
    public class StartupParameterHelper
    {
        protected static StartupParameterHelper _instance;

        public static StartupParameterHelper Instance
        {
            get { return _instance; }
        }

        protected StartupParameterHelper()
        {
            ConfigPath = string.Empty;
            GalvirelToolkitPath = string.Empty;
        }

        static StartupParameterHelper()
        {
            _instance = new StartupParameterHelper();
        }


        internal void Init(string[] Args)
        {
            string[] cmd = Args;
            for (int i = 0; i < cmd.Length; i++)
            {
                string str = cmd[i];
                // An argument that contains both "/Install" and another marker only sets the
                // install flag.
                if (str.IndexOf("/Install", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    IsUpdateInstallModel = true;
                }
                else if (str.IndexOf("-config", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    // The whole argument is stored, including its "-config" text.
                    ConfigPath = str;
                }
                else if (str.IndexOf("-path", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    // For "-path:C:\Tools" the first colon is at index 5, giving "C:\Tools". With
                    // no colon, IndexOf returns -1 and the whole argument is kept.
                    int index = str.IndexOf(':');
                    GalvirelToolkitPath = str.Substring(index + 1);
                }
            }
        }

        #region Properties

        /// <summary>
        /// 是否是直接安装的模式 帮助客户维护使用
        /// </summary>
        internal bool IsUpdateInstallModel { get; private set; }

        internal string ConfigPath { get; private set; }

        internal string GalvirelToolkitPath { get; private set; }

        #endregion
    }
}
