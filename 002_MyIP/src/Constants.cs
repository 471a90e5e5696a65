/*
 * Holds the settings registry path, the Win32 wait-timeout code and the service addresses, each of
 * which a same-named value under the settings key can replace.
 */
using Microsoft.Win32;

namespace MyIP
{
    public static class Constants
    {
        public const string SETTINGS_REGKEY = @"Software\ExampleVendor\MyIP\SETTINGS";
        /// <summary>
        /// The value Win32 WaitForSingleObject returns when its wait runs out.
        /// </summary>
        public const uint WAIT_TIMEOUT = 258;
        public static string update_url
        {
            get
            {
                string path = Override("UPDATEFILE");
                return path != null ? "file:///" + path : "https://www.isp.example/support/vpn/myip/app_update.xml";
            }
        }

        public static string GAHOST { get { return Override("GAHOST") ?? "https://www.isp.example/support/vpn/myip/ga.html"; } }

        public static string remote_addr_url { get { return Override("REMOTEADDR") ?? "https://www.isp.example/support/vpn/cgi-bin/remote.cgi"; } }

        public static string AuthHostURL { get { return Override("AUTHHOST") ?? "https://myipauth.isp.example/auth"; } }

        /// <summary>
        /// The named value of the settings key, or null when the key or the value is missing.
        /// </summary>
        private static string Override(string name)
        {
            try
            {
                // A missing key makes OpenSubKey return null, which throws here and falls through
                // to null.
                object obj = Registry.CurrentUser.OpenSubKey(SETTINGS_REGKEY).GetValue(name);
                if (obj != null)
                {
                    return obj.ToString();
                }
            }
            catch
            {
            }
            return null;
        }
    }
}
