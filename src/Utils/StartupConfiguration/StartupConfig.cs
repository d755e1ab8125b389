using System;
using System.Configuration;

namespace BelreLio.Utils.StartupConfiguration
{
    /// <summary>
    /// Startup settings read from the appSettings of the running add-on's .config file.
    /// </summary>
    public static class StartupConfig
    {
        /// <summary>
        /// "onHANA", "onDemand", or anything else (also missing) for MS SQL.
        /// </summary>
        public static string StartupMode
        {
            get { return ConfigurationManager.AppSettings["StartupMode"]; }
        }

        /// <summary>
        /// True only when the setting reads "true" (any case); missing or other text gives false.
        /// </summary>
        public static bool IsFastLoad
        {
            get
            {
                bool fastLoad;
                return bool.TryParse(ConfigurationManager.AppSettings["IsFastLoad"], out fastLoad) && fastLoad;
            }
        }
    }
}
