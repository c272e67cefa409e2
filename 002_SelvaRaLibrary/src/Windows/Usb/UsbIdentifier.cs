/*
 * Holds read-only identifiers for USB hardware. A product identifier holds vendor and product id
 * strings. A device identifier adds a Plug and Play id, an instance id and an optional
 * description.
 */
using System;

namespace SelvaRa.Library.Windows.Usb
{
    public class UsbDeviceIdentifier
    {
        public UsbDeviceIdentifier(string vendorID, string productID, string pnpID, string deviceID, string description = null)
        : this(new UsbProductIdentifier(vendorID, productID), pnpID, deviceID, description)
        {
        }

        public UsbDeviceIdentifier(UsbProductIdentifier productID, string pnpID, string deviceID, string description = null)
        {
            this.ProductID = productID;
            this.PNPDeviceID = pnpID;
            this.DeviceID = deviceID;
            this.Description = description;
        }

        public UsbProductIdentifier ProductID { get; }
        public string PNPDeviceID { get; }
        public string DeviceID { get; }
        public string Description { get; }
    }

    public class UsbProductIdentifier
    {
        public UsbProductIdentifier(string vid, string pid)
        {
            // Removes every occurrence of the prefix, so "VID_0422" and "0422" both give "0422";
            // the arguments must not be null, since Replace is called on them.
            vid = vid.Replace("VID_", "");
            pid = pid.Replace("PID_", "");

            this.VID = vid;
            this.PID = pid;
        }

        public string VID { get; }
        public string PID { get; }
    }
}
