using SelvaRa.Objects.Data.Search.Attributes;

namespace SelvaRa.Objects.Data.Search.Constants
{
    /// <summary>
    /// Searchable user-role fields: UserRoleId and Description, each mapped to a same-named
    /// property.
    /// </summary>
    public enum UserRolePropertyType
    {
        [PropertyInfo("UserRoleId")]
        UserRoleId,

        [PropertyInfo("Description")]
        Description
    }
}
