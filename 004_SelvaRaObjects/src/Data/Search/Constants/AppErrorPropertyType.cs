/*
 * Searchable application-error fields with PropertyInfo paths; Operator maps to "UserFullName"
 * rather than its own name.
 */
using SelvaRa.Objects.Data.Search.Attributes;

namespace SelvaRa.Objects.Data.Search.Constants
{
    public enum AppErrorPropertyType
    {
        [PropertyInfo("Timestamp")]
        Timestamp,

        [PropertyInfo("UserFullName")]
        Operator,

        [PropertyInfo("ErrorCode")]
        ErrorCode,

        [PropertyInfo("ComputerName")]
        ComputerName
    }
}
