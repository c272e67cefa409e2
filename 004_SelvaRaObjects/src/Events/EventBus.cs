using System;
using SelvaRa.Objects.Data;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// Application-wide notifications between the data services and the view models. Each event
    /// is raised through its On... method; a raise with no subscriber does nothing.
    /// </summary>
    public static class EventBus
    {
        public static event EventHandler AnalyzerTypeActivated;
        public static event EventHandler ArchiveConfigUpdated;
        public static event EventHandler AutoImportConfigUpdated;
        public static event EventHandler BackupConfigUpdated;
        public static event EventHandler CurrentUserChanged;
        public static event EventHandler DataGuardConfigUpdated;
        public static event EventHandler DataSourceChanged;
        public static event EventHandler DataUpdated;
        public static event EventHandler DatabaseHistoryUpdated;
        public static event EventHandler DisplaySettingsUpdated;
        public static event EventHandler DsAppErrorListChanged;
        public static event EventHandler DsAppErrorLogged;
        public static event EventHandler DsAuditTrailUpdated;
        public static event EventHandler DsDatabaseRestored;
        public static event EventHandler GeographyUpdated;
        public static event EventHandler RefreshRequested;
        public static event EventHandler SystemConfigUpdated;
        public static event EventHandler<CrcFailureEventArgs> CrcFailureDetected;
        public static event EventHandler<DbEventArgs<AuditTrailReport>> AuditReportUpdated;
        public static event EventHandler<DbEventArgs<SampleResultReport>> SampleReportUpdated;
        public static event EventHandler<DbEventArgs<UserRole>> UserRoleUpdated;
        public static event EventHandler<DbEventArgs<User>> UserUpdated;

        public static void OnAnalyzerTypeActivated(object sender = null) => AnalyzerTypeActivated?.Invoke(sender, EventArgs.Empty);
        public static void OnArchiveConfigUpdated(object sender = null) => ArchiveConfigUpdated?.Invoke(sender, EventArgs.Empty);
        public static void OnAutoImportConfigUpdated(object sender = null) => AutoImportConfigUpdated?.Invoke(sender, EventArgs.Empty);
        public static void OnBackupConfigUpdated(object sender = null) => BackupConfigUpdated?.Invoke(sender, EventArgs.Empty);
        public static void OnCurrentUserChanged(object sender = null) => CurrentUserChanged?.Invoke(sender, EventArgs.Empty);
        public static void OnDataGuardConfigUpdated(object sender = null) => DataGuardConfigUpdated?.Invoke(sender, EventArgs.Empty);
        public static void OnDataSourceChanged(object sender = null) => DataSourceChanged?.Invoke(sender, EventArgs.Empty);
        public static void OnDataUpdated(object sender = null) => DataUpdated?.Invoke(sender, EventArgs.Empty);
        /// <summary>
        /// Backups, restores and archives raise this; DatabaseAdminVM listens as DatabaseHistoryUpdated.
        /// </summary>
        public static void OnDatabaseMaintenanceHistoryUpdated(object sender = null) => DatabaseHistoryUpdated?.Invoke(sender, EventArgs.Empty);
        public static void OnDisplaySettingsUpdated(object sender = null) => DisplaySettingsUpdated?.Invoke(sender, EventArgs.Empty);
        public static void OnDsAppErrorListChanged(object sender = null) => DsAppErrorListChanged?.Invoke(sender, EventArgs.Empty);
        public static void OnDsAppErrorLogged(object sender = null) => DsAppErrorLogged?.Invoke(sender, EventArgs.Empty);
        public static void OnDsAuditTrailUpdated(object sender = null) => DsAuditTrailUpdated?.Invoke(sender, EventArgs.Empty);
        public static void OnDsDatabaseRestored(object sender = null) => DsDatabaseRestored?.Invoke(sender, EventArgs.Empty);
        public static void OnGeographyUpdated(object sender = null) => GeographyUpdated?.Invoke(sender, EventArgs.Empty);
        public static void RefreshAllData(object sender = null) => RefreshRequested?.Invoke(sender, EventArgs.Empty);
        public static void OnSystemConfigUpdated(object sender = null) => SystemConfigUpdated?.Invoke(sender, EventArgs.Empty);

        public static void OnCrcFailureDetected(object sender, bool reloadUI = false) =>
            CrcFailureDetected?.Invoke(sender, new CrcFailureEventArgs(reloadUI));

        public static void OnAuditReportUpdated(object sender, AuditTrailReport report, DbAction action) =>
            AuditReportUpdated?.Invoke(sender, new DbEventArgs<AuditTrailReport>(report, action));

        public static void OnSampleReportUpdated(object sender, SampleResultReport report, DbAction action) =>
            SampleReportUpdated?.Invoke(sender, new DbEventArgs<SampleResultReport>(report, action));

        public static void OnUserRoleUpdated(object sender, UserRole role, DbAction action) =>
            UserRoleUpdated?.Invoke(sender, new DbEventArgs<UserRole>(role, action));

        public static void OnUserUpdated(object sender, User user, DbAction action = DbAction.Modify) =>
            UserUpdated?.Invoke(sender, new DbEventArgs<User>(user, action));
    }
}
