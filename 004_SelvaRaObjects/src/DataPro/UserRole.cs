/*
 * Lookup of user roles by ID and description, with the level-role links that reference each role;
 * the set starts empty.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.DataPro
{
    public class UserRole
    {
        public UserRole()
        {
            this.UserLevelRoles = new HashSet<UserLevelRole>();
        }

        public int UserRole_ID { get; set; }

        public string Description { get; set; }

        public virtual ICollection<UserLevelRole> UserLevelRoles { get; set; }
    }
}
