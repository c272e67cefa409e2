using System;

namespace SelvaRa.Library.Windows.Usb
{
    /// <summary>
    /// A Device state change Event Arguments class.
    /// Contains information about the device that is notified.
    /// </summary>
    public class UsbDeviceEventArgs : EventArgs
    {
        #region Public Properties

        /// <summary>
        /// Indicates whether the device is being attached to the USB bus, 
        /// or being pulled off.
        /// </summary>
        public bool IsAttached { get; }

        /// <summary>
        /// The identifier of the device
        /// </summary>
        public UsbDeviceIdentifier Device { get; }

        /// <summary>
        /// Creates a new instance of the arguments.
        /// </summary>
        /// <param name="vendorID">
        /// The Vendor ID of the device, four hex digits as string.
        /// </param>
        /// <param name="productID">
        /// The Product ID of the device, four hex digits as string.
        /// </param>
        /// <param name="pnpID">
        /// The Plug and Play ID of the device. 
        /// </param>
        /// <param name="deviceID">
        /// The Device's instance ID.
        /// </param>
        /// <param name="isAttached">
        /// Indicates whether the device is being attached to the USB bus, 
        /// or being pulled off.
        /// </param>
        public UsbDeviceEventArgs(string vendorID,
            string productID,
            string pnpID,
            string deviceID,
            bool isAttached)
        {
            // pnpID receives the full interface path and Description is always null here. The ids
            // arrive already stripped of their VID_ and PID_ prefixes.
            this.Device = new UsbDeviceIdentifier(vendorID, productID, pnpID, deviceID, null);
            this.IsAttached = isAttached;
        }
        #endregion
    }
}
