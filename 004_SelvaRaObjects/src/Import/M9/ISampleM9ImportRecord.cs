using System;

namespace SelvaRa.Objects.Import.M9
{
    /// <summary>
    /// One row per repetition of a sample, linked to its vial through VialId. TOC, RCond and TCond
    /// are strings while TC, IC and Temp are nullable decimals, so parse those three before any
    /// numeric use. Unlike the vial record, this does not extend IImportRecord, and an unset Crc16
    /// reads as 0.
    /// </summary>
    public interface ISampleM9ImportRecord
    {
        //
        // Summary:
        //     Gets or sets the SampleId value.
        int SampleId { get; set; }
        //
        // Summary:
        //     Gets or sets the VialId value.
        int VialId { get; set; }
        //
        // Summary:
        //     Gets or sets the RepeatNum value.
        int RepeatNum { get; set; }
        //
        // Summary:
        //     Gets or sets the DateStarted value.
        DateTimeOffset? DateStarted { get; set; }
        //
        // Summary:
        //     Gets or sets the DateCompleted value.
        DateTimeOffset? DateCompleted { get; set; }
        //
        // Summary:
        //     Gets or sets the TOC value.
        string TOC { get; set; }
        //
        // Summary:
        //     Gets or sets the TC value.
        decimal? TC { get; set; }
        //
        // Summary:
        //     Gets or sets the IC value.
        decimal? IC { get; set; }
        //
        // Summary:
        //     Gets or sets the RCond value.
        string RCond { get; set; }
        //
        // Summary:
        //     Gets or sets the Temp value.
        decimal? Temp { get; set; }
        //
        // Summary:
        //     Gets or sets the TCond value.
        string TCond { get; set; }
        //
        // Summary:
        //     Gets or sets the AcidFlowRate value.
        decimal? AcidFlowRate { get; set; }
        //
        // Summary:
        //     Gets or sets the OxidFlowRate value.
        decimal? OxidFlowRate { get; set; }
        //
        // Summary:
        //     Gets or sets the CRC16 value.
        int Crc16 { get; set; }
    }
}
