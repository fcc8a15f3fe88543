/*
 * Declares the provider contract and the callback signatures for SIP socket event messages,
 * connection events and module command responses.
 */
using Telvirex.TWS.GenericClass;
using Telvirex.TWS.Server.SocketsEx;

namespace Telvirex.TWS.Server
{
    public interface IProvider : IGenericProvider
    {
        /// <summary>
        /// Typed as object, so any kind of value can serve as the key.
        /// </summary>
        object m_providerKey { get; set; }

        string m_szSiteGrappe { get; set; }
    }
}

namespace Telvirex.TWS.Server.SIP
{
    public delegate void OnEventServerHandler(ISocketConnection conn, string eventMessage);

    public delegate void OnConnectionEventDelegate(Telvirex.TWS.GenericClass.CGenericConnection gc);
    public delegate void OnCommandEventDelegate(PlugIn.ModuleCommandResp cmd);


}
