// Stand-in for the client's audio manager (Windows audio output of the client's sounds and of the softphone's
// media samples, not in this repository): this machine has no sound device, so it lists none and plays nothing.
// Compiled into TWS_Client; the client registers it in SimpleIoc as IAudioManager.
using System;
using System.Collections.Generic;
using System.Linq;
using TWS_Models.Interfaces;

namespace TWS_Models
{
    public class CAudioManager : IAudioManager
    {
        public event EventHandler OnStoppedEvent;

        public void SetVolume(int volume) { }

        /// <summary>
        /// Nothing to play it on: it is over at once.
        /// </summary>
        public void PlaySound(DefaultSound sound) => OnStoppedEvent?.Invoke(this, EventArgs.Empty);

        public IEnumerable<CSoundDeviceInfo> GetSoundDeviceInfos() => Enumerable.Empty<CSoundDeviceInfo>();

        public IEnumerable<CSoundDeviceInfo> GetMicroDeviceInfos() => Enumerable.Empty<CSoundDeviceInfo>();

        public void SetSoundDevice(CSoundDeviceInfo device) { }

        public void WriteG711SFSample(byte[] packet, int packetSize, int direction) { }

        public void WritePCMSFSample(byte[] data, int dataLength, int callbackType, int samplingFreqHz) { }
    }
}
