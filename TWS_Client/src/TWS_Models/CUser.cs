using TWS_Database;

namespace TWS_Models
{
    /// <summary>
    /// The signed-in user of the client: its token, its stored contact and profile, the device it
    /// monitors, the servers it is connected to and its local settings.
    /// </summary>
    public class CUser
    {
        public CToken Token { get; set; }
        public CContact User { get; set; }
        public CContactBase Contact { get; set; }
        public CUserProfile UserProfile { get; set; }
        public bool IsSoftphone { get; set; }
        public CDeviceExt MonitoredDevice { get; set; }
        public CServerInfos ServerInfos { get; set; } = new CServerInfos();
        public CLocalSettings LocalSettings { get; set; } = new CLocalSettings();
    }

    /// <summary>
    /// The monitored device.
    /// </summary>
    public class CDeviceExt : CDevice
    {
    }

    /// <summary>
    /// The servers the client is connected to, as its tooltips show them.
    /// </summary>
    public class CServerInfos
    {
        public string Servername { get; set; }
        public string Ip { get; set; }
        public string IpFromServer { get; set; }
        public string SupervisedNumber { get; set; }
        public bool? EventServerConnected { get; set; }
        public string EventServerInfos { get; set; }
        public string SupervisionServerInfos { get; set; }
    }

    /// <summary>
    /// The settings kept on this computer for the user: the speaker chosen and its volume (-1: never
    /// set).
    /// </summary>
    public class CLocalSettings
    {
        public CSoundDeviceInfo SelectedSpeakerDevice { get; set; }
        public int SpeakerVolume { get; set; } = -1;
    }
}
