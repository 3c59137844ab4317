// Stand-in for the maker's common library (TS.Common.Helper): reads the program's settings.
using System.Configuration;

namespace TS.Common.Helper
{
    public static class ConfigHelper
    {
        public static string GetAppConfig(string key) => ConfigurationManager.AppSettings[key];
    }

    /// <summary>The settings file of the program.</summary>
    public class AppConfigHelper
    {
    }
}
