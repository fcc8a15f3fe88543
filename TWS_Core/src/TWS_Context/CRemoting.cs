using System.IO;
using System.Runtime.Remoting;

namespace TWS_Context
{
    /// <summary>
    /// The .NET remoting of the back end's clients of other services (the script service's CScriptManager).
    /// </summary>
    public static class CRemoting
    {
        /// <summary>
        /// The remoting client configuration beside the binaries; without it remote objects are made locally.
        /// </summary>
        public const string CONFIG_FILE = "TWS_ScriptRemoteCl_Remote.Config";

        static readonly object m_lock = new object();
        static bool m_isConfigured;

        /// <summary>
        /// Reads the remoting client configuration once, for the first caller.
        /// </summary>
        public static void Init(object caller)
        {
            lock (m_lock)
            {
                if (m_isConfigured)
                    return;
                m_isConfigured = true;
                string configFile = Path.Combine(CContext.BaseDirectory, CONFIG_FILE);
                if (File.Exists(configFile))
                    RemotingConfiguration.Configure(configFile, false);
            }
        }
    }
}
