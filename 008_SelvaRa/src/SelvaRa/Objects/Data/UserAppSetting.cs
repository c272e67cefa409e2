/*
 * Holds one user's settings row, keyed by UserId alone rather than by an id of its own. It stores
 * the settings text, a version number, byte-array passwords and an optional company logo image.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class UserAppSetting : ObjectBase, ICrcRecord
    {
        #region IObject Implementation

        public override object[] GetKeyValues()
        {
            return new object[] { UserId };
        }

        /// <summary>
        /// A UserId of 0 counts as new, so the row must carry the user's nonzero id before it is
        /// treated as saved.
        /// </summary>
        public override bool IsNew
        {
            get { return UserId == 0; }
        }

        #endregion IObject Implementation

        #region Database Fields

        public int UserId { get; set; }
        public string Settings { get; set; }
        public int Version { get; set; }
        public byte[] PdfPassword { get; set; }
        public byte[] ExcelPassword { get; set; }
        public int? CompanyLogoId { get; set; }
        public int? Crc { get; set; }

        #endregion Database Fields

        #region Children
        public virtual User User { get; set; }
        public virtual Image CompanyLogo { get; set; }

        #endregion
    }
}
