/*
 * Searchable user fields. Several members are renamed in their paths: AccountStatus maps to
 * "Status", LastAccessDate to "LastLoginDate" and CreatedByUserId to "CreatedById", while Role
 * reaches "UserRole.Description".
 */
using SelvaRa.Objects.Data.Search.Attributes;

namespace SelvaRa.Objects.Data.Search.Constants
{
    public enum UserPropertyType
    {
        [PropertyInfo("UserId")]
        UserId,

        [PropertyInfo("UserName")]
        Username,

        [PropertyInfo("Status")]
        AccountStatus,

        [PropertyInfo("UserRole.Description")]
        Role,

        [PropertyInfo("AccessLevelType")]
        AccessLevel,

        [PropertyInfo("FirstName")]
        FirstName,

        [PropertyInfo("LastName")]
        LastName,

        [PropertyInfo("LastLoginDate")]
        LastAccessDate,

        [PropertyInfo("LastFailedLoginDate")]
        LastFailedLogin,

        [PropertyInfo("CreatedById")]
        CreatedByUserId
    }
}
