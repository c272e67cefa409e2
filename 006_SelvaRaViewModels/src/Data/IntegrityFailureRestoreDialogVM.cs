/*
 * Dialog shown after a database integrity failure. It collects a .bak restore file, a backup
 * folder and a password, then restores the database. Every input is validated once in the
 * constructor and again in its setter, so errors show straight away and Accept stays disabled
 * until all three pass. Accepting checks the password for superuser rights, runs the restore
 * inside a progress task, reports the outcome and records it in DatabaseRestored.
 */
using SelvaRa.Library;
using SelvaRa.Library.Progress;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Services.DataGuard;
using SelvaRa.Services.Sql;
using SelvaRa.Services.Validation;
using System;
using System.IO;
using System.Security;
using System.Threading;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Data
{
    public class IntegrityFailureRestoreDialogVM : DialogViewModel
    {
        public IntegrityFailureRestoreDialogVM()
            : base(DsResources.CrcRestore_IntegrityFailure)
        {
            AddStandardButtons(true, true, false, DsResources.btn_Restore, DsResources.btn_Close);

            // The help text shows a password-of-the-day key taken from a new PasswordService.
            PasswordHelpMessage = string.Format(DsResources.CrcRestore_ContactLordetroForPassword, new PasswordService(null).GetPasswordOfTheDayKey());

            ValidateRestoreFilePath();
            ValidateBackupPath();
            ValidatePassword();

            DatabaseRestored = false;
        }

        #region Public Properties

        public string PasswordHelpMessage { get; }

        public string RestoreFilePath
        {
            get => GetNotifyProperty<string>(nameof(RestoreFilePath));
            set
            {
                SetNotifyProperty(value, NotifyType.OnlyValidate, nameof(RestoreFilePath));
                ValidateRestoreFilePath();
            }
        }

        public ICommand BrowseRestorePathCommand
        {
            get => GetNotifyProperty<ICommand>(() => new RelayCommand(p =>
            {
                var eventArgs = new OpenFileDialogEventArgs();
                eventArgs.Title = DsResources.Maint_SelectFileToRestore;
                eventArgs.Filter = $"{DsResources.FileFilter_All}|*.*|{DsResources.FileFilter_Backup}|*.bak";
                // FilterIndex 2 selects the .bak entry, the second pair in the filter string.
                eventArgs.FilterIndex = 2;
                eventArgs.InitialDirectory = RestoreFilePath ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                var result = DialogEventBus.SelectFile(this, eventArgs);
                // Only a confirmed selection is assigned, and it goes through the setter so the
                // new path is validated.
                if (result == true)
                    RestoreFilePath = eventArgs.FileName;
            }));
        }

        public string BackupPath
        {
            get => GetNotifyProperty<string>(nameof(BackupPath));
            set
            {
                SetNotifyProperty(value, NotifyType.OnlyValidate, nameof(BackupPath));
                ValidateBackupPath();
            }
        }

        public ICommand BrowseBackupPathCommand
        {
            get => GetNotifyProperty<ICommand>(() => new RelayCommand(p =>
            {
                var eventArgs = new SelectFolderDialogEventArgs();
                eventArgs.RootFolder = Environment.SpecialFolder.Desktop;
                eventArgs.Description = DsResources.Maint_SelectBackupFolder;
                eventArgs.SelectedPath = BackupPath;
                eventArgs.ShowNewFolderButton = true;
                var result = DialogEventBus.SelectFolder(this, eventArgs);
                if (result == true)
                    BackupPath = eventArgs.SelectedPath;
            }));
        }

        public SecureString Password
        {
            get => GetNotifyProperty<SecureString>();
            set
            {
                SetNotifyProperty(value, NotifyType.OnlyValidate);
                ValidatePassword();
            }
        }
        #endregion

        #region Private Methods

        private void ValidateRestoreFilePath()
        {
            string validationResult = null;
            // The path must be at least one character long. Only then is it checked for existence
            // and an exact ".bak" extension. The comparison is case-sensitive, so "db.BAK" gets
            // the incorrect-file-type message.
            if (Library.Data.Validation.StringValidation.ValidateLength(RestoreFilePath, 1, null, out validationResult, DsResources.Settings_RestoreFilePath))
            {
                if (!File.Exists(RestoreFilePath))
                    validationResult = DsResources.Validation_FileDoesNotExist;
                else if (Path.GetExtension(RestoreFilePath) != ".bak")
                    validationResult = DsResources.Validation_IncorrectFileType;
            }
            // Whatever message the checks leave is recorded against RestoreFilePath; it is null
            // only when every check passed.
            SetErrors(validationResult, nameof(RestoreFilePath));
        }

        private void ValidateBackupPath()
        {
            DatabaseConfigValidation.ValidatePath(BackupPath, out string validationResult, true, DsResources.Settings_BackupPath);
            SetErrors(validationResult, nameof(BackupPath));
        }

        private void ValidatePassword()
        {
            SettingsValidation.ValidatePassword(Password, out var validationResult, DsResources.ValidationField_Password);
            SetErrors(validationResult, nameof(Password));
        }

        /// <summary>
        /// Accept is possible only when no property has a validation error.
        /// </summary>
        public override bool CanAccept() => !HasErrors;

        protected override void OnAccept()
        {
            var dataService = new PasswordService(null);
            // The entered password is checked against a fixed account name. Any result other than
            // SuperUser shows an error and returns before base.OnAccept, so the dialog is not
            // accepted and the user can try again.
            var validationResult = dataService.Authenticate("GALVIREX", Password, out _);
            if (validationResult != AuthenticationResult.SuperUser)
            {
                DialogEventBus.ShowError(this, DsResources.Error_InvalidPassword);
                return;
            }

            // result is set inside the task delegate and read after
            // WaitForTaskWithMultiPartProgress returns.
            var result = false;
            DialogEventBus.WaitForTaskWithMultiPartProgress(this, (status, e) =>
            {
                // The paths are copied into locals at the start of the task, so the restore uses
                // the values as they were when it began.
                var backupPath = BackupPath;
                var restoreFilePath = RestoreFilePath;

                // Progress is marked non-trackable and a status message is shown. The task then
                // pauses for two seconds before the restore runs with reason CrcRecovery and the
                // current user, and is marked complete after the restore returns.
                status.Report(ProgressData.NotTrackable);
                status.Report(new ProgressData(DsResources.Maint_RestoringDsDatabase));
                Thread.Sleep(2000);
                result = DseDatabaseService.RestoreHvdsDB(DatabaseRestoreReason.CrcRecovery, restoreFilePath, backupPath, Objects.Application.Settings.ActiveSettings.Instance.CurrentUser, status);
                status.Report(ProgressData.ProgressComplete);
            }, DsResources.Maint_SelvaRaRestore);

            // Only a successful restore raises the database-restored event on the event bus.
            if (result)
            {
                DialogEventBus.ShowInfo(this, DsResources.Maint_RestoreSuccess, DsResources.Maint_Completed);
                Objects.Events.EventBus.OnDsDatabaseRestored(this);
            }
            else
            {
                DialogEventBus.ShowError(this, DsResources.Maint_RestoreFailedCheckLog);
            }
            // base.OnAccept runs whether the restore succeeded or failed, so callers must read
            // DatabaseRestored to tell the two apart.
            DatabaseRestored = result;
            base.OnAccept();
        }
        #endregion

        /// <summary>
        /// Stays false until OnAccept has attempted a restore.
        /// </summary>
        public bool DatabaseRestored { get; private set; }
    }
}
