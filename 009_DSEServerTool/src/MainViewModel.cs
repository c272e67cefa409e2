/*
 * Runs a server maintenance window that connects to a SQL database, logs the user in, and runs
 * archive, backup and restore jobs. The constructor reads the server address, paths and archive
 * date from application settings. Once a connection mode has been saved, the constructor connects
 * at once through InitializeDatabaseConnection, which then calls RunInitialLogin to set the
 * permission flags. Each ICommand is built on first access and enables itself from
 * ValidConnection, the Valid* flags and the Has*Permission flags. Archive, Backup and Restore each
 * run their work inside a progress dialog and report the outcome in a dialog and the log. They
 * then reread the last backup and archive timestamps from the database configuration.
 */
using SelvaRa.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Progress;
using SelvaRa.Library.Windows.ActiveDirectory;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Validation;
using SelvaRa.Services.Database;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.Sql;
using DSEServerTool.Properties;
using Microsoft.Win32;
using System;

using System.Reflection;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace DSEServerTool
{
    /// <summary>
    /// Bindable state and commands for the main window. Values kept through GetNotifyProperty and
    /// SetNotifyProperty raise change notifications; the plain Valid* auto-properties do not.
    /// </summary>
    internal class MainViewModel : SelvaRa.Library.ValidatedNotifier
    {
        /// <summary>
        /// Assigned a fresh source at the start of each Backup call.
        /// </summary>
        CancellationTokenSource _tokenSource;
        /// <summary>
        /// Created in the constructor around the main window, which is also set as its root window.
        /// </summary>
        DialogEventManager _eventManager;

        /// <summary>
        /// Process exit codes. In this class, RunInitialLogin passes LoginCanceled or
        /// ActiveDirectoryUnavailable to Environment.Exit when login cannot go ahead.
        /// </summary>
        public enum ExitCode
        {
            Restart = 1,
            Successful = 0,
            NoDatabaseConnection = -1,
            MultipleAppInstancesAttempted = -2,
            UncaughtFatalException = -3,
            CrcMismatchError = -4,
            CheckDatabaseVersionsFailed = -5,
            CheckRegistryVersionsFailed = -6,
            CheckApplicationVersionsFailed = -7,
            DispatchUncaughtException = -8,
            DomainUncaughtException = -9,
            LoginCanceled = -10,
            CrcSecurityCheckFailed = -11,
            CriticalDatabaseError = -12,
            CannotConnectToStandaloneDatabase = -13,
            ActiveDirectoryUnavailable = -14,
        }

        public MainViewModel()
        {
            // The cast requires Application.Current.MainWindow to already be a MainWindow when
            // this view model is created; otherwise an InvalidCastException is thrown.
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

            _eventManager = new DialogEventManager(mainWindow);
            _eventManager.SetRootWindow(mainWindow);

            var formattingVersion = Assembly.GetExecutingAssembly().GetName().Version;
            // Major and Minor are zero-padded to two digits and Build to three in the title; the
            // log line below pads Build to no fixed width.
            Title = string.Format("SelvaRa Elite Server Tool v{0:00}.{1:00}.{2:000}", formattingVersion.Major, formattingVersion.Minor, formattingVersion.Build);
            SelvaRa.Library.Logging.Log.Info(string.Format("Starting SelvaRa Elite Server Tool v{0:00}.{1:00}.{2}", formattingVersion.Major, formattingVersion.Minor, formattingVersion.Build));
            // IPAddress and ServerName must be set before InitializeDatabaseConnection runs below,
            // because it reads both to choose the server.
            IPAddress = Settings.Default.ServerIP;
            ServerName = Settings.Default.ServerName;
            // All three permissions start true; RunInitialLogin overwrites them only when a
            // current user exists after login.
            HasRestorePermission = true;
            HasBackupPermission = true;
            HasArchivePermission = true;
            // A saved date from year 2020 or earlier is replaced by the current time, so a first
            // run does not start from DateTime's default of year 1.
            ArchiveDate = StartingArchiveDate(Settings.Default.ArchiveOlderThanDate);

            // Going through SelectedDate also sets ArchiveDate again, now with its time cut to
            // midnight, and saves it.
            SelectedDate = ArchiveDate;

            // A saved mode other than NotInitialized means a previous connection succeeded and
            // stored its settings, so the tool reconnects without asking.
            if (Settings.Default.SQLConnectionMode == (int)DbConnectionUtil.SqlConnectionMode.NotInitialized)
            {
                ValidConnection = false;  // The user needs to put in the connection info.
            }
            else
            {
                // A successful connection also runs the login flow, which may end the process if
                // the user cancels.
                ValidConnection = InitializeDatabaseConnection();
            }
            // ValidRestoreFile stays false until a file is picked. The two path flags are
            // recomputed at once by the ArchivePath and BackupPath setters below.
            ValidRestoreFile = false;
            ValidArchivePath = false;
            ValidBackupPath = false;
            ArchivePath = Settings.Default.LastArchivePath;
            BackupPath = Settings.Default.LastBackupPath;
        }

        public string Title { get; }
        public string LastBackupDate { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }
        public string LastArchiveDate { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }
        public string ConnectionStatus { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }
        public string IPAddress { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }
        public string ServerName { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }

        /// <summary>
        /// Every assignment is logged and written straight to settings, so the last chosen folder
        /// comes back on the next launch.
        /// </summary>
        public string ArchivePath
        {
            get => GetNotifyProperty<string>();
            set
            {
                SetNotifyProperty(value);
                // An empty path disables ArchiveCommand and any other command whose enable check
                // reads ValidArchivePath.
                ValidArchivePath = value.Length > 0;
                SelvaRa.Library.Logging.Log.Info("Set Archive Path: " + value);
                Settings.Default.LastArchivePath = value;
                Settings.Default.Save();
            }
        }

        public string BackupPath
        {
            get => GetNotifyProperty<string>();
            set
            {
                SetNotifyProperty(value);
                // An empty path disables BackupCommand, ArchiveCommand and RestoreCommand, because
                // all three require ValidBackupPath.
                ValidBackupPath = value.Length > 0;
                SelvaRa.Library.Logging.Log.Info("Set Backup Path: " + value);
                Settings.Default.LastBackupPath = value;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Not saved to settings, unlike the two path properties; a restore file must be chosen
        /// again each session.
        /// </summary>
        public string RestoreFile
        {
            get => GetNotifyProperty<string>();
            set
            {
                SetNotifyProperty(value);
                SelvaRa.Library.Logging.Log.Info("Set Restore File: " + value);
                // Set only by GetRestoreFileCommand after IsBackupFile accepts the path, so a
                // nonempty value has already passed that check.
                ValidRestoreFile = value.Length > 0;
            }
        }

        public bool HasRestorePermission { get => GetNotifyProperty<bool>(); set => SetNotifyProperty(value); }
        public bool HasBackupPermission { get => GetNotifyProperty<bool>(); set => SetNotifyProperty(value); }
        public bool HasArchivePermission { get => GetNotifyProperty<bool>(); set => SetNotifyProperty(value); }

        /// <summary>
        /// These four flags feed the commands' enable checks. Setting them raises no
        /// PropertyChanged event of their own.
        /// </summary>
        public bool ValidConnection { get; set; }
        public bool ValidRestoreFile { get; set; }
        public bool ValidBackupPath { get; set; }
        public bool ValidArchivePath { get; set; }

        /// <summary>
        /// Each assignment is saved to settings at once. StartingArchiveDate reads the saved value
        /// back on the next launch.
        /// </summary>
        public DateTime ArchiveDate
        {
            get => GetNotifyProperty<DateTime>();
            set
            {
                SetNotifyProperty(value);
                Settings.Default.ArchiveOlderThanDate = value;
                Settings.Default.Save();
            }
        }

        public DateTime SelectedDate
        {
            get => GetNotifyProperty<DateTime>();
            set
            {
                SetNotifyProperty(value);
                // Only the date part is kept. For example, a pick at 14:30 becomes 00:00 of the
                // same day, so the archive cut-off is a whole day.
                ArchiveDate = new DateTime(value.Year, value.Month, value.Day);
            }
        }

        public ICommand ExitCommand
        {
            get
            {
                // The command is built on first read and kept with SetNotifyProperty, so later
                // reads return the same instance.
                var command = GetNotifyProperty<ICommand>();
                if (command is null)
                {
                    // Shuts down the WPF application normally, with no exit code from the ExitCode
                    // enum.
                    command = new SelvaRa.Library.RelayCommand(p => { Application.Current.Shutdown(); } );
                    SetNotifyProperty(command, SelvaRa.Library.Notifier.NotifyType.PropertyChanged);
                }
                return command;
            }
        }

        public ICommand TestConnectionCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command is null)
                {
                    // If CheckIPAddress rejects the entry, nothing happens and no message is
                    // shown. Otherwise a new connection attempt replaces ValidConnection.
                    command = new SelvaRa.Library.RelayCommand(p => { if (CheckIPAddress()){ ValidConnection = InitializeDatabaseConnection(); } },
                        (p) => !ValidConnection);
                    SetNotifyProperty(command, SelvaRa.Library.Notifier.NotifyType.PropertyChanged);
                }
                return command;
            }
        }

        public ICommand ArchiveCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command is null)
                {
                    command = new SelvaRa.Library.RelayCommand(p => { Archive(); },
                        (p) => ValidConnection && ValidArchivePath && ValidBackupPath && HasArchivePermission);
                    SetNotifyProperty(command, SelvaRa.Library.Notifier.NotifyType.PropertyChanged);
                }
                return command;
            }
        }

        /// <summary>
        /// Checks first whether anything is older than ArchiveDate, so an empty run never opens the
        /// progress dialog.
        /// </summary>
        public void Archive()
        {
            if (!ArchiveDataService.HasDataToArchive(ArchiveDate))
            {
                DialogEventBus.ShowInfo(this
                            , DsResources.Archive_NoDataToArchive
                            , DsResources.Archive
                            , true);
                return;
            }
            // Filled inside the task delegate. It stays null if the delegate never assigns it,
            // which the null-conditional checks below allow for.
            ArchiveResult result = null;
            // The code reads result right after this call, so it relies on the call returning only
            // once the task has finished.
            DialogEventBus.WaitForTaskWithMultiPartProgress(this, (progress, token) =>
            {
                DateTime startTime = DateTime.Now;
                var archiveDataService = new ArchiveDataService(progress, token);
                // The same progress object goes both to the service constructor and to
                // ArchiveData, along with the current user for the archive's records.
                result = archiveDataService.ArchiveData(ArchiveDate, ArchivePath, BackupPath, SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.CurrentUser, false,progress);

                // Keeps the dialog open for at least two seconds, then reports complete or
                // canceled to close it.
                CloseWaitDialog(startTime, result.Canceled, progress);
            }, DsResources.Maint_SelvaRaArchive);

            if (result?.Success ?? false)
            {
                // A successful result with no archive file path is treated like having no data,
                // and shows the same message as the early check.
                if (result.TargetArchiveFilePath is not null)
                {
                    DialogEventBus.ShowInfo(this
                    , DsResources.Maint_ArchiveSuccess
                    , DsResources.Archive
                    , true);
                    SelvaRa.Library.Logging.Log.Info(DsResources.Maint_ArchiveSuccess);
                }
                else
                {
                    DialogEventBus.ShowInfo(this
                            , DsResources.Archive_NoDataToArchive
                            , DsResources.Archive
                            , true);
                    SelvaRa.Library.Logging.Log.Info(DsResources.Archive_NoDataToArchive);
                }

            }
            else if (result?.Canceled ?? false)
            {
                DialogEventBus.ShowError(this
                    , DsResources.Maint_ArchiveCanceled
                    , DsResources.Archive
                    , true);
                SelvaRa.Library.Logging.Log.Info(DsResources.Maint_ArchiveCanceled);
            }
            else
            {
                DialogEventBus.ShowError(this
                    , DsResources.Maint_ArchiveFailedCheckLog
                    , DsResources.Archive
                    , true);
                SelvaRa.Library.Logging.Log.Info(DsResources.Maint_ArchiveFailedCheckLog);
            }

            // Runs whatever the outcome, so the displayed timestamps always match the database
            // after an attempt. Dates that are not set show as "---".
            DatabaseConfig hvdsConfig = ConfigDataService.FetchDatabaseConfig();
            LastBackupDate = DateFormatter.ToTimestamp(hvdsConfig.LastBackupDate, "---");
            LastArchiveDate = DateFormatter.ToTimestamp(hvdsConfig.LastArchiveDate, "---");
        }

        public ICommand BackupCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if(command is null)
                {
                    // Unlike Archive, a backup needs only the backup folder, not an archive path.
                    command = new SelvaRa.Library.RelayCommand(p => { Backup(); },
                        (p) => ValidConnection && ValidBackupPath && HasBackupPermission);
                    SetNotifyProperty(command, SelvaRa.Library.Notifier.NotifyType.PropertyChanged);
                }
                return command;
            }
        }

        public void Backup()
        {
            // A fresh source is made on every call, replacing the one from any earlier backup.
            _tokenSource = new CancellationTokenSource();
            // Cancel is offered only when DataProcessingService reports a running process. A null
            // answer counts as false through the comparison with true.
            bool canCancel = DataProcessingService.IsAnyProcessRunning() == true;
            // Starts as a real object, so Success can be read afterwards without a null check even
            // if the delegate never assigns it.
            BackupResult backupResult = new BackupResult(false, false);

            DialogEventBus.WaitForTaskWithMultiPartProgress(this, (progress, token) =>
            {
                DateTime startTime = DateTime.Now;

                // The progress is first marked as not trackable, then given the status text and
                // the cancel flag.
                progress.Report(ProgressData.NotTrackable);
                progress.Report(new ProgressData(null, null, DsResources.Progress_CreatingBackup, null, canCancel));
                // Uses the token supplied by the dialog, not _tokenSource.
                backupResult = DseDatabaseService.BackupHvdsDB(DatabaseBackupReason.Manual, BackupPath, SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.CurrentUser,false,progress,token);

                CloseWaitDialog(startTime, backupResult.Canceled, progress);
            }, DsResources.Maint_SelvaRaBackup, null, canCancel);

            // Any failure, including a cancel, shows the same backup-failed message; Canceled only
            // decides how the progress dialog closes.
            if (backupResult.Success)
            {
                DialogEventBus.ShowInfo(this
                        , DSEServerTool.Resources.DSUResource.ST_BackupSuccess
                        , DsResources.Backup
                        , true);
                SelvaRa.Library.Logging.Log.Info(Resources.DSUResource.ST_BackupSuccess);
            }
            else
            {
                DialogEventBus.ShowError(this
                        , DSEServerTool.Resources.DSUResource.ST_BackupFailed
                        , DsResources.Backup
                        , true);
                SelvaRa.Library.Logging.Log.Info(Resources.DSUResource.ST_BackupFailed);
            }
            DatabaseConfig hvdsConfig = ConfigDataService.FetchDatabaseConfig();
            LastBackupDate = DateFormatter.ToTimestamp(hvdsConfig.LastBackupDate, "---");
            LastArchiveDate = DateFormatter.ToTimestamp(hvdsConfig.LastArchiveDate, "---");
        }

        /// <summary>
        /// Keeps a wait dialog visible long enough to be read. For example, work that took 500 ms
        /// sleeps for another 1500 ms, while work of 2000 ms or more does not sleep. It then
        /// reports ProgressCanceled or ProgressComplete, depending on canceled. It blocks the
        /// calling thread, so it runs inside the task delegate.
        /// </summary>
        private void CloseWaitDialog(DateTime startTime, bool canceled, IAggregateProgress<ProgressData> progress)
        {
            // Make sure the wait dialog is shown for at least 2 seconds
            int duration = (int)(DateTime.Now - startTime).TotalMilliseconds;
            if (duration < 2000)
            {
                Thread.Sleep(2000 - duration);
            }
            progress.Report(canceled ? ProgressData.ProgressCanceled : ProgressData.ProgressComplete);
        }

        public ICommand RestoreCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command is null)
                {
                    // Enabled only with a chosen restore file and a backup path, since
                    // RestoreHvdsDB receives both.
                    command = new SelvaRa.Library.RelayCommand(p => { Restore(); }, 
                        (p) => ValidConnection && ValidRestoreFile && ValidBackupPath && HasRestorePermission);
                    SetNotifyProperty(command, SelvaRa.Library.Notifier.NotifyType.PropertyChanged);
                }
                return command;
            }
        }

        public void Restore()
        {
            bool canceled = false;
            bool result =  false;
            DialogEventBus.WaitForTaskWithMultiPartProgress(this, (progress, token) =>
            {
                DateTime startTime = DateTime.Now;

                progress.Report(ProgressData.NotTrackable);
                // Cancel is always offered for a restore, unlike a backup, where it depends on
                // running processes.
                progress.Report(new ProgressData(null,null,DsResources.Maint_RestoringDsDatabase,null,true));
                result = DseDatabaseService.RestoreHvdsDB(DatabaseRestoreReason.Manual, RestoreFile, BackupPath, SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.CurrentUser, progress, token);
                // Canceled is read from the token after RestoreHvdsDB returns. A false result is
                // then reported as canceled or failed depending on this value.
                canceled = token.IsCancellationRequested;
                CloseWaitDialog(startTime, canceled, progress);
            }, DsResources.Maint_SelvaRaRestore);
            if (result)
            {
                DialogEventBus.ShowInfo(this
                        , DsResources.Maint_RestoreSuccess
                        , DsResources.btn_Restore
                        , true);
                SelvaRa.Library.Logging.Log.Info(DsResources.Maint_RestoreSuccess);
            }
            else
            {
                // Both the canceled and the failed message go through ShowError and are logged at
                // Info level.
                string message = canceled ? DsResources.Maint_RestoreCanceled : DsResources.Maint_RestoreFailedCheckLog;
                DialogEventBus.ShowError(this
                    , message
                    , DsResources.btn_Restore
                    , true);
                SelvaRa.Library.Logging.Log.Info(message);
            }
            DatabaseConfig hvdsConfig = ConfigDataService.FetchDatabaseConfig();
            LastBackupDate = DateFormatter.ToTimestamp(hvdsConfig.LastBackupDate, "---");
            LastArchiveDate = DateFormatter.ToTimestamp(hvdsConfig.LastArchiveDate, "---");
        }

        public ICommand GetArchivePathCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command is null)
                {
                    command = new SelvaRa.Library.RelayCommand(p =>
                    {
                        // The folder picker opens at the current ArchivePath. The setter runs, and
                        // saves to settings, only when the user confirms a folder.
                        string strFolderDescription = Resources.DSUResource.ST_ArchiveFolder;
                        string pathName = null;
                        if(SelectFolder(strFolderDescription, ArchivePath, ref pathName))
                        {
                            ArchivePath = pathName;
                        }
                    }, (p) => ValidConnection && HasArchivePermission);
                    SetNotifyProperty(command, SelvaRa.Library.Notifier.NotifyType.PropertyChanged);
                }
                return command;
            }
        }

        public ICommand GetBackupPathCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command is null)
                {
                    command = new SelvaRa.Library.RelayCommand(p =>
                    {
                        string strFolderDescription = Resources.DSUResource.ST_BackupFolder;
                        string pathName = null;
                        // A canceled picker leaves BackupPath and its saved setting unchanged.
                        if (SelectFolder(strFolderDescription, BackupPath, ref pathName))
                        {
                            BackupPath = pathName;
                        }
                    }, (p) => ValidConnection && HasBackupPermission);
                    SetNotifyProperty(command, SelvaRa.Library.Notifier.NotifyType.PropertyChanged);
                }
                return command;
            }
        }

        public ICommand GetRestoreFileCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command is null)
                {
                    
                    command = new SelvaRa.Library.RelayCommand(p => {
                        if (SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.CurrentUser != null)
                        {
                            SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.CurrentUser.HasPermission(SelvaRa.Objects.Data.Constants.Permission.RestoreDatabase);
                        }
                        string strCaption = Resources.DSUResource.ST_RestoreCaption;
                        string pathName = null;
                        // Opens an open-file dialog filtered to .bak files, with a second filter
                        // for all files; pathName starts null, so no file name is preset.
                        if (SelectFile(strCaption, "bak", "SelvaRa Elite Backup|*.bak|All|*.*", 0, ref pathName))
                        {
                            // A chosen file that fails IsBackupFile leaves RestoreFile and
                            // ValidRestoreFile unchanged and shows an error instead.
                            if(IsBackupFile(pathName))
                            {
                                RestoreFile = pathName;
                            }
                            else
                            {
                                DialogEventBus.ShowError(this
                            , Resources.DSUResource.ST_ErrorNotBackup
                            , strCaption
                            , true);
                            }
                           
                        }
                    }, (p) => ValidConnection && HasRestorePermission);
                    SetNotifyProperty(command, SelvaRa.Library.Notifier.NotifyType.PropertyChanged);
                }
                return command;
            }
        }

        internal static DateTime StartingArchiveDate(DateTime saved)
        {
            // The saved value is used only when its year is after 2020; anything earlier,
            // including the year 1 default, falls back to the current time.
            return saved.Year > 2020 ? saved : DateTime.Now;
        }

        /// <summary>
        /// A restore takes only a SelvaRa backup: a path holding "hvdsdb_backup_2" and ending in ".bak".
        /// </summary>
        internal static bool IsBackupFile(string pathName)
        {
            // Both checks are case-sensitive, so a path ending in ".BAK" is rejected, and the
            // marker text may appear anywhere in the path, folders included.
            return pathName.Contains("hvdsdb_backup_2") && pathName.EndsWith(".bak");
        }

        /// <summary>
        /// The ref argument gives the preset file name and receives the chosen one only when the
        /// dialog returns true. A null filterIndex keeps the dialog's default. By default it builds
        /// an OpenFileDialog; save switches to a SaveFileDialog that honours promptOverwrite.
        /// </summary>
        private bool SelectFile(string title, string ext, string filter, int? filterIndex, ref string filename, bool promptOverwrite = true, bool save = false)
        {
            FileDialog fileDialog;
            if (save)
            {
                fileDialog = new SaveFileDialog()
                {
                    OverwritePrompt = promptOverwrite,
                };
            }
            else
            {
                fileDialog = new OpenFileDialog();
            }
            fileDialog.DefaultExt = ext;
            fileDialog.FileName = filename;
            fileDialog.Filter = filter;
            fileDialog.FilterIndex = filterIndex ?? fileDialog.FilterIndex;
            fileDialog.Title = title;

            // ShowDialog returns a nullable bool, so both false and null count as canceled.
            bool result = fileDialog.ShowDialog() == true;
            if (result)
            {
                filename = fileDialog.FileName;
            }
            return result;
        }


        
        /// <summary>
        /// Shows a single-select folder picker that opens at defaultPath and requires the folder to
        /// exist. pathName is written only when the user presses OK.
        /// </summary>
        private bool SelectFolder(string title, string defaultPath, ref string pathName)
        {
            var dialog = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog();
            dialog.IsFolderPicker = true;
            dialog.Multiselect = false;
            dialog.EnsurePathExists = true;
            dialog.EnsureFileExists = false;
            dialog.Title = title;
            dialog.InitialDirectory = defaultPath;

            bool result = dialog.ShowDialog() == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok;
            if (result)
            {
                pathName = dialog.FileName;
            }
            return result;
        }

        /// <summary>
        /// Connects to the database using IPAddress and ServerName and credentials loaded from an
        /// embedded resource. On success it saves the server settings, reads the last backup and
        /// archive dates, and starts application settings. It then runs the login flow, which can
        /// end the process. On failure it shows an error and returns false without saving anything.
        /// </summary>
        private bool InitializeDatabaseConnection()
        {
            string server = IPAddress;
            if (server == null || server.Length == 0)
            {
                // An empty or null address falls back to localhost. It is written back to
                // IPAddress after a successful connection, so the field then shows localhost.
                server = "localhost";
            }
            DbConnectionUtil.SetServer(server, ServerName);

            // The credential bytes come from a resource embedded in this assembly and are
            // decrypted through AuthenticationData with the key built below.
            byte[] cred = AuthenticationData.GetResourceFile(Assembly.GetExecutingAssembly(), "DSEServerTool.SqlCredentials.bin");

            SecureString decryptKey = new SecureString();
            string key = "<CREDENTIALS_DECRYPTION_KEY>";
            // The key is copied one character at a time, because SecureString accepts characters
            // only through AppendChar.
            foreach (char c in key)
            {
                decryptKey.AppendChar(c);
            }
            AuthenticationData authenticationData = new AuthenticationData(decryptKey);
            authenticationData.Load(cred);
            DbConnectionUtil.SetLocalCredentials(authenticationData.Local);
            // Discovery starts from Local mode and is passed the mode by reference, along with the
            // loaded credentials.
            DbConnectionUtil.SqlConnectionMode sqlConnectionMode = DbConnectionUtil.SqlConnectionMode.Local;
            if (!DbConnectionUtil.PerformConnectionDiscovery(ref sqlConnectionMode, authenticationData))
            {
                // On failure the status shows the prompt for an address, and the caller's
                // ValidConnection becomes false, which keeps TestConnectionCommand enabled.
                ConnectionStatus = Resources.DSUResource.ST_GetIPAddress;
                string errorMessage = DsResources.Error_FailedToConnectToDatabase;
                DialogEventBus.ShowError(this
                            , errorMessage
                            , Resources.DSUResource.Caption_DatabaseConnection
                            , true);
                Log.Info(errorMessage);
                return false;
            }
            ConnectionStatus = Resources.DSUResource.ST_ServerConnected;

            Settings.Default.ServerName = ServerName;
            Settings.Default.ServerIP = server;
            // The stored mode is Local. Any value other than NotInitialized makes the next launch
            // connect from the constructor.
            Settings.Default.SQLConnectionMode = (int)DbConnectionUtil.SqlConnectionMode.Local;
            Settings.Default.Save();

            IPAddress = server;

            Log.Info($"Connected - Server Name: {ServerName}  IP address: {server}");

            DatabaseConfig hvdsConfig = ConfigDataService.FetchDatabaseConfig();
            // If no configuration comes back, the timestamps keep their earlier values.
            if(hvdsConfig != null)
            {
                LastBackupDate = DateFormatter.ToTimestamp(hvdsConfig.LastBackupDate, "---");
                LastArchiveDate = DateFormatter.ToTimestamp(hvdsConfig.LastArchiveDate, "---");
            }
            // Settings must be initialized before RunInitialLogin, which reads IsDataGuardEnabled,
            // AuthenticationMode and CurrentUser from ActiveSettings.Instance.
            ActiveSettings.Initialize(SettingsServiceFacade.Instance, new SecureString());
            DsAuditTrail.Add(DsAuditEvent.ApplicationStarted, null, Title,null,null,null, null);
            RunInitialLogin();
            return true;
        }

        private bool CheckIPAddress()
        {
            bool valid = false;
            string ipEntry = IPAddress.ToLower();
            if (ipEntry.Contains("localhost"))
            {
                valid = true;
            }
            else
            {
                valid = true;
                string[] ipByte = ipEntry.Split(',')[0].Split('.');
                if (ipByte.Length == 4)
                {
                    for (int index = 0; index < 4; index++)
                    {
                        int value;
                        if (!int.TryParse(ipByte[index], out value))
                        {
                            valid = false;
                            break;
                        }
                        else if (value < 0 || value > 255)
                        {
                            valid = false;
                            break;
                        }
                    }
                }
                else
                {
                    valid = false;
                }
            }

            return valid;
        }
        /// <summary>
        /// With DataGuard on, the user must sign in through a signature dialog. With Active
        /// Directory authentication, the directory server must also be reachable first. With
        /// DataGuard off, a password prompt is shown only when the system configuration holds an
        /// application password. Each failed or canceled path ends the process through
        /// Environment.Exit.
        /// </summary>
        private void RunInitialLogin()
        {
            Log.Info("Is DG activated? " + ActiveSettings.Instance.IsDataGuardEnabled.ToString());

            if (ActiveSettings.Instance.IsDataGuardEnabled)
            {
                User user = null;
                Log.Info("Is AD authentication: " + (ActiveSettings.Instance.AuthenticationMode == AuthenticationMode.ActiveDirectory).ToString());

                if (ActiveSettings.Instance.AuthenticationMode == AuthenticationMode.ActiveDirectory)
                {
                    // CheckADServerAvailable is called once for this log line and once more for
                    // the decision below.
                    Log.Info("Is AD Server available: " + DirectoryUtility.CheckADServerAvailable().ToString());

                    if (!DirectoryUtility.CheckADServerAvailable())
                    {
                        DialogEventBus.ShowError(this
                            , DsResources.Error_AuthenticationUnavailable
                            , DsResources.SignatureReason_Login
                            , true);
                        Log.Error("AD Server not available");
                        // Environment.Exit ends the process here, so nothing after this line runs
                        // when the directory server cannot be reached.
                        Environment.Exit((int)ExitCode.ActiveDirectoryUnavailable);
                    }
                }

                SignatureRequest signatureRequest = new SignatureRequest(SignatureActionType.Login, SelvaRa.Objects.Data.Constants.Permission.SelvaRaUtility)
                {
                    DialogTitle = "SelvaRa Elite",
                    RequestTitle = DsResources.SignatureReason_Login,
                    AllowComment = false,
                    ShowActionAndPermissions = false,
                    ShowHelp = true
                };
                // GetSignature's result is compared with true, so false or null leave user null
                // and lead to the exit below.
                if (DialogEventBus.GetSignature(this, signatureRequest) == true)
                {
                    user = signatureRequest.Response.Signer;
                }

                if (user is not null)
                {
                    Log.Info("Login as : " + user.UserName);
                    // Setting the current user here is what lets the permission lookups at the end
                    // of this method apply.
                    ActiveSettings.Instance.SetCurrentUser(user.UserId);
                }
                else
                {
                    Log.Info("Login cancelled");
                    Environment.Exit((int)ExitCode.LoginCanceled);
                }
            }
            else
            {
              SelvaRa.Objects.Data.SystemConfig sysConfig = ConfigDataService.FetchSystemConfig();
              // Any non-null stored password, even an empty one, triggers the prompt.
              bool applicationPasswordNeeded = sysConfig.ApplicationPassword is not null;
              Log.Info("Application password needed = " +applicationPasswordNeeded.ToString());
              if (applicationPasswordNeeded)
              {
                var eventArgs = new ApplicationPasswordEventArgs(sysConfig, ApplicationPasswordEventArgs.ApplicationPasswordAction.Login);
                
                // Only an explicit false ends the process; a true or null answer lets startup
                // continue.
                if (DialogEventBus.EditApplicationPassword(this, eventArgs)==false)
                {
                    Log.Error("Application password couldn't be verified. Environment.Exit is about to be called.");
                    Environment.Exit((int)ExitCode.LoginCanceled);
                }    
              }
            }
            // Without a current user, as in the non-DataGuard path unless one was already set, the
            // three permissions keep their earlier values, which the constructor sets to true.
            if (ActiveSettings.Instance.CurrentUser != null)
            {
                HasRestorePermission = ActiveSettings.Instance.CurrentUser.HasPermission(Permission.RestoreDatabase);
                HasBackupPermission = ActiveSettings.Instance.CurrentUser.HasPermission(Permission.BackupDatabase);
                HasArchivePermission = ActiveSettings.Instance.CurrentUser.HasPermission(Permission.ArchiveDatabase);
            }

            Log.Info("Has restore permission = " + HasRestorePermission);
            Log.Info("Has backup permission = " + HasBackupPermission);
            Log.Info("Has archive permission = " + HasArchivePermission);
        }
    }
}
