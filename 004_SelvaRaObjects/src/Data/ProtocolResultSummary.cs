/*
 * Builds one calculation summary for a protocol result: a test name, a calculation name and type,
 * and a set of ordered summary items. AddCalculation and AddOverallResult both route through
 * AddItem, which assigns a position when none is given and adds a new item to the set.
 */
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Data
{
    public class ProtocolResultSummary : ObjectBase, ICrcRecord
    {
        /// <summary>
        /// Chains to the parameterless constructor first, so the item set exists before any item is
        /// added; the calculation type enum is stored as a byte.
        /// </summary>
        public ProtocolResultSummary(string testName, string calculationName, M9CalculationType type) : this()
        {
            this.TestName = testName;
            this.CalculationName = calculationName;
            this.CalculationType = (byte) type;
        }

        /// <summary>
        /// A negative order falls back to the current item count, so with two items already present
        /// the new item gets order 2. An explicit order is used as given, even if another item
        /// already has it.
        /// </summary>
        public void AddItem(string description, string result, TestResultType resultType, int order = -1, bool isLocalized = true)
        {
            if (order < 0)
            {
                order = this.ProtocolResultSummaryItems.Count;
            }

            var item = new ProtocolResultSummaryItem(description, result, resultType, order, isLocalized);
            this.ProtocolResultSummaryItems.Add(item);
        }

        /// <summary>
        /// Shorthand that tags the item as a Calculation; AddOverallResult below tags it as a
        /// Result instead.
        /// </summary>
        public void AddCalculation(string description, string result, int order = -1, bool isLocalized = true)
        {
            AddItem(description, result, TestResultType.Calculation, order, isLocalized);
        }

        public void AddOverallResult(string description, string result, int order = -1, bool isLocalized = true)
        {
            AddItem(description, result, TestResultType.Result, order, isLocalized);
        }

        public ProtocolResultSummary()
        {
            this.ProtocolResultSummaryItems = new HashSet<ProtocolResultSummaryItem>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { this.ProtocolResultSummaryId };
        }

        /// <summary>
        /// A zero id marks a summary that has no key yet.
        /// </summary>
        public override bool IsNew => this.ProtocolResultSummaryId == 0;

        public long ProtocolResultSummaryId { get; set; }
        public int ProtocolResultId { get; set; }
        public string TestName { get; set; }
        public string CalculationName { get; set; }
        public byte? CalculationType { get; set; }
        public int? Crc { get; set; }

        public virtual ICollection<ProtocolResultSummaryItem> ProtocolResultSummaryItems { get; set; }
        public virtual ProtocolResult ProtocolResult { get; set; }
    }
}
