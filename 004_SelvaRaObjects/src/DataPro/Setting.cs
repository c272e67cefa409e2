/*
 * Holds application-wide settings: data guard and its tab timeout, automatic archive and backup
 * with intervals, paths, start times and last run dates, password expiry, lockout, reuse, length
 * and character-count rules, user name lengths, the VSP2 flag and its activation date, the comment
 * requirement and the conductivity correction temperature.
 */
using System;

namespace SelvaRa.Objects.DataPro
{
    public class Setting
    {
        public int Settings_ID { get; set; }

        public bool DataGuardEnabled { get; set; }

        public bool AutoArchiveEnabled { get; set; }

        /// <summary>
        /// Intervals and last-run dates are nullable, while the start times are plain TimeSpan
        /// values. An interval can therefore be unset while its start time is always present,
        /// TimeSpan.Zero by default.
        /// </summary>
        public Nullable<int> ArchiveInterval { get; set; }

        public Nullable<int> ArchiveAfter { get; set; }

        public string ArchivePath { get; set; }

        public Nullable<System.DateTime> LastArchiveDate { get; set; }

        public bool AutoBackupEnabled { get; set; }

        public Nullable<int> BackupInterval { get; set; }

        public string BackupPath { get; set; }

        public Nullable<System.DateTime> LastBackupDate { get; set; }

        public bool PasswordExpirationEnabled { get; set; }

        public int PasswordExpirationDays { get; set; }

        public bool PasswordLockoutEnabled { get; set; }

        public int PasswordMaxFailures { get; set; }

        public int UserNameMinLength { get; set; }

        public int UserNameMaxLength { get; set; }

        /// <summary>
        /// The class does not relate the length limits to the per-class minimums. For example,
        /// minimums of 3 upper, 3 lower, 3 numeric and 3 special add up to 12, which a
        /// PasswordMaxLength of 10 could not satisfy.
        /// </summary>
        public int PasswordMinLength { get; set; }

        public int PasswordMaxLength { get; set; }

        public int PasswordMinUpperCase { get; set; }

        public int PasswordMinLowerCase { get; set; }

        public int PasswordMinNumeric { get; set; }

        public int PasswordMinSpecial { get; set; }

        public bool VSP2Enabled { get; set; }

        public Nullable<System.DateTime> DataGuardActivationDate { get; set; }

        public Nullable<System.DateTime> VSP2ActivationDate { get; set; }

        public int PasswordUniqueEntries { get; set; }

        public bool ReuseLastDataGuardID { get; set; }

        public bool DataGuardTabTimeoutEnabled { get; set; }

        public int DataGuardTabTimeout { get; set; }

        public decimal CondCorrectionTemp { get; set; }

        public System.TimeSpan ArchiveStartTime { get; set; }

        public System.TimeSpan BackupStartTime { get; set; }

        public bool IsCommentRequired { get; set; }
    }
}
