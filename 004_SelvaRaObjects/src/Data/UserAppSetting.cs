/*
 * Stores one user's application settings, with the same fields as the per-PC settings row but
 * keyed by UserId.
 */
using System;
using SelvaRa.Objects.Data.Interfaces;

namespace SelvaRa.Objects.Data
{
    public class UserAppSetting : ObjectBase, IAppSettings, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { this.UserId };
        }

        /// <summary>
        /// The key is the user id itself, so a row with UserId 0 counts as new even though it names
        /// no user.
        /// </summary>
        public override bool IsNew => this.UserId == 0;

        public int UserId { get; set; }
        public string Settings { get; set; }
        public int Version { get; set; }
        public byte[] PdfPassword { get; set; }
        public byte[] ExcelPassword { get; set; }
        public int? CompanyLogoId { get; set; }
        public int? Crc { get; set; }

        public virtual User User { get; set; }
        public virtual Image CompanyLogo { get; set; }
    }
}
