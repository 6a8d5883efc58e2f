/*
 * Reads web settings: the authentication mode from web.config, a token generation key and a slide
 * URL override from application settings. It also keeps a process-wide count of failed trusted-key
 * checks, which drives a lockout flag.
 */
using System;
using System.Configuration;
using System.Web.Configuration;

namespace GARRALIA.FieldServer.Web
{
    public class Config
    {
        /// <summary>
        /// Shared by all requests in the application domain. Each failed CheckTrustKey adds one,
        /// and nothing in this class resets it.
        /// </summary>
        public static int invalidAttempts = 0;

        public static Config Load()
        {
            return new Config();
        }

        public AuthenticationMode AuthenticationMode
        {
            get
            {
                AuthenticationSection authenticationSection =
                    (AuthenticationSection)config.GetSection("system.web/authentication");

                return authenticationSection.Mode;
            }
        }

        public String TrustedTokenGenerationKey
        {
            get
            {
                var key = Properties.Settings.Default.TokenGenerationKey;
                return key;
            }
        }

        /// <summary>
        /// True from the fifth failure on. CheckTrustKey does not consult it, so callers must test
        /// this flag themselves before checking a key.
        /// </summary>
        public static bool IsTrustedTokenLockedOut { get { return invalidAttempts >= 5; } }

        public static bool CheckTrustKey(String trustedKey)
        {
            var c = Config.Load();
            var valid = trustedKey == c.TrustedTokenGenerationKey;
            if (!valid)
              invalidAttempts++;

            return valid;
        }

        public String SlideUrlOverride
        {
            get
            {
                var url = Properties.Settings.Default.SlideUrlOverride.Trim();
                return url;
            }
        }

        /// <summary>
        /// Opens the root web configuration again on every access rather than caching it.
        /// </summary>
        private Configuration config
        {
            get
            {
                Configuration config = WebConfigurationManager.OpenWebConfiguration("~/");
                return config;
            }
        }

    }
}
