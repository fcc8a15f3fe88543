namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// A device as the providers and their device lists hand it out.
    /// </summary>
    public interface IGenericDevice
    {
    }

    /// <summary>
    /// A provider of a PBX link (its devices, its monitor).
    /// </summary>
    public interface IGenericProvider
    {
    }
}
