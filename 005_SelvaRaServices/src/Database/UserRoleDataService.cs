/*
 * Static data-access methods for user roles and their permissions, each opening its own HVDS
 * context and disposing it before returning. The fetch methods catch errors, log them and return
 * an empty list or null, while the count and name checks log and rethrow. Save and delete put
 * detached entities into a fresh context, add audit rows from RoleAuditFactory to that same
 * context and call SaveChanges once. SetPermissions only edits the role's permission collection in
 * memory and saves nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.DataGuard.Audit;

namespace SelvaRa.Services.Database
{
	public class UserRoleDataService
	{
		public static IEnumerable<UserRole> FetchAllUserRoles()
		{
			try
			{
				using (var c = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
				{
					// Permissions are loaded eagerly because the context is disposed before
					// callers read them; roles with ids of zero or below are left out.
					return c.UserRoles.Include(nameof(UserRole.UserRolePermissions)).Where(p => p.UserRoleId > 0).OrderBy(p => p.Description).ToList();
				}
			}
			catch (Exception ex)
			{
				AppErrorDataService.LogFetchListError(nameof(UserRole), DataSourceType.HvdsDb);
				Log.Error(null, "Error fetching user roles", ex);
				return new List<UserRole>();
			}
		}

		public static UserRole Fetch(int id)
		{
			try
			{
				using (var c = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
				{
					return c.UserRoles.Include(nameof(UserRole.UserRolePermissions)).SingleOrDefault(p => p.UserRoleId == id);
				}
			}
			catch (Exception ex)
			{
				AppErrorDataService.LogFetchItemError(nameof(UserRole), DataSourceType.HvdsDb);
				Log.Error(null, "Error fetching user roles", ex);
				return null;
			}
		}

		public static IEnumerable<UserRolePermission> FetchPermissions(int userRoleId)
		{
			try
			{
				using (var c = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
				{
					return c.UserRolePermissions.Where(p => p.UserRoleId == userRoleId).ToList();
				}
			}
			catch (Exception ex)
			{
				AppErrorDataService.LogFetchListError(nameof(UserRolePermission), DataSourceType.HvdsDb);
				Log.Error(null, "Error fetching user roles", ex);
				// Unlike FetchAllUserRoles, a failure here returns null rather than an empty list.
				return null;
			}
		}

		public static bool DeleteUserRole(UserRole role, User signer, string comments)
		{
			try
			{
				using (var c = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true))
				{
					c.Entry(role).State = System.Data.Entity.EntityState.Deleted;

					var audits = new RoleAuditFactory().GetAudits(c.Entry(role), signer, comments);
					c.AppAudits.AddRange(audits);

					// Permission rows are loaded from the database and marked Deleted so they are
					// removed with the role.
					foreach (var perm in c.UserRolePermissions.Where(p => p.UserRoleId == role.UserRoleId))
					{
						c.Entry(perm).State = System.Data.Entity.EntityState.Deleted;
					}
					// HVDSContext.SaveChanges opens a serializable transaction when none is open,
					// so the role, its permissions and the audits commit together.
					c.SaveChanges();

					return true;
				}
			}
			catch (Exception ex)
			{
				AppErrorDataService.LogDeleteError(nameof(UserRolePermission));
				Log.Error(null, "Error deleting user role", ex);
				return false;
			}
		}

		public static int FetchUserRoleUserCount(UserRole role)
		{
			try
			{
				using (var c = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
				{
					// The role is attached so its Users collection can be counted by a database
					// query without loading the users.
					c.UserRoles.Attach(role);

					return c.Entry(role).Collection(p => p.Users).Query().Where(p => p.UserRoleId > 0).Count();
				}
			}
			catch (Exception)
			{
				AppErrorDataService.LogFetchListError(nameof(UserRole), DataSourceType.HvdsDb);
				throw;
			}
		}

		public static bool RoleNameExists(string name, int? ignoreUserRoleId = null)
		{
			try
			{
				using (var c = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
				{
					// Pass the role's own id as ignoreUserRoleId when renaming, so the role's
					// current name does not count as a clash with itself.
					return c.UserRoles.Any(p => p.UserRoleId != ignoreUserRoleId && String.Equals(p.Description, name, StringComparison.InvariantCultureIgnoreCase));
				}
			}
			catch (Exception)
			{
				AppErrorDataService.LogFetchListError(nameof(UserRole), DataSourceType.HvdsDb);
				throw;
			}
		}

		public static bool SaveUserRole(UserRole userRole, User signer, string comments)
		{
			try
			{
				using (var c = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true))
				{
					c.Configuration.LazyLoadingEnabled = false;

					if (!userRole.IsNew)
					{
						// Only existing roles need their permission entries' states set here; a
						// new role is marked Added on the next line.
						DataServiceUtil.UpdateCollectionState(c, userRole.UserRolePermissions, nameof(UserRole), nameof(UserRole.UserRoleId));
					}

					c.Entry(userRole).State = (userRole.IsNew) ? System.Data.Entity.EntityState.Added : System.Data.Entity.EntityState.Modified;

					var audits = new RoleAuditFactory().GetAudits(c.Entry(userRole), signer, comments);
					c.AppAudits.AddRange(audits);

					c.SaveChanges();

					// The update event is raised with DbAction.Modify even for a new role, and the
					// audit-trail event fires only when audits were produced.
					EventBus.OnUserRoleUpdated(null, userRole, DbAction.Modify);
					if (audits.Any()) EventBus.OnDsAuditTrailUpdated(null);

					return true;
				}
			}
			catch (Exception ex)
			{
				AppErrorDataService.LogAddOrUpdateError(nameof(UserRole));
				Log.Error("Error saving user role", ex);
			}

			// Reached only after a logged failure.
			return false;
		}

		public static void SetPermissions(UserRole userRole, IEnumerable<Permission> permissions)
		{
			foreach (var existing in userRole.UserRolePermissions.ToList())
			{
				// Example: a saved permission 1 and an unsaved permission 2, with {1, 3} assigned,
				// give 1 kept and unmarked, 2 removed from the list and 3 added as a new row.
				if (permissions.Any(assigned => existing.PermissionTypeId == (int)assigned) == false)
				{
					if (existing.IsNew)
					{
						userRole.UserRolePermissions.Remove(existing);
					}
					else
					{
						existing.IsMarkedForDeletion = true;
					}
				}
				else
				{
					existing.IsMarkedForDeletion = false;
				}
			}

			foreach (var assigned in permissions)
			{
				if (userRole.UserRolePermissions.Any(existing => existing.PermissionTypeId == (int)assigned) == false)
				{
					userRole.UserRolePermissions.Add(new UserRolePermission
						                                {
							                                UserRoleId = userRole.UserRoleId,
							                                PermissionTypeId = (int)assigned,
						                                });
				}
			}
		}
	}
}
