/*
 * Carries one M9 error-history entry and exposes it as both a timed and an error import record.
 */
using System;
using SelvaRa.Objects.Data.Interfaces;

namespace SelvaRa.Objects.Import.M9.DB
{
    public class M9DeviceError : ITimeImportRecord, IErrorImportRecord
    {
        public int ErrorHistoryId { get; set; }

        public DateTimeOffset? TimeStamp { get; set; }

        public int Level { get; set; }

        public int Number { get; set; }

        public int AcknowledgedById { get; set; }

        public DateTimeOffset? DateAcknowledged { get; set; }

        public bool Acknowledged { get; set; }

        public string TaskName { get; set; }

        public string FileName { get; set; }

        public string LineNumber { get; set; }

        public string ModuleId { get; set; }

        public int Crc16 { get; set; }

        /// <summary>
        /// Returns Number as a nullable int, so ErrorCode is never null.
        /// </summary>
        public int? ErrorCode => Number;

        public M9User AcknowledgedByUser { get; set; }

        /// <summary>
        /// Depends only on whether DateAcknowledged has a value, not on the Acknowledged flag, so
        /// the two can disagree.
        /// </summary>
        public bool IsAcknowledged => DateAcknowledged.HasValue;
    }
}
