/*
 * Carries one M9 audit entry: time stamp, user id, action id, old and new values, comment and CRC.
 * It is exposed as both a timed and an audit import record, and User stays null until assigned.
 */
using System;
using SelvaRa.Objects.Data.Interfaces;

namespace SelvaRa.Objects.Import.M9.DB
{
    public class M9DeviceAudit : ITimeImportRecord, IAuditImportRecord
    {
        public int DeviceAuditId { get; set; }

        public DateTimeOffset? TimeStamp { get; set; }

        public int UserKeyId { get; set; }

        public int ActionId { get; set; }

        public string OldValue { get; set; }

        public string NewValue { get; set; }

        public string Comment { get; set; }

        public int Crc16 { get; set; }

        public M9User User { get; set; }
    }
}
