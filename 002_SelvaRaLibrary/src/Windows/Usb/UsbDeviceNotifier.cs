using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Interop;

namespace SelvaRa.Library.Windows.Usb
{
    /// <summary>
    /// Provides notification when a USB device is 
    /// attached or removed.
    /// </summary>
    /// <example>
    /// Add the following code to the Form that you want to receive USB plug in / pull 
    /// out notifications:
    /// <code>
    /// private UsbDeviceNotifier _deviceNotifier;
    ///
    /// private void frmMain_Load(object sender, EventArgs e)
    /// {
    ///   _deviceNotifier = UsbDeviceNotifier.CreateWinFormsUsbDeviceNotifier(this);
    ///   _deviceNotifier.RegisterUsbProduct("0422", "0124");
    ///   _deviceNotifier.UsbDeviceStateChanged += DeviceNotificationHandler;
    /// }
    /// </code>
    /// For a WPF Window, create the notifier once the window's source is initialized:
    /// <code>
    /// protected override void OnSourceInitialized(EventArgs e)
    /// {
    ///   base.OnSourceInitialized(e);
    ///
    ///   _deviceNotifier = UsbDeviceNotifier.CreateWpfUsbDeviceNotifier(this);
    ///   _deviceNotifier.RegisterUsbProduct("0422", "0124");
    ///   _deviceNotifier.UsbDeviceStateChanged += DeviceNotificationHandler;
    /// }
    /// </code>
    /// In your DeviceNotificationHandler method check to see if the message is a USB Device 
    /// being attached or removed and then do something based on that.
    /// <code>
    /// void DeviceNotificationHandler(object sender, UsbDeviceEventArgs args)
    /// {
    ///  if (args.IsAttached)
    ///  {
    ///    //  Act on attach event
    ///  }
    ///  else
    ///  {
    ///    //  Act on removal
    ///  }
    /// }
    /// </code>
    /// </example>
    public class UsbDeviceNotifier : IDisposable
    {
        #region Private Fields
        /// <summary>
        /// Guarded by _syncObject because the register calls may come from other threads while
        /// WndProc reads the list on the UI thread.
        /// </summary>
        private List<UsbProductIdentifier> _identifiers = new List<UsbProductIdentifier>();
        private System.Windows.Forms.Form _winForm;
        private HwndSource _hwndSource;
        private IntPtr _notificationHandle;
        private PreFilter _preFilter;
        #endregion
        #region Public Events
        /// <summary>
        /// Notification event handler.
        /// </summary>
        public event EventHandler<UsbDeviceEventArgs> UsbDeviceStateChanged;

        /// <summary>
        /// An unexpected error occurred, occurring within 
        /// the message pump.
        /// </summary>
        public event EventHandler<ErrorEventArgs> UnexpectedError;
        #endregion
        #region Public Methods

