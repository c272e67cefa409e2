/*
 * Stores one vial's measurement summary from an analyzer: sample identity, dates, import key, run
 * flags, and average, standard deviation and RSD for TOC, TC, IC, resistivity/conductivity,
 * temperature and temperature conductivity. Each Fill overload copies one source record type into
 * these properties, and each source covers a different subset. A property a given overload does
 * not write keeps its prior value. Several overloads also write into VialResultExt, so that object
 * must be assigned before calling them. The M500 overload also builds one SampleResult per repeat
 * and appends it to SampleResults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Library.Data.Format;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.DP900;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.FHRL;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Objects.Import.M9;
using SelvaRa.Objects.DataPro;

namespace SelvaRa.Objects.Data
{
    public class VialResult : ObjectBase, IImportRecord, ICrcRecord
    {
        /// <summary>
        /// Falls back to None when the Analyzer navigation is not loaded, rather than reading
        /// AnalyzerId.
        /// </summary>
        public Constants.AnalyzerType AnalyzerType => Analyzer?.AnalyzerTypeEnum ?? Constants.AnalyzerType.None;

        /// <summary>
        /// A null SampleTypeId maps to the enum value 0. Any other int is cast as is, even when no
        /// enum member has that value.
        /// </summary>
        public Constants.SampleType SampleTypeEnum => (Constants.SampleType?)SampleTypeId ?? 0;

        /// <summary>
        /// A null CondAlgorithmId becomes the enum value 0 in the same way.
        /// </summary>
        public VialCondAlgorithm CondAlgorithmEnum => (VialCondAlgorithm?)CondAlgorithmId ?? 0; 
        /// <summary>
        /// Dates come straight from the record, and ImportKey is the start time in Unix seconds.
        /// VialResultExt must already be assigned, because the constructor does not create it and a
        /// null one throws here.
        /// </summary>
        public void Fill(Constants.AnalyzerType analyzerType, M500VialRecord vr, TimeZoneInfo timeZone)
        {
            SampleName = vr.SampleName;
            StartedDate = vr.StartedDate;
            CompleteDate = vr.CompletedDate;
            ImportKey = vr.StartedDate.ToUnixTimeSeconds();
            RepetitionCount = vr.Reps;
            RejectionCount = vr.Rejects;

            tocAvg = vr.TOCAvg;
            tocStd = vr.TOCStd;
            tocRsd = vr.TOCRsd;

            icAvg = vr.ICAvg;
            icStd = vr.ICStd;
            icRsd = vr.ICRsd;

            tcAvg = vr.TCAvg;
            tcStd = vr.TCStd;
            tcRsd = vr.TCRsd;

            rCondAvg = vr.RCondAvg;
            rCondStd = vr.RCondStd;
            rCondRsd = vr.RCondRsd;

            tempAvg = vr.TempAvg;
            tempStd = vr.TempStd;
            tempRsd = vr.TempRsd;

            tCondAvg = vr.TCondAvg;
            tCondStd = vr.TCondStd;
            tCondRsd = vr.TCondRsd;

            Expected = vr.Expected;
            Adjusted = vr.Adjusted;
            PercentDiff = vr.PercDiff;

            SampleTypeId = vr.SampleTypeId;
            VialModeId = vr.VialModeTypeId;
            RepetitionCount = vr.Reps;
            RejectionCount = vr.Rejects;
            CondAlgorithmId = vr.CondAlgorithmId;
            CondLinearCoefficient = vr.LinearityCoefficient;
            RefTemp = vr.ReferenceTemp;

            // The short casts narrow the record's values into the extension row's short columns.
            VialResultExt.PharamActive    = (short)vr.PharmaActive;
            VialResultExt.VialPosition    = (short)vr.VialPosition;
            VialResultExt.CondStandard    = vr.CondStandard;
            VialResultExt.LinearityStandard = vr.LinearityStandard;

            // The first `rejects` repeats are the ones flagged as rejected. For example, with
            // Rejects = 2 and five sample records, repeats 1 and 2 get IsReject true and repeats 3
            // to 5 get false.
            var rejects = vr.Rejects;
            // Repeat numbers start at 1 and rise by one for each sample record, in the order
            // CreateSampleRecords yields them.
            var count = 1;
            foreach (var x in vr.CreateSampleRecords())
            {
                // A temperature of exactly zero is treated as missing: it is stored as null and
                // also passed on to ConvertLodValues.
                var tempIsZero = x.Temp is 0;
                // A null IsResistivity is taken as false. A timestamp that cannot be rebuilt in
                // the given time zone becomes DateTimeOffset.MinValue instead of null.
                var sr = new SampleResult
                {
                    IsReject = (count <= rejects),
                    RepeatNum = count++,
                    TC = x.TC,
                    IC = x.IC,
                    Temp = tempIsZero ? null : x.Temp,
                    PharmaTocPF = x.PharmaTocPF,
                    PharmaCondPF = x.PharmaCondPF,
                    IsResistivity = x.IsResistivity ?? false, 
                    Timestamp = UtcParser.RebuildTimestampWithOffset(x.Timestamp, timeZone) ?? DateTimeOffset.MinValue
                };
                // TOC, RCond and TCond are not copied directly. They go through ConvertLodValues
                // together with the analyzer type, the zero-temperature flag and the resistivity
                // flag.
                sr.ConvertLodValues(analyzerType, x.TOC, x.RCond, x.TCond, tempIsZero, x.IsResistivity ?? false);
                // Results are appended, so calling Fill twice on one instance adds a second set of
                // sample results rather than replacing the first.
                SampleResults.Add(sr);
            }
        }

        /// <summary>
        /// This overload sets no dates, ImportKey or sample type, and writes nothing to
        /// VialResultExt, so those keep whatever values they already had.
        /// </summary>
        public void Fill(M9VialRecord vr)
        {
            SampleName = vr.SampleName;
            RepetitionCount = (short?)vr.RepetitionCount;
            RejectionCount = (short?)vr.RejectionCount;
            Passed = vr.Passed;
            ICR = vr.ICR;
            UVLamp = vr.UVLamp;
            Acidified = vr.Acidified;
            AcidFlowRate = vr.AcidFlowRate;
            OxidFlowRate = vr.OxidizerFlowRate;

            tocAvg = vr.TOCAvg;
            tocStd = vr.TOCStd;
            tocRsd = vr.TOCRsd;

            icAvg = vr.ICAvg;
            icStd = vr.ICStd;
            icRsd = vr.ICRsd;

            tcAvg = vr.TCAvg;
            tcStd = vr.TCStd;
            tcRsd = vr.TCRsd;

            rCondAvg = vr.RCondAvg;
            rCondStd = vr.RCondStd;
            rCondRsd = vr.RCondRsd;

            tempAvg = vr.TempAvg;
            tempStd = vr.TempStd;
            tempRsd = vr.TempRsd;

            tCondAvg = vr.TCondAvg;
            tCondStd = vr.TCondStd;
            tCondRsd = vr.TCondRsd;

            Expected = vr.Expected;
            Adjusted = vr.Adjusted;
            PercentDiff = vr.PercDiff;

            CondLinearCoefficient = vr.LinearCoefficient;
            // Stores the record's algorithm enum as its int value, so CondAlgorithmEnum gives it
            // back.
            CondAlgorithmId = (int)vr.CondAlgorithmEnum;
            RefTemp = vr.RefTemperature;

            // The concentration text carries its unit and is parsed, then ppm is scaled to ppb, so
            // "2 ppm" becomes 2000; unparsable text leaves the value null. A null Concentration
            // throws on ToLower.
            var c = vr.Concentration.ToNullableInt();
            if (vr.Concentration.ToLower().Contains("ppm") && c.HasValue)
                c = c * 1000;
            ConcentrationPpb = c;
        }

        /// <summary>
        /// The import key and dates come from the source record as they are, and the repeat and
        /// reject counts are narrowed to short by cast. Acidified is cleared on purpose.
        /// VialResultExt must already be assigned.
        /// </summary>
        public void Fill(IVialM9ImportRecord vr)
        {
            SampleName = vr.SampleName;
            StepNumber = vr.StepNumber;
            StartedDate = vr.DateStarted;
            CompleteDate = vr.DateCompleted;
            ImportKey = vr.ImportKey;
            RepetitionCount = (short)vr.NumberOfReps;
            RejectionCount = (short)vr.NumberOfRejects;
            Passed = vr.Passed;
            ICR = vr.ICR;
            Turbo = vr.Turbo;
            AutoReagent = vr.AutoReagent;
            UVLamp = vr.UVLamp;
            Acidified = null;
            LotNumber = vr.LotNumber;
            FastFlushTime = vr.FastFlushTime;
            SlowFlushTime = vr.SlowFlushTime;
            
            AcidFlowRate = vr.AcidFlowRate;
            OxidFlowRate = vr.OxidFlowRate;

            tocAvg = vr.TOCAvg;
            tocStd = vr.TOCStd;
            tocRsd = vr.TOCRsd;

            icAvg = vr.ICAvg;
            icStd = vr.ICStd;
            icRsd = vr.ICRsd;

            tcAvg = vr.TCAvg;
            tcStd = vr.TCStd;
            tcRsd = vr.TCRsd;

            rCondAvg = vr.RCondAvg;
            rCondStd = vr.RCondStd;
            rCondRsd = vr.RCondRsd;

            tempAvg = vr.TempAvg;
            tempStd = vr.TempStd;
            tempRsd = vr.TempRsd;

            tCondAvg = vr.TCondAvg;
            tCondStd = vr.TCondStd;
            tCondRsd = vr.TCondRsd;

            Expected = vr.TOCExp;
            Adjusted = vr.TOCAdj;
            PercentDiff = vr.TOCDiff;

            CondLinearCoefficient = vr.LinearCoefficient;
            CondAlgorithmId = vr.CondAlgorithmId;
            // The reference temperature is always set to 25, whatever the source record holds.
            RefTemp = new decimal(25);

            // These expected and measured values go to the extension row rather than to this
            // entity.
            VialResultExt.FlowMultiplier = vr.FlowMultiplier;
            VialResultExt.SyringeFlowMultiplier = vr.SyringeFlowMultiplier;
            VialResultExt.ExpectedTOC = vr.ExpectedTOC;
            VialResultExt.ExpectedIC = vr.ExpectedIC;
            VialResultExt.ExpectedTC = vr.ExpectedTC;
            VialResultExt.ExpectedSampleCond = vr.ExpectedSampleCond;
            VialResultExt.ExpectedSampleTemp = vr.ExpectedSampleTemp;
            VialResultExt.ExpectedSampleTempCond = vr.ExpectedSampleTempCond;
            VialResultExt.MeasureTOC = vr.MeasureTOC;
            VialResultExt.MeasureCond = vr.MeasureCond;
            VialResultExt.TempCondCorrection = vr.TempCondCorrection;
            VialResultExt.LODByRepMeasurements = vr.LodbyRepetitiveMeasurements;
            VialResultExt.MaxPercDiff = vr.MaxPercentDifference;
        }

        /// <summary>
        /// Only TOC and temperature conductivity get full average, deviation and RSD. IC and
        /// temperature get averages only, and the TC and resistivity statistics are not written at
        /// all.
        /// </summary>
        public void Fill(FHRLVialRecord vr)
        {
            SampleName = vr.SampleName;
            StartedDate = vr.StartedDate;
            CompleteDate = vr.CompletedDate;
            ImportKey = vr.ImportKey;

            // The source sample type id is stored as a nullable int.
            SampleTypeId = (int?)vr.SampleTypeId;
            RepetitionCount = vr.RepetitionCount;
            RejectionCount = vr.RejectionCount;

            tocAvg = vr.TOCAvg;
            tocStd = vr.TOCStd;
            tocRsd = vr.TOCRsd;

            tCondAvg = vr.TCondAvg;
            tCondStd = vr.TCondStd;
            tCondRsd = vr.TCondRsd;

            icAvg = vr.ICAvg;

            tempAvg = vr.TempAvg;

            Expected = vr.Expected;
            Adjusted = vr.Adjusted;
            PercentDiff = vr.PercDiff;

            // Writes to VialResultExt, so that object must be assigned first.
            VialResultExt.CondStandard = vr.CondStandard;
        }

        /// <summary>
        /// Carries identity, flow and expected TOC only, with no statistics. StartedDate is cleared
        /// to null and the record's timestamp is used as the completion date.
        /// </summary>
        public void Fill(DP900VialRecord vr)
        {
            SampleTypeId = (int?)vr.SampleTypeId;
            SampleName = vr.GroupName;
            StartedDate = null;
            CompleteDate = vr.TimeStamp;
            LotNumber = vr.LotNumber;
            AcidFlowRate = vr.AcidRate;
            OxidFlowRate = vr.OxidizerRate;
            Expected = vr.ExpectedTOCConc;

            ICR = vr.ICR;

            ImportKey = vr.ImportKey;
        }

        /// <summary>
        /// The vial mode is always set to Grab, whatever the run says.
        /// </summary>
        public void Fill(RunVial runVial)
        {
            VialModeId = (int)VialModeType.Grab;
            SampleName = runVial.SampleName;
            StepNumber = runVial.StepNumber;
            RepetitionCount = runVial.NumberOfRepititions;
            RejectionCount = runVial.NumberOfRejections;
            StartedDate = runVial.StartedDateOffset;
            CompleteDate = runVial.CompletedDateOffset;
            // Unix seconds from the DateTime part of the start. A missing start gives 0.
            ImportKey = StartedDate.HasValue ? StartedDate.Value.DateTime.ToUnixTimeSeconds() : 0;
            LotNumber = runVial.LOTNumber;
            Passed = runVial.Passed;
            // These nullable numeric flags are true only when the value is above zero, so both
            // null and 0 give false.
            AutoReagent = (runVial.AutoReagent ?? 0) > 0;
            Turbo = (runVial.Turbo ?? 0) > 0;
            ICR = (runVial.Icr ?? 0) > 0;
            UVLamp = (runVial.UVLamp ?? 0) > 0;
            Acidified = null;
            FastFlushTime = runVial.FastFlushTime;
            SlowFlushTime = runVial.SlowFlushTime;
            // Flow rates come from the result with the lowest repeat number. For example, with
            // results for repeats 3 and 1, repeat 1 is used. The vial's own rates are used when
            // there are no results or that result's rate is null.
            var runVialResult = runVial.RunVialResults.OrderBy(x=>x.RepeatNumber).FirstOrDefault();
            AcidFlowRate = runVialResult?.AcidRate ?? runVial.AcidFlowRate;
            OxidFlowRate = runVialResult?.OxidizerRate ?? runVial.OxidFlowRate;

            tocAvg = runVial.tocAverage;
            tocStd = runVial.tocStd;
            tocRsd = runVial.tocRsd;

            tcAvg = runVial.tcAverage;
            tcStd = runVial.tcSD;
            tcRsd = runVial.tcRSD;

            icAvg = runVial.icAverage;
            icStd = runVial.icSD;
            icRsd = runVial.icRSD;

            rCondAvg = runVial.rCondAverage;
            rCondStd = runVial.rCondSD;
            rCondRsd = runVial.rCondRSD;

            tempAvg = runVial.tempAverage;
            tempStd = runVial.tempSD;
            tempRsd = runVial.tempRSD;

            tCondAvg = runVial.tCondAverage;
            tCondStd = runVial.tCondSD;
            tCondRsd = runVial.tCondRSD;

            Expected = runVial.Expected;
            Adjusted = runVial.Adjusted;
            PercentDiff = runVial.PercentDifference;

            CondLinearCoefficient = runVial.CondLinearCoefficient;
            ConcentrationPpb = runVial.ConcentrationPpb;
            CondAlgorithmId = runVial.CondAlgorithm;

            // Hands the rest of the run data to VialResultExt, which must already be assigned.
            VialResultExt.Fill(runVial);
        }

        /// <summary>
        /// Only SampleResults is created here. VialResultExt stays null until it is assigned.
        /// </summary>
        public VialResult()
        {
            SampleResults = new HashSet<SampleResult>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { VialResultId };
        }
        /// <summary>
        /// The vial result counts as new while its long id is still 0.
        /// </summary>
        public override bool IsNew => VialResultId == 0;
        public long VialResultId { get; set; }
        public int? ProtocolResultId { get; set; }
        public int? SampleTypeId { get; set; }
        public int? VialModeId { get; set; }
        public int AnalyzerId { get; set; }
        public string SampleName { get; set; }
        public short? StepNumber { get; set; }
        public short? RepetitionCount { get; set; }
        public short? RejectionCount { get; set; }
        public DateTimeOffset? StartedDate { get; set; }
        public DateTimeOffset? CompleteDate { get; set; }
        public DateTimeOffset? ExpirationDate { get; set; }
        /// <summary>
        /// Set by most Fill overloads: Unix start seconds for M500 and RunVial, or copied from the
        /// source for the M9 import, FHRL and DP900 records. The M9VialRecord overload leaves it
        /// unchanged.
        /// </summary>
        public long ImportKey { get; set; }
        public string PartNumber { get; set; }
        public string LotNumber { get; set; }
        public bool? Passed { get; set; }
        public bool? AutoReagent { get; set; }
        public bool? Turbo { get; set; }
        public bool? ICR { get; set; }
        public bool? UVLamp { get; set; }
        public bool? Acidified { get; set; }
        public int? FastFlushTime { get; set; }
        public int? SlowFlushTime { get; set; }
        public decimal? AcidFlowRate { get; set; }
        public decimal? OxidFlowRate { get; set; }
        public decimal? tocAvg { get; set; }
        public decimal? tocStd { get; set; }
        public decimal? tocRsd { get; set; }
        public decimal? tcAvg { get; set; }
        public decimal? tcStd { get; set; }
        public decimal? tcRsd { get; set; }
        public decimal? icAvg { get; set; }
        public decimal? icStd { get; set; }
        public decimal? icRsd { get; set; }
        public decimal? rCondAvg { get; set; }
        public decimal? rCondStd { get; set; }
        public decimal? rCondRsd { get; set; }
        public decimal? tempAvg { get; set; }
        public decimal? tempStd { get; set; }
        public decimal? tempRsd { get; set; }
        public decimal? tCondAvg { get; set; }
        public decimal? tCondStd { get; set; }
        public decimal? tCondRsd { get; set; }
        public decimal? Expected { get; set; }
        public decimal? PercentDiff { get; set; }
        public decimal? Adjusted { get; set; }
        public decimal? CondLinearCoefficient { get; set; }
        public int? CondAlgorithmId { get; set; }
        public decimal? RefTemp { get; set; }
        public decimal? ConcentrationPpb { get; set; }
        public int? Crc { get; set; }

        public virtual Analyzer Analyzer { get; set; }
        public virtual ProtocolResult ProtocolResult { get; set; }
        public virtual ICollection<SampleResult> SampleResults { get; set; }
        public virtual SampleType SampleType { get; set; }
        public virtual VialResultExt VialResultExt { get; set; }
    }
}
