/*
 * Links one role to one permission type as a row with its own id. UserRoleId and PermissionTypeId
 * hold the ids that match the UserRole and PermissionType properties.
 */
namespace SelvaRa.Objects.Data
{
    public class UserRolePermission : ObjectBase, ICrcRecord
    {
        #region IObject Implementation

        public override object[] GetKeyValues()
        {
            return new object[] { UserRolePermissionId };
        }

        /// <summary>
        /// An id of 0 means the row is unsaved, and GetKeyValues returns this id as the single key.
        /// </summary>
        public override bool IsNew
        {
            get { return UserRolePermissionId == 0; }
        }

        #endregion IObject implementation

        #region Database Fields

        public int UserRolePermissionId { get; set; }
        public int UserRoleId { get; set; }
        public int PermissionTypeId { get; set; }
        public int? Crc { get; set; }

        #endregion Database Fields

        #region Children

        public virtual PermissionType PermissionType { get; set; }
        public virtual UserRole UserRole { get; set; }
        #endregion Children
    }
}
