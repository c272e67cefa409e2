/*
 * Validates a user role's name and permission set. ValidateRoleName checks trimmed length and
 * case-insensitive uniqueness, either against a supplied role list or through UserRoleDataService.
 * ValidateRolePermissions requires some permission and checks that dependent permissions come with
 * the ones they need. IsValid and GetErrors combine these for a whole UserRole, the first as a
 * yes/no answer and the second as messages.
 */
using SelvaRa.Library;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Localization;
using SelvaRa.Objects.Formatting;
using System.Collections.Generic;
using System.Linq;
using Permission = SelvaRa.Objects.Data.Constants.Permission;
using SelvaRa.Services.Database;
using SelvaRa.Objects.Data;

namespace SelvaRa.Services.Validation
{
	public static class UserRoleValidation
	{
		public static readonly Range<int> RoleNameRange = new Range<int>(min: 1, max: 25);

		/// <summary>
		/// IsValid checks the name and that at least one permission exists; the dependency rules of
		/// ValidateRolePermissions are not applied here, so it can return true for a role that
		/// GetErrors reports errors for.
		/// </summary>
		public static bool IsValid(UserRole userRole, IEnumerable<UserRole> existingRoles = null)
		{
			var matchFound = ValidateRoleName(userRole.Description, userRole.UserRoleId, out string error, existingRoles);
			var permissionsExist = userRole.UserRolePermissions.Any();

			return matchFound && permissionsExist;
		}

		public static IEnumerable<string> GetErrors(UserRole userRole, IEnumerable<UserRole> existingRoles = null)
		{
			var errors = new List<string>();
			var nameMatch = ValidateRoleName(userRole.Description, userRole.UserRoleId, out string nameError, existingRoles, fieldName: DsResources.RoleName);
			
			if (!nameMatch)
			{
				errors.Add(nameError);
			}

			var rolesMatch = ValidateRolePermissions(userRole.UserRolePermissions.Select(p => (Permission)p.PermissionTypeId), out IEnumerable<string> permissionErrors, DsResources.Role);

			if (!rolesMatch)
			{
				errors.AddRange(permissionErrors);
			}

			// An empty result is returned as null, not as an empty list, so callers must test for
			// null.
			return errors.Any() ? errors : null;
		}

		public static bool ValidateRoleName(string value, int? currentID, out string error, IEnumerable<UserRole> existingRoles = null, string fieldName = null)
		{
			// Trimming first means surrounding spaces neither count toward the 1 to 25 length nor
			// make names differ, so ' Admin ' clashes with an existing 'admin'.
			value = value?.Trim();

			if (!StringValidation.ValidateLength(value, RoleNameRange, out error))
			{
				return false;
			}

			bool nameExists = false;

			if (existingRoles != null)
			{
				// The role being edited is excluded by id; with a null currentID no stored id
				// equals it, so every role is compared, as for a new role. Example: role 5 keeping
				// its own name 'Lab' passes, but renaming it to 'LAB' while role 7 is 'lab' fails.
				nameExists = existingRoles.Any(p => p.UserRoleId != currentID && string.Equals(p.Description, value, System.StringComparison.InvariantCultureIgnoreCase));
			}
			else
			{
				// Without a supplied list, the uniqueness test is delegated to
				// UserRoleDataService.
				nameExists = UserRoleDataService.RoleNameExists(value, currentID);
			}

			if (nameExists)
			{
				fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
				error = string.Format(DsResources.Validation_ValueAlreadyExists, fieldName);

				return false;
			}

			return true;
		}

