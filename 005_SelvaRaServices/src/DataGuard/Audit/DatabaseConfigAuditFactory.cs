/*
 * Produces audit entries for changes to the database configuration entity by supplying the
 * overrides of the DsAuditFactory base: event, header details and per-property text. The EditMode
 * given to the constructor fixes one event that serves both additions and edits, while asking for
 * a delete event throws. An addition is recorded by resetting the entry's original values to the
 * default configuration and taking the first edit audit. GetEditPropertyDetails maps each known
 * property name to a label and display strings. In restore mode it also prefixes shared labels
 * with their group name.
 */
using System;
using System.Data.Entity.Infrastructure;
using System.Linq;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Database;

namespace SelvaRa.Services.DataGuard.Audit
{
    public class DatabaseConfigAuditFactory : DsAuditFactory<DatabaseConfig>
    {
        /// <summary>
        /// Selects which audit event the factory records. DatabaseRestore is the only mode that
        /// adds header details and label prefixes.
        /// </summary>
        public enum EditMode
        {
            BackupSettings,
            ArchiveSettings,
            DatabaseRestore,
            AutoImportSettings
        }

        /// <summary>
        /// Set once in the constructor and returned for both add and edit events.
        /// </summary>
        private readonly DsAuditEvent _editAuditEvent;

        public DatabaseConfigAuditFactory(EditMode mode)
        {
            // A mode outside these four cases leaves the field at DsAuditEvent's default value.
            switch (mode)
            {
                case EditMode.BackupSettings:
                    _editAuditEvent = DsAuditEvent.EditBackupSettings;
                    break;
                case EditMode.ArchiveSettings:
                    _editAuditEvent = DsAuditEvent.EditArchiveSettings;
                    break;
                case EditMode.DatabaseRestore:
                    _editAuditEvent = DsAuditEvent.PreserveDatabaseConfigThroughRestore;
                    break;
                case EditMode.AutoImportSettings:
                    _editAuditEvent = DsAuditEvent.EditAutoImportSettings;
                    break;
            }
        }

        /// <summary>
        /// The original values are overwritten on the tracked entry itself, so later readers of
        /// OriginalValues see the defaults. The method returns null if GetEditAudits yields no
        /// audit.
        /// </summary>
        protected override AppAudit GetAddAudit(DbEntityEntry<DatabaseConfig> entry, User signer, string comments, DateTimeOffset? timestamp)
        {
            // create default database ocnfiguration for original values
            // so that added audit is same as first edited audit
            // used since database configurations are added at initialization, but may be hidden from user
            entry.OriginalValues.SetValues(ConfigDataService.GetDefaultDatabaseConfig());

            // return default added audit
            return GetEditAudits(entry, signer, comments, timestamp).FirstOrDefault();
        }

        // GetAddAudit above builds the add audit from the edits, so no add details are used.
        protected override AddDetails GetAddDetails(DatabaseConfig entity)
        {
            return null;
        }

        protected override string GetDeleteDetails(DatabaseConfig entity)
        {
            // Deletions carry no detail text.
            return null;
        }

        protected override EditDetails GetEditDetails(DatabaseConfig entity)
        {
            string details = null;

            // Only a restore adds the preserved-through-restore note; every other mode passes null
            // details.
            if (_editAuditEvent == DsAuditEvent.PreserveDatabaseConfigThroughRestore)
            {
                details = DsResources.Audit_SettingsPreservedThroughRestore;
            }

            return new EditDetails(details, true);
        }

