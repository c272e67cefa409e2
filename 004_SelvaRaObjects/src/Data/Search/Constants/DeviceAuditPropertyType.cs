/*
 * Searchable device-audit fields. Analyzer members use dotted paths through Analyzer, so
 * AnalyzerName maps to "Analyzer.AnalyzerName". Timestamp here carries "TimeStamp" with a capital
 * S, while AppAuditPropertyType and SampleResultPropertyType carry "Timestamp".
 */
using SelvaRa.Objects.Data.Search.Attributes;

namespace SelvaRa.Objects.Data.Search.Constants
{
    public enum DeviceAuditPropertyType
    {
        [PropertyInfo("TimeStamp")]
        Timestamp,
        
        [PropertyInfo("Analyzer.AnalyzerName")]
        AnalyzerName,

        [PropertyInfo("Analyzer.AnalyzerTypeId")]
        AnalyzerType,

        [PropertyInfo("Analyzer.SerialNumber")]
        AnalyzerSerialNumber,

        [PropertyInfo("ActionId")]
        ActionId,

        [PropertyInfo("FullName")]
        FullName,

        [PropertyInfo("OldValue")]
        OldValue,

        [PropertyInfo("NewValue")]
        NewValue,

        [PropertyInfo("Reviewed")]
        Reviewed
    }
}
