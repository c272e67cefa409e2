/*
 * Report column kinds are numbered implicitly from 0 to 21 in declaration order, so inserting a
 * member renumbers every later one. Each member carries a Description string that
 * System.ComponentModel code can read back.
 */
using System.ComponentModel;

namespace SelvaRa.Objects.Data.Constants
{
    public enum SampleReportColumnType
    {
        [Description("None")]
        None,
        /// <summary>
        /// Its Description, DataHistory_Timestamp, differs from the member name.
        /// </summary>
        [Description("DataHistory_Timestamp")]
        TimeStamp,

        [Description("Sample")]
        Sample,
        [Description("LotNumber")]
        LotNumber,
        [Description("RepNumber")]
        RepNumber,

        [Description("TOC")]
        TOC,
        [Description("IC")]
        IC,
        [Description("TC")]
        TC,

        /// <summary>
        /// The Description keeps a lowercase r here, and TCond likewise uses tCond, while TRes
        /// keeps its capital T.
        /// </summary>
        [Description("rCond")]
        RCond,
        [Description("Res")]
        Res,

        [Description("Temp")]
        Temp,

        [Description("tCond")]
        TCond,
        [Description("TRes")]
        TRes,

        [Description("SampleMode")]
        SampleMode,

        [Description("Protocol")]
        Protocol,
        [Description("Analyzer")]
        Analyzer,
        [Description("AnalyzerName")]
        AnalyzerName,
        [Description("Region")]
        Region,
        [Description("Site")]
        Site,
        [Description("Location")]
        Location,

        [Description("CondAlg")]
        CondAlg,

        [Description("FlushTime")]
        FlushTime
    }
}
