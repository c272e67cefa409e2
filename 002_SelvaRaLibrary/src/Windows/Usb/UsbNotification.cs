using System;
using System.Runtime.InteropServices;

namespace SelvaRa.Library.Windows.Usb
{
    /// <summary>
    /// Provides constants and static methods related to USB notification.
    /// </summary>
    public static class UsbNotification
    {
        #region Public Constants
        /// <summary>
        /// A device was inserted and is now available.
        /// </summary>
        public const int DbtDeviceArrival = 0x8000; // system detected a new device        

        /// <summary>
        /// Device has been removed.
        /// </summary>
        public const int DbtDeviceRemoveComplete = 0x8004; // device is gone      

        /// <summary>
        /// Sent when a device has been added to or removed from the system.
        /// </summary>
        public const int WmDevicechange = 0x0219; // device change event   

        private static readonly Guid _GuidDevinterfaceUSBDevice = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED"); // USB devices
        internal const int DbtDevtypDeviceinterface = 5; // device interface class
        #endregion
        #region Internal Static Methods
        internal static IntPtr RegisterUsbDeviceNotification(IntPtr windowHandle)
        {
            DevBroadcastDeviceInterface dbi = new DevBroadcastDeviceInterface
            {
                DeviceType = DbtDevtypDeviceinterface,
                Reserved = 0,
                ClassGuid = _GuidDevinterfaceUSBDevice,
                Name = string.Empty
            };
            // Size must hold the marshalled size before copying, because Windows reads it to
            // interpret the filter.
            dbi.Size = Marshal.SizeOf(dbi);
            IntPtr buffer = Marshal.AllocHGlobal(dbi.Size);
            try
            {
                Marshal.StructureToPtr(dbi, buffer, true);

                // A flag of 0 sends notifications as WM_DEVICECHANGE to this window's procedure. A
                // zero handle is returned on failure.
                return NativeMethods.RegisterDeviceNotification(windowHandle, buffer, 0);
            }
            finally
            {
                // The buffer is freed on every path, including when the call throws.
                Marshal.FreeHGlobal(buffer);
            }
        }

        internal static bool UnregisterUsbDeviceNotification(IntPtr notificationHandle)
        {
            return NativeMethods.UnregisterDeviceNotification(notificationHandle);
        }
        #endregion
    }
}
