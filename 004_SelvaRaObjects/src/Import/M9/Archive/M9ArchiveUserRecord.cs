/*
 * Holds one user row from an M9 archive CSV file, mapped by column position, including three
 * nullable dates converted by DateOffsetTypeConverter. Audit, error and protocol records point to
 * these rows by user id, and FullName builds the display name from the mapped name parts.
 */
using System;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Converters;

namespace SelvaRa.Objects.Import.M9.Archive {
	public class M9ArchiveUserRecord : IUserM9ImportRecord {
		#region Format
		/*
            UserID,             // 0
            FirstName,          // 1
            LastName,           // 2
            Password,           // 3
            ImportUserID,       // 4
            RoleID,             // 5
            MiddleInitial,      // 6
            DateCreated,        // 7
            StatusID,           // 8
            ModifiedDate,       // 9
            PasswordResetDate,  // 10
            CRC16               // 11
        */
		#endregion Format

		[Index(0)]
		public int UserId { get; set; }

		[Index(1)]
		public string FirstName { get; set; }

		[Index(2)]
		public string LastName { get; set; }

		/// <summary>
		/// Stored exactly as the column text; nothing here transforms it.
		/// </summary>
		[Index(3)]
		public string Password { get; set; }

		[Index(4)]
		public string ImportUserId { get; set; }

		[Index(5)]
		public int RoleId { get; set; }

		[Index(6)]
		public string MiddleInitial { get; set; }

		/// <summary>
		/// DateCreated, ModifiedDate and PasswordResetDate can each be null when the cell holds no
		/// date.
		/// </summary>
		[Index(7)]
		[TypeConverter(typeof(DateOffsetTypeConverter))]
		public DateTimeOffset? DateCreated { get; set; }

		[Index(8)]
		public int StatusId { get; set; }

		[Index(9)]
		[TypeConverter(typeof(DateOffsetTypeConverter))]
		public DateTimeOffset? ModifiedDate { get; set; }

		[Index(10)]
		[TypeConverter(typeof(DateOffsetTypeConverter))]
		public DateTimeOffset? PasswordResetDate { get; set; }

		[Index(11)]
		public int Crc16 { get; set; }

		/// <summary>
		/// Puts the last name first and appends the middle initial only when it is not blank, e.g.
		/// "Last", "First", "M" gives "Last, First M" and a blank initial gives "Last, First"; a
		/// null name part becomes an empty slot in the text.
		/// </summary>
		[Ignore]
		public string FullName => (string.IsNullOrWhiteSpace(MiddleInitial)) ? $"{LastName}, {FirstName}" : $"{LastName}, {FirstName} {MiddleInitial}";
	}
}
