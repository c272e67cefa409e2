/*
 * Holds the schedule state for one data-processing task and copies it in from another ScheduleInfo
 * or from the archive, backup or import fields of a DatabaseConfig. Each fill compares the
 * incoming enabled flag with the current one before overwriting it, so EnabledDirty tells whether
 * the latest fill turned the task on or off. HasScheduleData is true only when the task is enabled
 * and has both an interval and a start date.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Scheduling
{
    public class ScheduleInfo
    {
        public ScheduleInfo(DataProcessingType type)
        {
            this.Type = type;
        }

        public DataProcessingType Type { get; set; }

        public bool IsScheduled { get; set; }

        /// <summary>
        /// Enabled and the values below it have private setters, so outside code can change them
        /// only through the Fill methods.
        /// </summary>
        public bool Enabled { get; private set; }

        public bool EnabledDirty { get; private set; }

        public int? Interval { get; private set; }

        public DateTimeOffset? LastRunDate { get; private set; }

        public DateTimeOffset? StartDate { get; private set; }

        /// <summary>
        /// For example, a task that is enabled with interval 7 but no start date gives false.
        /// </summary>
        public bool HasScheduleData => this.Enabled && (this.Interval != null) && (this.StartDate != null);

        public void Fill(ScheduleInfo info)
        {
            // This fill also replaces Type and IsScheduled, while the DatabaseConfig fills leave
            // those two as they were.
            this.Type = info.Type;
            this.IsScheduled = info.IsScheduled;

            // The comparison must run before Enabled is overwritten, or it would always be false.
            // The dirty flag reflects only the most recent fill.
            this.EnabledDirty = !Enabled.Equals(info.Enabled);
            this.Enabled = info.Enabled;

            this.Interval = info.Interval;
            this.LastRunDate = info.LastRunDate;
            this.StartDate = info.StartDate;
        }
        
        public void FillFromArchiveSettings(DatabaseConfig config)
        {
            this.EnabledDirty = !this.Enabled.Equals(config.AutoArchiveEnabled);
            this.Enabled = config.AutoArchiveEnabled;

            this.Interval = config.ArchiveInterval;
            this.LastRunDate = config.LastAutoArchiveAttempt;
            this.StartDate = config.ArchiveStartDate;
        }

        public void FillFromBackupSettings(DatabaseConfig config)
        {
            this.EnabledDirty = !this.Enabled.Equals(config.AutoBackupEnabled);
            this.Enabled = config.AutoBackupEnabled;

            this.Interval = config.BackupInterval;
            this.LastRunDate = config.LastAutoBackupAttempt;
            this.StartDate = config.BackupStartDate;
        }

        public void FillFromImportSettings(DatabaseConfig config)
        {
            this.EnabledDirty = !this.Enabled.Equals(config.AutoImportEnabled);
            this.Enabled = config.AutoImportEnabled;

            this.Interval = config.ImportInterval;
            this.LastRunDate = config.LastAutoImportAttempt;
            this.StartDate = config.ImportStartDate;
        }

        /// <summary>
        /// Joins every field into one line, separated by " | ".
        /// </summary>
        public override string ToString()
        {
            var messages = new List<string>();

            messages.Add($"Type = {Type}");
            messages.Add($"Is Scheduled To Run = {IsScheduled}");
            messages.Add($"Enabled Dirty = {EnabledDirty}");
            messages.Add($"Enabled = {Enabled}");
            messages.Add($"Interval = {Interval}");
            messages.Add($"Last Run Date = {LastRunDate}");
            messages.Add($"Start Date = {StartDate}");

            return string.Join(" | ", messages.ToArray());
        }
    }
}
