/*
 * Searchable device-error fields; the date member is EventDate, and the three analyzer members
 * reach through the Analyzer path, for example "Analyzer.SerialNumber".
 */
using SelvaRa.Objects.Data.Search.Attributes;

namespace SelvaRa.Objects.Data.Search.Constants
{
    public enum DeviceErrorPropertyType
    {
        [PropertyInfo("EventDate")]
        EventDate,

        [PropertyInfo("Analyzer.AnalyzerName")]
        AnalyzerName,

        [PropertyInfo("Analyzer.AnalyzerTypeId")]
        AnalyzerType,

        [PropertyInfo("Analyzer.SerialNumber")]
        AnalyzerSerialNumber,

        [PropertyInfo("ErrorCode")]
        ErrorCode
    }
}
