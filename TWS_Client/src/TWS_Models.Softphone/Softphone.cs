using TWS_Constants;
using TWS_WebManager;

namespace TWS_Models
{
    /// <summary>
    /// An audio or video device of the computer as the softphone lists it: its index in the SIP stack, its name,
    /// its kind and its volume (0..100).
    /// </summary>
    public class CComputerDevice
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public EComputerDeviceType ComputerDeviceType { get; set; }
        public int Volume { get; set; }
    }

    /// <summary>
    /// A contact as the client's screens hand it to a call.
    /// </summary>
    public class CContactExt : CContactBase
    {
    }

    /// <summary>
    /// A button of the headset pressed (answer, hang up, hold, ...) on the call cnid.
    /// </summary>
    public class CHeadsetEvent
    {
        public EHeadsetEvent headsetEvent { get; set; }
        public string cnid { get; set; }
    }

    /// <summary>
    /// The texts of the SIP answers the softphone shows.
    /// </summary>
    public static class CSoftphoneStates
    {
        /// <summary>
        /// The reason the SIP answer gave, else its code.
        /// </summary>
        public static string GetStateMessageByCode(int statusCode, string statusText)
        {
            return string.IsNullOrWhiteSpace(statusText) ? statusCode.ToString() : statusText;
        }
    }
}

namespace TWS_Models.Interfaces
{
    /// <summary>
    /// The headset (Jabra, ...) the softphone follows and drives, registered in SimpleIoc by the client when one
    /// is present.
    /// </summary>
    public interface IHeadsetManager
    {
        bool jabraPresent { get; }
        void Init();
        void SetActiveDevice(string deviceName);
        void OnIcommingCall(int callId);
        void OnOutgoingCall(int callId);
        void OnAnswerCall(int callId);
        void OnResumeCall(int callId);
        void OnHoldCall(int callId);
        void OnTerminateCall(int callId);
        void OnMuteCall();
        void OnUnmuteCall();
    }
}

namespace TWS_Models.Interfaces.WebServices
{
    /// <summary>
    /// The client's web services the softphone calls.
    /// </summary>
    public interface IWebServicesManager
    {
        CToolkitWebService Toolkit { get; }
    }
}
