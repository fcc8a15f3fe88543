using TWS_Database;

namespace TWS_Interfaces
{
    /// <summary>
    /// A plug-in that exports each call log (loaded from its assembly by the Loader).
    /// </summary>
    public interface IGenericExportCallLog
    {
        void Export(CCallHistory callHistory, object element);
    }
}
