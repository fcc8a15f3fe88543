// Holds a stand-in besides the client code: DesktopIntegrationManager (Windows desktop integration, not in this repository).
using GalaSoft.MvvmLight.Ioc;
using TWS_Logger;
using TWS_Models.Interfaces;

namespace TWS_Models
{
    /// <summary>
    /// The softphone of a softphone user: the ISoftphone the client registered in SimpleIoc.
    /// </summary>
    public static class CSoftphoneManager
    {
        public static void Unregister()
        {
            if (SimpleIoc.Default.IsRegistered<ISoftphone>())
                SimpleIoc.Default.GetInstance<ISoftphone>().Unregister();
            else
                CLogger.Warn("No softphone to unregister");
        }
    }

    /// <summary>
    /// Stand-in for the client's desktop integration (Office and Windows shell add-ins, Windows only,
    /// not in this repository): nothing registers one here, so there is nothing to unregister.
    /// </summary>
    public static class DesktopIntegrationManager
    {
        public static void Unregister()
        {
            CLogger.Debug("No desktop integration registered");
        }
    }
}
