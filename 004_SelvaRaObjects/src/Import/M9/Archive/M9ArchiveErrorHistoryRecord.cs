/*
 * Holds one error history row from an M9 archive CSV file, with CsvHelper mapping each of the
 * twelve columns by position. Two read-only properties derive values from the mapped columns, and
 * the acknowledging user is attached afterwards rather than read from the file.
 */
using System;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Converters;

namespace SelvaRa.Objects.Import.M9.Archive {
	public class M9ArchiveErrorHistoryRecord : ITimeImportRecord, IErrorImportRecord {
		#region Format
		/*
            ErrorHistoryID,         // 0
            TimeStamp,              // 1
            Level,                  // 2
            Number,                 // 3
            AcknowledgedByID,       // 4
            DateAcknowledged,       // 5
            Acknowledged,           // 6
            TaskName,               // 7
            FileName,               // 8 
            LineNumber,             // 9
            ModuleID,               // 10
            CRC16                   // 11
         */
		#endregion Format

		[Index(0)]
		public int ErrorHistoryId { get; set; }

		[Index(1)]
		[TypeConverter(typeof(DateOffsetTypeConverter))]
		public DateTimeOffset? TimeStamp { get; set; }

		[Index(2)]
		public int Level { get; set; }

		[Index(3)]
		public int Number { get; set; }

		/// <summary>
		/// Exposes the error number under the nullable name the error import interface uses; it
		/// always has a value because Number is a plain int.
		/// </summary>
		[Ignore]
		public int? ErrorCode => Number;

		[Index(4)]
		public int AcknowledgedById { get; set; }

		/// <summary>
		/// A blank cell may convert to null, which makes IsAcknowledged false.
		/// </summary>
		[Index(5)]
		[TypeConverter(typeof(DateOffsetTypeConverter))]
		public DateTimeOffset? DateAcknowledged { get; set; }

		[Index(6)]
		public bool Acknowledged { get; set; }

		[Index(7)]
		public string TaskName { get; set; }

		[Index(8)]
		public string FileName { get; set; }

		[Index(9)]
		public string LineNumber { get; set; }

		[Index(10)]
		public string ModuleId { get; set; }

		[Index(11)]
		public int Crc16 { get; set; }

		/// <summary>
		/// Not read from the file; holds the user row matching AcknowledgedById once linked.
		/// </summary>
		[Ignore]
		public M9ArchiveUserRecord AcknowledgedByUser { get; set; }

		/// <summary>
		/// Based on whether an acknowledgement date is present, not on the Acknowledged column, so
		/// the two can disagree for a given row.
		/// </summary>
		[Ignore]
		public bool IsAcknowledged => DateAcknowledged.HasValue;
	}
}
