/*
 * Holds one protocol summary row from an M9 archive CSV file, mapped by column position and tied
 * to a protocol through ProtocolId. Its three value columns are kept as text, and ToString merges
 * the non-blank ones into a single comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Converters;

namespace SelvaRa.Objects.Import.M9.Archive {
	public class M9ArchiveProtocolSummaryRecord : IProtocolSummaryM9ImportRecord {
		#region Format
		/*
            ProtocolSummaryID,  // 0
            EntryDate,          // 1
            ProtocolID,         // 2
            TagID,              // 3
            Value1,             // 4
            Value2,            	// 5
            Value3,            	// 6
            CRC16       		// 7
        */
		#endregion Format

		[Index(0)]
		public int ProtocolSummaryId { get; set; }

		[Index(1)]
		[TypeConverter(typeof(DateOffsetTypeConverter))]
		public DateTimeOffset? EntryDate { get; set; }

		[Index(2)]
		public int ProtocolId { get; set; }

		[Index(3)]
		public int TagId { get; set; }

		[Index(4)]
		public string Value1 { get; set; }

		[Index(5)]
		public string Value2 { get; set; }

		[Index(6)]
		public string Value3 { get; set; }

		[Index(7)]
		public int Crc16 { get; set; }

		/// <summary>
		/// Skips null, empty and whitespace-only values and joins the rest with commas in column
		/// order, e.g. Value1 "5", Value2 " ", Value3 "7" gives "5,7", and all three blank gives an
		/// empty string.
		/// </summary>
		public override string ToString() {
			var results = new List<string>();

			if (!string.IsNullOrWhiteSpace(Value1)) {
				results.Add(Value1);
			}

			if (!string.IsNullOrWhiteSpace(Value2)) {
				results.Add(Value2);
			}

			if (!string.IsNullOrWhiteSpace(Value3)) {
				results.Add(Value3);
			}

			return String.Join(",", results) ?? "";
		}
	}
}
