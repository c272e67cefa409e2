/*
 * Holds one protocol row from an M9 archive CSV file, mapped by column position, plus links filled
 * in after reading. The vial and summary lists start empty and are appended to as related rows are
 * matched, while the three user references, the protocol type and the existing result ids are set
 * by other code. ImportKey derives a numeric key from the start date, so a protocol can only be
 * keyed once DateStarted has a value.
 */
using System;
using System.Collections.Generic;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Converters;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.M9.Archive {
	public class M9ArchiveProtocolRecord : IProtocolM9ImportRecord, IProtocolImportRecord, IImportRecord {
		#region Format
		/*
            ProtocolID,         // 0
	        CreatedByID,        // 1
	        StartedByID,        // 2
	        StoppedByID,        // 3
	        Name,               // 4
	        OrigProtocolTypeID, // 5
	        VialSizeID,         // 6
	        MeasurementModeID,  // 7
	        DateStarted,        // 8
	        DateCompleted,      // 9
	        DateStopped,        // 10
	        DataProProtocolID,  // 11
	        DataProUserID,      // 12
	        CRC16               // 13
        */
		#endregion Format

		[Index(0)]
		public int ProtocolId { get; set; }

		[Index(1)]
		public int CreatedById { get; set; }

		[Index(2)]
		public int StartedById { get; set; }

		[Index(3)]
		public int StoppedById { get; set; }

		[Index(4)]
		public string Name { get; set; }

		[Index(5)]
		public int OrigProtocolTypeId { get; set; }

		[Index(6)]
		public int VialSizeId { get; set; }

		[Index(7)]
		public int MeasurementModeId { get; set; }

		/// <summary>
		/// DateStarted, DateCompleted and DateStopped each pass through DateOffsetTypeConverter and
		/// can be null when the cell gives no date.
		/// </summary>
		[Index(8)]
		[TypeConverter(typeof(DateOffsetTypeConverter))]
		public DateTimeOffset? DateStarted { get; set; }

		[Index(9)]
		[TypeConverter(typeof(DateOffsetTypeConverter))]
		public DateTimeOffset? DateCompleted { get; set; }

		[Index(10)]
		[TypeConverter(typeof(DateOffsetTypeConverter))]
		public DateTimeOffset? DateStopped { get; set; }

		[Index(11)]
		public int DataProProtocolId { get; set; }

		[Index(12)]
		public int DataProUserId { get; set; }

		[Index(13)]
		public int Crc16 { get; set; }

		/// <summary>
		/// Child rows for this protocol; excluded from CSV mapping and filled after reading.
		/// </summary>
		[Ignore]
		public List<IVialM9ImportRecord> VialRecords { get; set; }

		[Ignore]
		public List<IProtocolSummaryM9ImportRecord> SummaryData { get; set; }

		[Ignore]
		public IUserM9ImportRecord CreatedByUser { get; set; }

		[Ignore]
		public IUserM9ImportRecord StartedByUser { get; set; }

		[Ignore]
		public IUserM9ImportRecord StoppedByUser { get; set; }

		/// <summary>
		/// Excluded from CSV mapping, so it keeps the enum default until set; the raw file value is
		/// in OrigProtocolTypeId.
		/// </summary>
		[Ignore]
		public ProtocolType ProtocolTypeId { get; set; }

		/// <summary>
		/// Uses the clock time of DateStarted without its offset; reading Value throws
		/// InvalidOperationException when DateStarted is null, so the start date must be present
		/// before the key is requested.
		/// </summary>
		[Ignore]
		public long ImportKey => DateStarted.Value.DateTime.ToUnixTimeSeconds();

		[Ignore]
		public List<int> ExistingDbProtocolResultIds { get; set; }

		/// <summary>
		/// Creates both child lists so callers can add vial and summary rows without null checks;
		/// the user references and ExistingDbProtocolResultIds are left null.
		/// </summary>
		public M9ArchiveProtocolRecord() {
			VialRecords = new List<IVialM9ImportRecord>();
			SummaryData = new List<IProtocolSummaryM9ImportRecord>();
		}
	}
}
