/*
 * Represents one protocol run of an analyzer, with its extension row, summaries, summary items,
 * vial sets, vial results and signatures. Pass, apply and result-type values live on
 * ProtocolResultExt, and three properties here read and write through to it. HasSummary and the
 * step checks inspect the child collections to tell callers what report content exists, while
 * GetBlankCorrectedVials picks the standards that follow a blank in step order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;

namespace SelvaRa.Objects.Data
{
    public class ProtocolResult : ObjectBase, IImportRecord, ICrcRecord
    {
        /// <summary>
        /// Unchecked cast of the stored id; an id with no matching enum member still yields that
        /// number as the enum value.
        /// </summary>
        public SelvaRa.Objects.Data.Constants.ProtocolType ProtocolTypeEnum => (SelvaRa.Objects.Data.Constants.ProtocolType)this.ProtocolTypeId;

        /// <summary>
        /// Returns true if any of three sources has content: summary rows or summary items, a vial
        /// whose sample type is Sample_Criteria, or an HV_Pharma run whose extension has a non-null
        /// Passed. Null collections count as empty, so a run with only Standard vials and no
        /// summaries returns false.
        /// </summary>
        public bool HasSummary()
        {
            var summaries = this.ProtocolResultSummaries;
            var summaryItems = this.ProtocolResultSummaryItems;
            var vials = this.VialResults;
            var hasPharma = this.ProtocolTypeId == (int)SelvaRa.Objects.Data.Constants.ProtocolType.HV_Pharma &&
                            this.ProtocolResultExt?.Passed != null;

            var hasSummaryItems = (summaries?.Any() ?? false) || (summaryItems?.Any() ?? false);
            var hasVials = vials?.Any(p => p.SampleTypeId == (int)Constants.SampleType.Sample_Criteria) ?? false;

            return hasSummaryItems || hasVials ||  hasPharma;
        }

        /// <summary>
        /// Sorts by StepNumber and, once the first Blank is seen, keeps every later Standard; the
        /// flag never resets. For steps 1 Standard, 2 Blank, 3 Standard, 4 Standard it returns
        /// steps 3 and 4; with no Blank it returns an empty list.
        /// </summary>
        public static IEnumerable<VialResult> GetBlankCorrectedVials(IEnumerable<VialResult> vials)
        {
            var orderedVials = vials.OrderBy(p => p.StepNumber);
            var result = new List<VialResult>();

            var blank = false;

            foreach (var vial in orderedVials)
            {
                if (vial.SampleTypeEnum == Constants.SampleType.Blank)
                {
                    blank = true;
                }
                else if (blank && vial.SampleTypeEnum == Constants.SampleType.Standard)
                {
                    result.Add(vial);
                }
            }

            return result;
        }

        /// <summary>
        /// The getter gives null when there is no extension row; the setter then does nothing, so
        /// the value is dropped rather than creating the row. IsPassed and IsApplied below behave
        /// the same way.
        /// </summary>
        public int? ResultType
        {
            get => this.ProtocolResultExt?.SystemResultTypeId;
            set
            {
                if (this.ProtocolResultExt != null)
                    this.ProtocolResultExt.SystemResultTypeId = value;
            }
        }
        public bool? IsPassed
        {
            get => this.ProtocolResultExt?.Passed;
            set
            {
                if (this.ProtocolResultExt != null)
                    this.ProtocolResultExt.Passed = value;
            }
        }
        public bool? IsApplied
        {
            get => this.ProtocolResultExt?.Applied;
            set
            {
                if (this.ProtocolResultExt != null)
                    this.ProtocolResultExt.Applied = value;
            }
        }

        /// <summary>
        /// True only when at least one Influent vial and at least one Effluent vial are present, in
        /// any order.
        /// </summary>
        public bool HasInfluentAndEffluentSteps
        {
            get
            {
                var hasInfluentVials = this.VialResults.Any(p => p.SampleTypeId.Value == (int)Constants.SampleType.Influent);
                var hasEffluentVials = this.VialResults.Any(p => p.SampleTypeId.Value == (int)Constants.SampleType.Effluent);
                return hasInfluentVials && hasEffluentVials;
            }
        }

        /// <summary>
        /// Same sample-type test as the vial part of HasSummary, read directly from VialResults.
        /// </summary>
        public bool HasUserCriteriaSteps
        {
            get
            {
                return this.VialResults.Any(p => p.SampleTypeId.Value == (int) Constants.SampleType.Sample_Criteria);
            }
        }
        public List<int> ProtocolResultIdsToDelete { get; set; } = new List<int>(); //this isn't a DB field

        /// <summary>
        /// All child collections start as empty sets, so the queries above can run on a new object.
        /// </summary>
        public ProtocolResult()
        {
            this.ProtocolResultSummaries = new HashSet<ProtocolResultSummary>();
            this.ProtocolResultSummaryItems = new HashSet<ProtocolResultSummaryItem>();
            this.ProtocolVialSets = new HashSet<ProtocolVialSet>();
            this.VialResults = new HashSet<VialResult>();
            this.Signatures = new HashSet<Signature>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { this.ProtocolResultId };
        }

        /// <summary>
        /// A zero id marks a run not yet stored with a key.
        /// </summary>
        public override bool IsNew => this.ProtocolResultId == 0;

        public int ProtocolResultId { get; set; }
        public int ProtocolTypeId { get; set; }
        public string Name { get; set; }
        public int AnalyzerId { get; set; }
        public DateTimeOffset StartedDate { get; set; }
        public DateTimeOffset? CompletedDate { get; set; }
        public long ImportKey { get; set; }
        public bool HasEstimatedTimestamps { get; set; }
        public bool WorkflowComplete { get; set; }
        public int? OrigProtocolTypeId { get; set; }
        public short? PrecedenceId { get; set; }
        public int? Crc { get; set; }

        public virtual Analyzer Analyzer { get; set; }
        public virtual ProtocolType ProtocolType { get; set; }
        public virtual ProtocolResultExt ProtocolResultExt { get; set; }
        public virtual ICollection<ProtocolResultSummary> ProtocolResultSummaries { get; set; }
        public virtual ICollection<ProtocolResultSummaryItem> ProtocolResultSummaryItems { get; set; }
        public virtual ICollection<ProtocolVialSet> ProtocolVialSets { get; set; }
        public virtual ICollection<VialResult> VialResults { get; set; }
        public virtual ICollection<Signature> Signatures { get; set; }
    }
}
