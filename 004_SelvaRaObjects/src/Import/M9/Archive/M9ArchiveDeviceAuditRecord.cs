/*
 * Holds one device audit row from an M9 archive CSV file, with CsvHelper mapping each column by
 * position to a property. The User reference is not read from the file and stays null until other
 * code attaches the matching user row.
 */
using System;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Converters;

namespace SelvaRa.Objects.Import.M9.Archive {
	public class M9ArchiveDeviceAuditRecord : ITimeImportRecord, IAuditImportRecord {
		#region Format
		/*
            DeviceAuditID,  // 0
            TimeStamp,      // 1
            UserKeyID,      // 2
            ActionID,       // 3
            OldValue,       // 4
            NewValue,       // 5
            Comment,        // 6
            CRC16           // 7
        */
		#endregion Format

		[Index(0)]
		public int DeviceAuditId { get; set; }

		/// <summary>
		/// DateOffsetTypeConverter turns this column into a nullable offset timestamp, so a blank
		/// cell can leave it null.
		/// </summary>
		[Index(1)]
		[TypeConverter(typeof(DateOffsetTypeConverter))]
		public DateTimeOffset? TimeStamp { get; set; }

		[Index(2)]
		public int UserKeyId { get; set; }

		[Index(3)]
		public int ActionId { get; set; }

		[Index(4)]
		public string OldValue { get; set; }

		[Index(5)]
		public string NewValue { get; set; }

		[Index(6)]
		public string Comment { get; set; }

		[Index(7)]
		public int Crc16 { get; set; }

		/// <summary>
		/// Not mapped from any column; holds the user row whose identifier matches UserKeyId once
		/// linked.
		/// </summary>
		[Ignore]
		public M9ArchiveUserRecord User { get; set; }
	}
}
