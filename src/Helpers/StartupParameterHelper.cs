using System;

namespace AlnoTra.Helpers
{
    public class StartupParameterHelper
    {
        #region Singleton
        protected static StartupParameterHelper _instance = new StartupParameterHelper();

        public static StartupParameterHelper Instance { get { return _instance; } }

        protected StartupParameterHelper()
        {
            ConfigPath = string.Empty;
            _galvirelToolkitPath = string.Empty;
        }

        #endregion


        #region Initialize parameter
        internal void Init(string[] args)
        {
            // A later switch of the same kind overrides an earlier one.
            for (int i = 0; i < args.Length; i++)
            {
                var arg = args[i];
                // Update installation mode
                if (arg.Equals("/Update", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Matches only the exact text "/Update", ignoring case.
                    IsUpdateInstallModel = true;
                }

                else if (arg.IndexOf("/config", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    // Matches only when "/config" starts after the first character, and the whole
                    // argument, switch text included, is stored.
                    ConfigPath = arg;
                }

                else if (arg.IndexOf("/GalvirelToolkit", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    // The path is everything after the first colon: "/GalvirelToolkit:C:\x" gives
                    // "C:\x". Without a colon IndexOf returns -1, so the whole argument is kept.
                    var colonIndex = arg.IndexOf(':');
                    GalvirelToolkitPath = arg.Substring(colonIndex + 1);
                }
            }
        }
        #endregion
        /// <summary>
        /// Update installation mode
        /// </summary>
        internal bool IsUpdateInstallModel { get; private set; } = false;
        /// <summary>
        /// The install list in the folder named by /config.
        /// </summary>
        internal System.Collections.Generic.List<AlnoTra.Models.UpdateInstallInfo> InstallInfos
        {
            get
            {
                AlnoTra.Manager.UpdateInstallInfoMgr.Instance.InitConfig(System.IO.Path.Combine(ConfigPath, AlnoTra.Constants.Values.UpdateJsonFile));
                return AlnoTra.Manager.UpdateInstallInfoMgr.Instance.InstallInfos;
            }
        }

        /// <summary>
        /// app.config Configuration file path
        /// </summary>
        internal string ConfigPath { get; private set; }
        /// <summary>
        /// ToolboxProject startup path
        /// </summary>
        private string _galvirelToolkitPath;
        /// <summary>
        /// ToolboxProject startup path
        /// </summary>
        internal string GalvirelToolkitPath
        {
            // Starts as an empty string.
            get => _galvirelToolkitPath;
            private set => _galvirelToolkitPath = value;
        }
        

    }
}
