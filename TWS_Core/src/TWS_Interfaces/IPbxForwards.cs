using TWS_Database;

namespace TWS_Interfaces
{
    /// <summary>
    /// The forward set on the PBX for a user's default device, as the Toolkit reaches it through the user's
    /// forward monitor (IGenericMonitor.QueryDeviceForwardInfo and SetForward).
    /// </summary>
    public interface IPbxForwards
    {
        /// <summary>
        /// The forward of the user's default device; null when the PBX cannot be reached.
        /// </summary>
        CForwardInfo QueryDeviceForwardInfo(string userGuid);

        /// <summary>
        /// Forwards all calls of the user's default device to the number (an empty number: no forward); 0 when the PBX took it.
        /// </summary>
        int SetForward(string userGuid, string number);
    }
}
