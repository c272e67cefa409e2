/*
 * Lists searchable application-audit fields. Each member's PropertyInfo string names the property
 * it stands for, and that string can differ from the member name, as AppType maps to "AppTypeId".
 */
using SelvaRa.Objects.Data.Search.Attributes;

namespace SelvaRa.Objects.Data.Search.Constants
{
    public enum AppAuditPropertyType
    {
        [PropertyInfo("AppTypeId")]
        AppType,

        [PropertyInfo("Timestamp")]
        Timestamp,

        [PropertyInfo("ActionId")]
        ActionId,

        [PropertyInfo("FullName")]
        FullName,

        [PropertyInfo("Details")]
        Details,

        [PropertyInfo("OldValue")]
        OldValue,

        [PropertyInfo("NewValue")]
        NewValue,

        [PropertyInfo("Comments")]
        Comments,

        [PropertyInfo("Reviewed")]
        Reviewed
    }
}
