/*
 * Holds one data history row read from a CSV file, mapping up to twenty-five columns by position.
 * Columns 0 to 17 are required, while 18 to 24 carry Optional so shorter rows still read and leave
 * those properties null. Dates arrive as raw strings, and the parsed StartedDate, CompletedDate
 * and DateCreated properties are not mapped, so other code must fill them; ImportKey then depends
 * on StartedDate being set.
 */
using System;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Converters;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.M9 {
	public class M9DataHistoryRecord : IImportRecord {
		#region Format
		/*
			ResultId,		// 0
			SampleName,		// 1
			RepNum,			// 2
			StartedDateStr,	// 3
			CompletedDateStr,	// 4
			TOC,			// 5
			IC,				// 6
			TC,				// 7
			RCond,			// 8
			Temp,			// 9
			TCond,			// 10
			AcidFlowRate,	// 11
			OxidizerFlowRate,	// 12
			FlushTime,			// 13
			ICR,				// 14
			CondCompensation,	// 15
			LinearCoefficient,	// 16
			RefTemp,			// 17
			MaxPercDiff,		// 18
			ProtocolId,			// 19
			DateCreatedStr,		// 20
			ProtocolResultTag,	// 21
			Value1,				// 22
			Value2,				// 23
			Value3,				// 24
		*/
		#endregion Format

		[Index(0)]
		public int ResultId { get; set; }

		[Index(1)]
		public string SampleName { get; set; }

		[Index(2)]
		public int RepNum { get; set; }

		/// <summary>
		/// StartedDateStr, CompletedDateStr and DateCreatedStr keep the cell text unparsed; the
		/// matching DateTimeOffset properties below hold the parsed forms.
		/// </summary>
		[Index(3)]
		public string StartedDateStr { get; set; }

		[Index(4)]
		public string CompletedDateStr { get; set; }

		/// <summary>
		/// Kept as text, unlike IC and TC, which go through DecimalTypeConverter into nullable
		/// decimals.
		/// </summary>
		[Index(5)]
		public string TOC { get; set; }

		[Index(6)]
		[TypeConverter(typeof(DecimalTypeConverter))]
		public decimal? IC { get; set; }

		[Index(7)]
		[TypeConverter(typeof(DecimalTypeConverter))]
		public decimal? TC { get; set; }

		[Index(8)]
		public string RCond { get; set; }

		[Index(9)]
		[TypeConverter(typeof(DecimalTypeConverter))]
		public decimal? Temp { get; set; }

		[Index(10)]
		public string TCond { get; set; }

		[Index(11)]
		[TypeConverter(typeof(DecimalTypeConverter))]
		public decimal? AcidFlowRate { get; set; }

		[Index(12)]
		[TypeConverter(typeof(DecimalTypeConverter))]
		public decimal? OxidizerFlowRate { get; set; }

		[Index(13)]
		public int FlushTime { get; set; }

		/// <summary>
		/// CsvHelper's default boolean conversion applies here, so the cell must hold a value it
		/// accepts as true or false.
		/// </summary>
		[Index(14)]
		public bool ICR { get; set; }

		[Index(15)]
		public string CondCompensation { get; set; }

		[Index(16)]
		[TypeConverter(typeof(DecimalTypeConverter))]
		public decimal? LinearCoefficient { get; set; }

		[Index(17)]
		[TypeConverter(typeof(DecimalTypeConverter))]
		public decimal? RefTemp { get; set; }

		/// <summary>
		/// Optional lets a row that ends before this column still be read; the property then stays
		/// null.
		/// </summary>
		[Index(18)]
		[Optional]
		[TypeConverter(typeof(DecimalTypeConverter))]
		public decimal? MaxPercDiff { get; set; }

		/// <summary>
		/// IntegerTypeConverter gives a nullable int, so a blank or missing protocol column leaves
		/// it null instead of failing.
		/// </summary>
		[Index(19)]
		[Optional]
		[TypeConverter(typeof(IntegerTypeConverter))]
		public int? ProtocolId { get; set; }

		[Index(20)]
		[Optional]
		public string DateCreatedStr { get; set; }
		[Index(21)]
		[Optional]
		public string ProtocolResultTag { get; set; }
		[Index(22)]
		[Optional]
		public string Value1 { get; set; }
		[Index(23)]
		[Optional]
		public string Value2 { get; set; }
		[Index(24)]
		[Optional]
		public string Value3 { get; set; }
		/// <summary>
		/// Uses StartedDate's clock time without its offset; reading Value throws
		/// InvalidOperationException if StartedDate was never set, because no column fills it.
		/// </summary>
		[Ignore]
		public long ImportKey => StartedDate.Value.DateTime.ToUnixTimeSeconds();

		/// <summary>
		/// Not read from the file; StartedDate, CompletedDate and DateCreated must be assigned
		/// after the row is read.
		/// </summary>
		[Ignore]
		public DateTimeOffset? StartedDate { get; set; }

		[Ignore]
		public DateTimeOffset? CompletedDate { get; set; }

		[Ignore]
		public DateTimeOffset? DateCreated { get; set; }
	}
}
