/*
 * CsvHelper row for the M9 error history. Columns 0 to 10 bind by position, with the dates and the
 * acknowledged flag read as raw strings. The parsed EntryDate, Acknowledged and DateAcknowledged
 * are ignored by CsvHelper and must be set afterwards. TimeStamp and ErrorCode simply expose
 * EntryDate and ErrorNumber through the shared import interfaces.
 */
using System;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import.Extensions;
using Newtonsoft.Json;

namespace SelvaRa.Objects.Import.M9
{
    public class M9ErrorHistoryRecord : ITimeImportRecord, IErrorImportRecord
    {
        #region Properties

        [Index(0)]
        public string EntryDateStr { get; set; }
        /// <summary>
        /// Information | Warning | Error
        /// </summary>
        [Index(1)]
        public string ErrorLevel { get; set; }
        [Index(2)]
        public int ErrorNumber { get; set; }
        [Index(3)]
        public string Description { get; set; }
        [Index(4)]
        public string AcknowledgedStr { get; set; }
        [Index(5)]
        public string DateAcknowledgedStr { get; set; }
        [Index(6)]
        public string AcknowledgedBy { get; set; }
        [Index(7)]
        public string ModuleId { get; set; }
        [Index(8)]
        public string TaskName { get; set; }
        [Index(9)]
        public string Filename { get; set; }
        [Index(10)]
        public int LineNumber { get; set; }
        [Ignore]
        public DateTimeOffset? EntryDate { get; set; }
        [Ignore]
        public bool Acknowledged { get; set; }
        [Ignore]
        public DateTimeOffset? DateAcknowledged { get; set; }
        [Ignore]
        public DateTimeOffset? TimeStamp => EntryDate;
        [Ignore]
        public int? ErrorCode => ErrorNumber;
        /// <summary>
        /// Depends only on a non-blank DateAcknowledgedStr, not on AcknowledgedStr or Acknowledged.
        /// </summary>
        public bool IsAcknowledged => !string.IsNullOrWhiteSpace(DateAcknowledgedStr);
        #endregion
    }
}
