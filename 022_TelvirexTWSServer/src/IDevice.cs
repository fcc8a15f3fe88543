namespace Telvirex.TWS.Server
{
    /// <summary>
    /// A device of a provider of the CTI server.
    /// </summary>
    public interface IDevice
    {
    }
}
