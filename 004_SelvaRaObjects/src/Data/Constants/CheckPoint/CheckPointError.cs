/*
 * Error codes in two numbered series: ServiceDataWrite = 1 through TocTooHigh = 19, and a second
 * series starting at NoError = 100.
 */
using SelvaRa.Localization;

namespace SelvaRa.Objects.Data.Constants.CheckPoint
{
    public enum CheckPointError
    {
        ServiceDataWrite = 1,
        DataHistoryWrite,
        ConductivityCalWrite,
        ConductivityMatchWrite,
        ResitivityMatchWrite,
        TocCalibrationWrite,
        TocMatchWrite,
        TocAutozeroWrite,
        TocAutoOffetWrite,
        FlowRateCalWrite,
        DataHistoryQueueOverflow,
        ServiceDataQueueOverflow,
        UvLampExpiresSoon,
        PumpTubingExpiresSoon,
        BatteryCalibration,
        InvalidLampDate,
        InvalidPumpDate,
        AutozeroFailed,
        TocTooHigh,

        /// <summary>
        /// Members after this count up from 100, so BoardCommsError is 101 and BatteryTemp is 110;
        /// no member is 0, so default(CheckPointError) has no name.
        /// </summary>
        NoError = 100,
        BoardCommsError,
        TocNegative,

        SysConstantsWrite,
        SysConstantsQueueOverflow,
        BatteryOnAc,

        NoiseOnCell1,
        NoiseOnCell2,
        BoardCommsError2,
        SysConstantsCorrupt,
        BatteryTemp
    }
}
