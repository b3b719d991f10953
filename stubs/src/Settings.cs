// Stand-in settings: the environment variables the stubs read in place of XNA's console and
// Live services, with their defaults, all in one place.
using System;
using System.Net;

namespace XnaStubs
{
    /// <summary>
    /// Settings for the stand-ins, read from environment variables.
    /// </summary>
    internal static class Settings
    {
        /// <summary>
        /// The gamertag of the gamer who signs in: XNA_GAMERTAG, else the login name.
        /// </summary>
        public static string Gamertag
        {
            get { return Get("XNA_GAMERTAG", Environment.UserName); }
        }

        /// <summary>
        /// The folder that holds one save folder per title: XNA_SAVE_ROOT, else the user's local
        /// application data.
        /// </summary>
        public static string SaveRoot
        {
            get { return Get("XNA_SAVE_ROOT", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)); }
        }

        /// <summary>
        /// The address a host listens on and Find asks: XNA_NET_HOST, else loopback.
        /// </summary>
        public static IPAddress NetHost
        {
            get { return IPAddress.Parse(Get("XNA_NET_HOST", "127.0.0.1")); }
        }

        /// <summary>
        /// The TCP port of the host: XNA_NET_PORT, else 31316.
        /// </summary>
        public static int NetPort
        {
            get { return int.Parse(Get("XNA_NET_PORT", "31316")); }
        }

        static string Get(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
