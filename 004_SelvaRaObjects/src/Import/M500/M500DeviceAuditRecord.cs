/*
 * Maps device audit-trail CSV rows to records through CsvHelper column indexes, with timestamps
 * parsed by M500DateOffsetConverter. Two layouts exist: the current one leads with an integer CRC
 * column, and the _V101 layout lacks it, so each of its other columns sits one index lower. Create
 * lifts a _V101 row into the current type so later code handles one shape.
 */
using System;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.M500.Converters;

namespace SelvaRa.Objects.Import.M500
{
    public class M500DeviceAuditRecord : ITimeImportRecord, IAuditImportRecord
    {
        [Index(0)] public int CRC { get; set; }

        [Index(1)] public string AuditTrailKey { get; set; }

        [Index(2)]
        [TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? TimeStamp { get; set; }

        [Index(3)] public int ActionTypeId { get; set; }

        [Index(4)] public string UserName { get; set; }

        [Index(5)] public string OldValue { get; set; }

        [Index(6)] public string NewValue { get; set; }

        /// <summary>
        /// Marked Ignore so CsvHelper reads no column for it; it only mirrors ActionTypeId for the
        /// audit interface.
        /// </summary>
        [Ignore]
        public int ActionId => ActionTypeId;

        public static M500DeviceAuditRecord Create(M500DeviceAuditRecord_V101 record)
        {
            // CRC is not copied and stays 0, because the older layout has no such column.
            return new M500DeviceAuditRecord
            {
                AuditTrailKey = record.AuditTrailKey,
                TimeStamp = record.TimeStamp,
                ActionTypeId = record.ActionTypeId,
                UserName = record.UserName,
                OldValue = record.OldValue,
                NewValue = record.NewValue
            };
        }
    }
    public class M500DeviceAuditRecord_V101 : ITimeImportRecord, IAuditImportRecord
    {
        [Index(0)] public string AuditTrailKey { get; set; }

        [Index(1)]
        [TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? TimeStamp { get; set; }

        [Index(2)] public int ActionTypeId { get; set; }

        [Index(3)] public string UserName { get; set; }

        [Index(4)] public string OldValue { get; set; }

        [Index(5)] public string NewValue { get; set; }

        [Ignore]
        public int ActionId => ActionTypeId;
    }
}
