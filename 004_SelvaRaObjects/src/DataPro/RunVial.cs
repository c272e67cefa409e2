/*
 * Holds one vial within a run: its rack, position and step, per-vial measurement settings much
 * like those of Method, start and completion times, summary statistics for each measured quantity,
 * and check values such as expected value, percent difference and pass state. Its repeat
 * measurements sit in RunVialResults. Its times get offset forms from TimeZone in the same way as
 * the other run records.
 */
using SelvaRa.Library.Data.Format;
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.DataPro
{
    public class RunVial
    {
        public RunVial()
        {
            this.RunVialResults = new HashSet<RunVialResult>();
        }

        public int RunVial_ID { get; set; }

        public int RunProtocol_ID { get; set; }

        public Nullable<int> SampleType_ID { get; set; }

        public string SampleName { get; set; }

        public Nullable<short> StepNumber { get; set; }

        public Nullable<short> RackNumber { get; set; }

        public Nullable<short> VialPosition { get; set; }

        public Nullable<short> NumberOfRepititions { get; set; }

        public Nullable<short> NumberOfRejections { get; set; }

        public Nullable<short> Turbo { get; set; }

        public Nullable<short> Icr { get; set; }

        public Nullable<short> AutoReagent { get; set; }

        public Nullable<decimal> AcidFlowRate { get; set; }

        public Nullable<decimal> OxidFlowRate { get; set; }

        public Nullable<short> UVLamp { get; set; }

        public Nullable<int> FastFlushTime { get; set; }

        public Nullable<int> SlowFlushTime { get; set; }

        public Nullable<decimal> FlowMultiplier { get; set; }

        /// <summary>
        /// MeasureTOC and MeasureConductivity are short? here while Method stores the same flags as
        /// bool?, so moving values between the two needs an explicit conversion.
        /// </summary>
        public Nullable<short> MeasureTOC { get; set; }

        public Nullable<short> MeasureConductivity { get; set; }

        public Nullable<System.DateTime> StartedDate { get; set; }

        public Nullable<System.DateTime> CompleteDate { get; set; }

        public Nullable<decimal> SyringeFlowMultiplier { get; set; }

        public string LOTNumber { get; set; }

        /// <summary>
        /// Each measured quantity (toc, tc, ic, rCond, temp, tCond) has average, SD and RSD fields,
        /// but the spelling and case vary, for example tocStd next to tcSD, so code that maps them
        /// by name must use each spelling as written.
        /// </summary>
        public Nullable<decimal> tocAverage { get; set; }

        public Nullable<decimal> tocStd { get; set; }

        public Nullable<decimal> tocRsd { get; set; }

        public Nullable<decimal> tcAverage { get; set; }

        public Nullable<decimal> tcSD { get; set; }

        public Nullable<decimal> tcRSD { get; set; }

        public Nullable<decimal> icAverage { get; set; }

        public Nullable<decimal> icSD { get; set; }

        public Nullable<decimal> icRSD { get; set; }

        public Nullable<decimal> rCondAverage { get; set; }

        public Nullable<decimal> rCondSD { get; set; }

        public Nullable<decimal> rCondRSD { get; set; }

        public Nullable<decimal> tempAverage { get; set; }

        public Nullable<decimal> tempSD { get; set; }

        public Nullable<decimal> tempRSD { get; set; }

        public Nullable<decimal> tCondAverage { get; set; }

        public Nullable<decimal> tCondSD { get; set; }

        public Nullable<decimal> tCondRSD { get; set; }

        public virtual RunProtocol RunProtocol { get; set; }

        public virtual SampleType SampleType { get; set; }

        public virtual ICollection<RunVialResult> RunVialResults { get; set; }
        /// <summary>
        /// These check fields are all optional and nothing in this class derives one from another,
        /// for example PercentDifference from Expected, so callers set each one.
        /// </summary>
        public Nullable<decimal> Expected { get; set; }
        public Nullable<decimal> PercentDifference { get; set; }
        public Nullable<decimal> Adjusted { get; set; }
        public Nullable<bool> Passed { get; set; }
        /// <summary>
        /// CondAlgorithm and CondLinearCoefficient are not nullable, unlike the other settings, so
        /// an unset vial carries 0 for both.
        /// </summary>
        public int CondAlgorithm { get; set; }
        public decimal CondLinearCoefficient { get; set; }
        public Nullable<int> ConcentrationPpb { get; set; }
        public Nullable<int> PercentDiffCriteria { get; set; }

        public TimeZoneInfo TimeZone { get; set; }

        public DateTimeOffset? StartedDateOffset => UtcParser.RebuildTimestampWithOffset(StartedDate, TimeZone);

        /// <summary>
        /// Rebuilt from CompleteDate, whose name differs from this property's.
        /// </summary>
        public DateTimeOffset? CompletedDateOffset => UtcParser.RebuildTimestampWithOffset(CompleteDate, TimeZone);
    }
}
