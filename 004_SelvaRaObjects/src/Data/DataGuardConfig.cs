/*
 * Holds account and signature policy settings as plain properties: password expiry, lockout,
 * length and character-class minimums, reuse history, tab timeout, and counts of required review
 * and approve signatures. Each Enabled flag sits beside the number it governs, and the nullable
 * Crc satisfies ICrcRecord.
 */
namespace SelvaRa.Objects.Data
{
    public class DataGuardConfig : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { this.DataGuardConfigId };
        }

        /// <summary>
        /// A zero id marks a configuration that has not been given a key yet.
        /// </summary>
        public override bool IsNew => this.DataGuardConfigId == 0;

        public int DataGuardConfigId { get; set; }
        public bool PasswordExpirationEnabled { get; set; }
        public int PasswordExpirationDays { get; set; }
        public bool PasswordLockoutEnabled { get; set; }
        public int PasswordMaxFailures { get; set; }
        public int UserNameMinLength { get; set; }
        public int UserNameMaxLength { get; set; }
        public int PasswordMinLength { get; set; }
        public int PasswordMaxLength { get; set; }
        public int PasswordMinUpperCase { get; set; }
        public int PasswordMinLowerCase { get; set; }
        public int PasswordMinNumeric { get; set; }
        public int PasswordMinSpecial { get; set; }
        public int PasswordUniqueEntries { get; set; }
        public bool ReuseLastDataGuardID { get; set; }
        public bool DataGuardTabTimeoutEnabled { get; set; }
        public int DataGuardTabTimeout { get; set; }
        public bool IsCommentRequired { get; set; }
        public int RequiredReviewSignatures { get; set; }
        public int RequiredApproveSignatures { get; set; }
        /// <summary>
        /// Signature reasons are kept as one string; this class does not split it.
        /// </summary>
        public string SignatureReasons { get; set; }
        public int? Crc { get; set; }
    }
}
