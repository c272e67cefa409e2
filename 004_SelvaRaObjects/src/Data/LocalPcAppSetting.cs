/*
 * Stores application settings for one PC, identified by the PcId string: a settings string with a
 * version number, byte-array report passwords and an optional company logo image. It shares the
 * IAppSettings shape with the per-user settings row.
 */
using System;
using SelvaRa.Objects.Data.Interfaces;

namespace SelvaRa.Objects.Data
{
    public class LocalPcAppSetting : ObjectBase, IAppSettings, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { this.LocalPcAppSettingId };
        }

        /// <summary>
        /// Id 0 marks a row that has no key yet.
        /// </summary>
        public override bool IsNew => this.LocalPcAppSettingId == 0;

        public int LocalPcAppSettingId { get; set; }
        public string PcId { get; set; }
        public string Settings { get; set; }
        public int Version { get; set; }
        public byte[] PdfPassword { get; set; }
        public byte[] ExcelPassword { get; set; }
        public int? CompanyLogoId { get; set; }
        public int? Crc { get; set; }

        public virtual Image CompanyLogo { get; set; }
    }
}
