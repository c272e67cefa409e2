/*
 * Lookup entity for a permission type, keyed by an int id with a description, plus the
 * role-permission links that point at it.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class PermissionType : ObjectBase
    {
        public PermissionType()
        {
            // Starts the link collection empty, so children can be added before anything is
            // loaded.
            UserRolePermissions = new HashSet<UserRolePermission>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { PermissionTypeId };
        }
        public override bool IsNew => PermissionTypeId == 0;
        public int PermissionTypeId { get; set; }
        public string Description { get; set; }

        public virtual ICollection<UserRolePermission> UserRolePermissions { get; set; }
    }
}
