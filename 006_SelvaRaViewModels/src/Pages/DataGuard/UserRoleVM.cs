using System.Collections.Generic;
using SelvaRa.Library;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Database;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    /// <summary>
    /// Represents a view model for user roles, containing data related to role IDs, names, permissions, and user counts.
    /// </summary>
    public class UserRoleVM : ValidatedNotifier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserRoleVM"/> class.
        /// </summary>
        public UserRoleVM(UserRole userRole)
        {
            UserRoleId = userRole.UserRoleId;
            Name = userRole.Description;

            var permissions = new List<string>();
            // Each permission id is turned into its display name, then sorted so the list reads
            // alphabetically.
            foreach (var rolePermission in userRole.UserRolePermissions)
                permissions.Add(EnumNames.GetName((Permission)rolePermission.PermissionTypeId));
            permissions.Sort();

            Permissions = permissions;
            PermissionCount = permissions.Count;

            // The member count costs one database query per role view model, so building a list of
            // N roles runs N count queries.
            UserCount = UserRoleDataService.FetchUserRoleUserCount(userRole);
        }

        /// <summary>
        /// The unique user role identifier.
        /// </summary>
        public int UserRoleId { get; }

        /// <summary>
        /// The name of the user role.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the permissions associated with this user role.
        /// </summary>
        public IEnumerable<string> Permissions { get; }

        /// <summary>
        /// The user role's permission count.
        /// </summary>
        public int PermissionCount { get; }

        /// <summary>
        /// The number of users belonging to this user role.
        /// </summary>
        public int UserCount { get; }
    }
}
