using log4net;
using System;
using System.Configuration;
using System.Linq;

namespace AlnoTra.Helpers
{
    public class ConfigHelper
    {
        private static string _configPath;

        // Ensure the read and write modes of the configuration file are thread driven
        private static readonly object _readWriteLock = new object();

        /// <summary>
        /// Set configuration file path
        /// </summary>
        /// <param name="path"></param>
        public static void SetConfigPath(string path)
        {
            _configPath = path;
        }

        /// <summary>
        /// Query the value with the specified key in appsettings in the configuration file
        /// </summary>
        /// <param name="strKey">key of item</param>
        /// <returns>Return the corresponding value</returns>
        public static string GetAppConfig(string strKey)
        {
            // One lock guards both reading and saving, so a read never runs while a save is
            // writing the file.
            lock (_readWriteLock)
            {
                var ret = "";
                // The file at _configPath is read only when the application's own appSettings
                // section is empty; otherwise that section answers, and a missing key there gives
                // null.
                if (ConfigurationManager.AppSettings.Count > 0)
                    ret = ConfigurationManager.AppSettings[strKey];
                else
                {
                    ExeConfigurationFileMap filemap = new ExeConfigurationFileMap();
                    filemap.ExeConfigFilename = _configPath;

                    Configuration config = ConfigurationManager.OpenMappedExeConfiguration(filemap, ConfigurationUserLevel.None);
                    // A key missing from the mapped file gives an empty string.
                    if (config.AppSettings.Settings.AllKeys.Contains(strKey))
                        ret = config.AppSettings.Settings[strKey].Value.ToString();
                    else ret = "";
                }
                return ret;
            }
        }

        /// <summary>
        /// The value of the key, or defaultValue when the key is missing or empty.
        /// </summary>
        public static string GetAppConfig(string strKey, string defaultValue)
        {
            string value = GetAppConfig(strKey);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        /// <summary>
        /// Add or update app.config item
        /// </summary>
        /// <param name="newKey"></param>
        /// <param name="newValue"></param>
        public static void SaveConfig(string newKey, string newValue)
        {
            lock (_readWriteLock)
            {
                try
                {
                    // An empty path opens the running executable's own config file, not the file
                    // set by SetConfigPath.
                    Configuration config = ConfigurationManager.OpenExeConfiguration(string.Empty);

                    var keys = config.AppSettings.Settings.AllKeys;

                    var exists = false;
                    for (int i = 0; i < keys.Length; i++)
                    {
                        if (keys[i].Equals(newKey))
                        {
                            exists = true;
                            break;
                        }
                    }
                   
                    // An existing key is removed before Add, because Add on a key that already
                    // exists appends to its value instead of replacing it.
                    if (exists)
                        config.AppSettings.Settings.Remove(newKey);
                    config.AppSettings.Settings.Add(newKey, newValue);

                    config.Save(ConfigurationSaveMode.Modified);

                    // Refreshing the section makes the next AppSettings read load the saved value
                    // instead of a cached one.
                    ConfigurationManager.RefreshSection("appSettings");
                }
                catch (Exception ex)
                {
                    // Failures are only written to the console, so the caller is not told that the
                    // save failed.
                    Console.WriteLine(ex);
                }
            }

           
        }
    }
}
