/*
 * Builds role audit text from the role's permission collection, naming each permission by casting
 * its PermissionTypeId to the Permission enum. Edits are recorded as a removed list and an added
 * list rather than a per-property diff, so GetEditPropertyDetails adds nothing.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Localization;
using SelvaRa.Services.Database;
using System;
using System.Linq;

namespace SelvaRa.Services.DataGuard.Audit
{
    public class RoleAuditFactory : DsAuditFactory<UserRole>
    {
        protected override AddDetails GetAddDetails(UserRole entity)
        {
            // With no permissions the joined new-value text is an empty string.
            var permissions = entity.UserRolePermissions.Select(p => GetPermissionName(p));
            var permissionList = String.Join(", ", permissions);
            return new AddDetails(entity.Description, permissionList);
        }

        protected override string GetDeleteDetails(UserRole entity)
        {
            return entity.Description;
        }

        protected override EditDetails GetEditDetails(UserRole entity)
        {
            // Removed means stored for this role id but no longer in the entity's collection,
            // matched by UserRolePermissionId; added means flagged IsNew. Both queries are
            // deferred until String.Join enumerates them.
            var removedPermissions = UserRoleDataService.FetchPermissions(entity.UserRoleId)
                .Where(existing => !entity.UserRolePermissions.Any(updated => updated.UserRolePermissionId == existing.UserRolePermissionId));

            var addedPermissions = entity.UserRolePermissions
                .Where(p => p.IsNew);

            // Each side is a localized label, a newline, then the names, so with nothing removed
            // the old side is just the label and a newline.
            var removedBuilder = String.Format(DsResources.LabelFormat, DsResources.Audit_Removed)
                                 + Environment.NewLine + String.Join(", ", removedPermissions.Select(p => GetPermissionName(p)));

            var addedBuilder = String.Format(DsResources.LabelFormat, DsResources.Audit_Added)
                               + Environment.NewLine + String.Join(", ", addedPermissions.Select(p => GetPermissionName(p)));

            return new EditDetails(entity.Description, removedBuilder, addedBuilder);
        }

        /// <summary>
        /// Null makes the base edit loop skip every property.
        /// </summary>
        protected override EditPropertyDetails GetEditPropertyDetails(UserRole entity, string propertyName, object oldValue, object newValue)
        {
            return null;
        }

        protected override DsAuditEvent GetAddEvent()
        {
            return DsAuditEvent.AddRole;
        }

        protected override DsAuditEvent GetEditEvent()
        {
            return DsAuditEvent.EditRole;
        }

        protected override DsAuditEvent GetDeleteEvent()
        {
            return DsAuditEvent.DeleteRole;
        }

        private string GetPermissionName(UserRolePermission permission)
        {
            var permissionType = (Permission) permission.PermissionTypeId;
            return EnumNames.GetName(permissionType);
        }
    }
}
