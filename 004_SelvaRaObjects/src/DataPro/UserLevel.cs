/*
 * Lookup of user levels by ID and description, holding the users at each level and the level-role
 * link rows for it; both sets start empty.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.DataPro
{
    public class UserLevel
    {
        public UserLevel()
        {
            this.Users = new HashSet<User>();
            this.UserLevelRoles = new HashSet<UserLevelRole>();
        }

        public int UserLevel_ID { get; set; }

        public string Description { get; set; }

        public virtual ICollection<User> Users { get; set; }

        public virtual ICollection<UserLevelRole> UserLevelRoles { get; set; }
    }
}
