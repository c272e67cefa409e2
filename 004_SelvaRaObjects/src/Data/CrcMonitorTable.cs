/*
 * Tracks progress for one named table through a block mask, a block size, in-progress and
 * completed counters, and an optional last update time. Unlike most entity classes here, it does
 * not implement ICrcRecord.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class CrcMonitorTable : ObjectBase
    {
        public override object[] GetKeyValues()
        {
            return new object[] { CrcMonitorTableId };
        }

        public override bool IsNew => CrcMonitorTableId == 0;

        public int CrcMonitorTableId { get; set; }
        public string Table { get; set; }
        public int BlockMask { get; set; }
        public int InProgress { get; set; }
        public int Completed { get; set; }
        public int BlockSize { get; set; }
        /// <summary>
        /// LastUpdated is nullable, so a row can exist before any update is recorded.
        /// </summary>
        public DateTimeOffset? LastUpdated { get; set; }

        public CrcMonitorTable()
        {
        }
    }
}
