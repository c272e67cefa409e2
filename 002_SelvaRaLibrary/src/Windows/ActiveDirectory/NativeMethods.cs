/*
 * Declares Netapi32 entry points for locating a domain controller and reading workstation
 * information, plus the flag enum and marshalled layouts they use. Both DsGetDcName and
 * NetWkstaGetInfo return a pointer to a buffer the system allocates; it must be read into the
 * matching class and then released with NetApiBufferFree. Each returns ERROR_SUCCESS when it
 * works.
 */
using System;
using System.Runtime.InteropServices;


namespace SelvaRa.Library.Windows.ActiveDirectory
{
	internal static class NativeMethods
	{
		public const int ERROR_SUCCESS = 0;

		/// <summary>
		/// Flags combine bitwise to steer which controller is found and which name form comes back.
		/// </summary>
		[DllImport("Netapi32.dll", EntryPoint = "DsGetDcNameW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		public static extern int DsGetDcName([In] string computerName, [In] string domainName, [In] IntPtr domainGuid, [In] string siteName, [In] DSGETDCNAME_FLAGS flags, out IntPtr domainControllerInfo);

		[DllImport("Netapi32.dll", EntryPoint = "NetApiBufferFree")]
		public static extern int NetApiBufferFree([In] IntPtr buffer);

		[DllImport("netapi32.dll", CharSet = CharSet.Auto)]
		public static extern int NetWkstaGetInfo(string server, int level, out IntPtr info);

		[Flags]
		public enum DSGETDCNAME_FLAGS : uint
		{
			DS_FORCE_REDISCOVERY = 0x00000001,
			DS_DIRECTORY_SERVICE_REQUIRED = 0x00000010,
			DS_DIRECTORY_SERVICE_PREFERRED = 0x00000020,
			DS_GC_SERVER_REQUIRED = 0x00000040,
			DS_PDC_REQUIRED = 0x00000080,
			DS_BACKGROUND_ONLY = 0x00000100,
			DS_IP_REQUIRED = 0x00000200,
			DS_KDC_REQUIRED = 0x00000400,
			DS_TIMESERV_REQUIRED = 0x00000800,
			DS_WRITABLE_REQUIRED = 0x00001000,
			DS_GOOD_TIMESERV_PREFERRED = 0x00002000,
			DS_AVOID_SELF = 0x00004000,
			DS_ONLY_LDAP_NEEDED = 0x00008000,
			DS_IS_FLAT_NAME = 0x00010000,
			DS_IS_DNS_NAME = 0x00020000,
			DS_RETURN_DNS_NAME = 0x40000000,
			DS_RETURN_FLAT_NAME = 0x80000000
		}

		/// <summary>
		/// Field order and types must match the native structure, since sequential layout maps them
		/// by position.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public class DomainControllerInfo
		{
			public string DomainControllerName;
			public string DomainControllerAddress;
			public int DomainControllerAddressType;
			public Guid DomainGuid;
			public string DomainName;
			public string DnsForestName;
			public int Flags;
			public string DcSiteName;
			public string ClientSiteName;
		}

		/// <summary>
		/// Matches the level-100 record of NetWkstaGetInfo, so pass 100 as the level.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public class WKSTA_INFO_100
		{
			public int wki100_platform_id;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string wki100_computername;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string wki100_langroup;
			public int wki100_ver_major;
			public int wki100_ver_minor;
		}
	}
}
