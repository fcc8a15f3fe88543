/*
 * Turns USB attach and removal notifications into one delayed COMPUTERDEVICE_CHANGED message
 * covering all device types. Init hooks a WPF window's message loop so USBClass can see
 * device-change messages and raise its attach and remove events. Each event starts a one-second
 * task unless one is already pending, so a burst of events produces a single message.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using TWS_Constants;
using TWS_Models.Enums;
using TWS_Models.Messenger;
using USBClassLibrary;

namespace TWS_Caller
{
    public class CUsbManager
    {
        private USBClass _uSBPort;
        /// <summary>
        /// Null when no notification is pending. Both handlers use it as a guard, and the task
        /// clears it after sending so the next event can start a new one.
        /// </summary>
        private Task _updatedAudioDevice;

        /// <summary>
        /// The window must already have an HWND, because PresentationSource.FromVisual returns null
        /// for a window that is not yet connected. The instance is kept alive only through the
        /// event and hook delegates that point at it.
        /// </summary>
        public static void Init(Window window)
        {
            CUsbManager usbPort = new CUsbManager();
            usbPort.init(window);
        }

        private CUsbManager()
        {
            this._uSBPort = new USBClass();
            this._updatedAudioDevice = null;

            this._uSBPort.USBDeviceAttached += new USBClass.USBDeviceEventHandler(this.uSBPort_USBDeviceAttached);
            this._uSBPort.USBDeviceRemoved += new USBClass.USBDeviceEventHandler(this.uSBPort_USBDeviceRemoved);
        }

        private void init(Window window)
        {
            HwndSource source = PresentationSource.FromVisual(window) as HwndSource;
            source.AddHook(new HwndSourceHook(this.wndProc));
            _uSBPort.RegisterForDeviceChange(true, source.Handle);
        }

        private void uSBPort_USBDeviceAttached(object sender, USBClass.USBDeviceEventArgs e)
        {
            // Example: three attach events within one second start one task and send one message;
            // an event arriving after the send starts a fresh task.
            if (this._updatedAudioDevice == null)
            {
                this._updatedAudioDevice = new Task(async () =>
                {
                    await Task.Delay(1000);

                    CMessengerManager.COMPUTERDEVICE_CHANGED.Send(EComputerDeviceType.AllDevices);
                    _updatedAudioDevice = null;
                });
                this._updatedAudioDevice.Start();
            }
        }

        private void uSBPort_USBDeviceRemoved(object sender, USBClass.USBDeviceEventArgs e)
        {
            if (this._updatedAudioDevice == null)
            {
                this._updatedAudioDevice = new Task(async () =>
                {
                    await Task.Delay(1000);

                    CMessengerManager.COMPUTERDEVICE_CHANGED.Send(EComputerDeviceType.AllDevices);
                    _updatedAudioDevice = null;
                });
                this._updatedAudioDevice.Start();
            }
        }

        private IntPtr wndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Every window message goes to USBClass, which raises the attach and remove events.
            // ProcessWindowsMessage decides whether to set handled; zero is returned either way.
            _uSBPort.ProcessWindowsMessage(msg, wParam, lParam, ref handled);
            return IntPtr.Zero;
        }
    }
}
