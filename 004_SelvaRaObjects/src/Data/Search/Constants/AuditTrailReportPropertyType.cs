/*
 * Searchable audit-trail report fields; Signature uses the dotted path "Signatures.FullName",
 * reaching a property of the related Signatures member instead of a direct property.
 */
using SelvaRa.Objects.Data.Search.Attributes;

namespace SelvaRa.Objects.Data.Search.Constants
{
    public enum AuditTrailReportPropertyType
    {
        [PropertyInfo("Name")]
        Name,

        [PropertyInfo("CreatedOn")]
        CreatedOn,

        [PropertyInfo("CreatedBy")]
        CreatedBy,

        [PropertyInfo("Count")]
        Count,

        [PropertyInfo("Signatures.FullName")]
        Signature,

        [PropertyInfo("WorkflowComplete")]
        WorkflowComplete
    }
}
