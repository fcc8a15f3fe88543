// Stand-in for USBClassLibrary (not served). Windows sends WM_DEVICECHANGE to the registered window;
// ProcessWindowsMessage raises USBDeviceAttached or USBDeviceRemoved for the arrival and removal of a
// device interface. No device notification is registered with the system here (no Windows).
using System;

namespace USBClassLibrary
{
    public class USBClass
    {
        const int WM_DEVICECHANGE = 0x0219;
        const int DBT_DEVICEARRIVAL = 0x8000;
        const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        public class USBDeviceEventArgs : EventArgs { }

        public delegate void USBDeviceEventHandler(object sender, USBDeviceEventArgs e);

        public event USBDeviceEventHandler USBDeviceAttached;
        public event USBDeviceEventHandler USBDeviceRemoved;

        IntPtr _handle;

        public bool RegisterForDeviceChange(bool register, IntPtr windowHandle)
        {
            _handle = register ? windowHandle : IntPtr.Zero;
            return true;
        }

        public void ProcessWindowsMessage(int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg != WM_DEVICECHANGE || _handle == IntPtr.Zero)
                return;
            int evt = wParam.ToInt32();
            if (evt == DBT_DEVICEARRIVAL)
                USBDeviceAttached?.Invoke(this, new USBDeviceEventArgs());
            else if (evt == DBT_DEVICEREMOVECOMPLETE)
                USBDeviceRemoved?.Invoke(this, new USBDeviceEventArgs());
        }
    }
}
