/*
 * Link row that grants one permission type to one role by pairing UserRoleId with
 * PermissionTypeId. It has its own surrogate key and a nullable Crc.
 */
namespace SelvaRa.Objects.Data
{
    public class UserRolePermission : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[]
            {
                UserRolePermissionId
            };
        }

        public override bool IsNew => UserRolePermissionId == 0;

        public int UserRolePermissionId { get; set; }
        public int UserRoleId { get; set; }
        public int PermissionTypeId { get; set; }
        public int? Crc { get; set; }

        public virtual PermissionType PermissionType { get; set; }
        public virtual UserRole UserRole { get; set; }
    }
}
