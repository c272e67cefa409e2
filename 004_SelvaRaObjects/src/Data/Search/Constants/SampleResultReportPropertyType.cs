/*
 * Searchable sample-result report fields, with the same six members and paths as
 * AuditTrailReportPropertyType, including Signature's "Signatures.FullName".
 */
using SelvaRa.Objects.Data.Search.Attributes;

namespace SelvaRa.Objects.Data.Search.Constants
{
    public enum SampleResultReportPropertyType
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
