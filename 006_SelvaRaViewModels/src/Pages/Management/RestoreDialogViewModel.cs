/*
 * Dialog model for choosing a backup file to restore and a backup folder, starting from the values
 * in a RestoreDialogEventArgs. Setting either path validates it at once and records or clears its
 * error through SetErrors. Accept is allowed only while no errors remain. OnAccept writes the
 * values back into the same args object, and writes the backup path only with the RestoreDatabase
 * permission. The browse commands open file or folder pickers through DialogEventBus and assign
 * through the setters, so validation runs again.
 */
using SelvaRa.Library;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Library.Wpf.Controls;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Validation;
using System;
using System.IO;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Pages.Management
{
    public class RestoreDialogViewModel : Library.Wpf.Dialogs.DialogViewModel
    {
        /// <summary>
        /// The caller's object; OnAccept mutates it, so the caller reads the results from it.
        /// </summary>
        RestoreDialogEventArgs _args;

        public RestoreDialogViewModel(RestoreDialogEventArgs args)
            : base(DsResources.Settings_ConfigureRestore)
        {
            _args = args;

            // Assigned through the setters, so both paths are validated as soon as the dialog is
            // built.
            RestoreFilePath = args.RestoreFilePath;
            BackupPath = args.BackupPath;

            AddStandardButtons(true, true, false, DsResources.btn_Restore);
        }

        public string RestoreFilePath
        {
            get => GetNotifyProperty<string>();
            set
            {
                SetNotifyProperty(value, NotifyType.Internal);
                ValidateRestoreFilePath();
            }
        }

        /// <summary>
        /// Read from the active settings instance on each access, including during OnAccept.
        /// </summary>
        public bool CanEditBackupPath => Objects.Application.Settings.ActiveSettings.Instance.HasPermission(Objects.Data.Constants.Permission.RestoreDatabase);

        public string BackupPath
        {
            get => GetNotifyProperty<string>();
            set
            {
                SetNotifyProperty(value, NotifyType.Internal);
                ValidateBackupPath();
            }
        }

        public ICommand BrowseRestorePathCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p =>
                    {
                        // With the filter "All|*.*|Backup|*.bak", index 2 selects the .bak filter.
                        // The start directory falls back to Common Documents when no restore path
                        // is set.
                        var dlgArgs = new OpenFileDialogEventArgs
                        {
                            Title = DsResources.Maint_SelectFileToRestore,
                            Filter = DsResources.FileFilter_All + "|*.*|" + DsResources.FileFilter_Backup + "|*.bak",
                            FilterIndex = 2,
                            InitialDirectory = RestoreFilePath ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments)
                        };

                        // Only an explicit true result assigns the path; a cancelled dialog leaves
                        // it unchanged.
                        if (DialogEventBus.SelectFile(this, dlgArgs) == true)
                        {
                            RestoreFilePath = dlgArgs.FileName;
                        }
                    });
                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        public ICommand BrowseBackupPathCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p =>
                    {
                        var dlgArgs = new SelectFolderDialogEventArgs
                        {
                            RootFolder = Environment.SpecialFolder.Desktop,
                            Description = DsResources.Maint_SelectBackupFolder,
                            SelectedPath = BackupPath,
                            ShowNewFolderButton = true
                        };

                        // The folder is assigned through the setter, which runs
                        // ValidateBackupPath.
                        if (DialogEventBus.SelectFolder(this, dlgArgs) == true)
                        {
                            BackupPath = dlgArgs.SelectedPath;
                        }
                    });
                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        private void ValidateRestoreFilePath()
        {
            string error = null;

            // The length check needs at least one character. If it fails, error keeps its message.
            // If it passes, the file must exist and its extension must equal ".bak" exactly, so
            // "db.BAK" is rejected.
            if (StringValidation.ValidateLength(RestoreFilePath, 1, null, out error))
            {
                if (!File.Exists(RestoreFilePath))
                {
                    error = DsResources.Validation_FileDoesNotExist;
                }
                else if (Path.GetExtension(RestoreFilePath) != ".bak")
                {
                    error = DsResources.Validation_IncorrectFileType;
                }
            }

            // A null error clears any earlier error for this property.
            SetErrors(error, nameof(RestoreFilePath));
        }

        private void ValidateBackupPath()
        {
            // Let's use the existing DB config validation
            DatabaseConfigValidation.ValidatePath(BackupPath, out string error,
                true, DsResources.Settings_BackupPath);

            // The error from ValidatePath is stored, or cleared when null.
            SetErrors(error, nameof(BackupPath));
        }

        public override bool CanAccept()
        {
            // HasErrors covers both paths, so one invalid field blocks Restore.
            return (!HasErrors);
        }

        protected override void OnAccept()
        {
            // The restore path is always written back. Without permission, the backup path in the
            // args keeps its original value.
            _args.RestoreFilePath = RestoreFilePath;

            if (CanEditBackupPath)
            {
                _args.BackupPath = BackupPath;
            }

            // The base accept runs only after the args hold the final values.
            base.OnAccept();
        }
    }
}
