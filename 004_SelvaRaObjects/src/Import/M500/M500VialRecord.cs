/*
 * Gathers the measurements of one vial run, where each rep is one position across several parallel
 * lists. Fill is called once per field type and appends that field's values to its lists. Aux
 * values land in stats lists read as average, standard deviation and RSD. CreateSampleRecords then
 * reads the lists by position to build one sample record per rep. Missing entries become nulls
 * rather than errors.
 */
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Parsing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SelvaRa.Objects.Import.M500
{
    /// <summary>
    /// Represents a single vial sample, will yield 1 or many <see cref="M500SampleRecord"/>
    /// </summary>
    public class M500VialRecord
    {
        /// <summary>
        /// Every list starts empty so Fill can append and the computed properties can check Count
        /// without null checks.
        /// </summary>
        public M500VialRecord()
        {
            RepTimes = new List<DateTimeOffset?>();
            TOCs = new List<string>();
            TOCStats = new List<decimal?>();
            ICs = new List<decimal?>();
            ICStats = new List<decimal?>();
            TCs = new List<decimal?>();
            TCStats = new List<decimal?>();
            RConds = new List<string>();
            RCondStats = new List<decimal?>();
            Temps = new List<decimal?>();
            TempStats = new List<decimal?>();
            TConds = new List<string>();
            TCondStats = new List<decimal?>();
            IsResistivityFlags = new List<bool?>();
            TocPharmaPFs = new List<bool?>();
            CondPharmaPFs = new List<bool?>();
        }

        public string ResultKey { get; set; }

        /// <summary>
        /// Unique method file identifier (e.g. "_TOC_1621276854")
        /// </summary>
        public string MethodKey { get; set; }

        /// <summary>
        /// (e.g. Blank)
        /// </summary>
        public string SampleName { get; set; }

        /// <summary>
        /// Indicates sample or standard
        /// </summary>
        public int VialModeTypeId { get; set; }

        /// <summary>
        /// (e.g. 3)
        /// </summary>
        public short Reps { get; set; }

        /// <summary>
        /// (e.g. 0)
        /// </summary>
        public short Rejects { get; set; }

        /// <summary>
        /// (e.g. Ultrapure Water)
        /// </summary>
        public int SampleTypeId { get; set; }

        public DateTimeOffset? StartedDate { get; set; }

        /// <summary>
        /// Nulls sort first when ordering nullable values, so the last element is the latest real
        /// timestamp: [10:00, null, 10:05] orders to [null, 10:00, 10:05] and gives 10:05. If every
        /// rep time is null, the result is null.
        /// </summary>
        public DateTimeOffset? CompletedDate => RepTimes.Count > 0 ? RepTimes.OrderBy(x => x).LastOrDefault() : null;

        /// <summary>
        /// (e.g. 7)
        /// </summary>
        public int VialPosition { get; set; }

        /// <summary>
        /// (e.g. 0)
        /// </summary>
        public int CondAlgorithmId { get; set; }

        /// <summary>
        /// (e.g. 25.0)
        /// </summary>
        public decimal ReferenceTemp { get; set; }

        /// <summary>
        /// (e.g. 2.00)
        /// </summary>
        public decimal LinearityCoefficient { get; set; }

        /// <summary>
        /// (e.g. 0)
        /// </summary>
        public ushort PharmaActive { get; set; }

        /// <summary>
        /// One entry per rep in rep order, with null where the text could not be parsed, so that
        /// index i still matches rep i in the other lists.
        /// </summary>
        public List<DateTimeOffset?> RepTimes { get; set; }

        #region TOC
        /// <summary>
        /// TOC values are kept as the raw strings, while IC, TC and Temp are parsed to decimals.
        /// </summary>
        public List<string> TOCs { get; set; }
        public List<decimal?> TOCStats { get; set; }
        /// <summary>
        /// Stats lists are read by position, with 0 as the average, 1 as the standard deviation and
        /// 2 as the RSD. A missing position gives null, so with TOCStats [1.2, 0.1], TOCRsd is
        /// null.
        /// </summary>
        public decimal? TOCAvg => TOCStats.Count > 0 ? TOCStats.ElementAtOrDefault(0) : null;
        public decimal? TOCStd => TOCStats.Count > 0 ? TOCStats.ElementAtOrDefault(1) : null;
        public decimal? TOCRsd => TOCStats.Count > 0 ? TOCStats.ElementAtOrDefault(2) : null;
        #endregion

        #region IC
        /// <summary>
        /// Per-rep IC values, each parsed by ParseUtil.ToM500Decimal in Fill.
        /// </summary>
        public List<decimal?> ICs { get; set; }
        public List<decimal?> ICStats { get; set; }
        public decimal? ICAvg => ICStats.Count > 0 ? ICStats.ElementAtOrDefault(0) : null;
        public decimal? ICStd => ICStats.Count > 0 ? ICStats.ElementAtOrDefault(1) : null;
        public decimal? ICRsd => ICStats.Count > 0 ? ICStats.ElementAtOrDefault(2) : null;
        #endregion

        #region TC
        public List<decimal?> TCs { get; set; }
        public List<decimal?> TCStats { get; set; }
        public decimal? TCAvg => TCStats.Count > 0 ? TCStats.ElementAtOrDefault(0) : null;
        public decimal? TCStd => TCStats.Count > 0 ? TCStats.ElementAtOrDefault(1) : null;
        public decimal? TCRsd => TCStats.Count > 0 ? TCStats.ElementAtOrDefault(2) : null;
        #endregion

        /// <summary>
        /// Value of conductivity standard used during the tuning event. µS/cm
        /// </summary>
        public decimal? CondStandard { get; set; }

        /// <summary>
        /// Value of linearity standard used during the tuning event. µS/cm
        /// </summary>
        public decimal? LinearityStandard { get; set; }

        /// <summary>
        /// Target conductivity value for linearity standard, µS/cm
        /// </summary>
        public decimal? Expected { get; set; }

        /// <summary>
        /// Measured conductivity value for linearity standard, µS/cm
        /// </summary>
        public decimal? Adjusted { get; set; }

        /// <summary>
        /// Percent difference between conductivity adjusted and expected. %
        /// </summary>
        public decimal? PercDiff { get; set; } //Set to null if parsing fails

        #region RCond
        /// <summary>
        /// Raw Conductivity
        /// </summary>
        public List<string> RConds { get; set; }
        public List<decimal?> RCondStats { get; set; } //Set to null if parsing fails
        /// <summary>
        /// Same positional layout as the TOC stats: average, standard deviation, RSD.
        /// </summary>
        public decimal? RCondAvg => RCondStats.Count > 0 ? RCondStats.ElementAtOrDefault(0) : null;
        public decimal? RCondStd => RCondStats.Count > 0 ? RCondStats.ElementAtOrDefault(1) : null;
        public decimal? RCondRsd => RCondStats.Count > 0 ? RCondStats.ElementAtOrDefault(2) : null;
        #endregion

        #region Temp
        /// <summary>
        /// Per-rep temperatures, parsed to decimals, unlike the raw-string conductivity lists.
        /// </summary>
        public List<decimal?> Temps { get; set; } //Set to null if parsing fails
        public List<decimal?> TempStats { get; set; } //Set to null if parsing fails
        public decimal? TempAvg => TempStats.Count > 0 ? TempStats.ElementAtOrDefault(0) : null;
        public decimal? TempStd => TempStats.Count > 0 ? TempStats.ElementAtOrDefault(1) : null;
        public decimal? TempRsd => TempStats.Count > 0 ? TempStats.ElementAtOrDefault(2) : null;
        #endregion

        #region TCond
        /// <summary>
        /// Raw strings, one per rep, copied unchanged from the field data.
        /// </summary>
        public List<string> TConds { get; set; }
        public List<decimal?> TCondStats { get; set; }
        public decimal? TCondAvg => TCondStats.Count > 0 ? TCondStats.ElementAtOrDefault(0) : null;
        public decimal? TCondStd => TCondStats.Count > 0 ? TCondStats.ElementAtOrDefault(1) : null;
        public decimal? TCondRsd => TCondStats.Count > 0 ? TCondStats.ElementAtOrDefault(2) : null;
        #endregion

        #region IsResistivity
        /// <summary>
        /// One flag per rep, filled from the IsResistivityPF field through ToBoolOrNull.
        /// </summary>
        public List<bool?> IsResistivityFlags { get; set; }
        #endregion

        #region TocPharmaPF
        /// <summary>
        /// One flag per rep, filled from the PharmaTocPF field.
        /// </summary>
        public List<bool?> TocPharmaPFs { get; set; }
        #endregion

        #region CondPharmaPF
        /// <summary>
        /// One flag per rep, filled from the PharamCondPF field.
        /// </summary>
        public List<bool?> CondPharmaPFs { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Converts current instance into sample record
        /// </summary>
        public List<M500SampleRecord> CreateSampleRecords()
        {
            // Builds the records from Reps rather than from the list lengths. With Reps 3 and only
            // two TOCs, the third record gets a null TOC, and entries past Reps are ignored. A
            // Reps of 0 or less gives an empty list.
            List<M500SampleRecord> sampleRecords = new List<M500SampleRecord>();

            for (int i = 0; i < this.Reps; i++)
            {
                // ElementAtOrDefault returns null for any list shorter than the rep index, so
                // uneven lists never throw here.
                sampleRecords.Add(new M500SampleRecord()
                {
                    TOC = this.TOCs.ElementAtOrDefault(i),
                    IC = this.ICs.ElementAtOrDefault(i), 
                    TC = this.TCs.ElementAtOrDefault(i), 
                    RCond = this.RConds.ElementAtOrDefault(i), 
                    Temp = this.Temps.ElementAtOrDefault(i), 
                    TCond = TConds.ElementAtOrDefault(i), 
                    IsResistivity = this.IsResistivityFlags.ElementAtOrDefault(i), 
                    PharmaTocPF = this.TocPharmaPFs.ElementAtOrDefault(i),
                    PharmaCondPF = this.CondPharmaPFs.ElementAtOrDefault(i),
                    Timestamp = this.RepTimes.ElementAtOrDefault(i)
                });
            }

            return sampleRecords;
        }

        /// <summary>
        /// Appends rather than replaces, so calling it twice for one field type adds a second run
        /// of values, and call order decides which index each value gets. dataList must not be
        /// null, but auxDataList may be null when a field has no stats. Field types not listed
        /// below are ignored.
        /// </summary>
        public void Fill(M500FieldType fieldType, List<string> dataList, List<string> auxDataList)
        {
            switch (fieldType)
            {
                case M500FieldType.RepTime:
                    dataList.ForEach(x => 
                    {
                        // AssumeUniversal reads the text as UTC. The value comes back in local
                        // time, and the implicit conversion to DateTimeOffset keeps the same
                        // instant with the local offset.
                        if (DateTime.TryParseExact(x, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTime d))
                            RepTimes.Add(d);
                        else
                            RepTimes.Add(null);
                    });
                    break;
                case M500FieldType.TOC:
                    dataList.ForEach(x => TOCs.Add(x));
                    // The null-conditional call lets a field arrive with values but no stats row.
                    auxDataList?.ForEach(x => TOCStats.Add(ParseUtil.ToM500Decimal(x)));
                    break;

                case M500FieldType.IC:
                    dataList.ForEach(x => ICs.Add(ParseUtil.ToM500Decimal(x)));
                    auxDataList?.ForEach(x => ICStats.Add(ParseUtil.ToM500Decimal(x)));
                    break;

                case M500FieldType.TC:
                    dataList.ForEach(x => TCs.Add(ParseUtil.ToM500Decimal(x)));
                    auxDataList?.ForEach(x => TCStats.Add(ParseUtil.ToM500Decimal(x)));
                    break;

                case M500FieldType.RCond:
                    dataList.ForEach(x => RConds.Add(x));
                    auxDataList?.ForEach(x => RCondStats.Add(ParseUtil.ToM500Decimal(x)));
                    break;

                case M500FieldType.Temp:
                    dataList.ForEach(x => Temps.Add(ParseUtil.ToM500Decimal(x)));
                    auxDataList?.ForEach(x => TempStats.Add(ParseUtil.ToM500Decimal(x)));
                    break;

                case M500FieldType.TCond:
                    dataList.ForEach(x => TConds.Add(x));
                    auxDataList?.ForEach(x => TCondStats.Add(ParseUtil.ToM500Decimal(x)));
                    break;

                case M500FieldType.Cond_Standard:
                    // Single-value fields use only the first entry of dataList, and any further
                    // entries are dropped.
                    CondStandard = ParseUtil.ToM500Decimal(dataList.FirstOrDefault());
                    break;
                
                case M500FieldType.Linearity_Standard:
                    LinearityStandard = ParseUtil.ToM500Decimal(dataList.FirstOrDefault());
                    break;

                case M500FieldType.Expected:
                    Expected = ParseUtil.ToM500Decimal(dataList.FirstOrDefault());
                    break;

                case M500FieldType.Adjusted:
                    Adjusted = ParseUtil.ToM500Decimal(dataList.FirstOrDefault());
                    break;

                case M500FieldType.Percent_Diff:
                    PercDiff = ParseUtil.ToM500Decimal(dataList.FirstOrDefault());
                    break;

                case M500FieldType.IsResistivityPF:
                    // Flags are appended in data order, so flag i belongs to rep i.
                    dataList.ForEach(x => IsResistivityFlags.Add(x.ToBoolOrNull()));
                    break;

                case M500FieldType.PharmaTocPF:
                    dataList.ForEach(x => TocPharmaPFs.Add(x.ToBoolOrNull()));
                    break;

                case M500FieldType.PharamCondPF:
                    dataList.ForEach(x => CondPharmaPFs.Add(x.ToBoolOrNull()));
                    break;
            }
        }
        #endregion
    }
}
