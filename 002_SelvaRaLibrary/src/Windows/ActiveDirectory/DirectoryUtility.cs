using System;
using System.DirectoryServices.AccountManagement;
using System.Runtime.InteropServices;
using System.Security;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;

namespace SelvaRa.Library.Windows.ActiveDirectory
{
	/// <summary>
	/// Active Directory look-ups for the domain sign-in: the current account, its domain, and
	/// users and passwords checked against a domain controller.
	/// </summary>
	public static class DirectoryUtility
	{
		public static string GetCurrentUsername()
		{
			return Environment.UserName;
		}

		/// <summary>
		/// The current account as a directory user; null when the directory cannot be reached.
		/// </summary>
		public static UserPrincipal GetCurrentUser()
		{
			try
			{
				return UserPrincipal.Current;
			}
			catch (Exception ex)
			{
				Log.Warn("Unable to read the current user from the directory.", ex);
				return null;
			}
		}

		/// <summary>
		/// The NetBIOS name of the workstation's domain (or workgroup).
		/// </summary>
		public static string GetCurrentNetBios()
		{
			try
			{
				if (NativeMethods.NetWkstaGetInfo(null, 100, out var buffer) != NativeMethods.ERROR_SUCCESS)
					return Environment.UserDomainName;

				try
				{
					var info = new NativeMethods.WKSTA_INFO_100();
					Marshal.PtrToStructure(buffer, info);
					return info.wki100_langroup;
				}
				finally
				{
					NativeMethods.NetApiBufferFree(buffer);
				}
			}
			catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
			{
				return Environment.UserDomainName;
			}
		}

		/// <summary>
		/// The DNS name of the workstation's domain; null when no domain controller answers.
		/// </summary>
		public static string GetCurrentDomainName()
		{
			return GetDomainControllerInfo(null)?.DomainName;
		}

		public static bool CheckADServerAvailable()
		{
			return GetDomainControllerInfo(null) != null;
		}

		public static bool DomainExists(string domain)
		{
			return !string.IsNullOrWhiteSpace(domain) && GetDomainControllerInfo(domain) != null;
		}

		/// <summary>
		/// The user with that account name in the domain; null when not found or the domain cannot
		/// be reached. The caller disposes it.
		/// </summary>
		public static UserPrincipal GetUser(string domain, string username)
		{
			try
			{
				var context = new PrincipalContext(ContextType.Domain, domain);
				return UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, username);
			}
			catch (Exception ex)
			{
				Log.Warn($"Unable to find user '{username}' in domain '{domain}'.", ex);
				return null;
			}
		}

		/// <summary>
		/// Checks the password of the account with the domain; false when it does not match or the
		/// domain cannot be reached.
		/// </summary>
		public static bool Authenticate(string domain, string username, SecureString password)
		{
			try
			{
				using (var context = new PrincipalContext(ContextType.Domain, domain))
				using (var pinned = new PinnedString(password))
				{
					return context.ValidateCredentials(username, pinned.Value, ContextOptions.Negotiate);
				}
			}
			catch (Exception ex)
			{
				Log.Warn($"Unable to authenticate user '{username}' in domain '{domain}'.", ex);
				return false;
			}
		}

		private static NativeMethods.DomainControllerInfo GetDomainControllerInfo(string domain)
		{
			try
			{
				var flags = NativeMethods.DSGETDCNAME_FLAGS.DS_DIRECTORY_SERVICE_REQUIRED | NativeMethods.DSGETDCNAME_FLAGS.DS_RETURN_DNS_NAME;
				if (NativeMethods.DsGetDcName(null, domain, IntPtr.Zero, null, flags, out var buffer) != NativeMethods.ERROR_SUCCESS)
					return null;

				try
				{
					var info = new NativeMethods.DomainControllerInfo();
					Marshal.PtrToStructure(buffer, info);
					return info;
				}
				finally
				{
					NativeMethods.NetApiBufferFree(buffer);
				}
			}
			catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
			{
				return null;
			}
		}
	}
}
