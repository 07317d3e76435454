/*
 * Edits the site's root Web.config at run time: connection strings can be replaced or inserted,
 * and app settings inserted or replaced. Each call opens its own Configuration through
 * OpenSiteWebConfiguration and saves it before returning. Every method reports success as a bool,
 * but each one lets different failures through to the caller.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;

namespace Branodex
{
    public class SiteConfiguration
    {
        /// <summary>
        /// Private constructor; the class offers only static methods and cannot be instantiated.
        /// </summary>
        private SiteConfiguration() { }

        /// <summary>
        /// Replaces the value of an existing connection string only; an unknown name returns false,
        /// but the configuration is still saved.
        /// </summary>
        public static bool SetConnectionString(string Name, string Value)
        {
            bool IsSetConnectionString = false;
            Configuration cfg = OpenSiteWebConfiguration();
            ConnectionStringSettingsCollection settings = cfg.ConnectionStrings.ConnectionStrings;
            try
            {

                if (settings[Name] != null)
                {
                    settings[Name].ConnectionString = Value;
                    IsSetConnectionString = true;
                }
                else
                {
                    IsSetConnectionString = false;
                }
            }
            catch (Exception)
            {
                IsSetConnectionString = false;
            }

            // Save runs outside the try, so an exception while writing Web.config reaches the
            // caller instead of becoming false.
            cfg.Save();
            return IsSetConnectionString;
        }

        /// <summary>
        /// Updates the named connection string if it exists, or otherwise adds it with no provider
        /// name; either path returns true unless the collection throws.
        /// </summary>
        public static bool AddSetConnectionString(string Name, string Value)
        {
            bool IsSetConnectionString = false;
            Configuration cfg = OpenSiteWebConfiguration();
            ConnectionStringSettingsCollection settings = cfg.ConnectionStrings.ConnectionStrings;
            try
            {

                if (settings[Name] != null)
                {
                    settings[Name].ConnectionString = Value;
                    IsSetConnectionString = true;
                }
                else
                {
                    ConnectionStringSettings ConnectionToAdd = new ConnectionStringSettings(Name, Value);
                    settings.Add(ConnectionToAdd);
                    IsSetConnectionString = true;
                }
            }
            catch (Exception)
            {
                IsSetConnectionString = false;
            }
            // Save the modified Web.config file.
            cfg.Save();
            return IsSetConnectionString;
        }

        /// <summary>
        /// Inserts or updates an app setting and returns true only after Save succeeds.
        /// </summary>
        public static bool AddSetApplicationSetting(string Name, string Value)
        {
            bool IsSetApplicationSetting = false;
            try
            {
                Configuration cfg = OpenSiteWebConfiguration();
                KeyValueConfigurationCollection settings = cfg.AppSettings.Settings;

                try
                {

                    if (settings[Name] == null)
                    {
                        KeyValueConfigurationElement ElementToAdd = new KeyValueConfigurationElement(Name, Value);
                        settings.Add(ElementToAdd);
                    }
                    else
                    {
                        settings[Name].Value = Value;
                    }
                    cfg.Save();
                    IsSetApplicationSetting = true;
                }
                catch (Exception)
                {
                    // Rethrown unchanged. The outer handler catches only
                    // ConfigurationErrorsException, so a configuration error yields false, while
                    // any other exception from opening, editing or saving reaches the caller.
                    throw;
                }
            }
            catch (ConfigurationErrorsException err)
            {
                string ErrorMessage = err.Message;
            }

            return IsSetApplicationSetting;
        }

        /// <summary>
        /// Opens the site's root Web.config as a Configuration of its own. Mono's
        /// OpenWebConfiguration hands back one cached object per path, whose next save writes only
        /// the section changed last and drops the others.
        /// </summary>
        private static Configuration OpenSiteWebConfiguration()
        {
            WebConfigurationFileMap map = new WebConfigurationFileMap();
            // Maps the application's virtual path to its physical directory and marks it as the
            // application root, so the configuration opened is the one at the site root.
            map.VirtualDirectories.Add(HttpRuntime.AppDomainAppVirtualPath, new VirtualDirectoryMapping(HttpRuntime.AppDomainAppPath, true));
            return WebConfigurationManager.OpenMappedWebConfiguration(map, HttpRuntime.AppDomainAppVirtualPath);
        }
    }

    


    }
