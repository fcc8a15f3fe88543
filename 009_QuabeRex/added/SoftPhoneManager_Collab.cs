using TWS_Logger;

namespace DorraRex
{
    /// <summary>
    /// Stand-in for the softphone of the collaboration calls (devices named "sip..."), a part not in the
    /// repository: it holds no call, so each action on one is only logged.
    /// </summary>
    public class SoftPhoneManager_Collab
    {
        public void ReleaseCallSip(string connectionId, string deviceNumber) => CLogger.Warn($"No collaboration call {connectionId} on {deviceNumber} to release");

        public void HoldCallSip(string connectionId, string deviceNumber) => CLogger.Warn($"No collaboration call {connectionId} on {deviceNumber} to hold");

        public void UnHoldCallSip(string connectionId, string deviceNumber) => CLogger.Warn($"No collaboration call {connectionId} on {deviceNumber} to retrieve");
    }
}
