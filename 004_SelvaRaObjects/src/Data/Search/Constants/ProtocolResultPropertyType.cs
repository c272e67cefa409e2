/*
 * Searchable protocol-result fields. Most members map to direct properties, but the analyzer
 * members go through "Analyzer.", Signature through "Signatures.FullName" and SampleName through
 * "VialResults.SampleName". ProtocolType maps to "ProtocolTypeId", so the member name and path
 * differ.
 */
using SelvaRa.Objects.Data.Search.Attributes;

namespace SelvaRa.Objects.Data.Search.Constants
{
    public enum ProtocolResultPropertyType
    {
        [PropertyInfo("Name")]
        Name,

        [PropertyInfo("ProtocolTypeId")]
		ProtocolType,

        [PropertyInfo("StartedDate")]
        StartedDate,

        [PropertyInfo("CompletedDate")]
        CompletedDate,

        [PropertyInfo("Analyzer.SerialNumber")]
        AnalyzerSerialNumber,

        [PropertyInfo("Analyzer.AnalyzerTypeId")]
        AnalyzerType,

        [PropertyInfo("Analyzer.AnalyzerName")]
        AnalyzerName,

        [PropertyInfo("Signatures.FullName")]
        Signature,

        [PropertyInfo("WorkflowComplete")]
        WorkflowComplete,

        [PropertyInfo("VialResults.SampleName")]
        SampleName
    }
}
