/*
 * Represents a role with a description, the users holding it and its permission entries. The role
 * is keyed by UserRoleId, where 0 means not yet saved.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class UserRole : ObjectBase, ICrcRecord
    {
        #region Constructor

        /// <summary>
        /// Both collections start as empty HashSets, so items can be added at once without null
        /// checks. Adding an item equal to one already present is ignored.
        /// </summary>
        public UserRole()
        {
            Users = new HashSet<User>();
            UserRolePermissions = new HashSet<UserRolePermission>();
        }

        #endregion Constructor

        #region IObject Implementation

        public override object[] GetKeyValues()
        {
            return new object[] { UserRoleId };
        }

        public override bool IsNew
        {
            get { return UserRoleId == 0; }
        }

        #endregion IObject Implementation

        #region Database Fields

        public int UserRoleId { get; set; }
        public string Description { get; set; }
        public int? Crc { get; set; }

        #endregion Database Fields

        #region Children

        public virtual ICollection<User> Users { get; set; }
        public virtual ICollection<UserRolePermission> UserRolePermissions { get; set; }

        #endregion Children
    }
}
