/*
 * Flag set of data columns to display, one bit per column, combinable with bitwise OR.
 */
namespace SelvaRa.Objects.Data.Constants
{
    using System;

    [Flags]
    public enum DisplayDataType
    {
        /// <summary>
        /// None (0) means no column is chosen; combining flags adds their bits, e.g. TOC | TC gives
        /// 256 + 512 = 768.
        /// </summary>
        None = 0,

        LotNumber = 1 << 0, // 1
        SampleType = 1 << 1, // 2
        AcidRate = 1 << 2, // 4
        OxidRate = 1 << 3, // 8
        AnalyzerSN = 1 << 4, // 16
        Turbo = 1 << 5, // 32
        ICR = 1 << 6, // 64
        FlushTime = 1 << 7, // 128
        TOC = 1 << 8, // 256
        TC = 1 << 9, // 512
        IC = 1 << 10, // 1024
        RCond = 1 << 11, // 2048
        Temp = 1 << 12, // 4096
        TCond = 1 << 13, // 8192
        CondAlgorith = 1 << 14, // 16384
        RejectedReps = 1 << 15, // 32768
        Location = 1 << 16, // 65536
        Site = 1 << 17, // 131072
        Region = 1 << 18, // 262144
        ErrorDebug = 1 << 19, // 524288
        AnalyzerType = 1 << 20, // 1048576
        SampleResultProtocol = 1 << 21,
        Autoreagents = 1 << 22,
        SampleResultMode = 1 << 23,
        AnalyzerName = 1 << 24,

        /// <summary>
        /// The bits run up to 1 &lt;&lt; 26, well inside the int range that backs this enum.
        /// </summary>
        Res = 1 << 25,
        TRes = 1 << 26,
    }
}
