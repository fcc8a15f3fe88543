using System;
using System.Collections.Generic;
using TWS_Database;

namespace TWS_Models.Interfaces
{
    /// <summary>
    /// A client plug-in, exported through MEF; the shell calls Run once it has composed it.
    /// </summary>
    public interface ILoader
    {
        void Run(object parameter);
        void Close();
    }

    /// <summary>
    /// Runs an action on the UI thread (directly when already there).
    /// </summary>
    public interface IDispatcherHelper
    {
        void CheckBeginInvokeOnUi(Action action);
        void CheckBeginInvokeOnUiAsync(Action action);
    }

    /// <summary>
    /// Plays the client's sounds on the chosen output device.
    /// </summary>
    public interface IAudioManager
    {
        event EventHandler OnStoppedEvent;
        void SetVolume(int volume);
        void PlaySound(DefaultSound sound);
        IEnumerable<CSoundDeviceInfo> GetSoundDeviceInfos();
        IEnumerable<CSoundDeviceInfo> GetMicroDeviceInfos();
        void SetSoundDevice(CSoundDeviceInfo device);
        void WriteG711SFSample(byte[] packet, int packetSize, int direction);
        void WritePCMSFSample(byte[] data, int dataLength, int callbackType, int samplingFreqHz);
    }

    /// <summary>
    /// The softphone, registered in SimpleIoc by the client when the user is a softphone user.
    /// </summary>
    public interface ISoftphone
    {
        void Unregister();
        void DivertCall(string connectionId, string deviceNumber, string number);
        void DivertCallFromQueue(string deviceFrom, string phoneTo, object GC);
    }

    /// <summary>
    /// An item of the client's lists that can be folded under its header.
    /// </summary>
    public interface ITwsDisplay
    {
        bool IsFold { get; set; }
    }

    /// <summary>
    /// A user parameter shown in the preferences, with the stored parameter it edits.
    /// </summary>
    public interface IMiniParameterExt
    {
        CMiniParameter MiniParameter { get; }
    }

    public interface IMiniParameterExt<T> : IMiniParameterExt
    {
        T TypedValue { get; set; }
    }

    /// <summary>
    /// What the alerter of an incoming call is built from: its mode and content (the user's alerter
    /// setting), the parties and the call.
    /// </summary>
    public interface IAlerterInformation
    {
        string AlerterMode { get; }
        string AlerterUrl { get; }
        string Content { get; }
        double Height { get; }
        double Width { get; }
        CContactBase Speaker { get; }
        CContactBase LastSpeaker { get; }
        object Contact { get; }
        object Connection { get; }
        CUser OwnerUser { get; }
        string CurrentTokenGuid { get; }
        string CurrentServername { get; }
        bool IsLastNameFirst { get; }
    }
}
