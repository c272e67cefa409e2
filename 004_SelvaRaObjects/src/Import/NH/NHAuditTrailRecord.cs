/*
 * CsvHelper row for an NH audit trail. The timestamp in column 0 goes through
 * DateOffsetTypeConverter and the user ID in column 1 is read as text. ActionId carries Ignore and
 * stays 0 until set elsewhere.
 */
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data.Interfaces;
using System;
using SelvaRa.Objects.Import.Converters;

namespace SelvaRa.Objects.Import.NH
{
    public class NHAuditTrailRecord : ITimeImportRecord, IAuditImportRecord
    {
        #region Properties

        [Index(0)]
        [TypeConverter(typeof(DateOffsetTypeConverter))]
        public DateTimeOffset? TimeStamp { get; set; }
        [Index(1)]
        public string UserID { get; set; }
        [Index(2)]
        public string Action { get; set; }
        [Index(2)]
        public string OldValue { get; set; }
        [Index(2)]
        public string NewValue { get; set; }
        [Ignore]
        public int ActionId { get; set; }

        #endregion
    }
}
