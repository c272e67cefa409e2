/*
 * Searchable sample-result fields. SampleName through ProtocolResultId reach through
 * "VialResult.", some two levels deep: ProtocolName maps to "VialResult.ProtocolResult.Name" and
 * AnalyzerType to "VialResult.Analyzer.AnalyzerTypeId". SampleMode maps to
 * "VialResult.VialModeId", so its name and path differ. Timestamp and the last nine members,
 * IsReject through TRes, map to same-named properties on the record itself.
 */
using SelvaRa.Objects.Data.Search.Attributes;

namespace SelvaRa.Objects.Data.Search.Constants
{
    public enum SampleResultPropertyType
    {
        [PropertyInfo("Timestamp")]
        Timestamp,

        [PropertyInfo("VialResult.SampleName")]
        SampleName,

        [PropertyInfo("VialResult.SampleTypeId")]
        SampleType,

        [PropertyInfo("VialResult.VialModeId")]
        SampleMode,

        [PropertyInfo("VialResult.ProtocolResult.Name")]
        ProtocolName,

        [PropertyInfo("VialResult.Analyzer.AnalyzerName")]
        AnalyzerName,

        [PropertyInfo("VialResult.Analyzer.AnalyzerTypeId")]
        AnalyzerType,

        [PropertyInfo("VialResult.Analyzer.SerialNumber")]
        AnalyzerSerialNumber,

        [PropertyInfo("VialResult.ProtocolResult.ProtocolTypeId")]
        ProtocolType,

        [PropertyInfo("VialResult.ProtocolResultId")]
        ProtocolResultId,

        [PropertyInfo("IsReject")]
        IsReject,

        [PropertyInfo("TOC")]
        TOC,

        [PropertyInfo("TC")]
        TC,

        [PropertyInfo("IC")]
        IC,

        [PropertyInfo("RCond")]
        RCond,

        [PropertyInfo("Res")]
        Res,

        [PropertyInfo("Temp")]
        Temp,

        [PropertyInfo("TCond")]
        TCond,

        [PropertyInfo("TRes")]
        TRes
    }
}
