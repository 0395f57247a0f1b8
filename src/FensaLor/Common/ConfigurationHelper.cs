/*
 * Reads the username and password from the secureAppSettings section on first access and caches
 * them in static fields.
 */
using System.Configuration;
using System.Collections.Specialized;


namespace FensaLor.Common
{
    public static class ConfigurationHelper
    {
        private static string _username = string.Empty;
        private static string _password = string.Empty;

        public static string Username
        {
            get
            {
                // An empty or missing value is never cached, so the section is read again on every
                // access; a missing section makes the indexer run on null and throw.
                if (string.IsNullOrEmpty(_username))
                {
                    _username = (ConfigurationManager.GetSection("secureAppSettings") as NameValueCollection)["username"];
                }
                return _username;
            }
        }

        public static string Password
        {
            get
            {
                if (string.IsNullOrEmpty(_password))
                {
                    _password = (ConfigurationManager.GetSection("secureAppSettings") as NameValueCollection)["password"];
                }
                return _password;
            }
        }
    }
}
