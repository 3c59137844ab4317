/*
 * Reads and writes appSettings values under one shared lock. A read uses the running application's
 * own appSettings when that section has any entries, and only otherwise opens the file set through
 * SetConfigPath. Writes always go through OpenExeConfiguration, never the mapped path, so a saved
 * value may land in a different file from the one a fallback read uses. SetConfigPath is not under
 * the lock and must run before any read that falls back.
 */
using System;
using System.Configuration;
using System.Linq;

namespace AlnoTra.Helpers
{
    public class ConfigHelper
    {
        private static string _configPath;
        private static readonly object _readWriteLock = new object();

        public static void SetConfigPath(string path)
        {
            _configPath = path;
        }

        public static string GetAppConfig(string strKey)
        {
            string strValue = "";
            lock (_readWriteLock)
            {
                // A missing key in a non-empty default section yields null from the indexer, while
                // the mapped-file branch below yields an empty string.
                if (ConfigurationManager.AppSettings.Count > 0)
                {
                    strValue = ConfigurationManager.AppSettings[strKey];
                }
                else
                {
                    ExeConfigurationFileMap map = new ExeConfigurationFileMap();
                    map.ExeConfigFilename = _configPath;
                    Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                    if (config.AppSettings.Settings.AllKeys.Contains(strKey))
                    {
                        strValue = config.AppSettings.Settings[strKey].Value;
                    }
                    else
                    {
                        strValue = "";
                    }
                }
            }
            return strValue;
        }

        public static void SaveConfig(string newKey, string newValue)
        {
            lock (_readWriteLock)
            {
                try
                {
                    Configuration configPath = ConfigurationManager.OpenExeConfiguration(string.Empty);
                    bool newFile = false;
                    string[] allKeys = configPath.AppSettings.Settings.AllKeys;
                    for (int i = 0; i < allKeys.Length; i++)
                    {
                        if (allKeys[i] == newKey)
                        {
                            newFile = true;
                        }
                    }
                    // Add on an existing key would join the new value to the old one with a comma,
                    // so the old entry is removed first.
                    if (newFile)
                    {
                        configPath.AppSettings.Settings.Remove(newKey);
                    }
                    configPath.AppSettings.Settings.Add(newKey, newValue);
                    configPath.Save(ConfigurationSaveMode.Modified);
                    // The refresh makes later ConfigurationManager.AppSettings reads see the saved
                    // value instead of the cached section.
                    ConfigurationManager.RefreshSection("appSettings");
                }
                catch (Exception ex)
                {
                    // Failures only reach the console, and the caller is not told.
                    Console.WriteLine(ex);
                }
            }
        }
    }
}
