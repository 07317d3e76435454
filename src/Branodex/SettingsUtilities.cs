using System;
using System.Web.Configuration;

namespace Branodex
{
    /// <summary>
    /// Reads the site's settings: the appSettings of its Web.config, which
    /// SiteConfiguration.AddSetApplicationSetting writes.
    /// </summary>
    public class SettingsUtilities
    {
        private SettingsUtilities() { }

        /// <summary>
        /// The value of the setting, or "" when the site has no such setting.
        /// </summary>
        public static string GetSettingValue(string SettingName)
        {
            return WebConfigurationManager.AppSettings[SettingName] ?? "";
        }
    }
}
