using System;
using System.Collections.Generic;
using System.IO;

namespace TWS_Context
{
    /// <summary>
    /// The names of the ports in the settings file; callers use a member's name as the key of CContext.Ports.
    /// </summary>
    public enum EPortsName { REDIRECT_TO_HTTPS, EventService, WEB_SOCKET_PORT, port_iisapi, port_iisapi_ssl, _TWS_WCFUSER, Admin, BelmeRa, Tws_AdminWebSvc, Tws_DirectoryWebSvc }

    /// <summary>
    /// The shared context of the back end: settings read once from TWS_Settings.ini beside the binaries.
    /// </summary>
    public static partial class CContext
    {
        public const string SETTINGS_FILE = "TWS_Settings.ini";

        public enum ECurrentContext { Client, Server }

        /// <summary>
        /// Where this code runs: the back end is the server; a client program sets Client.
        /// </summary>
        public static ECurrentContext CURRENT_CONTEXT { get; set; } = ECurrentContext.Server;

        static readonly Lazy<Dictionary<string, string>> m_settings = new Lazy<Dictionary<string, string>>(ReadSettings);

        public static string BaseDirectory => AppDomain.CurrentDomain.BaseDirectory;

        public static IDictionary<string, string> Settings => m_settings.Value;

        static readonly Lazy<Dictionary<string, int>> m_ports = new Lazy<Dictionary<string, int>>(ReadPorts);

        /// <summary>
        /// The port of each EPortsName member, keyed by the member's name.
        /// </summary>
        public static IDictionary<string, int> Ports => m_ports.Value;

        public static string ConfigPath => FullPath(Settings["ConfigPath"]);

        public static string DataPath => FullPath(Settings["DataPath"]);

        static string FullPath(string path) => Path.GetFullPath(Path.Combine(BaseDirectory, path));

        static Dictionary<string, int> ReadPorts()
        {
            var ports = new Dictionary<string, int>();
            foreach (string name in Enum.GetNames(typeof(EPortsName)))
                if (Settings.TryGetValue(name, out string port))
                    ports[name] = int.Parse(port);
            return ports;
        }

        static Dictionary<string, string> ReadSettings()
        {
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(Path.Combine(BaseDirectory, SETTINGS_FILE)))
            {
                string text = line.Trim();
                int equal = text.IndexOf('=');
                if (text.StartsWith("#") || equal <= 0)
                    continue;
                settings[text.Substring(0, equal).Trim()] = text.Substring(equal + 1).Trim();
            }
            return settings;
        }
    }
}
