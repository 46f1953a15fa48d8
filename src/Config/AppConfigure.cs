/*
 * Reads and writes single appSettings entries in the running executable's own configuration file,
 * opening that file afresh on every call so a value just written is read straight back.
 */
using System;
using System.Configuration;

namespace SyneRix.Config
{
    public static class AppConfigure
    {
        public static void AddUpdateAppSettings(string key, string value)
        {
            // Only ConfigurationErrorsException is caught and dropped, so a failed open or save
            // returns without any signal, while other exception types still propagate.
            try
            {
                System.Configuration.Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

                KeyValueConfigurationCollection settings = cfg.AppSettings.Settings;

                // An absent key is added and an existing one overwritten, so two calls with the
                // same key leave one entry holding the last value.
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                }
                else
                {
                    settings[key].Value = value;
                }

                cfg.Save(ConfigurationSaveMode.Modified);

                ConfigurationManager.RefreshSection(cfg.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException)
            {
            }
        }

        public static string GetValue(string key)
        {
            try
            {
                // Read from the file that AddUpdateAppSettings writes: Mono keeps serving the
                // cached AppSettings after RefreshSection.
                string value = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[key]?.Value;

                return value;
            }
            catch (Exception)
            {
                // A missing key gives null through the ?. operator and any exception also gives
                // null, so callers cannot tell the two apart.
                return null;
            }
        }
    }
}