        protected override EditPropertyDetails GetEditPropertyDetails(DatabaseConfig entity, string propertyName, object oldValue, object newValue)
        {
            // Formats a boxed DateTimeOffset through DateFormatter, passing "---" as the second
            // argument. Any other value, including null, becomes null.
            string GetTimestamp(object value)
            {
                if (value is DateTimeOffset timestamp)
                {
                    return DateFormatter.ToTimestamp(timestamp, "---");
                }

                return null;
            }

            // Turns the ImportDataTypes bit mask into a comma-separated list of names in a fixed
            // order: results, calibrations, verifications, validations, errors, audit trail. A
            // flag counts only when all of its bits are set. Example: a mask holding Data_History
            // and Error_History gives the results text, ", ", then the errors text. A mask holding
            // none of the six gives an empty string, while a non-int value gives null.
            string GetDataTypes(object value)
            {
                if (value is int enabledTypes)
                {
                    string valueText = "";
                    // isFirst turns true once any name has been written, and from then on each
                    // later name is preceded by a comma.
                    bool isFirst = false;

                    if ((enabledTypes & (int)ImportDataType.Data_History) == (int)ImportDataType.Data_History)
                    {
                        valueText += DsResources.Import_Results;
                        isFirst = true;
                    }

                    if ((enabledTypes & (int)ImportDataType.Calibration_History) == (int)ImportDataType.Calibration_History)
                    {
                        if (isFirst) valueText += ", ";
                        valueText += DsResources.Import_Calibrations;
                        isFirst = true;
                    }

                    if ((enabledTypes & (int)ImportDataType.Verification_History) == (int)ImportDataType.Verification_History)
                    {
                        if (isFirst) valueText += ", ";
                        valueText += DsResources.Import_Verifications;
                        isFirst = true;
                    }

                    if ((enabledTypes & (int)ImportDataType.Validation_History) == (int)ImportDataType.Validation_History)
                    {
                        if (isFirst) valueText += ", ";
                        valueText += DsResources.Import_Validations;
                        isFirst = true;
                    }

                    if ((enabledTypes & (int)ImportDataType.Error_History) == (int)ImportDataType.Error_History)
                    {
                        if (isFirst) valueText += ", ";
                        valueText += DsResources.Import_Errors;
                        isFirst = true;
                    }

                    // Audit_Trail is checked last, so isFirst is not updated after it.
                    if ((enabledTypes & (int)ImportDataType.Audit_Trail) == (int)ImportDataType.Audit_Trail)
                    {
                        if (isFirst) valueText += ", ";
                        valueText += DsResources.Import_AuditTrail;
                    }

                    return valueText;
                }

                return null;
            }

            // prefix with labels if a second header is shown
            bool needsLabel = _editAuditEvent == DsAuditEvent.PreserveDatabaseConfigThroughRestore;

            // In restore mode one event covers every group. Several properties share a label:
            // Settings_StartOn for archive, backup and import, and Settings_BackupPath for two
            // paths. The group name is prefixed to tell them apart; in other modes the plain label
            // is returned.
            string AddLabel(string label, string labelDetails)
            {
                if (needsLabel)
                {
                    return string.Format(DsResources.LabelFormat, label) + " " + labelDetails;
                }

                return labelDetails;
            }

            // check property changes, creating an audit for each one
            EditPropertyDetails result = null;

            // Property names not listed here leave result null, so the method returns null for
            // them.
            switch (propertyName)
            {
                #region Archive Settings

                case nameof(DatabaseConfig.ArchivePath):
                    // Most properties pass their raw old and new values. Only the dates and the
                    // import type mask are turned into text first.
                    result = new EditPropertyDetails(DsResources.Settings_ArchivePath, oldValue, newValue);
                    break;

                case nameof(DatabaseConfig.ArchiveBackupPath):
                    // ArchiveBackupPath shares Settings_BackupPath with BackupPath, so it takes
                    // the Archive prefix in restore mode.
                    result = new EditPropertyDetails(AddLabel(DsResources.Archive, DsResources.Settings_BackupPath), oldValue, newValue);
                    break;

                case nameof(DatabaseConfig.AutoArchiveEnabled):
                    result = new EditPropertyDetails(DsResources.Settings_AutoArchiveEnabled, oldValue, newValue);
                    break;

                case nameof(DatabaseConfig.ArchiveInterval):
                    result = new EditPropertyDetails(DsResources.Settings_ArchiveEvery, oldValue, newValue);
                    break;

                case nameof(DatabaseConfig.ArchiveAfter):
                    result = new EditPropertyDetails(DsResources.Settings_DataOlderThan, oldValue, newValue);
                    break;

                case nameof(DatabaseConfig.ArchiveStartDate):
                    // Start dates go through GetTimestamp so the stored DateTimeOffset is shown
                    // through DateFormatter.
                    result = new EditPropertyDetails(AddLabel(DsResources.Archive, DsResources.Settings_StartOn), GetTimestamp(oldValue), GetTimestamp(newValue));
                    break;

                #endregion

                #region Backup Settings

                case nameof(DatabaseConfig.BackupPath):
                    result = new EditPropertyDetails(DsResources.Settings_BackupPath, oldValue, newValue);
                    break;

                case nameof(DatabaseConfig.AutoBackupEnabled):
                    result = new EditPropertyDetails(DsResources.Settings_AutoBackupEnabled, oldValue, newValue);
                    break;

                case nameof(DatabaseConfig.BackupInterval):
                    result = new EditPropertyDetails(DsResources.Settings_BackupEvery, oldValue, newValue);
                    break;

                case nameof(DatabaseConfig.BackupStartDate):
                    result = new EditPropertyDetails(AddLabel(DsResources.Backup, DsResources.Settings_StartOn), GetTimestamp(oldValue), GetTimestamp(newValue));
                    break;

                #endregion

                #region Auto-Import Settings

                case nameof(DatabaseConfig.AutoImportEnabled):
                    result = new EditPropertyDetails(DsResources.AutoImports_AutoImportEnabled, oldValue, newValue);
                    break;

                case nameof(DatabaseConfig.ImportInterval):
                    result = new EditPropertyDetails(DsResources.AutoImports_ImportEvery, oldValue, newValue);
                    break;

                case nameof(DatabaseConfig.ImportStartDate):
                    result = new EditPropertyDetails(AddLabel(DsResources.AutoImports, DsResources.Settings_StartOn), GetTimestamp(oldValue), GetTimestamp(newValue));
                    break;
                #endregion

                #region Import Data Types

                case nameof(DatabaseConfig.ImportDataTypes):
                    // Both masks are rendered as name lists, so the audit shows the complete old
                    // and new sets of import types, not just the bits that changed.
                    result = new EditPropertyDetails(DsResources.Import_DataTypes, GetDataTypes(oldValue), GetDataTypes(newValue));
                    break;
                    #endregion
            }

            return result;
        }

        /// <summary>
        /// Additions use the same mode event as edits, so an add audit is filed under the same
        /// event as later edits.
        /// </summary>
        protected override DsAuditEvent GetAddEvent() => _editAuditEvent;

        protected override DsAuditEvent GetEditEvent() => _editAuditEvent;

        /// <summary>
        /// Any request for a delete event throws, so a deletion of this entity cannot be audited
        /// through this factory.
        /// </summary>
        protected override DsAuditEvent GetDeleteEvent() => throw new InvalidOperationException("Cannot delete database config.");
    }
}
