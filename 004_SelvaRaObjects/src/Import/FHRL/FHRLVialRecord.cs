/*
 * Summarizes one FHRL vial: its sample type, repetition and rejection counts, TOC/conductivity
 * statistics, standards, and the individual sample readings. Start and completion times are not
 * stored. They are derived from the sample readings' timestamps, and the import key comes from the
 * start time.
 */
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Objects.Import.FHRL
{
    public class FHRLVialRecord : Data.Interfaces.IImportRecord
    {
        public string SampleName { get; set; }
        public int VialId { get; set; }
        public SampleType? SampleTypeId { get; set; }
        public short? RepetitionCount { get; set; }
        public short? RejectionCount { get; set; }
        public decimal? TOCAvg { get; set; }
        public decimal? TOCStd { get; set; }
        public decimal? TOCRsd { get; set; }
        public decimal? ICAvg { get; set; }
        public decimal? TCondAvg { get; set; }
        public decimal? TCondStd { get; set; }
        public decimal? TCondRsd { get; set; }
        public decimal? TempAvg { get; set; }
        public decimal? CondStandard { get; set; }
        public decimal? PercDiff { get; set; }
        public decimal? Adjusted { get; set; }
        public decimal? Expected { get; set; }

        /// <summary>
        /// Returns the earliest sample timestamp. Nullable values sort nulls first, so one untimed
        /// sample makes this null.
        /// </summary>
        public DateTimeOffset? StartedDate
        {
            get
            {
                if (SampleRecords.Count() > 0)
                    return SampleRecords.OrderBy(x => x.TimeStamp).FirstOrDefault().TimeStamp;

                return null;
            }
        }

        /// <summary>
        /// Returns the latest sample timestamp. It is null when there are no samples, or when every
        /// sample lacks a time.
        /// </summary>
        public DateTimeOffset? CompletedDate
        {
            get
            {
                if (SampleRecords.Count() > 0)
                    return SampleRecords.OrderBy(x => x.TimeStamp).LastOrDefault().TimeStamp;

                return null;
            }
        }

        public List<FHRLSampleRecord> SampleRecords { get; set; }
        public FHRLVialPartNumber VialPN { get; set; }
        /// <summary>
        /// Needs at least one sample with a timestamp. With no samples, or an untimed earliest
        /// sample, `.Value` throws.
        /// </summary>
        public long ImportKey => StartedDate.Value.DateTime.ToUnixTimeSeconds();


        public FHRLVialRecord()
        {
            SampleRecords = new List<FHRLSampleRecord>();
        }
    }
}
