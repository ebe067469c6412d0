// Stand-in for USBClassLibrary, the USB device watcher, which NuGet does not serve here. A device
// is not rebuilt: this watcher registers for nothing, reports no device connected and never
// raises its attached or removed events. Only the members the program calls.
using System;

namespace USBClassLibrary
{
    public class USBClass
    {
        public delegate void USBDeviceEventHandler(object sender, EventArgs e);

#pragma warning disable CS0067 // no device is ever attached or removed
        public event USBDeviceEventHandler USBDeviceAttached;

        public event USBDeviceEventHandler USBDeviceRemoved;
#pragma warning restore CS0067

        public bool PointConnected
        {
            get { return false; }
        }

        /// <summary>
        /// Registers nothing, so it returns false.
        /// </summary>
        public bool RegisterForDeviceChange(bool register, IntPtr windowHandle)
        {
            return false;
        }

        public void ProcessWindowsMessage(int msg, IntPtr wParam, IntPtr lParam)
        {
        }
    }
}
