using System;

namespace SelvaRa.Library.Windows.Usb
{
    /// <summary>
    /// Contains information about the error.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Create a new instance of the <see cref="ErrorEventArgs"/>
        /// class.
        /// </summary>
        public ErrorEventArgs(Exception error)
        {
            // Holds the exception caught in message handling, including one thrown by a
            // UsbDeviceStateChanged handler.
            this.Error = error;
        }

        /// <summary>
        /// The error that has occurred.
        /// </summary>
        public Exception Error { get; }
    }
}
