using System.IO;
using TWS_Context;

namespace TWS_Factory
{
    /// <summary>
    /// Set-up that every entry point calls before it uses the context; the work is done once.
    /// </summary>
    public static class CFactory
    {
        static readonly object m_lock = new object();
        static bool m_initialized;

        public static void Init()
        {
            lock (m_lock)
            {
                if (m_initialized)
                    return;
                Directory.CreateDirectory(CContext.DataPath);
                Directory.CreateDirectory(CContext.ConfigPath);
                m_initialized = true;
            }
        }
    }
}
