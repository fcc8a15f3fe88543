namespace PlugIn
{
    /// <summary>
    /// The answer of a plug-in module to a command it was sent.
    /// </summary>
    public class ModuleCommandResp
    {
    }
}
