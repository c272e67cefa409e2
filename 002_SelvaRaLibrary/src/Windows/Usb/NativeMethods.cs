using System;
using System.Runtime.InteropServices;

namespace SelvaRa.Library.Windows.Usb
{
	/// <summary>
	/// Layout must match the native device interface broadcast structure; Size must hold its byte
	/// size.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	internal struct DevBroadcastDeviceInterface
	{
		internal int Size;
		internal int DeviceType;
		internal int Reserved;
		internal Guid ClassGuid;
		/// <summary>
		/// A fixed 255-character buffer keeps the struct size constant.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)] internal string Name;
	}

	internal static class NativeMethods
	{
		/// <summary>
		///  The RegisterDeviceNotification function registers a window or a service to receive device notification messages.
		/// </summary>
		/// <param name="recipient">A handle to the window or service that will receive device events for the devices specified in the DevBroadcastHeader buffer. If hRecipient is a window handle, it must have been created in the thread that calls RegisterDeviceNotification.</param>
		/// <param name="notificationFilter">A pointer to a block of data that specifies the type of device for which notifications should be sent. See the following section for more information about the structures you can use for this parameter.</param>
		/// <param name="flags">Specifies whether hRecipient is a window handle or a service handle or a service handles.
		/// <para>
		/// If this parameter is set to DEVICE_NOTIFY_SERVICE_HANDLE, hRecipient is interpreted as a SERVICE_STATUS_HANDLE. This parameter is valid for Windows XP and Windows Server 2003 or later.
		/// </para><para>
		/// If the recipient is registering for TAPE device notifications, this parameter must also include the DEVICE_NOTIFY_ALL_INTERFACE_CLASSES value.</para></param>
		/// <returns>Returns a device notification handle on success, or NULL on failure.
		/// <para>These handles must be closed by calling UnregisterDeviceNotification when they are no longer needed.</para></returns>
		[DllImport("user32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		public static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, Int32 flags);

		/// <summary>
		/// The UnregisterDeviceNotification function closes the specified device notification handle.	
		/// </summary>
		/// <param name="handle">Device notification handle returned by RegisterDeviceNotification function.</param>
		/// <returns>
		/// This function returns TRUE if it succeeds. Otherwise it returns FALSE.
		/// </returns>
		[DllImport("user32.dll")]
		public static extern Boolean UnregisterDeviceNotification(IntPtr handle);
	}





}
