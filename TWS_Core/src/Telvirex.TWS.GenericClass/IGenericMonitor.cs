namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// The call control of the devices of one kind of PBX link, as the applications call it.
    /// </summary>
    public interface IGenericMonitor
    {
    }
}
