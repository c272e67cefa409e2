/*
 * Represents one line of a protocol result summary: a description and a result string, its
 * position, a result type stored as a short, and whether the description is localized. Nullable
 * keys let it point to a summary, a protocol result, or both.
 */
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Data
{
    public class ProtocolResultSummaryItem : ObjectBase, ICrcRecord
    {
        public ProtocolResultSummaryItem()
        {
        }

        /// <summary>
        /// Calls the empty constructor, then copies the arguments; IsGrid is not set here and stays
        /// false.
        /// </summary>
        public ProtocolResultSummaryItem(string description, string result, TestResultType resultType, int order, bool isLocalized = true) : this()
        {
            Description = description;
            Result = result;
            Order = order;
            ResultType = (short)resultType;
            IsLocalized = isLocalized;
        }

        public override object[] GetKeyValues()
        {
            return new object[] { this.ProtocolResultSummaryItemId };
        }

        /// <summary>
        /// Zero id means the item has no key yet.
        /// </summary>
        public override bool IsNew => this.ProtocolResultSummaryItemId == 0;

        public long ProtocolResultSummaryItemId { get; set; }
        public long? ProtocolResultSummaryId { get; set; }
        public int? ProtocolResultId { get; set; }
        public string Description { get; set; }
        public string Result { get; set; }
        public int Order { get; set; }
        public short? ResultType { get; set; }
        public bool IsLocalized { get; set; }
        public bool IsGrid { get; set; }
        public int? Crc { get; set; }

        public virtual ProtocolResultSummary ProtocolResultSummary { get; set; }
        public virtual ProtocolResult ProtocolResult { get; set; }
    }
}
