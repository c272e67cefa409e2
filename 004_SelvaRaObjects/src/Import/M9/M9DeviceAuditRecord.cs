/*
 * CsvHelper row for the M9 device audit log. Columns 0 to 4 bind by position as raw strings,
 * including the date. ActionId and TimeStamp carry Ignore, so reading leaves them at 0 and null
 * until other code sets them.
 */
using System;
using CsvHelper;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.M9
{
    public class M9DeviceAuditRecord : ITimeImportRecord, IAuditImportRecord
    {
        #region Properties

        [Index(0)]
        public string UserName { get; set; }
        [Index(1)]
        public string DateCreatedStr { get; set; }
        [Index(2)]
        public string Action { get; set; }
        [Index(3)]
        public string OldValue { get; set; }
        [Index(4)]
        public string NewValue { get; set; }
        [Ignore]
        public int ActionId { get; set; }
        [Ignore]
        public DateTimeOffset? TimeStamp { get; set; }

        #endregion
    }
}
