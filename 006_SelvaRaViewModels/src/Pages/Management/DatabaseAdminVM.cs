using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Validation;
using SelvaRa.Services;
using SelvaRa.Services.Database;
using SelvaRa.Services.Sql;
using System;
using System.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Pages.Management
{
    public class DatabaseAdminVM : PageContent
    {
        public DatabaseAdminVM() : base(Localization.DsResources.Database, PageType.Database)
        {
            EventBus.DatabaseHistoryUpdated += HandleDatabaseConfigUpdated;

            this.ArchiveSettings = new ArchiveSettings();
            this.BackupSettings = new BackupSettings();
        }

        public override bool HasUnsavedChanges()
        {
            return CanSave;
        }

        #region Binding Properties

        public string LastBackupDate
        {
            get => GetNotifyProperty<string>();
            private set => SetNotifyProperty(value);
        }

        public string LastArchiveDate
        {
            get => GetNotifyProperty<string>();
            private set => SetNotifyProperty(value);
        }

        public string OldestRecordDate
        {
            get => GetNotifyProperty<string>();
            private set => SetNotifyProperty(value);
        }

        public string DatabaseSize
        {
            get => GetNotifyProperty<string>();
            private set => SetNotifyProperty(value);
        }

        public ArchiveSettings ArchiveSettings { get; }

        public BackupSettings BackupSettings { get; }

        public ICommand ManualBackupCommand =>
            GetNotifyProperty<ICommand>(() => new Library.RelayCommand(p =>
            {
                Backup();
            }, p =>
            {
                return CanBackup();
            }));

        public ICommand ManualRestoreCommand =>
            GetNotifyProperty<ICommand>(() => new Library.RelayCommand(p =>
            {
                Restore();
            }, p =>
            {
                return CanRestore();
            }));

        public ICommand ManualArchiveCommand =>
            GetNotifyProperty<ICommand>(() => new Library.RelayCommand(p =>
            {
                Archive();
            }, p =>
            {
                return CanArchive();
            }));


        public bool HasAnyEditPermission => Settings.HasAnyPermissions(Permission.ConfigureArchiveSettings,
            Permission.ConfigureBackupSettings);

        #endregion

        #region Backup Data

        public bool CanBackup()
        {
            ActiveSettings settings = ActiveSettings.Instance;
            return settings.IsServerInstall && settings.HasPermission(Permission.BackupDatabase);
        }

        public void Backup()
        {
            // Backup
            DatabaseConfig config = null;
            try
            {
                config = ConfigDataService.FetchDatabaseConfig();
            }
            catch (Exception ex)
            {
                Library.Logging.Log.Error(this, "Error fetching DatabaseConfig", ex);
                // No Handling
            }
            bool result = false;
            var backupFolderPath = config?.BackupPath ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            if (ActiveSettings.Instance.HasPermission(Permission.ConfigureBackupSettings))
            {
                // Always prompt for a selected folder when edit permission exists
                var args = new SelectFolderDialogEventArgs
                {
                    Description = DsResources.Maint_SelectBackupFolder,
                    SelectedPath = backupFolderPath,
                };

                result = DialogEventBus.SelectFolder(this, args) == true;
                backupFolderPath = args.SelectedPath;
            }
            else
            {
                result = DialogEventBus.ShowQuestion(this,
                    $"{DsResources.Message_BackupSavedTo}{Environment.NewLine}{backupFolderPath}",
                    Localization.DsResources.Caption_Confirm, DsResources.btn_Backup, DsResources.btn_Cancel);
            }

            if (result)
            {
                var canCancel = DataProcessingService.IsAnyProcessRunning() == true;
                BackupResult innerResult = new BackupResult(false, false, null);
                DialogEventBus.WaitForTaskWithMultiPartProgress(this, (progress, token) =>
                {
                    var start = DateTime.Now;
                    progress.Report(Library.Progress.ProgressData.NotTrackable);
                    progress.Report(new Library.Progress.ProgressData(null, null, DsResources.Progress_CreatingBackup, null, canCancel));
                    innerResult = DseDatabaseService.BackupHvdsDB(DatabaseBackupReason.Manual, backupFolderPath, ActiveSettings.Instance.CurrentUser, true, progress, token);
                    CloseWaitDialog(start, innerResult.Canceled, progress);
                }, Localization.DsResources.Maint_SelvaRaBackup, null, canCancel);

                if (innerResult.Success)
                {
                    BindData();
                    DialogEventBus.ShowInfo(this, Localization.DsResources.Maint_BackupSuccess, Localization.DsResources.Maint_Completed, true);
                }
                else
                {
                    string message = innerResult.Canceled ? Localization.DsResources.Maint_BackupCanceled : Localization.DsResources.Maint_BackupFailedCheckLog;
                    DialogEventBus.ShowError(this, message, null, true);

                    // Join integrity check trigger events.
                    if (ActiveSettings.Instance.HasIntegrityFailure)
                    {
                        EventBus.OnCrcFailureDetected(this);
                    }
                }
            }
        }
        #endregion

        #region Restore Data

        public bool CanRestore()
        {
            ActiveSettings settings = ActiveSettings.Instance;
            return settings.IsServerInstall && settings.HasPermission(Permission.RestoreDatabase);
        }

        public void Restore()
        {
            // Restore
            // The dialog opens on the saved backup folder; a failed read leaves it empty.
            var args = new RestoreDialogEventArgs { BackupPath = ConfigDataService.FetchDatabaseConfig()?.BackupPath };
            if (DialogEventBus.SelectRestoreOptions(this, args))
            {
                bool canceled = false;
                bool result = false;
                DialogEventBus.WaitForTaskWithMultiPartProgress(this, (progress, token) =>
                {
                    DateTime start = DateTime.Now;
                    string destPath = args.BackupPath;
                    string backupFile = args.RestoreFilePath;

                    progress.Report(Library.Progress.ProgressData.NotTrackable);
                    progress.Report(new Library.Progress.ProgressData(null, null, DsResources.Maint_RestoringDsDatabase, null, true));
                    result = DseDatabaseService.RestoreHvdsDB(DatabaseRestoreReason.Manual, backupFile, destPath, ActiveSettings.Instance.CurrentUser, 
                        progress, token);
                    canceled = token.IsCancellationRequested;
                    CloseWaitDialog(start, canceled, progress);
                }, DsResources.Maint_SelvaRaRestore, null, true);

                if (result)
                {
                    DialogEventBus.ShowInfo(this, Localization.DsResources.Maint_RestoreSuccess, Localization.DsResources.Maint_Completed, true);
                    EventBus.OnDsDatabaseRestored(this);
                }
                else
                {
                    string message = canceled ? Localization.DsResources.Maint_RestoreCanceled : Localization.DsResources.Maint_RestoreFailedCheckLog;
                    DialogEventBus.ShowError(this, message, null, true);

                    // Join integrity check trigger events.
                    if (ActiveSettings.Instance.HasIntegrityFailure)
                    {
                        EventBus.OnCrcFailureDetected(this);
                    }
                }
            }
        }
        #endregion

        #region Archive Data

        public bool CanArchive()
        {
            ActiveSettings settings = ActiveSettings.Instance;
            return settings.IsServerInstall && settings.HasPermission(Permission.ArchiveDatabase);
        }

        public void Archive() // This is hard triggered by user only (button on page or button on prompt)
        {
            // The dialog opens on the saved archive folders, which a user without the archive
            // settings permission can't change.
            var config = ConfigDataService.FetchDatabaseConfig();
            var args = new ArchiveDialogEventArgs { ArchivePath = config?.ArchivePath, ArchiveBackupPath = config?.ArchiveBackupPath };
            while (DialogEventBus.SelectArchiveOptions(this, args))
            {
                if (!ArchiveDataService.HasDataToArchive(args.ArchiveStartDate))
                {
                    DialogEventBus.ShowInfo(this, DsResources.Archive_NoDataToArchive, null, true);
                    continue;
                }

                // Archive data
                ArchiveResult result = null;
                DialogEventBus.WaitForTaskWithMultiPartProgress(this, (progress, token) =>
                {
                    DateTime start = DateTime.Now;
                    var archiveService = new ArchiveDataService(progress, token);
                    result = archiveService.ArchiveData(
                        args.ArchiveStartDate,
                        args.ArchivePath,
                        args.ArchiveBackupPath,
                        ActiveSettings.Instance.CurrentUser,
                        isAuto: false,
                        progress);

                    CloseWaitDialog(start, result.Canceled, progress);
                }, DsResources.Maint_SelvaRaArchive, null, true);

                if (result?.Success == true)
                {
                    if (result.TargetArchiveFilePath != null)
                    {
                        // Archive Success - Show Confirmation
                        BindData();
                        DialogEventBus.ShowInfo(this, DsResources.Maint_ArchiveSuccess, DsResources.Maint_Completed, true);
                    }
                    else
                    {
                        // Archive Failed - No Data to archive
                        DialogEventBus.ShowInfo(this, DsResources.Archive_NoDataToArchive, null, true);
                    }
                }
                else if (result?.Canceled == true)
                {
                    // Archive Failed - Canceled by user
                    DialogEventBus.ShowError(this, DsResources.Maint_ArchiveCanceled, null, true);
                }
                else
                {
                    // Archive Failed - Unexpected Error
                    DialogEventBus.ShowError(this, DsResources.Maint_ArchiveFailedCheckLog, null, true);
                }

                // Complete
                return;
            }
        }
        #endregion

        protected override void BindDataInternal()
        {
            try
            {
                // Forces Backup / Restore / Archive buttons to update visibility settings
                OnPropertyChanged(nameof(HasAnyEditPermission));

                var config = ConfigDataService.FetchDatabaseConfig();
                this.LastBackupDate = DateFormatter.ToTimestamp(config.LastBackupDate, "---");
                this.LastArchiveDate = DateFormatter.ToTimestamp(config.LastArchiveDate, "---");

                // Backup Databae size
                DseDatabaseService.GetDatabaseSize(DataSourceType.HvdsDb, out string size, out double sizeMB);
                DatabaseSize = StringFormat.FallbackIfNull(size, "---");

                // Oldest Record Date
                DseDatabaseService.GetOldestHvRecordDate(out DateTimeOffset? oldestRecordDate);
                OldestRecordDate = DateFormatter.ToTimestamp(oldestRecordDate, "---");

                // Settings
                this.ArchiveSettings.BindData();
                this.BackupSettings.BindData();
            }
            catch (Exception ex)
            {
                Library.Logging.Log.Error(this, "Error fetching DatabaseConfig", ex);
                DialogEventBus.ShowError(this, Localization.DsResources.Maint_ErrorLoadingHistory, null, true);
            }
        }

        public bool CanSave => (ArchiveSettings.HasChanges && !ArchiveSettings.HasErrors) || (BackupSettings.HasChanges && !BackupSettings.HasErrors);
        public ICommand SaveCommand => GetNotifyProperty<ICommand>(() => new Library.RelayCommand(p =>
        {
            ArchiveSettings.SaveChangesCommand.Execute(null);
            BackupSettings.SaveChangesCommand.Execute(null);
        }, p =>
        {
            return CanSave;
        }));


        public bool CanRevert => ArchiveSettings.HasChanges || BackupSettings.HasChanges;
        public ICommand RevertCommand => GetNotifyProperty<ICommand>(() => new Library.RelayCommand(p =>
        {
            ArchiveSettings.UndoChangesCommand.Execute(null);
            BackupSettings.UndoChangesCommand.Execute(null);
        }, p =>
        {
            return CanRevert;
        }));


        private void HandleDatabaseConfigUpdated(object sender, EventArgs e)
        {
            _bindManager.RebindData();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            EventBus.DatabaseHistoryUpdated -= HandleDatabaseConfigUpdated;
        }

        // Wait 2 seconds to allow progress tracking to update as complete
        private void CloseWaitDialog(DateTime startTime, bool canceled, Library.Progress.IAggregateProgress<Library.Progress.ProgressData> progress)
        {
            int total = (int)(DateTime.Now - startTime).TotalMilliseconds;
            if (total < 2000)
            {
                Thread.Sleep(2000 - total);
            }
            progress.Report(canceled ? Library.Progress.ProgressData.ProgressCanceled : Library.Progress.ProgressData.ProgressComplete);
        }
    }
}