		public static bool ValidateRolePermissions(IEnumerable<Permission> permissions, out IEnumerable<string> errors, string fieldName = null)
		{
			var errorList = new List<string>();

			// An empty set yields only the single at-least-one-permission error; the dependency
			// checks below are skipped.
			if (!permissions.Any())
			{
				fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
				errorList.Add(string.Format(DsResources.Validation_RequiresAtLeast1Permission, fieldName));
			}
			else
			{
				// Each pair reads (required, dependent): an error is added when the dependent
				// permission is held without the required one, e.g. PrintArchiveData without
				// LoadArchiveFile. Holding a required permission alone never adds an error.
				CheckDependentPermission(Permission.LoadArchiveFile, Permission.ExportArchiveData);
				CheckDependentPermission(Permission.LoadArchiveFile, Permission.PrintArchiveData);
				CheckDependentPermission(Permission.ViewUserResultHistory, Permission.ExportUserResultHistory);
				CheckDependentPermission(Permission.ViewUserResultHistory, Permission.PrintUserResultHistory);
				CheckDependentPermission(Permission.ViewUserResultHistory, Permission.SignUserProtocol);
				CheckDependentPermission(Permission.ViewCalibrationHistory, Permission.ExportCalibrationHistory);
				CheckDependentPermission(Permission.ViewCalibrationHistory, Permission.PrintCalibrationHistory);
				CheckDependentPermission(Permission.ViewCalibrationHistory, Permission.SignCalibration);
				CheckDependentPermission(Permission.ViewValidationHistory, Permission.ExportValidationHistory);
				CheckDependentPermission(Permission.ViewValidationHistory, Permission.PrintValidationHistory);
				CheckDependentPermission(Permission.ViewValidationHistory, Permission.SignValidation);
				CheckDependentPermission(Permission.ViewVerificationHistory, Permission.ExportVerificationHistory);
				CheckDependentPermission(Permission.ViewVerificationHistory, Permission.PrintVerificationHistory);
				CheckDependentPermission(Permission.ViewVerificationHistory, Permission.SignVerification);

				// For the complex dependency permission view data, we don't need each collection of permissions to have a one to one match. Just 1 from the list is all it needs.
				if (permissions.Contains(Permission.ViewUserResultHistory))
				{
					var viewDataHistoryList = new List<Permission>() { Permission.ViewUserResultHistory, Permission.ViewCalibrationHistory, Permission.ViewVerificationHistory, Permission.ViewValidationHistory };
					bool viewDataHistoryMatch = permissions.Any(p => viewDataHistoryList.Contains(p));

					if (!viewDataHistoryMatch)
					{
						string dependentPermissions = string.Join(", ", viewDataHistoryList.Select(p => EnumNames.GetName(p)));
						string requiredPermission = EnumNames.GetName(Permission.ViewUserResultHistory);
						errorList.Add(string.Format(DsResources.Validation_DependentAnyPermission, requiredPermission, dependentPermissions));
					}
				}

				// For the complex dependency permission view archived data, we don't need each collection of permissions to have a one to one match. Just 1 from the list is all it needs.
				if (permissions.Contains(Permission.LoadArchiveFile))
				{
					// Holding LoadArchiveFile needs at least one view-history permission from this
					// list; if none is held, one error names the list's entries.
					var viewArchiveDataList = new List<Permission>()
					{
						Permission.ViewUserResultHistory, Permission.ViewCalibrationHistory, Permission.ViewVerificationHistory, Permission.ViewValidationHistory,
						Permission.ViewUserResultHistory, Permission.ViewCalibrationHistory,
						Permission.ViewVerificationHistory, Permission.ViewValidationHistory
					};

					var viewArchiveDataMatch = permissions.Any(p => viewArchiveDataList.Contains(p));

					if (!viewArchiveDataMatch)
					{
						string dependentPermissions = string.Join(", ", viewArchiveDataList.Select(p => EnumNames.GetName(p)));
						string requiredPermission = EnumNames.GetName(Permission.LoadArchiveFile);
						errorList.Add(string.Format(DsResources.Validation_DependentAnyPermission, requiredPermission, dependentPermissions));
					}
				}
			}

			errors = errorList;

			return errorList.Count == 0;

			// local method
			void CheckDependentPermission(Permission required, Permission dependent)
			{
				// The local function captures permissions and errorList from the enclosing method,
				// and C# allows its declaration after the return statement.
				var requiredName = EnumNames.GetName(required);

				if (!permissions.Contains(required) && permissions.Contains(dependent))
				{
					var dependentName = EnumNames.GetName(dependent);
					errorList.Add(string.Format(DsResources.Validation_DependentPermissionMissing, dependentName, requiredName));
				}
			}
		}
	}
}