        /// <summary>
        /// Creates a new instance of the <see cref="UsbDeviceNotifier"/> class,
        /// hooking the device change messages for a WinForm form. 
        /// Allows you to get a notification event when USB 
        /// devices are plugged in / pulled out.
        /// </summary>
        /// <param name="winForm">
        /// The form which will be the recipient for all device notifications.
        /// </param>
        /// <returns>
        /// A <see cref="UsbDeviceNotifier"/> instance that is attached to the application's message loop.
        /// </returns>
        public static UsbDeviceNotifier CreateWinFormsUsbDeviceNotifier(
            System.Windows.Forms.Form winForm)
        {
            return new UsbDeviceNotifier(winForm);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="UsbDeviceNotifier"/> class,
        /// hooking the device change messages for a WPF window. 
        /// Allows you to get a notification event when USB devices are 
        /// plugged in / pulled out.
        /// </summary>
        /// <param name="wpfWindow">
        /// The window, which will be the recipient for all device notifications.
        /// </param>
        /// <returns>
        /// A <see cref="UsbDeviceNotifier"/> instance that is hooked into the window's message loop.
        /// </returns>
        public static UsbDeviceNotifier CreateWpfUsbDeviceNotifier(System.Windows.Window wpfWindow)
        {
            return new UsbDeviceNotifier(wpfWindow);
        }

        private readonly object _syncObject = new object();

        /// <summary>
        /// Accessing winForm.Handle creates the window handle if it does not exist yet.
        /// </summary>
        private UsbDeviceNotifier(System.Windows.Forms.Form winForm)
        {
            this._winForm = winForm;
            this._preFilter = new PreFilter(this);
            // A message filter sees every message in this thread's loop, so WndProc filters by
            // message rather than by window. This must run on the UI thread.
            System.Windows.Forms.Application.AddMessageFilter(this._preFilter);
            this._notificationHandle = UsbNotification.RegisterUsbDeviceNotification(winForm.Handle);
        }

        private UsbDeviceNotifier(System.Windows.Window wpfWindow)
        {
            // FromVisual returns null before the window's source exists, and AddHook then throws.
            // This is why the example uses OnSourceInitialized.
            this._hwndSource = System.Windows.PresentationSource.FromVisual(wpfWindow) as HwndSource;
            this._hwndSource.AddHook(this.WndProc);
            this._notificationHandle = UsbNotification.RegisterUsbDeviceNotification(this._hwndSource.Handle);
        }

        /// <summary>
        /// Registers a product (vendor id and product id) for notifications.
        /// Note that the vendorId and productId params take 4 digit  
        /// hexadecimal values, e.g., 
        /// <code>
        /// RegisterUsbProduct("0422", "0124");
        /// RegisterUsbProduct("F271", "1F01");
        /// </code>
        /// are valid calls. An empty or null value matches any id.
        /// </summary>
        /// <param name="vid">
        /// The vendor id to identify the product.
        /// </param>
        /// <param name="pid">
        /// The product id to identify the product.
        /// </param>
        public void RegisterUsbProduct(string vid, string pid)
        {
            lock (this._syncObject)
            {
                // Null is stored as empty, which WndProc treats as matching any id. Duplicates are
                // allowed and do not cause extra events.
                this._identifiers.Add(new UsbProductIdentifier(vid ?? string.Empty, pid ?? string.Empty));
            }
        }
        /// <summary>
        /// Unregisters a product (vendor id and product id) for notifications.
        /// </summary>
        /// <param name="vid">
        /// The vendor id to identify the product.
        /// </param>
        /// <param name="pid">
        /// The product id to identify the product.
        /// </param>
        public void UnregisterUsbProduct(string vid, string pid)
        {
            lock (this._syncObject)
            {
                // ToList copies the matches so that every duplicate can be removed without
                // changing the list during enumeration.
                foreach (var item in this._identifiers.Where(p => p.VID == (vid ?? string.Empty) && p.PID == (pid ?? string.Empty)).ToList())
                {
                    this._identifiers.Remove(item);
                }
            }
        }
        #endregion
        #region Private Member Functions
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                // Messages with no data pointer, or with a record of another device type, are ignored.
                if ((msg == UsbNotification.WmDevicechange) && (lParam != IntPtr.Zero)
                    && (Marshal.ReadInt32(lParam, 4) == UsbNotification.DbtDevtypDeviceinterface))
                {
                    DevBroadcastDeviceInterface devIf =
                        (DevBroadcastDeviceInterface)
                            Marshal.PtrToStructure(lParam, typeof(DevBroadcastDeviceInterface));

                    //  If the Name consists of a valid USB VID and PID, raise the event if 
                    //  the device that gets attached / removed is a known device
                    string[] splitStr = devIf.Name.Split('#');

                    string vendorID = string.Empty;
                    string productID = string.Empty;
                    string deviceID = string.Empty;

                    if (splitStr.Length > 2)
                    {
                        // Only the first four hex digits after each prefix are taken, with case
                        // kept. Matching is case-sensitive, so registered ids must use the case
                        // Windows reports.
                        Match m = Regex.Match(splitStr[1], @"VID_([0-9a-fA-F]{4}).*PID_([0-9a-fA-F]{4})");
                        if (m.Success)
                        {
                            vendorID = m.Groups[1].Value;
                            productID = m.Groups[2].Value;
                            deviceID = splitStr[2];

                            bool found = false;
                            lock (this._syncObject)
                            {
                                // An empty registered VID or PID matches any value. With nothing
                                // registered, no event is raised.
                                found = this._identifiers.Any(p => (string.IsNullOrEmpty(p.VID) || p.VID == vendorID) && (string.IsNullOrEmpty(p.PID) || p.PID == productID));
                            }

                            if (found)
                            {
                                // Other device-change codes are ignored.
                                switch ((int)wParam)
                                {
                                    case UsbNotification.DbtDeviceArrival:
                                        // Handlers run synchronously on the UI thread, inside
                                        // message dispatch.
                                        UsbDeviceStateChanged?.Invoke(this, new UsbDeviceEventArgs(vendorID, productID, devIf.Name, deviceID, true));
                                        break;

                                    case UsbNotification.DbtDeviceRemoveComplete:
                                        UsbDeviceStateChanged?.Invoke(this, new UsbDeviceEventArgs(vendorID, productID, devIf.Name, deviceID, false));
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions, including those from event handlers, are reported here instead of
                // escaping into the message loop.
                UnexpectedError?.Invoke(this, new ErrorEventArgs(e));
            }
            // handled is never set, so the window and the filter let the message continue to
            // normal processing.
            return IntPtr.Zero;
        }

        private class PreFilter : System.Windows.Forms.IMessageFilter
        {
            UsbDeviceNotifier _parent;

            public PreFilter(UsbDeviceNotifier parent)
            {
                this._parent = parent;
            }

            public bool PreFilterMessage(ref System.Windows.Forms.Message m)
            {
                bool handled = false;
                this._parent.WndProc(m.HWnd, m.Msg, m.WParam, m.LParam, ref handled);

                return handled;
            }
        }

        /// <summary>
        /// Dispose the service.
        /// </summary>
        public void Dispose()
        {
            // Only the branch for the constructor that was used applies, and nulling the field
            // makes a second call do nothing.
            if (this._winForm != null)
            {
                UsbNotification.UnregisterUsbDeviceNotification(this._notificationHandle);
                System.Windows.Forms.Application.RemoveMessageFilter(this._preFilter);
                this._winForm = null;
            }
            else if (this._hwndSource != null)
            {
                UsbNotification.UnregisterUsbDeviceNotification(this._notificationHandle);
                this._hwndSource.RemoveHook(this.WndProc);
                this._hwndSource = null;
            }
        }
        #endregion
    }
}
