/*
 * Role entity that groups users and owns the permission links User.HasPermission searches. It is
 * keyed by an int id with a description and a nullable Crc.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class UserRole : ObjectBase, ICrcRecord
    {
        public UserRole()
        {
            // Starts both collections empty, so a role with no permissions gives an empty link set
            // rather than null to HasPermission.
            Users = new HashSet<User>();
            UserRolePermissions = new HashSet<UserRolePermission>();
        }

        public override object[] GetKeyValues()
        {
            return new object[]
            {
                UserRoleId
            };
        }

        public override bool IsNew => UserRoleId == 0;
        public int UserRoleId { get; set; }
        public string Description { get; set; }
        public int? Crc { get; set; }

        public virtual ICollection<User> Users { get; set; }
        public virtual ICollection<UserRolePermission> UserRolePermissions { get; set; }
    }
}
